/*
 * Base behaviour for popups tagged "Messagebox". Each instance records its start time. Every
 * frame, each box enables the panel only if it is the earliest-started tagged box, at depth 2000,
 * so when that box is destroyed the next oldest takes over. Static helpers test for boxes, find a
 * box by id and close all tagged boxes. The shared isMessagebox flag is set in Start and cleared
 * by Close and CloseAll.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class Messagebox : MonoBehaviour {
	public int m_id = 0;

	/// <summary>
	/// One static flag for all boxes: any Close clears it, whether or not other boxes remain.
	/// </summary>
	public static bool isMessagebox = false;
	public float m_StartTime;

	void Start () {
		m_StartTime = Time.time;
		isMessagebox = true;
	}

	public static bool isVisible()
	{
		GameObject widget = GameObject.FindGameObjectWithTag("Messagebox");
		if(widget!= null)
			return true;
		return false;
	}

	public virtual void Open ()
	{
		GetComponent<UIPanel>().enabled = true;
		GetComponent<UIPanel>().depth = 2000;
	}

	public virtual void Close()
	{
		isMessagebox = false;
		Destroy(this.gameObject);
	}
	public virtual void Set(string title, string desc)
	{
		StartCoroutine(Set_post(title, desc));
	}

	IEnumerator Set_post(string title, string desc)
	{
		// Waits one frame, so the labels are written after Set has returned.
		yield return null;

		Transform titlemat = Telrolin.FindTransform(transform, "Headline");
		// Only the empty string hides the headline; any other title, including null, is assigned
		// to the label.
		if(title == string.Empty) {
			titlemat.gameObject.SetActive(false);
		} else {
			titlemat.GetComponent<UILabel>().text = title;
		}

		Transform txtmat = Telrolin.FindTransform(transform, "BG_Window_papyrus", "Label");
		txtmat.GetComponent<UILabel>().text = desc;
	}
	
	public static Messagebox FindAncestor()
	{
		float minTime = float.MaxValue;
		Messagebox res = null;

		GameObject[] obj = GameObject.FindGameObjectsWithTag("Messagebox");
		for (int i = 0; i < obj.Length; ++i)
		{
			Messagebox t = obj[i].GetComponent<Messagebox>();
			if (t == null) continue;
			
			// The strict comparison keeps the first box found when start times tie.
			if (minTime > t.m_StartTime)
			{
				res = t;
				minTime = t.m_StartTime;
			}
		}

		if(res) return res;
		return null;
	}
	
	void Update () {
		// Runs on every box every frame, and each call searches the scene for tagged objects.
		if(FindAncestor() == this)
			Open();
	}
	
	public static void CloseAll()
	{
		GameObject[] obj = GameObject.FindGameObjectsWithTag("Messagebox");
		if(obj.Length > 0)
		{
			// Destroy is deferred, so the closed objects stay in the scene until the end of the
			// frame.
			for(int i = 0; i < obj.Length; ++i)
				if(obj[i].GetComponent<Messagebox>() != null) obj[i].GetComponent<Messagebox>().Close();
		}
		isMessagebox = false;
	}
	
	/// <summary>
	/// Returns true if any tagged box has this id; m_id defaults to 0.
	/// </summary>
	public static bool FindMessagebox(int id)
	{
		GameObject[] obj = GameObject.FindGameObjectsWithTag("Messagebox");
		if(obj.Length > 0)
		{
			for(int i = 0; i < obj.Length; ++i)
				if(obj[i].GetComponent<Messagebox>() != null && obj[i].GetComponent<Messagebox>().m_id == id)
					return true;
		}
		return false;
	}

	public static bool FindMessagebox()
	{
		GameObject widget = GameObject.FindGameObjectWithTag("Messagebox");
		if(widget)
			return true;
		return false;
	}
}
