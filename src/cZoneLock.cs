/*
 * When enabled, waits up to ten seconds for the animator to reach its BossKey state, waits for
 * that clip to finish, and then counts the filled sockets under SocketBG. With the required number
 * filled, it sets the animator's Done integer to 1 and sets Unlock to 1 on each boss plate's
 * Dice_Lock animator; otherwise both are set to 0. isReadyZoneKey is static and reads the static
 * transforms that Awake stores, so it returns false until an instance has awakened.
 */
using UnityEngine;
using System.Collections;

public class cZoneLock : MonoBehaviour
{
	public static cZoneLock sThis;
	static Transform sMat;
	Animator m_ani;
	static Transform SocketBG_mat;


	void Awake()
	{
		sThis = this;
		sMat = this.transform;
		m_ani = Telrolin.Find_Animator(transform, "AniRoot");
		SocketBG_mat = Telrolin.FindTransform(sMat, "SocketBG");
	}

	public void OnEnable()
	{
		if( sMat == null )
			return;
		
		if( nui_dice.sThis == null )		// animation 時たま null発生
			return;

		if( m_ani == null )
			return;
		
		if( m_ani.gameObject.activeSelf == false )
			return;

		Telrolin.LOOG("cZoneLock-OnEnableeeeeeeeeeeeeeeeee");
		StartCoroutine( OnEnable_post() );
	}

	IEnumerator OnEnable_post()
	{
		float dt = 0.0f;
		while( m_ani != null && m_ani.GetCurrentAnimatorStateInfo(0).IsName("BossKey") == false )
		{
			if( dt > 10f )	break;
			else			dt += Time.deltaTime;

			yield return null;
		}

		while( m_ani != null && m_ani.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f )
		{
			yield return null;
		}
		

		if( isReadyZoneKey() == true )
		{
			m_ani.SetInteger("Done", 1);
			SetBossLock(true);
		}
		else
		{
			m_ani.SetInteger("Done", 0);
			SetBossLock(false);
		}
	}
	void SetBossLock(bool isUnlock)
	{
		cDice_plate[] plate_arr = dice_root.sThis.transform.GetComponentsInChildren<cDice_plate>();
		
		for(int a=0; a<plate_arr.Length; a++)
		{
			if( plate_arr[a].m_name == dice_root.PlateType._Boss.ToString() && plate_arr[a].m_TopObj )
			{
				Animator boss_ani = Telrolin.Find_Animator(plate_arr[a].m_TopObj.transform, "Dice_Lock");
				boss_ani.SetInteger("Unlock" , cMath.bool2Integer(isUnlock) );
			}
		}
	}


	public static bool isReadyZoneKey()
	{
		if( sMat == null )
			return false;
		if( SocketBG_mat == null )
			return false;

		int collected = 0;
		nui_click_treasure2[] socket_arr = SocketBG_mat.GetComponentsInChildren<nui_click_treasure2>(true);
		for(int a=0; a<socket_arr.Length; a++)
		{
			// Any cur_count of 0 or more counts, and inactive sockets are included because true is
			// passed; exactly four are required, so five counted sockets also give false.
			if( socket_arr[a].cur_count > -1 )	// collect
				collected++;
		}

		if( collected == 4 )
			return true;		
		return false;
	}
}
