// Stand-in for NGUI's UITexture: the texture and UV rectangle it shows, stored and read back.
using UnityEngine;

public class UITexture : UIBasicSprite
{
	public Texture mainTexture;
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
}
