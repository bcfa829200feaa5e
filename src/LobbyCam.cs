/*
 * Moves the lobby camera between named waypoint transforms under the "Lobby_cave" object, using
 * coroutines that lerp its position over about one second for the dice and lobby moves and about a
 * third of a second for the inventory moves. Awake caches the singleton and the start and
 * inventory waypoints, then snaps the camera to the start point. Each public Do* method only
 * starts a coroutine. The static isCamMovingWay flag is checked at the start of the dice and lobby
 * transitions; goDice sets it, and goLobby clears it when it finishes. LateUpdate pins the
 * rotation every frame, so only position is animated.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LobbyCam : MonoBehaviour
{
	/// <summary>
	/// Singleton reference, set in Awake and restored in LateUpdate if it becomes null.
	/// </summary>
	public static LobbyCam sThis;
	public GameObject cave_root;
	/// <summary>
	/// Static, so it is shared by all instances. The inventory moves neither read nor set it.
	/// </summary>
	public static bool isCamMovingWay = false;

	Transform cam_way0;
	Transform cam_InventoryView;

	void Awake()
	{
		sThis = this;
		cave_root = GameObject.Find("Lobby_cave");

		// Cached for the inventory moves; the dice and lobby coroutines look their waypoints up
		// again on each call.
		cam_way0 = Telrolin.FindTransform(cave_root.transform, "cam_way0");
		cam_InventoryView = Telrolin.FindTransform(cave_root.transform, "cam_InventoryView");

		transform.position = cam_way0.position;
	}

	///////////////////////////////////////
	// way !!
	/// <summary>
	/// 시작화면에서 Dice화면으로 가기
	/// </summary>
	public void DoWaypoint_goDice(bool fast)
	{
		StartCoroutine(DoWaypoint_goDice_post(fast));
	}

	IEnumerator DoWaypoint_goDice_post(bool fast)
	{
		if(isCamMovingWay)
			yield break;

		Vector3 p0 = Telrolin.FindTransform(cave_root.transform, "cam_way0").position;
		Vector3 p1 = Telrolin.FindTransform(cave_root.transform, "cam_way1").position;

		Transform screenEff = Telrolin.FindTransform(cGUILobby.GetThis().transform, "TransEffect_Lobby_Dice");
		// Hidden here and turned on again halfway through the slow move.
		screenEff.gameObject.SetActive(false);
		Animator screenEff_ani = Telrolin.Find_Animator(screenEff, "AniRoot");

		isCamMovingWay = true;

		// The fast path skips the animation and the mid-move effect, and the camera jumps straight
		// to p1.
		if(fast)
		{
		}
		else
		{
			bool tran = false;
			float dt = 0.0f;
			// dt grows by deltaTime, so the move lasts about one second. The curve maps dt to the
			// lerp factor. Once dt passes 0.5, the effect is turned on exactly once, and the extra
			// yield there costs one frame.
			while(dt < 1.0f)
			{
				if(!tran && dt > 0.5f)
				{
					screenEff.gameObject.SetActive(true);
					yield return null;
					screenEff_ani.enabled = true;
					StartCoroutine(Off_DarkEff(screenEff_ani.GetComponent<Animator>()));

					tran = true;
				}
				dt += Time.deltaTime * 1.0f;
				Vector3 pos = Vector3.Lerp(p0, p1, cEffectBox.sThis.m_dice_arrow_curve.Evaluate(dt));

				transform.position = pos;
				yield return null;
			}
		}
		// dt usually overshoots 1 on the last frame, so the exact end point is set here.
		transform.position = p1;
		yield return new WaitForSeconds(0.1f);
		// Trans = 2 is the value Off_DarkEff polls for, which ends its wait.
		screenEff_ani.SetInteger("Trans",2);
		nui_dice.sThis.Init(fast);
	}

	IEnumerator Off_DarkEff(Animator ani)
	{
		float dt=0;
		// Waits until the animator reports Trans = 2 or is destroyed, for at most about 3 seconds,
		// then runs the cleanup either way.
		while(ani && ani.GetInteger("Trans")!= 2)
		{
			if(dt>3)
				break;
			dt+= Time.deltaTime;
			yield return null;
		}
		Telrolin.NUI_Dummy(false);
		DarkLord.isGotoDiceBattle= false;
	}

	/// <summary>
	/// Lobby로 가기
	/// </summary>
	public void DoWaypoint_goLobby(bool fast = false)
	{
		StartCoroutine(DoWaypoint_goLobby_post(fast));
	}
	IEnumerator DoWaypoint_goLobby_post(bool fast)
	{
		if(isCamMovingWay)
			yield break;

		nui_dice.sMat.gameObject.SetActive(false);

		Vector3 p0 = Telrolin.FindTransform(cave_root.transform, "cam_way1").position;
		Vector3 p1 = Telrolin.FindTransform(cave_root.transform, "cam_way0").position;

		Transform screenEff = Telrolin.FindTransform(cGUILobby.GetThis().transform, "TransEffect_Lobby_Dice");
		Animator screenEff_ani = Telrolin.Find_Animator(screenEff, "AniRoot");

		if(fast)
		{
		}
		else
		{
			// Turning the object off and then on restarts it; the animator is enabled one frame
			// later.
			screenEff.gameObject.SetActive(false);
			screenEff.gameObject.SetActive(true);
			yield return null;
			screenEff_ani.GetComponent<Animator>().enabled = true;

			yield return new WaitForSeconds(0.3f);
		}
		// Takes camera control back from dice_cam before moving. The flag is set only after the
		// 0.3 s fade-in wait.
		dice_cam.sThis.enabled = false;
		sThis.enabled = true;
		isCamMovingWay = true;

		// The fast path switches to a 35° perspective view at once; the slow path does it at the
		// midpoint, together with Trans = 2.
		if(fast)
		{
			camera.orthographic = false;
			camera.fieldOfView = 35.0f;
		}
		else
		{
			float dt = 0.0f;
			bool trEff = false;
			while(dt < 1.0f)
			{
				if(!trEff && dt > 0.5f)
				{
					camera.orthographic = false;
					camera.fieldOfView = 35.0f;

					screenEff_ani.SetInteger("Trans",2); 
					trEff = true;
				}
				dt += Time.deltaTime * 1.0f;
				Vector3 pos = Vector3.Lerp(p0, p1, cEffectBox.sThis.m_dice_arrow_curve.Evaluate(dt));

				transform.position = pos;
				yield return null;
			}
		}

		transform.position = p1;

		// Reparents the camera under the cave root.
		camera.transform.parent = cave_root.transform; // 원위치

		// The lobby UI panels are re-shown only on the slow path.
		if(!fast)
		{
			Telrolin.FindTransform(cGUILobby.GetThis().transform, "General_BottomButtons").gameObject.SetActive(true);
			Telrolin.FindTransform(cGUILobby.GetThis().transform, "Lobby_Main").gameObject.SetActive(true);
		}
		Telrolin.FindTransform(dice_root.sThis.transform, "Ground").gameObject.SetActive(false);
		nui_dice.m_visible= false;

		isCamMovingWay = false;
	}

	void LateUpdate ()
	{
		if(sThis == null)
			sThis = this;

		// Runs after the Update calls, so the fixed tilt overrides any rotation set earlier in the
		// frame.
		transform.rotation = Quaternion.Euler(7.9f, 180, 0);
	}

	/// <summary>
	/// Inventory로 들어가는 Camera 움직임
	/// </summary>
	public void DoWay_LobbyToInven()
	{
		StartCoroutine(DoWay_LobbyToInven_post());
	}
	IEnumerator DoWay_LobbyToInven_post()
	{
		yield return new WaitForSeconds(0.1f);
		float dt = 0.0f;
		// The 3× speed makes this move take about a third of a second, after a 0.1 s delay.
		while(dt < 1.0f)
		{
			dt += Time.deltaTime * 3.0f;
			float cv = Telrolin.curve(1, dt);
			Vector3 pos = Vector3.Lerp(cam_way0.position, cam_InventoryView.position, cv);

			transform.position = pos;
			yield return null;
		}
		transform.position = cam_InventoryView.position;

		// Starts the tutorial step only when the tutorial is at step 1 and the skill window is
		// closed.
		if(NetworkConnector.characterInfo.TutorialStep == 1 && !nui_LobbySkill.isOpen())
		{
			nui_tutorial.PlayTutorial2(1002);
		}
	}
	/// <summary>
	/// Inventory에서 나가는 Camera 움직임
	/// </summary>
	public void DoWay_InvenToLobby(bool fast)
	{
		StartCoroutine(DoWay_InvenToLobby_post(fast));
	}
	IEnumerator DoWay_InvenToLobby_post(bool fast)
	{
		// With fast set, the camera simply snaps back to the start waypoint.
		if(fast)
		{
		}
		else
		{
			yield return new WaitForSeconds(0.1f);
			float dt = 0.0f;
			while(dt < 1.0f)
			{
				dt += Time.deltaTime * 3.0f;
				float cv = Telrolin.curve(1, dt);
				Vector3 pos = Vector3.Lerp(cam_InventoryView.position, cam_way0.position, cv);

				transform.position = pos;
				yield return null;
			}
		}
		transform.position = cam_way0.position;
	}
}
