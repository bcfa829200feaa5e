// Stand-in for NGUI's UIPanel: alpha (0 to 1), depth and clip offset, stored and read back; nothing is drawn.
using UnityEngine;

public class UIPanel : UIRect
{
	float mAlpha = 1f;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public int depth;
	public Vector2 clipOffset;
}
