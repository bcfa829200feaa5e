// Stand-in for NGUI's UIRoot: the list of active UI roots (first one is the game's UI root) and the height settings, stored only.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	/// <summary>Every enabled UIRoot, in the order they were enabled.</summary>
	public static List<UIRoot> list = new List<UIRoot>();

	public int manualHeight = 720;
	public int minimumHeight = 320;
	public int maximumHeight = 1536;

	void OnEnable()
	{
		list.Add(this);
	}

	void OnDisable()
	{
		list.Remove(this);
	}
}
