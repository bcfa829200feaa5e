/*
 * Shows a stage's story scene: a character illustration slides in, then a dialogue box rises from
 * below and its text fades in, and each left click moves to the next line. TextLoad splits the
 * story_text asset into semicolon-separated records tagged with a stage number. Open takes the
 * stage from NetworkConnector.stageInfo.Count, and GetDialogueStep walks that stage's records
 * using m_step for the record and m_step2 for the line inside it. The animation progress values
 * m_dt, m_tt and m_ff advance on each repaint in OnContent and are rewound by ResetAni and
 * ResetAni_Text. Close_post stores the stage in PlayerPrefs so the next Open skips a stage whose
 * story was already shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class cGUIStoryTelling : GuiControl
{
	public TextAsset		story_text;

	/// <summary>
	/// Indexed by image index: width scales the drawn illustration relative to screen height, and x
	/// and y shift it horizontally and vertically.
	/// </summary>
	public Rect[] m_crop;

	public int				m_stage;			// 스테이지 구분을 할 (맵,스테이지)
	public List<StoryTellingTEXT> m_StoryTellingInfo;

	private int m_imgidx;
	private bool m_isLeft;
	private string m_dialogueText = string.Empty;
	/// <summary>
	/// m_step counts the current stage's records already finished; m_step2 is the index of the next
	/// dialogue line inside the current record.
	/// </summary>
	public int m_step = 0;
	public int m_step2 = 0;

	Rect dialogue_bounds = new Rect( 0, 0, 700, 150 );
	Rect text_bounds = new Rect( 0, 0, 650, 100 );
	Rect m_screen_bounds;
	/// <summary>
	/// m_dt is the 0..1 slide progress of the illustration, m_tt the rise of the dialogue box and
	/// m_ff the text alpha; each grows by deltaTime*3, so each finishes in about a third of a
	/// second.
	/// </summary>
	float m_dt = 0;
	float m_dt2 = 0;
	float m_dt3 = 0;
	public AnimationCurve m_cruve0;
	float m_tt = 0;
	float m_tt2 = 0;
	float m_tt3 = 0;
	float m_ff = 0;
	public AnimationCurve m_cruve1;

	/// <summary>
	/// Number of records whose stage equals m_stage, recounted by GetDialogueStep; zero makes Open
	/// return without showing anything.
	/// </summary>
	int total_len = 0;

	#region MONO
	void Awake() 
	{
		bak_ui_scale = m_ui_scale = Telrolin.GetUI_SizeAuto(); 
		m_win_bounds = Telrolin.baseWinSize();

		TextLoad();
	}

	public void init()
	{
		TextLoad();	
	}

	public override void Open()
	{
		Telrolin.LOOG( "cGUIStoryTelling-Open" );
		// Close_post saves the stage it showed under this key, so an equal value means this
		// stage's story was already seen; PlayerPrefs.GetInt returns 0 for a missing key.
		if( PlayerPrefs.GetInt( "GUIStoryTelling" ) == NetworkConnector.stageInfo.Count ) {
			Close();
			return;
		}
		isPopup = true;

		m_stage = NetworkConnector.stageInfo.Count;
		m_step = 0;
		m_step2 = 0;
		total_len = 0;

		// Sets total_len and loads the first record's image, side and first line before anything
		// is drawn.
		GetDialogueStep( m_stage );
		// Returning before base.Open leaves the control hidden and the lobby panels untouched when
		// the stage has no records.
		if( total_len == 0 ) return;

		if( cGUILobby.GetThis() )
		{
			cGUILobby.GetThis().Lobby_Main.gameObject.SetActive(false);
			cGUILobby.GetThis().General_BottomButtons.gameObject.SetActive(false);
			cGUILobby.GetThis().General_TopBg.gameObject.SetActive(false);
		}

		base.Open();
	}

	/// <summary>
	/// Same flow as Open but without the PlayerPrefs check and without changing m_stage, so it
	/// plays whatever stage is already set on the component.
	/// </summary>
	public void Open_test()
	{
		Telrolin.LOOG( "cGUIStoryTelling-Open" );
		isPopup = true;

		m_step = 0;
		m_step2 = 0;
		total_len = 0;

		GetDialogueStep( m_stage );
		if( total_len == 0 ) return;

		if( cGUILobby.GetThis() )
		{
			cGUILobby.GetThis().Lobby_Main.gameObject.SetActive(false);
			cGUILobby.GetThis().General_BottomButtons.gameObject.SetActive(false);
			cGUILobby.GetThis().General_TopBg.gameObject.SetActive(false);
		}

		base.Open();
	}

	public override void Close()
	{ 
		// The coroutine restores the lobby panels and saves the stage 0.2 seconds after base.Close
		// hides this control.
		StartCoroutine( Close_post() );
		base.Close(); 
	}

	IEnumerator Close_post()
	{
		yield return new WaitForSeconds( 0.2f );
		isPopup = false;
		cGUILobby.GetThis().Lobby_StoryMode.gameObject.SetActive(true);
		cGUILobby.GetThis().General_TopBg.gameObject.SetActive(true);

		// Marks this stage as seen so Open closes at once for it next time.
		PlayerPrefs.SetInt( "GUIStoryTelling", m_stage );
	}

	/// <summary>
	/// ONCONTENT
	/// </summary>
	public override void OnContent()
	{
		// Illustration is drawn first so the dialogue box and text appear on top of it.
		drawIllust( m_imgidx, m_isLeft );
		drawDialogue( m_dialogueText );

		// Places the small close button near the top of the window.
		Telrolin.ComputeMatrix( m_win_bounds, m_ui_scale, 0.5f, 0.5f, 0, 0 );
		Rect imgRt = new Rect( 0, 0, 30, 30 );
		Rect imgRt2 = Telrolin.GetRectRate( m_win_bounds, imgRt, 0.01f, 0, false );
		if( GUI.Button( imgRt2, cResourceBox.sThis.frame3_tex ) ) {
			Close();
		}
	}

	void drawIllust( int imageIdx, bool isLeft )
	{
		// Drawing only on Repaint keeps m_dt advancing once per frame instead of once per GUI
		// event.
		if( Event.current.type != EventType.Repaint ) return;

		float image_ratio = (float)cGUI.sThis.m_LoadingScene.loading_images[imageIdx].width / (float)cGUI.sThis.m_LoadingScene.loading_images[imageIdx].height;
		float adjust = (float)Screen.height/(float)Screen.width;

		Rect myDestRect = new Rect( 0, 0, (float)Screen.width, (float)Screen.height );
		float my_width = m_crop[imageIdx].width;
		// Width reduces to Screen.height * image_ratio * my_width, so the image keeps its aspect
		// ratio and its height is my_width screen heights; a 1000x500 image with crop width 1 on a
		// 1920x1080 screen becomes 2160x1080.
		m_screen_bounds = new Rect( 0, 0, Screen.width * adjust * image_ratio * my_width, Screen.height * my_width );
		Rect srcRect2 = Telrolin.GetRectRate( myDestRect, m_screen_bounds, 1, 1, false );

		if( isLeft ) {
			Vector2 pivotPoint = new Vector2(Screen.width/2, Screen.height/2);
			// A left-side illustration is mirrored horizontally around the screen centre.
			GUIUtility.ScaleAroundPivot(new Vector2(-1, 1), pivotPoint);
		}
		
		m_dt+=Time.deltaTime*3;
		m_dt = Mathf.Clamp( m_dt, 0, 1 );
		m_dt2 = m_cruve0.Evaluate( m_dt );
		// Mathf.Lerp clamps its factor, so when the curve gives 0 the x offset is (crop.x + 1)
		// units and when it gives 1 it is 2 * crop.x units, where a unit is Screen.height *
		// my_width pixels; this produces the slide-in.
		m_dt3 = Mathf.Lerp(1,m_crop[imageIdx].x, m_dt2);
		srcRect2.x+=(m_crop[imageIdx].x+m_dt3) * Screen.width * adjust * my_width;
		srcRect2.y+=m_crop[imageIdx].y * Screen.height * my_width;
		GUI.DrawTexture( srcRect2, cGUI.sThis.m_LoadingScene.loading_images[imageIdx] );		
	}

	/// <summary>
	/// Gates drawDialogue: the box appears only after the illustration has finished sliding.
	/// </summary>
	bool isIllustMove_End()
	{
		if( m_dt >= 1 ) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Update ignores clicks until the box has fully risen.
	/// </summary>
	bool isDialogueMove_End()
	{
		if( m_tt >= 1 ) {
			return true;
		}
		return false;
	}
	void drawDialogue( string text )
	{
		if( Event.current.type != EventType.Repaint ) return;

		if( isIllustMove_End() )
		{
			// The dialogue box is anchored at the bottom centre of the window.
			m_world_rect = Telrolin.ComputeMatrix( m_win_bounds, m_ui_scale, 0.5f, 1, 0, 0 );
			m_tt+=Time.deltaTime*3;
			m_tt = Mathf.Clamp( m_tt, 0, 1 );
			m_tt2 = m_cruve1.Evaluate( m_tt );
			// Offset runs from the full box height (150) when the curve is 0 down to 0 when it is
			// 1, so the box slides up into place.
			m_tt3 = (1-m_tt2) * dialogue_bounds.height;
			Rect dialogue_bounds2 = Telrolin.GetRectRate( m_win_bounds, dialogue_bounds, 0.5f, 0.97f, false );

			dialogue_bounds2.y += m_tt3;
			GUI.Label( dialogue_bounds2, string.Empty, cResourceBox.sThis.frame1_style );
			if( isDialogueMove_End() )
			{
				m_ff+=Time.deltaTime*3;
				m_ff = Mathf.Clamp( m_ff, 0, 1 );
				// wordWrap is switched on for this shared style only while drawing and switched
				// off again below.
				cResourceBox.sThis.defaultTextStyle.wordWrap = true;

				GUI.color = new Color( 1, 1, 1, m_ff );
				Rect text_bounds2 = Telrolin.GetRectRate( dialogue_bounds2, text_bounds, 0.5f, 0.5f, false );
				Telrolin.DefaultTextStyle( 25, TextAnchor.UpperLeft, Color.black );
				// A black copy is drawn first at the rect from AddRect(…, 2, 2), then the white
				// text at the original rect, giving a shadow behind it.
				Rect text_bounds3 = Telrolin.AddRect( text_bounds2, 2,2);
				GUI.Label( text_bounds3, text, cResourceBox.sThis.defaultTextStyle );
				Telrolin.DefaultTextStyle( 25, TextAnchor.UpperLeft, Color.white );
				GUI.Label( text_bounds2, text, cResourceBox.sThis.defaultTextStyle );
				// Restores full opacity so the text fade does not carry over to later GUI drawing.
				GUI.color= Color.white;
				cResourceBox.sThis.defaultTextStyle.wordWrap = false;
			}
		}
	}

	/// <summary>
	/// Used when a new record starts; ResetAni_Text only restarts the text fade for the next line
	/// of the same record.
	/// </summary>
	void ResetAni()
	{
		m_dt = 0;
		m_dt2 = 0;
		m_dt3 = 0;
		m_tt = 0;
		m_tt2 = 0;
		m_tt3 = 0;
		m_ff = 0;
	}

	void ResetAni_Text()
	{
		m_ff = 0;
	}

	/// <summary>
	/// Counts the stage's records into total_len, closes if all were shown, then finds the
	/// m_step-th matching record, loads its image and side, takes its next line and advances
	/// m_step2 and m_step.
	/// </summary>
	void GetDialogueStep( int stage )
	{
		int dialo_len = 0;
		int find_idx = 0;

		for( int lp=0; lp<m_StoryTellingInfo.Count; lp++ ) {
			if( m_StoryTellingInfo[lp].stage == stage ) {
				dialo_len++;
				find_idx = lp;
			}
		}
		total_len = dialo_len;

		// After Close the method keeps going, but no record has cur_idx equal to m_step, so the
		// second loop changes nothing.
		if( m_step == total_len ) {
			Close();
		}

		Telrolin.LOOG( "Next~~~", stage, m_step, m_step2, total_len, find_idx );

		int cur_idx = 0;
		for( int lp=0; lp<m_StoryTellingInfo.Count; lp++ )
		{
			if( m_StoryTellingInfo[lp].stage == stage )
			{
				if( cur_idx == m_step )
				{
					m_imgidx = m_StoryTellingInfo[lp].imageidx;
					// An appear value other than "R" or "L" leaves m_isLeft as the previous record
					// set it.
					string appear_str = m_StoryTellingInfo[lp].appear;
					// 이미지가 우측에 배치되는 경우
					// 이미지는 좌측 기본 배치이다.
					if( appear_str == "R" ) {
						m_isLeft = false;
					}
					else if( appear_str == "L" ) {
						m_isLeft = true;
					}
					// m_step2 of 0 means the first line of a record, so the whole slide-in
					// animation restarts.
					if( m_step2 == 0 ) ResetAni();

					// 텍스트
					if( m_step2 < m_StoryTellingInfo[lp].dialogue.Length ) {
						m_dialogueText = m_StoryTellingInfo[lp].dialogue[m_step2++];
						ResetAni_Text();
					}
					// Checked in the same call, so a record's last line moves m_step on at once;
					// the next click starts the next record, or closes after the last one.
					if( m_step2 == m_StoryTellingInfo[lp].dialogue.Length ) {
						m_step++;
						m_step2 = 0;
					}
					break;
				}
				cur_idx++;
			}
		}
	}

	void Update()
	{
		if( !m_visible ) return;
		if( cResourceBox.sThis == null ) return;

		ResolutionChange( ref bak_win_bounds );

		// m_tt is reset only when a new record begins, so within a record every click advances
		// right away, while a new record waits for the box to rise.
		if( Input.GetMouseButtonDown(0) && isDialogueMove_End() ) {
			GetDialogueStep( m_stage );
		}
		// Right click closes the scene only when running in the editor.
		if( Application.isEditor ) {
			if( Input.GetMouseButtonDown(1) ) {
				Close();
			}
		}

	}
	#endregion

	#region STORY TELLING DATA
	// 데이터는 PC에서 로드
	public class StoryTellingTEXT
	{
		public int stage;// 맵 - 스테이지 번호
		public string name;//캐릭터 이름
		public int imageidx;//이미지 idx
		public string appear;//캐릭터 등장 방향
		/// <summary>
		/// Filled from the number of '/'-separated pieces, not from the count field in the text.
		/// </summary>
		public int dialogue_count;//대사 갯수
		public string[] dialogue;//캐릭터 대사
	}

	/// <summary>
	/// Each line has the form stage;name;imageidx;appear;count;textkey. The text key is localized,
	/// '#' characters are removed and the result is split on '/' into dialogue lines.
	/// </summary>
	void TextLoad()
	{
		Telrolin.LOOG("스토리텔링 로딩중");
		string xml_text = story_text.text;

		string[] sep = new string[] { "\n" };
		string[] split_str = xml_text.Split( sep, System.StringSplitOptions.None );
		// The list is rebuilt on each call, so init reloads the story from scratch.
		m_StoryTellingInfo = null;
		m_StoryTellingInfo = new List<StoryTellingTEXT>();
		System.Collections.ArrayList pars_info_array = new System.Collections.ArrayList();

		for( int lp=0; lp<split_str.Length;lp++ )
		{
			// Any line containing "//" anywhere is skipped, as are lines without ';'.
			if( split_str[lp].IndexOf("//") > -1 ) continue;
			if( split_str[lp].IndexOf( ";" ) > -1 ) {
				string[] totalsep = new string[] { ";" };
				string[] totalstr = split_str[lp].Split( totalsep, System.StringSplitOptions.None );
				// Lines that split into two or fewer fields are ignored.
				if( totalstr.Length <= 2 ) continue;

				int xmlidx = 0;
				StoryTellingTEXT story = new StoryTellingTEXT();
				int stage = int.Parse( totalstr[xmlidx ++] );			// 맵 - 스테이지
				string charname = totalstr[xmlidx++].Trim();			// 캐릭터 이름
				int imageidx = int.Parse( totalstr[xmlidx++] );			// 이미지의 고유 번호
				string appear = totalstr[xmlidx++].Trim();				// 캐릭터의 등장범위

				int txt_counts = int.Parse( totalstr[xmlidx++] );		// 캐릭터 대사의 갯수

				string[ ] textounts = new string[txt_counts];			// 캐릭터 대사
				string txt = totalstr[xmlidx++];
				// The last field is a localization key, not the dialogue itself.
				txt = Localization.Get(txt.Trim());
				txt = txt.Replace( "#", string.Empty );
				textounts = txt.Split(new char[]{'/'});
				
				story.stage = stage;
				story.name = charname;
				story.imageidx = imageidx;
				story.appear = appear;
				story.dialogue_count = textounts.Length;
				story.dialogue = textounts;
				m_StoryTellingInfo.Add( story );
			}
		}
	}
	#endregion
}
