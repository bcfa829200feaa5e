/*
 * Activates m_target once this object's UIWidget reaches alpha 1 while the target is inactive,
 * fetching the widget the first time it is needed.
 */
using UnityEngine;

public class ActiveOn : MonoBehaviour
{
	UIWidget m_widget;
	public Transform m_target;
	void Update ()
	{
		if (m_target == null)
		{
			return;
		}

		if (m_target.gameObject.activeSelf)
		{
			return;
		}

		if (m_widget == null)
		{
			m_widget = GetComponent<UIWidget>();
		}

		if (m_widget.alpha >= 1.0f) // 알파가 되면  비활성화 인제 활성화 
		{
			m_target.gameObject.SetActive(true);
		}

		if (m_widget.color.r >= 255)
		{
			m_target.gameObject.SetActive(true);
		}
	}
}
