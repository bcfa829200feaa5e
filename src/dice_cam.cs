/*
 * Drives the dice-board camera. On the first LateUpdate after dice_root exists, an instance that
 * finds sThis empty registers itself there and disables itself; DoWaypoint_in later enables it
 * again and disables LobbyCam. While enabled, it parents itself under follow and, if isRotation is
 * set, snaps to a fixed rotation chosen by dice_root.plate_count. Its coroutines ease a position
 * or an orthographic size along the shared m_dice_arrow_curve; DoLookAt and DoZoom use static busy
 * flags so runs cannot overlap.
 */
using UnityEngine;
using System.Collections;
using DataBase;

public class dice_cam : MonoBehaviour
{
	public const float zoom_in = 1.5f;
	// dice_event_main.cs - is_magic_doorBoss_doing 참조
	public bool isRotation;

	void Awake()
	{
		isRotation = true;
	}


	public static dice_cam sThis = null;


	void LateUpdate ()
	{
		if( dice_root.sThis == null )
			return;

		if( sThis == null )
		{
			sThis = this;
			sThis.enabled = false;
		}	
		
		// follow init
		if( follow && transform.parent != follow )
			transform.parent = follow;

		
		// Plate counts other than 16, 20, 24 and 28 leave the rotation as it is; 16 and 20 use the
		// same quaternion.
		if( isRotation == true )
		{
			// rotation - dice_root의 dice_cam idle때 복구를 위함
			if( dice_root.plate_count == 16 )
			{
				camera.transform.rotation = new Quaternion(-0.11508f, 	0.88112f, 	-0.27782f, 	-0.36498f);
			}
			else if( dice_root.plate_count == 20 )
			{
				camera.transform.rotation = new Quaternion(-0.11508f,	 	0.88112f, 	-0.27782f, 	-0.36498f);
			}
			else if( dice_root.plate_count == 24 )
			{
				camera.transform.rotation = new Quaternion(-0.11189f, 	0.88351f,		-0.27012f, 	-0.36597f);
			}
			else if( dice_root.plate_count == 28 )
			{
				camera.transform.rotation = new Quaternion(-0.10869f,		0.88583f, 	-0.2624f, 	-0.36693f);
			}
		}
	}


	public Transform follow;
	GameObject tempFollow;
	
	public void DoWaypoint_in(bool fast)
	{
		Telrolin.LOOG("DoWaypoint_in");
		sThis.enabled = true;
		LobbyCam.sThis.enabled = false;

		Transform p1 = Telrolin.FindTransform( dice_root.sThis.transform, "cam_way1");
		way0 = Telrolin.FindTransform( dice_root.sThis.transform, "cam_way0" );
		// The cam_way1 position is passed as the start and cam_way0 as the end, so the camera
		// travels from way1 to way0.
		StartCoroutine( DoWaypoint_in_post(p1.position, way0.position, fast) );
	}
	public Transform way0;
	IEnumerator DoWaypoint_in_post(Vector3 p0, Vector3 p1, bool fast)
	{
		camera.orthographic = true;
		camera.orthographicSize = zoom_out;

		if( fast == true )
		{
			yield return null;
			GUIFade.ForceFade_Close();
		}
		else
		{
			float dt = 0f;
			
			// dt grows by scaled deltaTime, so the move takes about one second; the last step can
			// evaluate the curve a little past 1, which is why the position is snapped to p1
			// afterwards.
			while( dt < 1f )
			{
				dt += Time.deltaTime *1f;
				Vector3 pos = Vector3.Lerp(p0, p1, cEffectBox.sThis.m_dice_arrow_curve.Evaluate(dt) );
				this.transform.position = pos;
				yield return null;
			}
		}


		this.transform.position = p1;
		if( follow == null )
		{
			follow = Telrolin.FindTransform( dice_root.sThis.transform, "DicePlate_Center" );
		}


		LobbyCam.isCamMovingWay = false;
	}


	public static bool isDoLookAk;
	public IEnumerator DoLookAt(Vector3 p0, Vector3 p1)
	{
		if( isDoLookAk == true )		yield break;	// to prevent redundant
		isDoLookAk = true;
		

		if( tempFollow == null )
		{
			tempFollow = Telrolin.drawCube(p0, 0.1f, Color.yellow, 0.0f);
			tempFollow.renderer.enabled = false;
		}
		follow = tempFollow.transform;
		
		float dt = 0f;
		while( dt < 1f )
		{
			// A factor of 3 makes this ease, and the one in DoZoom, last about a third of a
			// second.
			dt += Time.deltaTime *3f;
			Vector3 pos = Vector3.Lerp(p0, p1, cEffectBox.sThis.m_dice_arrow_curve.Evaluate(dt) );
			tempFollow.transform.position = pos;
			yield return null;
		}
		tempFollow.transform.position = p1;
		isDoLookAk = false;
	}


	public static float zoom_out;
	public static bool isDoZoom;
	
	public IEnumerator DoZoom(float f0, float f1)
	{
		if( isDoZoom == true )		yield break;	// to prevent redundant
		isDoZoom = true;

		
		float dt = 0f;
		while( dt < 1f )
		{
			dt += Time.deltaTime *3f;
			float z = Mathf.Lerp(f0, f1, cEffectBox.sThis.m_dice_arrow_curve.Evaluate(dt) );
			camera.orthographicSize = z;
			yield return null;
		}
		camera.orthographicSize = f1;
		isDoZoom = false;
	}

	public bool isZoomOut()
	{
		// The comparison is exact, so this is true only after code that sets the size to zoom_out
		// itself, such as DoWaypoint_in_post or a DoZoom whose f1 is zoom_out.
		if( camera.orthographicSize == zoom_out )
			return true;
		else
			return false;
	}
}
