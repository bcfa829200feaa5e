using UnityEngine;

/// <summary>
/// The 3D reward scene shown after a won mission; it stays hidden until Open.
/// </summary>
public class c3D_Reward : MonoBehaviour
{
    public static c3D_Reward sThis;
    public GameObject m_root;

    void Awake()
    {
        sThis = this;
    }

    public void Open()
    {
        if (m_root) m_root.SetActive(true);
        else gameObject.SetActive(true);
    }
}
