/*
 * Declares a UIButtonMessage subclass that adds no behaviour of its own.
 */
using UnityEngine;

public class nui_click_UpPet : UIButtonMessage 
{
	
}
