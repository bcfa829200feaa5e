/*
 * Leaving the prologue, by Close or by skip, goes to character creation.
 */
using UnityEngine;

public class nui_Prologue : MonoBehaviour {


	public void Close()
	{
		Telrolin.LOOG("프롤로그 Close");


		DarkLord.sThis.gotoCreateCharacter();
	}

	public void Press_skip()
	{
		Telrolin.LOOG("Press_skip");
		Close();
	}
}
