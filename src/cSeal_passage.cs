/*
 * Starts the "Seal_open" animation on the child Animator. isOpenPassage reports true only after
 * OpenAniTime seconds have passed.
 */
using UnityEngine;
using System.Collections;

public class cSeal_passage : MonoBehaviour {
	
	public		float 		OpenAniTime				=	0;
	public		Animator	m_Animator;
	
	private		bool		isOpenPass				=	false;
	
	private void Awake () {
		m_Animator	=	GetComponentInChildren<Animator>();
	}
	public void SetOpenPassage () {
		m_Animator.SetBool("Seal_open", true);
		StartCoroutine(OpenPassageDelay());
	}
	IEnumerator OpenPassageDelay() {
		yield return new WaitForSeconds(OpenAniTime);
		isOpenPass	=	true;
	}
	public bool isOpenPassage () {
		return isOpenPass;
	}
}
