/*
 * Spawns a one-button message box from the cGUI.sThis prefab, sets its text and callback, tags it
 * with id 1001 and parents it under the UI root. Pressing OK runs the stored callback, if there is
 * one, and then closes the box.
 */
using AlsaVik;
using UnityEngine;

public class MessageboxOk : Messagebox
{
    public delegate void EventDelegate();
    public delegate void EventDelegateValue(object[] values);
    EventDelegate okDelegate;

    public override void Open()
    {
        base.Open();
    }

    public void SetButton(EventDelegate okgate)
    {
        okDelegate = okgate;
    }

    static public GameObject Play(string title, string desc, string ok, EventDelegate okgate = null)
    {
        // If no UI root was specified then we can't do anything.
        if (Telrolin.GetUIRoot() == null)
        {
            // No UI root means nothing is created and callers get null back.
            return null;
        }
        GameObject go = GameObject.Instantiate(cGUI.sThis.messageboxOk) as GameObject;
        go.GetComponent<Messagebox>().Set(title, desc);
        go.GetComponent<MessageboxOk>().SetButton(okgate);
        go.GetComponent<Messagebox>().m_id = 1001;
        go.transform.parent = Telrolin.GetUIRoot().transform;
        // Setting the parent keeps the world position, so the prefab's local position and scale
        // are copied back explicitly.
        go.transform.localPosition = cGUI.sThis.messageboxOk.transform.localPosition;
        go.transform.localScale = cGUI.sThis.messageboxOk.transform.localScale;
        // The box's UIPanel starts disabled.
        go.GetComponent<UIPanel>().enabled = false;
        return go;
    }

    public void OnPressOK()
    {
        if (okDelegate != null)
        {
            okDelegate();
        }
        // Close runs after the callback, and also when no callback was given.
        Close();
    }
}
