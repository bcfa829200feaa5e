/*
 * Shows a world map by creating the ui_map prefab while visible and destroying it once hidden.
 * Open hides lobby panels and the children of the scene's "Lobby_cave" object; Close brings them
 * back and switches the camera to the lobby type.
 */
using UnityEngine;

public class cGUIWorldmap : GuiControl
{
	public GameObject ui_map;
	private GameObject map;
	#region VAR
	GameObject m_lobby_cave;
	#endregion
	#region MONO
	void Awake() 
	{ 
		bak_ui_scale = m_ui_scale = Telrolin.GetUI_SizeAuto(); 
		m_win_bounds = Telrolin.baseWinSize();
	}
	
	public void Open()
	{
		// Looked up on each Open; if it is not found, visible_lobby_cave does nothing.
		m_lobby_cave = GameObject.Find("Lobby_cave");

		visible_lobby_cave( false );

		if( cGUILobby.GetThis() )
		{
			cGUILobby.GetThis().Lobby_Main.gameObject.SetActive(false);
			cGUILobby.GetThis().General_BottomButtons.gameObject.SetActive(false);
			cGUILobby.GetThis().General_TopBg.gameObject.SetActive(true);
		}
		
		base.Open();
	}

	public void Close()
	{ 
		// 카메라 Type를 인게임 확대 상황에서 로비로 강제 변경
		cCambox.sThis.SetCameraType( Camtype.Lobby );

		visible_lobby_cave( true );
		
		base.Close(); 
	}
	
	#region UPDATE
	void Update () 
	{
		if( !m_visible ) {
			if( map ) {
				Destroy( map );
			}
			return;
		}
	
		// The map is created lazily on the first visible frame and placed at height 50.
		if( !map ) {
			map = GameObject.Instantiate( ui_map ) as GameObject;
			map.transform.position = new Vector3( 0, 50, 0 );
		}

		ResolutionChange( ref bak_win_bounds );
	}
	#endregion
	#endregion

	/// <summary>
	/// Children on the "Ground" layer stay active and only their renderer is toggled; every other
	/// child is activated or deactivated.
	/// </summary>
	void visible_lobby_cave(bool isVis) {
		// 로비 cave영향 없애기
		if( m_lobby_cave ) {	
			for( int i = 0; i < m_lobby_cave.transform.childCount; i++ ){
				Transform obj = m_lobby_cave.transform.GetChild (i);

				// 바닥 이벤트 ground layer 만 꺼주고 나머지는 상황에 맞게 활성화
				if( obj.gameObject.layer == LayerMask.NameToLayer("Ground") )
					obj.renderer.enabled = isVis;
				else
					obj.gameObject.SetActive(isVis);
			}
		}
	}
}
