// Stand-in for NGUI's UIGrid: puts its children in cells of cellWidth x cellHeight, maxPerLine to a row (Horizontal) or a
// column (Vertical). Enabling the grid (what the game does after adding children) lays them out in its next Update; the grid
// then switches itself off.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	/// <summary>Cells to a row (or column) before the next one starts; 0 puts every child in one.</summary>
	public int maxPerLine = 0;
	/// <summary>Cell size; 100 by 100 until set (the friend list's rows are laid 100 apart).</summary>
	public float cellWidth = 100f;
	public float cellHeight = 100f;
	/// <summary>Inactive children take no cell.</summary>
	public bool hideInactive = true;

	void Update()
	{
		Reposition();
		enabled = false;
	}

	/// <summary>Places the children in child order: the first at the grid's origin, columns going right, rows going down; each keeps its z.</summary>
	public void Reposition()
	{
		List<Transform> placed = new List<Transform>();
		foreach (Transform child in transform)
		{
			if (!hideInactive || child.gameObject.activeSelf) placed.Add(child);
		}

		for (int n = 0; n < placed.Count; n++)
		{
			int line = (maxPerLine > 0) ? n / maxPerLine : 0;
			int along = (maxPerLine > 0) ? n % maxPerLine : n;
			int column = (arrangement == Arrangement.Horizontal) ? along : line;
			int row = (arrangement == Arrangement.Horizontal) ? line : along;
			Transform child = placed[n];
			child.localPosition = new Vector3(column * cellWidth, -row * cellHeight, child.localPosition.z);
		}
	}
}
