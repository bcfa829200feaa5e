/*
 * Shows, hides and updates the boss health bar found by name under this object, through its
 * nui_softsliderBoss. sMat is static and cached by the first Open, so Close and SetHP do nothing
 * and isVisible returns false until Open has run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class cGUIBossHp : MonoBehaviour
{
    public static cGUIBossHp sThis;
    public static Transform sMat;
    public nui_softsliderBoss m_soft;

    void Awake()
    {
        sThis = this;
    }
    public static bool isVisible()
    {
        if (null == sThis) return false;
        if (null == sMat) return false;
        return sMat.gameObject.gameObject.activeSelf;
    }
    public void Open()
    {
        if (null == sMat)
        {
            sMat = Telrolin.FindTransform(transform, "BossStat");
			Transform gauge = Telrolin.FindTransform (sMat, "GaugeBG");
            m_soft = gauge.GetComponent<nui_softsliderBoss>();
        }

        // While the timer UI is visible, the bar is moved under the timer's dummy_pos and set to
        // its origin.
        if (cGUITimer.isVisible())
        {
            sMat.parent = cGUITimer.sThis.dummy_pos;
            sMat.localPosition = Vector3.zero;
        }
        sMat.gameObject.SetActive(true);
    }
    public void initSoft(cActor mon, float len = 1.0f)
    {
        StartCoroutine(initSoft_post(mon, len));
    }
    /// <summary>
    /// Waits one frame, then picks the third init argument from the monster level. Up to 10 gives
    /// 2, 11 to 20 gives 3, 21 to 30 gives 4, and anything higher gives 5, so level 15 passes 3.
    /// </summary>
    IEnumerator initSoft_post(cActor mon, float len)
    {
        yield return null;

        if(mon.m_level <= 10)
        {
            m_soft.init(0, mon.m_health_max, 2, mon, len);
        }
        else if (mon.m_level <= 20)
        {
            m_soft.init(0, mon.m_health_max, 3, mon, len);
        }
        else if (mon.m_level <= 30)
        {
            m_soft.init(0, mon.m_health_max, 4, mon, len);
        }
        else
        {
            m_soft.init(0, mon.m_health_max, 5, mon, len);
        }
    }

    public void Close()
    {
        if (null == sMat) return;

        sMat.gameObject.SetActive(false);
    }
    public void SetHP(float val, cActor actor)
    {
        if (null == sMat) return;
        m_soft.SetVal(val, actor);
    }
}
