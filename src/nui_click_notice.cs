/*
 * Opens the stored URL on click, doing nothing when it is empty.
 */
using UnityEngine;

public class nui_click_notice : UIButtonMessage {
	public string goto_url;

	void Awake () {
	}

	void OnClick(){
		if(goto_url == string.Empty)
			return;

		Application.OpenURL(goto_url);
	}
}
