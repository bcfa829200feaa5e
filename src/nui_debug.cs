/*
 * Spawns a debug text label scaled to 0.003 two units above a transform and parented to it. Every
 * late update it copies the main camera's rotation so the text faces the view. Create returns null
 * when no UI root exists.
 */
using UnityEngine;

public class nui_debug : MonoBehaviour {
	public UILabel m_label;

	public static nui_debug Create(string desc, Transform parent)
	{
		if (Telrolin.GetUIRoot() == null)
			return null;

		GameObject t_obj = Instantiate (cGUI.sThis.nui_Debug)as GameObject;
		t_obj.transform.localScale = Vector3.one * 0.003f;
		t_obj.transform.position = parent.position + Vector3.up * 2;
		t_obj.transform.parent = parent;
		
		t_obj.GetComponent<nui_debug> ().m_label = Telrolin.Find_UILabel (t_obj.transform, "Label");
		t_obj.GetComponent<nui_debug> ().m_label.text = desc;
		t_obj.GetComponent<nui_debug> ().m_label.fontSize = 45;
		
		return t_obj.GetComponent<nui_debug> ();
	}
	
	
	void LateUpdate () {
		if(Camera.main)	
			transform.rotation = Camera.main.transform.rotation;
	}
}
