/*
 * Shows short-lived system messages stacked near the upper middle of the screen, and sends the
 * Escape key to the lobby's back button. AddMessage queues a message with 50 units of height per
 * line. Update removes the oldest message once it is more than 2 seconds old, and OnContent draws
 * the rest as shadowed text. Awake creates the list and opens the control.
 */
using UnityEngine;
using System.Collections.Generic;

public class cGUISystemMessage : GuiControl
{
	public List<SystemMsg>		m_msgs;

	#region MONO
	void Awake() 
	{ 
		bak_ui_scale = m_ui_scale = Telrolin.GetUI_SizeAuto(); 
		m_win_bounds = Telrolin.baseWinSize();
		m_depth = -100000;

		if( m_msgs == null ) {
			m_msgs = new List<SystemMsg>();
			Open();
		}
	}

	public override void Open()
	{
		base.Open();
	}

	public override void Close()
	{
		base.Close();
	}

	/// <summary>
	/// ONCONTENT
	/// </summary>
	public override void OnContent()
	{
		if( Event.current.type != EventType.Repaint ) return;
		if( m_msgs != null ) if( m_msgs.Count == 0 ) return;

		m_world_rect = Telrolin.ComputeMatrix( m_win_bounds, m_ui_scale, 0.5f, 0.5f, 0, 0 );
		float msg_height = 0;
		foreach( SystemMsg m in m_msgs ) msg_height += m.height;
		float draw_text_height = 0;
		Rect textBounds2 = Telrolin.GetRectRate( m_win_bounds, textBounds, 0.5f, 0.3f, false );
		foreach( SystemMsg m in m_msgs ) {
			// With heights 50 and 100, msg_height is 150; the first message is drawn at offset -50
			// and the second at 0, so the newest message sits at the anchor and older ones stack
			// above it.
			Telrolin.DrawShadowText( Telrolin.AddRect( textBounds2, 0, draw_text_height-msg_height+m_msgs[m_msgs.Count-1].height ), m.text, m.color, 22, TextAnchor.MiddleCenter );
			draw_text_height += m.height;
		}
	}
	#endregion
	
	#region UPDATE
	void Update () 
	{
		if( !m_visible ) return;
		if( ResolutionChange( ref bak_win_bounds ) ) {
			
		}
		// At most one expired message is removed per frame.
		if( m_msgs != null ) if( m_msgs.Count > 0 ) if( Time.time - m_msgs[0].startTime > 2 ) m_msgs.RemoveAt(0);

		if( Input.GetKeyUp( KeyCode.Escape ) ) {
			// Escape triggers the lobby back button only while no popup is open.
			if( !GuiControl.isPopup && cGUILobby.GetThis() ) {
				cGUILobby.GetThis().Press_BackBtn();
			}
		}
	}
	#endregion
	
	#region UTIL
	public static void AppQuit()
	{
		Telrolin.LOOG( "Quit" );
		Application.Quit();
	}
	
	public void AddMessage( string text, Color col )
	{
		SystemMsg m_msg = new SystemMsg();
		m_msg.text = text;
		m_msg.color = col;
		string[] sep = new string[]{"\n"};
		string[] prserString = m_msg.text.Split( sep, System.StringSplitOptions.None );
		// A message with 3 lines gets a height of 150.
		if( prserString.Length > 1 ) {
			m_msg.height = 50*prserString.Length;
		}
		else {
			m_msg.height = 50;
		}

		m_msg.startTime = Time.time;
		m_msgs.Add( m_msg );
	}

	#endregion
	
	#region CLASS
	public class SystemMsg
	{
		public string text;
		public Color color;
		public float height;
		public float startTime;
	}	
	#endregion

	Rect textBounds = new Rect(0,0,800,50);
}
