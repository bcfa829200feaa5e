// Stand-in for NGUI's UILabel: the text and font settings, stored and read back exactly; nothing is drawn.
using UnityEngine;

public class UILabel : UIWidget
{
	public string text = string.Empty;
	public int fontSize = 16;
	public Color gradientTop = Color.white;
	public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);
	public UIFont bitmapFont;
}
