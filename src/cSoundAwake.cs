/*
 * Plays a sound on Awake and again on each Play call. Both are skipped when DarkLord.sThis exists
 * with m_mapid -1. When isRandom is set, the clip comes from RandomIndex.
 */
using UnityEngine;

public class cSoundAwake : MonoBehaviour {	
	public int index						=	0;
	public bool isRandom					=	false;
	public int[] RandomIndex;
	public float volume						=	1;
	
	public cSoundAwake () {
		
	}

	void Awake () {
		if(DarkLord.sThis&&DarkLord.sThis.m_mapid==-1) return;
		Play();
	}
	public void Play () {
		if(DarkLord.sThis&&DarkLord.sThis.m_mapid==-1) return;
		
		if(isRandom==false){
			cSoundBox.sThis.PlaySound(index, transform.position, volume);	
		}else{
			// The integer Random.Range excludes its upper bound, so a three-entry array yields a
			// slot from 0 to 2.
			int random = Random.Range(0, RandomIndex.Length);
			cSoundBox.sThis.PlaySound(RandomIndex[random], transform.position, volume);	
		}
	}
}
