// Stand-in for NGUI's UIRoot: the list of active UI roots (first one is the game's UI root) and the height settings, stored only.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	/// <summary>Every enabled UIRoot, in the order they were enabled.</summary>
	public static List<UIRoot> list = new List<UIRoot>();

	// Set by the game (Telrolin) and only kept: the screen is not scaled here.
	public int manualHeight;
	public int minimumHeight;
	public int maximumHeight;

	void OnEnable()
	{
		list.Add(this);
	}

	void OnDisable()
	{
		list.Remove(this);
	}
}
