// Stand-in for NGUI's UILabel: the text and font settings, stored and read back exactly; nothing is drawn.
using UnityEngine;

public class UILabel : UIWidget
{
	public string text = string.Empty;
	public int fontSize;
	/// <summary>Colours of the text's top and bottom (the game sets them per damage kind); plain white until set.</summary>
	public Color gradientTop = Color.white;
	public Color gradientBottom = Color.white;
	public UIFont bitmapFont;
}
