/// <summary>
/// A singleton camera holder that survives scene loads and switches view modes. SetCameraType
/// toggles the child "Cam_Worldmap" and the UI_Back mesh renderer for each mode, and for Worldmap
/// and Lobby starts UIRoot_cam. UIRoot_cam waits up to 5 seconds for the lobby GUI, then turns its
/// camera off for a frame and back on and sets the panel alpha to 1. NuiCam_reset does the same
/// one-frame off and on cycle for the NUI camera.
/// </summary>
public class cCambox : UnityEngine.MonoBehaviour 
{
	static public cCambox		sThis				= null;
	
	
	public UnityEngine.GameObject	m_gameCam;
	public UnityEngine.GameObject	m_worldmapCam;
	public UnityEngine.GameObject	m_LobbyCam;
	public UnityEngine.GameObject	m_dice_cam;

	
	private void		Awake				()	{
		// Only the first instance registers and is kept across loads; later instances leave sThis
		// unchanged.
		if( sThis == null ) {
			sThis									= this;
			UnityEngine.Object.DontDestroyOnLoad		(this.gameObject);
		}
	}
	
	private void		Enable_WorldmapCam	( bool visible )		{
		UnityEngine.Transform		cam				= Telrolin.FindTransform(transform, "Cam_Worldmap");
		if( cam )	{
			cam.gameObject.SetActive				( visible );
		}
	}
	public	void		SetCameraType		( Camtype type )	{
		if( type == Camtype.Game )	{
			Enable_WorldmapCam						(false);
			
			var back		= UnityEngine.GameObject.Find("UI_Back");
			if( back )	{
				// UI_Back's renderer is hidden in the Game and Worldmap modes and shown only in
				// Lobby.
				back.GetComponentInChildren<UnityEngine.MeshRenderer>().enabled	= false;
			}
		} else if( type == Camtype.Worldmap )	{
			StartCoroutine								(UIRoot_cam(true));
			Enable_WorldmapCam						(true);
			
			UnityEngine.GameObject		cam			= UnityEngine.GameObject.FindGameObjectWithTag("Cam_Worldmap");
			
			var back		= UnityEngine.GameObject.Find("UI_Back");
			if( back )	{
				back.GetComponentInChildren<UnityEngine.MeshRenderer>().enabled	= false;
			}
		} else if( type == Camtype.Lobby )	{
			StartCoroutine								(UIRoot_cam(true));
			Enable_WorldmapCam						(false);
			var back		= UnityEngine.GameObject.Find("UI_Back");
			if( back )	{
				back.GetComponentInChildren<UnityEngine.MeshRenderer>().enabled	= true;
			}
		}
	}
	private System.Collections.IEnumerator	UIRoot_cam	( bool active )	{
		float dt			= 0;
		
		while( cGUILobby.GetThis() == null )	{
			// Stops waiting after about 5 seconds; if the lobby is still missing, nothing is
			// changed.
			if( dt > 5 )	break;
			dt	+= UnityEngine.Time.deltaTime;
			yield return null;
		}
		if( cGUILobby.GetThis() )	{
			if( active )	{
				cGUILobby.GetThis().GetComponentInChildren<UnityEngine.Camera>().enabled	= false;
				// The camera is disabled, then re-enabled on the next frame.
				yield return null;
				cGUILobby.GetThis().GetComponentInChildren<UnityEngine.Camera>().enabled	= active;
				
				cGUILobby.GetThis().GetComponent<UIPanel>().alpha			= 1.0f;
			} else	{
				cGUILobby.GetThis().GetComponentInChildren<UnityEngine.Camera>().enabled	= active;
				cGUILobby.GetThis().GetComponent<UIPanel>().alpha			= 0.0f;
			}
		}
	}

	public void			NuiCam_reset		()	{
		StartCoroutine( NuiCam_reset_post() );
	}
	private System.Collections.IEnumerator	NuiCam_reset_post	()	{
		Telrolin.NUI_Camera().enabled					= false;
		yield return null;
		Telrolin.NUI_Camera().enabled					= true;
		
		cGUILobby.GetThis().GetComponent<UIPanel>().alpha			= 1.0f;
	}
}
