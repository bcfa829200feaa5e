/*
 * Pulses the grandparent Animator's "tick" flag for 0.1 seconds each time any collider enters this
 * trigger.
 */
using UnityEngine;
using System.Collections;

public class lottery_trigger : MonoBehaviour {
    void OnTriggerEnter(Collider collider) {
		StartCoroutine (DoTick ()); 
    }

	IEnumerator DoTick() {
		// Needs a grandparent holding an Animator.
		Animator ani = transform.parent.parent.GetComponent<Animator> ();
		ani.SetBool("tick", true);
		yield return new WaitForSeconds (0.1f);
		ani.SetBool("tick", false);
	}

}
