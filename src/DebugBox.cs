/*
 * Shows a debug overlay window that joins a list of values into one label and has a Close button,
 * with each box keyed by an integer id. PlayDebugBox first looks for an existing box tagged
 * "DebugBox" with that id and reuses it; otherwise it instantiates the prefab held in
 * cGUI.sThis.DebugBox. In both cases it then writes the values and anchor position. Awake sets the
 * UI scale and opens the window at once. While visible, Update rechecks the screen size.
 */
using UnityEngine;

public class DebugBox : GuiControl {
	
	//----------------------------------
	public int m_id;
	public object[] m_var;
	public float xx;
	public float yy;

	
	//----------------------------------
	private void Awake() 
	{
		bak_ui_scale = m_ui_scale = Telrolin.GetUI_SizeAuto();
		m_win_bounds = new Rect(0, 0,300, 200);
		
		Open();
	}
	
	// Use this for initialization
	public override void Open () 
	{
		// A depth this low keeps the box drawn above GUI controls that use higher depth values.
		m_depth = -10000;
		
		base.Open ();
	}
	
	private void Close()
	{
		// The object is destroyed rather than hidden, so a later PlayDebugBox with the same id
		// finds nothing and instantiates a fresh box.
		Destroy(gameObject);			
	}
	
	public override void OnContent()
	{
		if( cResourceBox.sThis == null) return;
		
		m_world_rect = Telrolin.ComputeMatrix(m_win_bounds, m_ui_scale, xx, yy, 0, 0);
		
		GUI.Label( m_win_bounds, string.Empty, cResourceBox.sThis.frame1_style);
		
		//--------------------------------------------------------------
		// close
		Rect btn_rect = new Rect(0,0,100,60);
		Rect close_rt = Telrolin.GetRectRate(m_win_bounds, btn_rect, 0.5f, 0.95f);
		if( Telrolin.Button( close_rt, "Close", cResourceBox.sThis.btn_orange_style) ){
			Close();
		}
		
		//----------------------------------
		Telrolin.DefaultTextStyle(20, TextAnchor.MiddleCenter, Color.white);
		
		string str = string.Empty;
		// Each value is followed by a space, so the values (3, "hp") produce "3 hp ".
		for(int i = 0 ; i < m_var.Length ; i++)
		{
			str += m_var[i] + " ";	
		}	
		
		GUI.Label (m_win_bounds, str, cResourceBox.sThis.defaultTextStyle );
		
	}
	
	
	//-------------------------------------
	void Update () 
	{
		if( !m_visible) return;
		
		ResolutionChange( ref bak_win_bounds);
	}
		
	//-------------------------------------
	static public GameObject FindDebugBox(int id){
		
		// Only objects carrying the "DebugBox" tag are searched, and the first one whose id
		// matches is returned. If none matches, the method returns null.
		GameObject[] obj = GameObject.FindGameObjectsWithTag("DebugBox");
	
		if(obj.Length > 0){
			
			for(int i = 0; i < obj.Length; i++)
			{
				if(obj[i].GetComponent<DebugBox>().m_id == id)
					return obj[i];
			}
		}
		
		return null;
	}
	
	static public  GameObject PlayDebugBox(int id, float x, float y, params object[] obj){
		
		GameObject go = FindDebugBox(id);
		if(go)
		{
			go.GetComponent<DebugBox>().m_id = id;
			go.GetComponent<DebugBox>().m_var = obj;
			go.GetComponent<DebugBox>().xx = x;
			go.GetComponent<DebugBox>().yy = y;			
		}
		else
		{
		
			go = Instantiate(cGUI.sThis.DebugBox) as GameObject;			
		
			if(go){
				
				go.GetComponent<DebugBox>().m_id = id;
				go.GetComponent<DebugBox>().m_var = obj;
				go.GetComponent<DebugBox>().xx = x;
				go.GetComponent<DebugBox>().yy = y;
			}
		}
		return go;
	}	
	
	/// <summary>
	/// This overload always uses the anchors 0.01 and 0.5, which OnContent passes to
	/// Telrolin.ComputeMatrix as xx and yy.
	/// </summary>
	static public GameObject PlayDebugBox(int id, params object[] obj){
		
		GameObject go = FindDebugBox(id);
		if(go)
		{
			go.GetComponent<DebugBox>().m_id = id;
			go.GetComponent<DebugBox>().m_var = obj;
			go.GetComponent<DebugBox>().xx = 0.01f;
			go.GetComponent<DebugBox>().yy = 0.5f;			
		}
		else
		{
		
			go = Instantiate(cGUI.sThis.DebugBox) as GameObject;			
		
			if(go){
				
				go.GetComponent<DebugBox>().m_id = id;
				go.GetComponent<DebugBox>().m_var = obj;
				go.GetComponent<DebugBox>().xx = 0.01f;
				go.GetComponent<DebugBox>().yy = 0.5f;
			}
		}
		return go;
	}
}
