/*
 * Shows or hides the Status_Pet child; Open also sets sThis, so sThis stays null until the first
 * Open.
 */
using UnityEngine;

public class nui_Status_Pet : MonoBehaviour {
    Transform m_Mat;

    public static nui_Status_Pet sThis; 

	public void Open () 
    {
        sThis = this;

        m_Mat = Telrolin.FindTransform(transform, "Status_Pet");
		m_Mat.gameObject.SetActive(true);
	}

    public void Close()
    {
        m_Mat = Telrolin.FindTransform(transform, "Status_Pet");
        m_Mat.gameObject.SetActive(false);
    }
}
