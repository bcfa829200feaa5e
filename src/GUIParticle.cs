/*
 * Single GUI sprite that drifts out from the stored origin of m_rect along a direction set by a
 * random angle. Its distance is the m_curve0 value times speed times 100 pixels. It is drawn
 * scaled and rotated about its own centre. Reset rerolls the start offset, angle, scale and speed
 * from the min/max fields. init copies texSize into the rect, stores the origin and then resets.
 * When the lifetime ends, the sprite restarts if loop is set and otherwise destroys itself.
 */
using UnityEngine;

public class GUIParticle : MonoBehaviour {
	
	//--------------------
	public UnityEngine.Texture2D	m_tex;
	public UnityEngine.Rect m_rect;
	public int				m_depth;
	
	//--------------------
	public AnimationCurve	m_curve0;
	
	private Vector2 pos = new Vector2(0, 0);

	public float angle;
	public float rot;
	
	public Vector2 texSize = new Vector2(50, 50);
	public bool loop = true;
	
	public float lifetime = 5.0f;
	public float scale = 1.0f;
	public float speed = 1.0f;
	public float radius = 1.0f;
	
	#region rndvar
	[HideInInspector] public float angle_min = 0;
	[HideInInspector] public float angle_max = 0;
	[HideInInspector] public float scale_min = 0;
	[HideInInspector] public float scale_max = 0;
	[HideInInspector] public float speed_min = 0;
	[HideInInspector] public float speed_max = 0;
	#endregion
	
	protected Rect m_rect_bak;
	
	float StartRadius = 1.0f;
	
	float startTime;
	
	//-------------------------------
	private void Awake()
	{	
		// Zeroed ranges make the first Reset produce a scale of 0, so nothing is drawn until init
		// is called again with real ranges.
		angle_min = 0;
		angle_max = 0;
		scale_min = 0;
		scale_max = 0;
		speed_min = 0;
		speed_max = 0;
		
		init();
		
		Reset();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnGUI()
	{
		drawParticle();
	}
	
	public void init()
	{
		m_rect.width = texSize.x;
		m_rect.height = texSize.y;
		
		m_rect_bak = m_rect;
		
		GUI.depth = m_depth;
		
		Reset();
	}
	
	protected void Reset()
	{
		startTime = Time.time;
		
		// A random extra offset, between 0 and radius, applied along the same direction.
		StartRadius = Random.Range(0, radius);
	
		angle = Random.Range(angle_min, angle_max);
		scale = Random.Range(scale_min, scale_max);
		speed = Random.Range(speed_min, speed_max);	
				
		float t = 0;					
		float curvKey = m_curve0.Evaluate(t);
		
		Vector3 dir = cMath.Rotate2(new Vector2(1, 0), angle);
		
		// For example, a curve value of 0.5 with speed 2 and direction (1,0) gives pos.x = 100
		// pixels.
		pos.x = curvKey * speed * 100 * dir.x;
		pos.y = curvKey * speed * 100 * dir.y;
	}
	
	protected void drawParticle()
	{
		if (Event.current.type != EventType.Repaint) return;
		
		if(scale <= 0) return;
		
		GUI.matrix = Matrix4x4.identity;
		
		Rect rt = new Rect(0,0, texSize.x, texSize.y);
		
		float pivX = rt.width * 0.5f;
		float pivY = rt.height * 0.5f;
		
		Vector3 dir = cMath.Rotate2(new Vector2(1, 0), angle);
		
		m_rect.x = m_rect_bak.x + pos.x + dir.x * StartRadius;
		m_rect.y = m_rect_bak.y + pos.y + dir.y * StartRadius;
		
		// Subtracting half the size centres the texture on the computed point.
		m_rect.x -= pivX;
		m_rect.y -= pivY;

		GUI.BeginGroup(m_rect);
				
	    GUIUtility.ScaleAroundPivot(new Vector2(scale, scale), new Vector2(pivX, pivY));
		GUIUtility.RotateAroundPivot(rot, new Vector2(pivX, pivY));
		
		GUI.DrawTexture(rt, m_tex);
		GUI.EndGroup();		
		
		float t = Time.time - startTime;
		// Age is normalized to the range 0 to 1 and clamps at 1 after the lifetime, so the curve
		// is sampled over its 0 to 1 span.
		float cv = Mathf.InverseLerp(0.0f, lifetime, t);
		float curvKey = m_curve0.Evaluate(cv);
		
		pos.x = curvKey * speed * 100 * dir.x;
		pos.y = curvKey * speed * 100 * dir.y;
		
		if( t > lifetime)
		{			
			if(loop == true)
			{
				Reset();
			}else{
				Destroy(gameObject);
			}
		}		
	}
	
}
