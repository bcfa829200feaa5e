/*
 * On click, spawns a cyan FloatingUI over this object that shows a random number from 0 to 99999
 * and a random icon name from IconNames.
 */
using UnityEngine;
using AlsaVik;

public class FloatingUISample : MonoBehaviour {

	public FloatingUI 			Floating;
	
	[xStringEnum("Emoticon /- Angry", "Emoticon /- Dead", "Emoticon /- Frown", "Emoticon /- Laugh", "Emoticon /- Rambo",
		"Emoticon /- Skull", "Flag/-US", "Flag/-FR")]
	public string[]				IconNames;
	
	public void OnClick () {
		
		FloatingUI floatingInstance = FloatingUI.Spawn(Floating, gameObject, 
			string.Format("{0}", Random.Range(0, 100000)), Color.cyan, IconNames[Random.Range(0, IconNames.Length)]);
	}
}
