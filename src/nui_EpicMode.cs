/*
 * Opens and closes an overlay popup in the lobby. Open finds the child "Pop_EpicMode", stores it
 * in the static sMat and activates it, then hides the lobby's bottom buttons and main panel. Close
 * reverses all of these steps, and isOpen reports whether the popup is active. Close relies on
 * sMat, so Open must have run first. Press_Adventure opens the adventure popup and then closes
 * this one.
 */
using UnityEngine;

//==============================================
// nui_EpicMode
//==============================================
public class nui_EpicMode : MonoBehaviour {

	public static nui_EpicMode sThis = null;

	public static Transform sMat = null;


	//==============================================
	// Awake 
	//==============================================
	void Awake()
	{
		// The first instance to wake is kept; later instances do not replace it.
		if(sThis == null)
		{
			sThis = this;
		}
	}


	public static bool isOpen()
	{
		// Returns false until Open has been called at least once.
		if(sMat == null) return false;
		return sMat.gameObject.activeSelf;
	}

	//==============================================
	// Open 
	//==============================================
	public void Open()
	{
		Telrolin.LOOG("Open");
		sMat = Telrolin.FindTransform(transform,new string[] {"Pop_EpicMode" });
		sMat.gameObject.SetActive(true);

		// Setting the scale to zero hides these panels without deactivating them. Close restores
		// them with Vector3.one.
		Telrolin.FindTransform(cGUILobby.GetThis().transform, new string[] { "General_BottomButtons" }).transform.localScale = Vector3.zero;
		Telrolin.FindTransform(cGUILobby.GetThis().transform, new string[] { "Lobby_Main" }).transform.localScale = Vector3.zero;
	}



	//==============================================
	// Close 
	//==============================================
	public void Close()
	{
		Telrolin.LOOG("Close");
		// Requires sMat to be set by an earlier Open call.
		sMat.gameObject.SetActive(false);
		Telrolin.FindTransform(cGUILobby.GetThis().transform, new string[] { "General_BottomButtons" }).transform.localScale = Vector3.one;
		Telrolin.FindTransform(cGUILobby.GetThis().transform, new string[] { "Lobby_Main" }).transform.localScale = Vector3.one;
	}





	//==============================================
	// Press_Adventure
	//==============================================
	public void Press_Adventure()
	{
		nui_AdventureMode.sThis.Open();
		Close();
	}



}
