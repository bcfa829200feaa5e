/*
 * Draws a full-screen black IMGUI cover whose height grows or shrinks over m_sec seconds along
 * up_curve. Open restarts the growth, while Close runs it in reverse and only calls base.Close and
 * deactivates the object once done.
 */
using UnityEngine;

public class cGUIOcclude : GuiControl {

    public float        m_sec = 3f;
    public AnimationCurve up_curve;

    bool            isClosing = false;
    float           dt = 0;
    float           up_cv = 0;

    void Awake()
    {
        bak_ui_scale = m_ui_scale = Telrolin.GetUI_SizeAuto();
        m_win_bounds.x = 0f;
        m_win_bounds.y = 0f;
        m_win_bounds.width  = Screen.width;
        m_win_bounds.height = Screen.height;

        m_depth = -10000;
    }

    public override void Open()
    {
        dt = 0f;
        isClosing = false;
        base.Open();
        transform.gameObject.SetActive(true);
    }
    public override void Close()
    {
        if(isClosing) return;
        dt = 0f;
        isClosing = true;
    }

    public override void OnContent()
    {
        if(Event.current.type != EventType.Repaint) return;

        // dt advances by deltaTime/m_sec per repaint, so with m_sec 3 it reaches 1 after about 3
        // seconds.
        if(dt < 1f)
        {
            dt += Time.deltaTime * (1f/m_sec);
            
            if(isClosing) 
                up_cv = up_curve.Evaluate(1f-dt);
            else
                up_cv = up_curve.Evaluate(dt);
        }

        if(isClosing && dt >= 1f)
        {
            isClosing = false;
            base.Close();
            transform.gameObject.SetActive(false);
        }

        Rect r = new Rect(0, 0, Screen.width, Screen.height * up_cv);
        GUI.DrawTexture(r, cResourceBox.sThis.black_tex);

        Rect r2 = new Rect(0, 0, Screen.width, Screen.height * up_cv);
        Rect r3 = Telrolin.GetRectRate(r2, 0.5f, 1f, false);
        GUI.DrawTexture(r3, cResourceBox.sThis.black_tex);

    }
}
