/*
 * Holds shared GUI textures, fonts and styles in one persistent instance, and builds the styles
 * from regions of atlas textures once base0_tex is assigned. Awake registers the first instance in
 * sThis and keeps it across scene loads. It then stores Telrolin.baseWinSize() and starts
 * LoadImage. LoadImage waits frame by frame for base0_tex, then cuts each sprite and writes it
 * into the matching GUIStyle in place. Until that coroutine finishes, the styles hold only their
 * inspector values.
 */
using UnityEngine;
using System.Collections;

public class cResourceBox : MonoBehaviour {
	public static cResourceBox sThis = null;
	public GameObject NPC_spawner;
	public Rect baseResolution;
	
	public Texture2D base0_tex;
	public Texture2D base1_tex;
	public Texture2D base2_tex;	
	public Font m_font;
	public GUIStyle defaultTextStyle;
	public GUIStyle m_red_style;
	public GUIStyle m_empty_style;
		
	public Texture2D dark_tex;
	public Texture2D black_tex;
	public Texture2D focusingLine_tex;
	
	public Texture2D pause_tex;
	public GUIStyle pause_style;
	
	public Texture2D	frame0_tex;
	public GUIStyle		frame0_style;
	public Texture2D	frame1_tex;
	public GUIStyle		frame1_style;	
	public Texture2D	frame2_tex;
	public GUIStyle		frame2_style;
	public Texture2D	frame3_tex;
	public GUIStyle		frame3_style;
	public Texture2D	frame3_half_tex;
	public GUIStyle		frame3_half_style;
	
	public Texture2D	btn_orange_tex;
	public GUIStyle		btn_orange_style;
	public Texture2D	btn_orange_p_tex;

	public Texture2D	btn_brown_tex;
	public GUIStyle		btn_brown_style;
	public Texture2D	btn_brown_p_tex;	
	
	public Texture2D	return_tex;
	public Texture2D	logo_tex;
	
	/// <summary>
	/// Only the first instance becomes sThis and survives scene loads. A later instance is not
	/// registered, yet it still sets its own baseResolution and runs its own LoadImage.
	/// </summary>
	void Awake() {	
		if(sThis==null){
			sThis = this;	
			DontDestroyOnLoad(gameObject);
		}
		baseResolution = Telrolin.baseWinSize();		
		StartCoroutine(LoadImage());		
	}
	
	/// <summary>
	/// Yielding one frame at a time keeps the atlas cutting from ever running on a null base0_tex.
	/// If that texture is never assigned, the coroutine keeps waiting.
	/// </summary>
	IEnumerator LoadImage(){		
		while(base0_tex==null){
			yield return null;			
		}
		// The frame0, frame2 and frame3 styles all use this 50-pixel border on each side.
		RectOffset   border5050 = new RectOffset(50,50,50,50);
				
		// Each region is given as x, y, width and height within the texture passed second. The
		// texture returned becomes the style's background.
		pause_tex = Telrolin.GetTextureCoords(new Rect(910, 250,86,86),base0_tex);
		pause_style.normal.background	= pause_tex;
		pause_style.font				= m_font;

		frame0_tex = Telrolin.GetTextureCoords(new Rect(6, 937, 83,83),base0_tex);
		frame0_style.normal.background	= frame0_tex;
		frame0_style.border				= border5050;

		frame1_tex = Telrolin.GetTextureCoords(new Rect(96, 930, 90,90),base0_tex);
		frame1_style.normal.background	= frame1_tex;
		frame1_style.border				= new RectOffset(40,40,40,40);

		frame2_tex = Telrolin.GetTextureCoords(new Rect(200, 937, 80, 82),base0_tex);
		frame2_style.normal.background	= frame2_tex;
		frame2_style.border				= border5050;

		// Clamp wrap mode stops sampling at the texture edges from wrapping around to the opposite
		// side when the frame is stretched.
		frame2_tex.wrapMode				= TextureWrapMode.Clamp;				
		
		frame3_tex = Telrolin.GetTextureCoords(new Rect(290, 937, 83, 83),base0_tex);
		frame3_style.normal.background	= frame3_tex;
		frame3_style.border				= border5050;

		frame3_half_tex = Telrolin.GetTextureCoords(new Rect(291, 938, 81, 51),base0_tex);
		frame3_half_style.normal.background	= frame3_half_tex;		
		frame3_half_style.border				= new RectOffset(50,50,0,0);
		
		frame3_half_tex.wrapMode				= TextureWrapMode.Clamp;

		btn_orange_tex = Telrolin.GetTextureCoords(new Rect(736, 932, 84, 83),base0_tex);
		btn_orange_style.normal.background	= btn_orange_tex;
		btn_orange_style.border				= new RectOffset(40,40,40,40);

		// The pressed sprite becomes the active background, so the button swaps images while held.
		// Both states use white, centred text at size 25.
		btn_orange_p_tex = Telrolin.GetTextureCoords(new Rect(323, 704, 85, 85),base0_tex);		
		btn_orange_style.active.background	= btn_orange_p_tex;
		btn_orange_style.font				= m_font;
		btn_orange_style.fontSize			= 25;
		btn_orange_style.alignment			= TextAnchor.MiddleCenter;
		btn_orange_style.normal.textColor = btn_orange_style.active.textColor = Color.white;
		
		btn_brown_tex = Telrolin.GetTextureCoords(new Rect(371, 801, 118,118),base0_tex);
		btn_brown_style.normal.background	= btn_brown_tex;
		btn_brown_style.border				= new RectOffset(30,30,30,30);
		
		btn_brown_p_tex = Telrolin.GetTextureCoords(new Rect(630, 798, 118,118),base0_tex);		
		btn_brown_style.active.background	= btn_brown_p_tex;
		btn_brown_style.font				= m_font;
		btn_brown_style.fontSize			= 25;
		btn_brown_style.alignment			= TextAnchor.MiddleCenter;
		btn_brown_style.normal.textColor	= btn_brown_style.active.textColor = Color.white;
		
		btn_brown_tex.wrapMode				= TextureWrapMode.Clamp;
		btn_brown_p_tex.wrapMode			= TextureWrapMode.Clamp;
		
		return_tex = Telrolin.GetTextureCoords(new Rect(727, 13,64,68), base0_tex);
		// The logo comes from base2_tex, which this coroutine does not wait for.
		logo_tex = Telrolin.GetTextureCoords(new Rect(827, 738,190,161), base2_tex);		
	}
}
