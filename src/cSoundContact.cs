/*
 * On each collision, plays the configured sound at the first contact point through cSoundBox.
 */
using UnityEngine;

public class cSoundContact : MonoBehaviour {	
	public int index						=	0;
	public float volume						=	1;
	
	public cSoundContact () {
		
	}
	
	private void OnCollisionEnter (Collision collider) {	
		Vector3 contact 		= collider.contacts[0].point;
		cSoundBox.sThis.PlaySound(index, contact, volume);
	}
}
