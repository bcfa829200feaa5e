/*
 * On Play, plays clip index at this object's position through the shared cSoundBox.
 */
using UnityEngine;

public class cSound : MonoBehaviour {	
	public int index						=	0;
	public float volume						=	1;
	
	public cSound () {
		
	}
	
	public void Play () {
		cSoundBox.sThis.PlaySound(index, transform.position, volume);
	}
}
