/*
 * Sends a hire request by the held character's code, then closes the mercenary window if shown.
 */
using UnityEngine;

public class nui_click_mercenary : MonoBehaviour {
	public NetworkConnector.HiredChar chr;
	public void OnPress_hire()
	{
		Telrolin.LOOG ("OnPress_hire", chr.frInfo.nickname);

		NetworkConnector.SendHireMercenary(chr.frInfo.charCode);

		if(nui_mercenary.isVisible())
			nui_mercenary.sThis.Close();
	}
}
