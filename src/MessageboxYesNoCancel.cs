/*
 * Three-button dialog built the same way as the yes/no box. Play instantiates the
 * messageboxYesNoCancel prefab, starts a coroutine that fills in the title, body and each button's
 * Label and LabelR texts one frame later, stores three callbacks and tags the box with id 3001.
 * SetIconButton can switch any button to an icon plus its LabelR label. Each press handler calls
 * its callback when one is set and then closes the box.
 */
using AlsaVik;
using System.Collections;
using UnityEngine;

public class MessageboxYesNoCancel : Messagebox
{
    public delegate void EventDelegate();
    public delegate void EventDelegateValue(object[] values);
    EventDelegate yesDelegate;
    EventDelegate noDelegate;
    EventDelegate cancelDelegate;

    // Use this for initialization
    public void Set(string title, string desc, string yes, string no,string cancel)
    {
        // Each call starts a new coroutine, so the text is applied one frame after every call.
        StartCoroutine(Set_post(title, desc, yes, no,cancel));
    }

    IEnumerator Set_post(string title, string desc, string yes, string no,string cancel)
    {
        // Waits one frame, so this text arrives after Play has already returned the object.
        yield return null;
        Transform titlemat = Telrolin.FindTransform(transform, "Headline"); ;
        // An empty title hides Headline; any other title is written to its UILabel.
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
        UILabel yesmat = Telrolin.Find_UILabel(transform, "yes_Button", "Label");
        yesmat.text = yes;
        // Label and LabelR get the same text, so the button reads correctly whichever one
        // SetIconButton leaves visible.
        UILabel yesmatR = Telrolin.Find_UILabel(transform, "yes_Button", "LabelR");
        yesmatR.text = yes;
        UILabel nomat = Telrolin.Find_UILabel(transform, "no_Button", "Label");
        nomat.text = no;
        UILabel nomatR = Telrolin.Find_UILabel(transform, "no_Button", "LabelR");
        nomatR.text = no;
        // The cancel button gets both labels as well, for the same reason as yes and no.
        UILabel cancelmat = Telrolin.Find_UILabel(transform, "cancel_Button", "Label");
        cancelmat.text = cancel;
        UILabel cancelmatR = Telrolin.Find_UILabel(transform, "cancel_Button", "LabelR");
        cancelmatR.text = cancel;
    }

    /// <summary>
    /// Private, so the callbacks are only wired through Play; a null delegate makes that press
    /// close the box without any other action.
    /// </summary>
    void SetButton(EventDelegate yesgate, EventDelegate nogate, EventDelegate cancelgate)
    {
        yesDelegate = yesgate;
        noDelegate = nogate;
        cancelDelegate = cancelgate;
    }

    /// <summary>
    /// An empty icon name leaves that button text-only. Otherwise its Label is hidden, LabelR is
    /// shown, and the Image sprite is set to the name and shown. This only toggles objects, so it
    /// can run before or after the deferred text write.
    /// </summary>
    public void SetIconButton(string iconYes, string iconNo, string iconCancel)
    {
        if (iconYes != string.Empty)
        {
            UILabel yeslb = Telrolin.Find_UILabel(transform, "yes_Button", "Label");
            UILabel yeslbR = Telrolin.Find_UILabel(transform, "yes_Button", "LabelR");
            yeslb.gameObject.SetActive(false);
            yeslbR.gameObject.SetActive(true);
            UISprite yesimg = Telrolin.Find_UISprite(transform, "yes_Button", "Image");
            yesimg.spriteName = iconYes;
            yesimg.gameObject.SetActive(true);
        }
        if (iconNo != string.Empty)
        {
            UILabel nolb = Telrolin.Find_UILabel(transform, "no_Button", "Label");
            UILabel nolbR = Telrolin.Find_UILabel(transform, "no_Button", "LabelR");
            nolb.gameObject.SetActive(false);
            nolbR.gameObject.SetActive(true);
            UISprite noimg = Telrolin.Find_UISprite(transform, "no_Button", "Image");
            noimg.spriteName = iconNo;
            noimg.gameObject.SetActive(true);
        }
        if (iconCancel != string.Empty)
        {
            UILabel cancellb = Telrolin.Find_UILabel(transform, "cancel_Button", "Label");
            UILabel cancellbR = Telrolin.Find_UILabel(transform, "cancel_Button", "LabelR");
            cancellb.gameObject.SetActive(false);
            cancellbR.gameObject.SetActive(true);
            UISprite cancelimg = Telrolin.Find_UISprite(transform, "cancel_Button", "Image");
            cancelimg.spriteName = iconCancel;
            cancelimg.gameObject.SetActive(true);
        }
    }
    
    /// <summary>
    /// cancelgate defaults to null, so a cancel press then only closes the box.
    /// </summary>
    static public GameObject Play(string title, string desc, string yes, EventDelegate yesgate, string no, EventDelegate nogate, string cancel, EventDelegate cancelgate = null)
    {
        // If no UI root was specified then we can't do anything.
        if (Telrolin.GetUIRoot() == null)
        {
            // No UI root means nothing is created and callers get null back.
            return null;
        }
        GameObject go = GameObject.Instantiate(cGUI.sThis.messageboxYesNoCancel) as GameObject;
        go.GetComponent<MessageboxYesNoCancel>().Set(title, desc, yes, no, cancel);
        go.GetComponent<MessageboxYesNoCancel>().SetButton(yesgate, nogate, cancelgate);
        // Id 3001 tags three-button boxes, next to 1001 for OK and the default 2001 for yes/no.
        go.GetComponent<Messagebox>().m_id = 3001;
        go.transform.parent = Telrolin.GetUIRoot().transform;
        // Unlike the yes/no box, this one copies its own prefab's local position and scale.
        go.transform.localPosition = cGUI.sThis.messageboxYesNoCancel.transform.localPosition;
        go.transform.localScale = cGUI.sThis.messageboxYesNoCancel.transform.localScale;
        // The panel starts disabled.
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
    public void OnPressNo()
    {
        if (noDelegate != null)
        {
            noDelegate();
        }
        Close();
    }
    /// <summary>
    /// Cancel follows the same order: callback if set, then Close.
    /// </summary>
    public void OnPressCancel()
    {
        if (cancelDelegate != null)
        {
            cancelDelegate();
        }
        Close();
    }
}
