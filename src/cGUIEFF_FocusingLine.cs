/*
 * Full-screen overlay that, on each repaint, draws one of two 512 by 256 source rects of the
 * focusing-line texture. It switches between them whenever Telrolin.delay2 with 0.1 returns true.
 */
using UnityEngine;

public class cGUIEFF_FocusingLine : GuiControl
{
    void Awake()
    {
        bak_ui_scale = m_ui_scale = Telrolin.GetUI_SizeAuto();
        m_win_bounds = new Rect( 0,0, Screen.width , Screen.height );
    }
    public override void Open()
    {
        count = 0;
        base.Open();
        gameObject.SetActive(true);
    }
    public override void Close()
    {
        base.Close();
        gameObject.SetActive(false);
    }
    float delay0;
    int count;
    public override void OnContent()
    {
        // Only repaint events draw, so the count advances at most once per repaint.
        if (Event.current.type != EventType.repaint)
            return;

        Rect r = new Rect(0, 0, Screen.width, Screen.height);

        if (Telrolin.delay2(ref delay0, 0.1f))
        {
            count++;
        }

        // Even counts use the source rect at y 0 and odd counts the one at y 256. Open resets
        // count, so each showing starts on the first rect.
        if (count % 2 == 0)
            Telrolin.DrawTexture(r, cResourceBox.sThis.focusingLine_tex, new Rect(0, 0, 512, 256));
        else
            Telrolin.DrawTexture(r, cResourceBox.sThis.focusingLine_tex, new Rect(0, 256, 512, 256));
    }
}
