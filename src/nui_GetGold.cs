/*
 * Spawns a floating gold label. Create returns null without a UI root; otherwise it places the
 * effect offset units back along the camera's forward axis, sets the text and destroys it after
 * three seconds. LateUpdate copies the camera's rotation so the label faces it.
 */
using UnityEngine;

public class nui_GetGold : MonoBehaviour {
    public UILabel m_label;

    Transform m_cam;

    static public nui_GetGold Create(string desc, Vector3 pos, float offset, Transform camera)
    {
        if (Telrolin.GetUIRoot() == null)
        {
            return null;
        }
        GameObject go = Instantiate(cEffectBox.sThis.m_eff[145]) as GameObject;
        Vector3 npos = pos + camera.forward * -offset;
        go.transform.position = npos;
        Destroy(go, 3f);
        nui_GetGold gold = go.GetComponent<nui_GetGold>();
        gold.m_label.text = desc;
        gold.m_cam = camera;
        return gold;
    }
    void LateUpdate()
    {
        if (m_cam)
        {
            transform.rotation = m_cam.rotation;
        }
    }
}
