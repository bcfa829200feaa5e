using UnityEngine;

/// <summary>
/// The action a mode object (cOffenceObj, cOperateObj) fires once when it is broken or finished:
/// it turns its objects on and off.
/// </summary>
public class cAction : MonoBehaviour
{
    public GameObject[] m_activate;
    public GameObject[] m_deactivate;
    bool isDone = false;

    public void SetAction()
    {
        if (isDone) return;
        isDone = true;
        if (m_activate != null)
            foreach (GameObject go in m_activate) { if (go) go.SetActive(true); }
        if (m_deactivate != null)
            foreach (GameObject go in m_deactivate) { if (go) go.SetActive(false); }
    }
}
