/*
 * Base class for immediate-mode GUI windows. Open activates the object and sets m_visible, and
 * Close clears it. OnGUI calls the subclass's OnContent at m_depth, but only while the window is
 * visible. The ResolutionChange helpers compare the screen size with a cached rect and recompute
 * m_ui_scale when it differs, returning true only when a change occurred.
 */
using UnityEngine;

public class GuiControl : MonoBehaviour {
	
	//--------------------------------
	public Rect m_rect = new Rect();
	public Rect m_win_bounds;
	public Rect bak_win_bounds;
	public Rect m_world_rect;
	
	//--------------------------------
	public bool m_visible = false;
	public float m_ui_scale = 1.0f;	
	public float bak_ui_scale = 1.0f;
	public int m_depth = -1;
	
	public static bool isPopup = false;
	
	protected virtual void Start()
	{		
	}
	
	// Use this for initialization
	public virtual void Open () {
		
		if(!gameObject.activeSelf) gameObject.SetActive(true);
		
		m_visible = true;
	}
	
	public virtual void Close()
	{
		m_visible = false;
	}
	
	void OnGUI()
	{
		if(m_visible)
		{	
			GUI.depth = m_depth;
			OnContent();
		}
		
	}
	
	public virtual void OnContent(){}
	
	protected bool ResolutionChange( ref Rect bak_screen_bounds){
		
		if(Screen.width != bak_screen_bounds.width || Screen.height != bak_screen_bounds.height)
		{
			// Taking the smaller of the two ratios keeps the UI inside the screen. With a 1280x720
			// base on a 1920x1200 screen, sw is 1.5 and sh is about 1.67, so the scale is 1.5.
			float sw = Screen.width / cResourceBox.sThis.baseResolution.width;
			float sh = Screen.height / cResourceBox.sThis.baseResolution.height ;
			
			if(sw < sh){
				m_ui_scale = sw;
			}else{
				m_ui_scale = sh;
			}
			
			bak_ui_scale = m_ui_scale;
			
			// Only the width and height of the cached rect are updated, and this is what stops the
			// next call from reporting the same change again.
			bak_screen_bounds.width = Screen.width;
			bak_screen_bounds.height = Screen.height;
			
			return true;	
		}

		return false;
	}
	
	/// <summary>
	/// width and height are not used; scale comes from Telrolin.GetUI_SizeAuto.
	/// </summary>
	protected bool ResolutionChange( ref Rect bak_screen_bounds, float width, float height){
		
		if(Screen.width != bak_screen_bounds.width || Screen.height != bak_screen_bounds.height)
		{			
			bak_ui_scale = m_ui_scale = Telrolin.GetUI_SizeAuto();
			
			bak_screen_bounds.width = Screen.width;
			bak_screen_bounds.height = Screen.height;
			
			return true;	
		}

		return false;
	}
	
	protected bool ResolutionChangeWidth( ref Rect bak_screen_bounds){
		
		if(Screen.width != bak_screen_bounds.width || Screen.height != bak_screen_bounds.height)
		{
			// The scale uses the width alone. A 1920-wide screen over a 1280 base gives 1.5,
			// whatever the height.
			float sw = Screen.width / cResourceBox.sThis.baseResolution.width;
			
			m_ui_scale = sw;

			bak_ui_scale = m_ui_scale;
			
			bak_screen_bounds.width = Screen.width;
			bak_screen_bounds.height = Screen.height;
			
			return true;	
		}

		return false;
	}	
}
