/*
 * Builds a textured Unity plane in front of the main camera, sized and placed so that it covers a
 * given screen-pixel rectangle, much like a 2D overlay drawn in 3D. The constructor runs init,
 * which places the plane, parents it to the camera and records its local pose for Reset. SetRect
 * repeats the placement using the plane size that init stored, so init must run first. SetSrcRect
 * selects a texture region, and move, rotate, scale, LocalScale and SetAlpha adjust the plane
 * afterwards.
 */
using System;
using Object = System.Object; 
using Type = System.Type;
using UnityEngine;

public class TelroLinel
{
	public GameObject m_plane;
	public Rect m_rect;
	private Camera m_camera;
	private float m_distance;
	public bool m_visible;

	private float m_depth;
	public float m_alpha;

	Quaternion m_init_rot;
	Vector3 m_init_pos;
	Vector3 m_init_scale;
	
	float m_planeWidth;
	float m_planeHeight;

	float m_init_alpha;

	/// <summary>
	/// m_visible is set before init, which reads it to enable the renderer; the texture is assigned
	/// only after the plane has been placed.
	/// </summary>
	public TelroLinel(Rect rect, Texture tex, float depth = 0){
		m_rect = rect;

		m_plane = GameObject.CreatePrimitive(PrimitiveType.Plane);
		m_plane.name = "TelroLinel";

		m_camera = Camera.main;
		m_distance = 5F;
		m_depth = depth;
		m_alpha = 1.0F;
		m_visible = true;

		init();

		m_plane.renderer.material.mainTexture = tex;
	}

	public void Close(){
		try{
			GameObject.Destroy(m_plane);
		}catch(Exception){}
	}

	public void SetVisible(bool isVisible)
	{
		if (isVisible == m_visible) return;
			
		if (isVisible == false) {
			if(m_plane)		m_plane.renderer.enabled = false;
			m_visible = false;
		} else {
			if(m_plane)		m_plane.renderer.enabled = true;
			m_visible = true;
		}
	}

	public void SetRect(Rect rect)
	{
		// An unchanged rect returns early, so passing the same rect again does not undo earlier
		// move, rotate or scale calls.
		if (rect.x == m_rect.x 
		    &&  rect.y == m_rect.y
		    &&  rect.width == m_rect.width 
		    &&  rect.height == m_rect.height) return;

		m_rect = rect;

		float distance = m_distance + m_depth;

		m_plane.transform.rotation = m_camera.transform.rotation;
		m_plane.transform.Rotate(new Vector3(-90F, 0F, 0F));
		m_plane.transform.position = m_camera.transform.position;
		m_plane.transform.Translate(new Vector3(0F, -distance, 0F));

		// init stores width in m_planeHeight and height in m_planeWidth, so this rebuilds (width,
		// 1, height).
		Vector3 plane_scale = new Vector3(m_planeHeight, 1F, m_planeWidth);
		Vector3 default_scale = new Vector3(plane_scale.x * 0.1F ,1 ,plane_scale.z * 0.1F);

		float rescaleX = Screen.width / m_rect.width;
		float rescaleY = Screen.height / m_rect.height;

		float myratioX = 1.0F / rescaleX;
		Vector3 scale = default_scale;
		scale.x = default_scale.x * myratioX;

		float myratioY = 1.0F / rescaleY;
		scale.z = scale.z * myratioY;

		m_plane.transform.localScale = scale;

		Transform transform = m_plane.transform;
		Vector3 pos = new Vector3(0, 0, 0);

		float ratioX = 1.0F / (Screen.width / m_rect.x);
		pos.x = -plane_scale.x * 0.5F + plane_scale.x * ratioX + plane_scale.x * myratioX * 0.5F;

		float ratioY = 1.0F / (Screen.height / m_rect.y);
		pos.z = plane_scale.z * 0.5F - plane_scale.z * ratioY - plane_scale.z * myratioY * 0.5F;

		transform.Translate(pos);
	}

	public void SetSrcRect(Rect rect)
	{
		if (m_plane.renderer.material.mainTexture == null) return ;

		float texWidth = m_plane.renderer.material.mainTexture.width;
		float texHeight = m_plane.renderer.material.mainTexture.height;

		// These convert pixels to UV fractions; on a 256×256 texture, rect (64,0,128,128) gives
		// scale 0.5 and offset 0.25.
		float scalex = rect.width / texWidth;
		float scaley = rect.height / texHeight;
		float offsetx = rect.x / texWidth;
		float offsety = rect.y / texHeight;

		m_plane.renderer.material.mainTextureScale = new Vector2(scalex, scaley);
		m_plane.renderer.material.mainTextureOffset = new Vector2(offsetx, offsety);
	}

	public void init(){
		if (m_visible == false) {
			m_plane.renderer.enabled = false;
		} else {
			m_plane.renderer.enabled = true;
		}

		float distance = m_distance + m_depth;

		m_plane.transform.rotation = m_camera.transform.rotation;
		// After copying the camera rotation, turning -90° about x makes the plane's local y point
		// back at the camera and its local z point up. Translating by -distance in y then moves
		// the plane forward along the view.
		m_plane.transform.Rotate(new Vector3(-90F, 0F, 0F));
		m_plane.transform.position = m_camera.transform.position;
		m_plane.transform.Translate(new Vector3(0F, -distance, 0F));

		// This is the visible height at that distance, 2·tan(fov/2)·distance, after converting
		// degrees to radians. With fov 60 and distance 5, height ≈ 5.77, and at 16:9 the width ≈
		// 10.26.
		float height = Mathf.Tan(0.01745329F * (Camera.main.fieldOfView * 0.5F)) * distance;
		height = height * 2;
		
		float aspectRatio = (float)Screen.width/(float)Screen.height;
		
		float width = height * aspectRatio;
		Vector3 plane_scale = new Vector3(width, 1, height);

		// Unity's built-in plane is 10 units across, so a factor of 0.1 makes a scale of 1 fill
		// the view.
		Vector3 default_scale = new Vector3(plane_scale.x * 0.1F ,1 ,plane_scale.z * 0.1F);

		m_planeWidth = height;
		m_planeHeight = width;

		float rescaleX = Screen.width / m_rect.width;
		float rescaleY = Screen.height / m_rect.height;

		// This is rect.width / Screen.width; 960 px on a 1920 px screen gives 0.5 of the view
		// width.
		float myratioX = 1.0F / rescaleX;
		Vector3 scale = default_scale;
		scale.x = default_scale.x * myratioX;

		float myratioY = 1.0F / rescaleY;
		scale.z = scale.z * myratioY;

		m_plane.transform.localScale = scale;

		Transform transform = m_plane.transform;
		Vector3 pos = new Vector3(0, 0, 0);

		// The x position is the view's left edge plus the rect offset plus half the rect width,
		// which puts the rect's center there. If rect.x is 0, the float division gives infinity
		// and ratioX becomes 0.
		float ratioX = 1.0F / (Screen.width / m_rect.x);
		pos.x = -plane_scale.x * 0.5F + plane_scale.x * ratioX + plane_scale.x * myratioX * 0.5F;

		float ratioY = 1.0F / (Screen.height / m_rect.y);
		// The sign is reversed from x, so rect.y counts down from the top of the screen.
		pos.z = plane_scale.z * 0.5F - plane_scale.z * ratioY - plane_scale.z * myratioY * 0.5F;

		transform.Translate(pos);

		m_plane.transform.parent = m_camera.transform;

		m_init_rot = m_plane.transform.localRotation;
		m_init_pos = m_plane.transform.localPosition;
		m_init_scale = m_plane.transform.localScale;
	}

	public void Reset(){
		if (m_camera == null) return;
		if (m_plane == null)  return;

		m_plane.transform.localRotation = m_init_rot;
		m_plane.transform.localPosition = m_init_pos;
		m_plane.transform.localScale    = m_init_scale;

		// SetAlpha keeps both values equal, so this only fires when the public m_alpha was
		// assigned directly.
		if(m_alpha != m_init_alpha){
			m_plane.renderer.material.color = new Color(1,1,1,m_alpha);	
		}
	}

	public void move(Vector3 pos){
		m_plane.transform.Translate(pos);
	}

	public void rotate(Vector3 rot){
		m_plane.transform.Rotate(rot);
	}

	public void scale(Vector3 scale){
		Vector3 localScale = m_plane.transform.localScale;
		localScale.x *= scale.x;
		localScale.y *= scale.y;
		localScale.z *= scale.z;
		m_plane.transform.localScale = localScale;
	}

	public void LocalScale(Vector3 scale){
		// Unlike scale, this multiplies the pose recorded by init rather than the current scale,
		// and leaves y unchanged.
		Vector3 localScale = m_init_scale;
		localScale.x *= scale.x;
		localScale.z *= scale.z;
		m_plane.transform.localScale = localScale;
	}

	public void SetAlpha(float alpha){
		if(alpha == m_alpha){
			return;
		}
		m_alpha = alpha;
		m_init_alpha = alpha;
		m_plane.renderer.material.color = new Color(1,1,1,m_alpha);
	}
}
