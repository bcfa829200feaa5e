/*
 * Draws one cropped loading-scene image that moves, scales and fades along the given curves, one
 * instance per Play call. Play instantiates cGUI.sThis.GUIillust and Set passes in the image
 * index, start and end coordinates (x and y as screen position, z as scale), the source crop and
 * the curves. OnContent advances the animation until move_curve reaches 1; if finishClose was
 * given, it then closes and destroys the object. The overridden Close does nothing, so that is how
 * an instance is removed.
 */
using UnityEngine;

public class cGUIillust : GuiControl
{

	public int index;
	public Vector3 m_pic_start_coord;	// 위치값과 스케일값, 미사용 부분 z
	public Vector3 m_pic_end_coord;		// 위치값과 스케일값, 미사용 부분 z
	public Rect m_pic_srcRect;			// 크롭
	public AnimationCurve move_curve;	// 커브 모션
	public AnimationCurve alpha_curve;	// 커브 모션

	bool isClosing = false;	
	float dt = 0;
	float togo = 0;
	float toscale = 0;
	float toalpha = 0;
	Vector3 target_pos;

	#region MONO
	void Awake() 
	{
		bak_ui_scale = m_ui_scale = Telrolin.GetUI_SizeAuto();
		m_win_bounds = Telrolin.screenSize();
		m_depth = -10001;
		Open();
	}
	
	public override void Open()
	{
		dt = 0;
		togo = 0;
		base.Open();
	}

	public override void Close()
	{
	}

	/// <summary>
	/// ONCONTENT
	/// </summary>
	public override void OnContent()
	{
		// Once togo reaches 1, position, scale and alpha stop updating and keep their last values.
		if( togo < 1 ) 
		{
			dt += Time.deltaTime;
			togo = move_curve.Evaluate( dt );
			target_pos = Vector3.Lerp( m_pic_start_coord, m_pic_end_coord, togo );
			toscale = Mathf.Lerp( m_pic_start_coord.z, m_pic_end_coord.z, togo );
			// Alpha is read from elapsed time directly, not from the move progress.
			toalpha = alpha_curve.Evaluate( dt );
		}

		if( isClosing == true && togo >= 1 ) {
			base.Close();
			GameObject.Destroy( this.gameObject );
		}

		Rect new_srcRect = m_pic_srcRect;
		// Converts the crop's top-based y into a y measured from the bottom of the image; with an
		// image 1024 high and a crop at y 100, height 200, this gives 724.
		new_srcRect.y = cGUI.sThis.m_LoadingScene.loading_images[index].height - m_pic_srcRect.height - m_pic_srcRect.y;

		// destRect를 조정하면 되는데... 14-07-31 여기서 걍 조정함.
		float image_ratio = m_pic_srcRect.width / m_pic_srcRect.height;
		// Height is toscale screen heights and width keeps the crop's aspect ratio; a 400x200 crop
		// at toscale 0.5 on a 1080-high screen draws at 1080x540.
		float sizeX = Screen.height * image_ratio * toscale;
		float sizeY = Screen.height * toscale;

		Rect new_destRect = Telrolin.GetRectRate( Telrolin.screenSize(), new Rect( 0, 0, sizeX, sizeY ), target_pos.x, target_pos.y, false );
		Telrolin.DrawTexture( new_destRect, cGUI.sThis.m_LoadingScene.loading_images[index], new_srcRect, toalpha );
	}
	#endregion

	#region UPDATE
	void Update () 
	{
		if( !m_visible ) {
		}
	}
	#endregion


	#region UTIL
	/// <summary>
	/// Resets dt and togo so the animation starts over with the new values.
	/// </summary>
	public void Set( int pic_index, Vector3 start_coord, Vector3 end_coord, Rect srcRect, AnimationCurve move_cv, AnimationCurve alpha_cv, bool finishClose )
	{
		index = pic_index;
		m_pic_start_coord = start_coord;
		m_pic_end_coord = end_coord;
		m_pic_srcRect = srcRect;
		move_curve = move_cv;
		alpha_curve = alpha_cv;	
		isClosing = finishClose;
		dt = 0;
		togo = 0;
	}

	/// <summary>
	/// Returns the new GameObject so the caller can keep or destroy it.
	/// </summary>
	public static GameObject Play( int pic_index, Vector3 start_coord, Vector3 end_coord, Rect srcRect, AnimationCurve move_cv, AnimationCurve alpha_cv, bool finishClose )
	{
		GameObject new_first_ui_character = GameObject.Instantiate( cGUI.sThis.GUIillust ) as GameObject;
		new_first_ui_character.GetComponent<cGUIillust>().Set( pic_index, start_coord, end_coord, srcRect, move_cv, alpha_cv, finishClose );
		return new_first_ui_character;
	}
	#endregion
}
