/*
 * Builds a two-button confirmation dialog. Play instantiates the prefab, queues the label text,
 * stores the yes and no callbacks and an id, and places the box under the UI root. The labels are
 * written one frame later by a coroutine. Each button handler runs its callback, if there is one,
 * and then closes the box.
 */
using AlsaVik;
using System.Collections;
using UnityEngine;

public class MessageboxYesNo : Messagebox
{
    public delegate void EventDelegate();
    public delegate void EventDelegateValue(object[] values);
    EventDelegate yesDelegate;
    EventDelegate noDelegate;

    // Use this for initialization
    void Set(string title, string desc, string yes, string no)
    {
        // The coroutine defers the writes, so the dialog that Play returns still shows the
        // prefab's text until the next frame.
        StartCoroutine(Set_post(title, desc, yes, no));
    }

    IEnumerator Set_post(string title, string desc, string yes, string no)
    {
        // Yields one frame before looking up children, so the text appears a frame after Play
        // returns.
        yield return null;
        Transform titlemat = Telrolin.FindTransform(transform, "Headline"); ;
        // An empty title hides the Headline object instead of showing a blank label; a null title
        // is not equal to string.Empty and is assigned as the text.
        if (title == string.Empty)
        {
            titlemat.gameObject.SetActive(false);
        }
        else
        {
            titlemat.GetComponent<UILabel>().text = title;
        }
        Transform txtmat = Telrolin.FindTransform(transform, "BG_Window_papyrus", "Label");
        txtmat.GetComponent<UILabel>().text = desc;
        Transform yesmat = Telrolin.FindTransform(transform, "LabelYes");
        yesmat.GetComponent<UILabel>().text = yes;
        Transform nomat = Telrolin.FindTransform(transform, "LabelNo");
        nomat.GetComponent<UILabel>().text = no;

    }

    public void SetButton(EventDelegate yesgate, EventDelegate nogate)
    {
        yesDelegate = yesgate;
        noDelegate = nogate;
    }

    static public GameObject Play(string title, string desc, string yes, EventDelegate yesgate, string no, EventDelegate nogate = null)
    {
        // If no UI root was specified then we can't do anything.
        if (Telrolin.GetUIRoot() == null)
        {
            return null;
        }
        // The default id is 2001; the overload below lets callers supply their own id.
        return Play(title, desc, yes, yesgate, no, nogate, 2001);
    }
    static public GameObject Play(string title, string desc, string yes, EventDelegate yesgate, string no, EventDelegate nogate, int id)
    {
        // If no UI root was specified then we can't do anything.
        if (Telrolin.GetUIRoot() == null)
        {
            // The check is repeated because this overload can also be called directly.
            return null;
        }
        GameObject go = GameObject.Instantiate(cGUI.sThis.messageboxYesNo) as GameObject;
        go.GetComponent<MessageboxYesNo>().Set(title, desc, yes, no);
        go.GetComponent<MessageboxYesNo>().SetButton(yesgate, nogate);
        go.GetComponent<Messagebox>().m_id = id;
        go.transform.parent = Telrolin.GetUIRoot().transform;
        // Local position and scale are taken from the messageboxOk prefab.
        go.transform.localPosition = cGUI.sThis.messageboxOk.transform.localPosition;
        go.transform.localScale = cGUI.sThis.messageboxOk.transform.localScale;
        // The panel starts disabled, as in the other message boxes.
        go.GetComponent<UIPanel>().enabled = false;
        return go;
    }

    public void OnPressYes()
    {
        if (yesDelegate != null)
        {
            yesDelegate();
        }
        Close();
    }
    /// <summary>
    /// Same pattern as yes: callback if set, then Close.
    /// </summary>
    public void OnPressNo()
    {
        if (noDelegate != null)
        {
            noDelegate();
        }
        Close();
    }
}
