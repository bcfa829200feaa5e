// Stand-in for NGUI's UIWidget: a widget's stored values (color, alpha, size, depth); nothing is drawn.
using UnityEngine;

public class UIWidget : UIRect
{
	Color mColor = Color.white;
	int mWidth = 100;
	int mHeight = 100;
	int mDepth = 0;

	/// <summary>Tint of the widget; its alpha is the widget's alpha.</summary>
	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public int width
	{
		get { return mWidth; }
		set { mWidth = value; }
	}

	public int height
	{
		get { return mHeight; }
		set { mHeight = value; }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	/// <summary>Width divided by height; setting it is a layout hint that nothing here acts on.</summary>
	public float aspectRatio { get; set; }

	/// <summary>The widget's size in its own space.</summary>
	public Vector2 localSize
	{
		get { return new Vector2(mWidth, mHeight); }
	}

	/// <summary>The draw call that renders this widget: none, nothing is rendered.</summary>
	public UIDrawCall drawCall
	{
		get { return null; }
	}
}
