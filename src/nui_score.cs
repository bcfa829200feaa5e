/*
 * Places and updates an on-screen score label. Awake finds the "Score" root. Awake_post waits
 * until the wave-progress UI exists, then, if that UI is visible, moves the score under the UI's
 * dummy_pos at zero offset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class nui_score : MonoBehaviour
{
	public static nui_score		sThis;
	public static Transform		sMat;

	UILabel score_la;

	void Awake()
	{
		sThis = this;
		sMat = Telrolin.FindTransform(transform, "Score");

		StartCoroutine(Awake_post());
	}

	IEnumerator Awake_post()
	{
		while(cGUIWaveProgress.sThis == null)
			yield return null;

		if(cGUIWaveProgress.isVisible())
		{
			sMat.parent = cGUIWaveProgress.sThis.dummy_pos;
			sMat.localPosition = Vector3.zero;
		}
	}

	public static bool isVisible()
	{
		if(sThis == null)
			return false;

		if(sMat == null)
			return false;

		return sMat.gameObject.gameObject.activeSelf;
	}

	public void Open()
	{
		sMat.gameObject.SetActive(true);

		score_la = Telrolin.Find_UILabel(sMat, "ScoreNum");
	}

	public void Close()
	{
		if(sMat == null)
			return;

		sMat.gameObject.SetActive(false);
	}

	public void Set(int num)
	{
		// score_la is set only in Open, so Open must run before Set. For example, Set(1200) shows
		// "1200".
		score_la.text = num + string.Empty;

	}

}
