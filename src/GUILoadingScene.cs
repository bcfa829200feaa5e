/*
 * Loading screen. Each Open picks a random tip entry from loading_text and shows one of that
 * entry's images, scaled to fit a 500x500 box. It also shows the localized tip text, the logo and
 * a spinning progress circle, over darkened bands at the top and bottom of the screen.
 * LoadingTextLoad parses the text into LOADTEXT entries, SelectInfo picks one of them, and
 * OnContent draws only on repaint events.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

using System;

public class GUILoadingScene : GuiControl {
	
	//----------------------------------
    public Texture2D circleProg;
	
	public Texture2D[] loading_images;
	public TextAsset loading_text;

	//----------------------------------
	public class LOADTEXT{
		
		/// <summary>
		/// Holds boxed ints, each an index into loading_images.
		/// </summary>
		public System.Collections.ArrayList imageNums = null;
		
		public string desc = null;
		
		};
	
	private int m_select = 0;
	
	/// <summary>
	/// The count is only logged here.
	/// </summary>
	public static int loadingCount = 0;
	private string m_select_text = String.Empty;
	
	public List<LOADTEXT> m_loadingInfo = null;
	
	
	//----------------------------------
	private Rect circle_bound = new Rect(0,0,64,64);
	private float m_angle;
	
	private Rect image_bound = new Rect(0,0,500,500);
	private Rect text_bound = new Rect(0,0,400,300);
	private Rect logo_bound = new Rect(0,0,170,140);
	
	//----------------------------------
	private void Awake() 
	{
		bak_ui_scale = m_ui_scale = Telrolin.GetUI_SizeAuto();
		m_win_bounds = Telrolin.baseWinSize();
		
		Telrolin.LOOG(new object[]{"loadingCount", loadingCount});
	}
	
	// Use this for initialization
	public override void Open () {
		
		LoadingTextLoad();
		
		SelectInfo();
		
		base.Open ();	
	}
	
	public override void Close()
	{
		base.Close();	
	}
	
	public override void OnContent()
	{
		if(cResourceBox.sThis == null) return;
		
		if(Event.current.type != EventType.Repaint) return;
		
		drawShadow();
		
		m_world_rect = Telrolin.ComputeMatrix(m_win_bounds, m_ui_scale, 0.5f, 0.5f, 0, 0);
		
		int width_tWidth = loading_images[m_select].width;
        int height_tHeight = loading_images[m_select].height;

		Rect tex_rt = image_bound;
		
		float ratio = 1;
		// Keeps the aspect ratio. An 800x400 image takes the else branch with ratio 0.5 and
		// becomes 500x250. A 400x800 image has ratio 0.5 and becomes 250x500.
		ratio = (float)width_tWidth / (float)height_tHeight;
		
		if(ratio < 1)
		{
			tex_rt.width *= ratio;
			
		}else{
			
			ratio = (float)height_tHeight / (float)width_tWidth;		
			tex_rt.height *= ratio;
			
		}
		
		Rect rt = Telrolin.GetRectRate(m_win_bounds, image_bound, 0.1f, 0.5f);
		Rect rt2 = Telrolin.GetRectRate(rt, tex_rt, 0.9f, 0.5f);
		
		GUI.DrawTexture(rt2, loading_images[m_select]);		

		Telrolin.DefaultTextStyle(25, TextAnchor.MiddleCenter, Color.white);
		// wordWrap is switched on only for this label and then off again, because the same style
		// is shared by other text.
		cResourceBox.sThis.defaultTextStyle.wordWrap = true;
		
		Rect text_rt = Telrolin.GetRectRate(m_win_bounds, text_bound, 0.95f, 0.5f);

		GUI.Label (text_rt, m_select_text, cResourceBox.sThis.defaultTextStyle );
		cResourceBox.sThis.defaultTextStyle.wordWrap = false;
		
		//----------------------------------
		Rect logo_rt = Telrolin.GetRectRate(m_win_bounds, logo_bound, 0.05f, 0f);		
		GUI.Label( logo_rt,  cResourceBox.sThis.logo_tex);
		
		if(Application.isEditor)
		{

			Rect r2 = Telrolin.GetRectRate(m_win_bounds, Telrolin.RectSizeZero(logo_bound, 1f, 0.5f), 0.05f, 1f);
			// Only in the editor, the server URL is drawn under the logo.
			Telrolin.DrawShadowText(r2, AlsaVik.xUnityNetwork.ServerURL, Color.yellow, 20, TextAnchor.MiddleLeft);

		}
		
		drawCircleProg();
	}	
	
	void Update () {
		
		if( !m_visible) return;		
		if(cResourceBox.sThis == null) return;
		
		ResolutionChange( ref bak_win_bounds);
		
	}
	
	void drawShadow()
	{
		Rect fullRt = new Rect(0,0,Screen.width, Screen.height);
		
		// The group clips the full-screen texture, so only the top 15% of the screen is darkened.
		// The bottom group below does the same for the last 15%.
		Rect topRt = new Rect(0,0,fullRt.width, Screen.height * 0.15f);
		// Resetting the matrix makes the bands use raw screen pixels, ignoring the UI scale.
		GUI.matrix = Matrix4x4.identity;
		GUI.BeginGroup(topRt);	
			GUI.DrawTexture(fullRt, cResourceBox.sThis.dark_tex);
		GUI.EndGroup();
		
		float botZero = Screen.height * 0.85f;	
		Rect botRt = new Rect(0, botZero, fullRt.width, Screen.height);
		
		GUI.matrix = Matrix4x4.identity;
		GUI.BeginGroup(botRt);	
			GUI.DrawTexture(fullRt, cResourceBox.sThis.dark_tex);
		GUI.EndGroup();		
	}
	
	void drawCircleProg()
	{
		
		if(Event.current.type != EventType.Repaint) return;
		
		GUI.matrix = Matrix4x4.identity;
		
		Rect rt = new Rect(0,0, circle_bound.width, circle_bound.height);
		
		Rect RT = Telrolin.GetRectRate(m_world_rect, rt, 1,1);
		
		float radius = circle_bound.width * 0.5f;
		
		GUI.BeginGroup(RT);
		// The angle grows by 200 degrees per second of smoothed frame time. The texture is scaled
		// and then rotated about the circle's centre.
		m_angle += Time.smoothDeltaTime * 200.0f;
		GUIUtility.ScaleAroundPivot(new Vector2(m_ui_scale, m_ui_scale), new Vector2(radius, radius));
		GUIUtility.RotateAroundPivot(m_angle, new Vector2(radius, radius));
		GUI.DrawTexture(circle_bound, circleProg);
		GUI.EndGroup();
	}
	
	void LoadingTextLoad()
	{
		string loadTxt = loading_text.text;
	
		string[] loadInfo = loadTxt.Split("\n"[0]);
		
		m_loadingInfo = null;
		m_loadingInfo = new List<LOADTEXT>();
		
		ArrayList ci = new ArrayList();
		
		//----------------------------------
		for(int i=0; i<loadInfo.Length; i++)
		{
			// Any line that contains "//" anywhere is skipped.
			if(loadInfo[i].IndexOf("//") > -1)
				continue;
			
			// The expected format is "message;count;n1;...;nCount", with the tip text on the
			// following line. For example, "message;2;0;3" gives images 0 and 3. A message line
			// must not be the last line, because the next line is read as the text.
			if(loadInfo[i].IndexOf("message;") > -1)
			{
				string[] lineInfo = loadInfo[i].Split(';');
				
				if(lineInfo.Length > 2)
				{
					int s = 0;
					
					LOADTEXT li = new LOADTEXT();
					li.imageNums = new ArrayList();
					
					string token = lineInfo[s++];
					int count = int.Parse(lineInfo[s++]);
					
					for(int j=0; j<count; j++)
					{
						int n = int.Parse(lineInfo[s++]);
						li.imageNums.Add(n);
					}
					
					// Each literal backslash-n in the text becomes a real line break.
					li.desc = loadInfo[i+1].Replace("\\n","\n");
					
					m_loadingInfo.Add(li);
				}
			}
		}
	}
	
	void SelectInfo()
	{
		// There must be at least one entry, and each entry needs at least one image. The upper
		// bound of the int Random.Range is exclusive.
		int sl = UnityEngine.Random.Range(0, m_loadingInfo.Count);
		
		int n = UnityEngine.Random.Range(0, m_loadingInfo[sl].imageNums.Count);
		
		m_select = (int)m_loadingInfo[sl].imageNums[n];
			
		// desc is used as a localization key, not shown as written.
		m_select_text = Localization.Get(m_loadingInfo[sl].desc);
	}
}
