// Stand-in for NGUI's UISprite: the sprite name and atlas it shows, stored and read back.
public class UISprite : UIBasicSprite
{
	public string spriteName;
	public UIAtlas atlas;
}
