using UnityEngine;
using System;


/// <summary>
/// Receives animation events from clips on this object and forwards them to the cActor on the same
/// object; event names must match the clip event names exactly.
/// </summary>
public class cActorEvent : MonoBehaviour
{

	
	public cActor m_actor;
	
	public  cActorEvent()
	{
	}
	
	/// <summary>
	/// Shared scratch buffer for splitting event parameters; it is static, so every instance
	/// overwrites it on each parse.
	/// </summary>
	static string[] temp_arr;
	
#region unity api
	void Awake()
	{
		m_actor = GetComponent<cActor> ();		
	}
#endregion
	
#region  Animation-Event
	
	// #animation-event
	void Event_Attack0( int index)
	{
		m_actor.Event_Attack___Normal( index);
	}
	
	void Event_DefAlarm()
	{
		m_actor.Event_Def___Alarm();
	}
	
	void Event_Attack_Start( int index)
	{
		// Guards against events firing before Awake has found the cActor.
		if( m_actor == null )		return;
		
		m_actor.Event_Attack___Start( index);
		
		if ( m_actor.charType  != CharType.PLAYER ) {
			// Reads the same component as m_actor, so the player's callback gets the attacker
			// itself; archers are excluded from the attack-start notification.
			cActor  offence_actor = GetComponent<cActor> ();
			if( offence_actor.charType != CharType.ARCHER0 )
			{
				Player.sThis.OnOffenceAttackStart(offence_actor);
			}

		}
	}
	
	void Event_Attack_End(int index)
	{
		// 공격후에 
		
		if( m_actor.charType != CharType.PLAYER )
		{
			//공격자의 델리게이트 호출 
			cActor  offence_actor = GetComponent<cActor> ();
			// Only the player runs its own attack-end handler; every other actor just notifies the
			// player.
			Player.sThis.OnOffenceAttackEnd( offence_actor);
		}

		else 
		m_actor.Event_Attack___End( index);
		
		
	}
	
	void Event_Defence_A()
	{
		m_actor.Event_Defence___A();
	}
	
	
	
	void Effect_Speed(GameObject eff)
	{
		
		// A speed of exactly 1 means effects already play at the right rate, so nothing is copied.
		if( m_actor.m_Animator.speed == 1 )		return ;	//공격속도가 안변한 상황에서는 뭐 할 필요가 없당게
		// 만약 변화되었다면  이펙트들도 다 공격속도를 맞춰줘야 하는 상황이가 된다. 이거 개발자도 까먹고 있다가 딸1 퀘스트의 알파늑대할때 무지하게 고생함.
		// 플레이어의 액션들에는 영향을 안주고 append만 한다. 원래 playerx2에 의해 바꿨었는데 이미 이펙트가 플레이어 localScale이 2배에 맞춰저 있는거에 곱해지의 한번 더 바뀜.
		
		if (m_actor.charType == CharType.PLAYER)return ;
		
		// Only attack states are matched, so effects spawned outside Attack, Attack2 or Attack3
		// keep their default speed.
		if( ! m_actor.m_Animator.GetBool( "Attack") && ! m_actor.m_Animator.GetBool( "Attack2") && ! m_actor.m_Animator.GetBool( "Attack3")  ) return ; //attack에 대해서만 처리 해주라
		Telrolin.LOOG( "speed",m_actor.m_Animator.speed);
		Animator[] anims = eff.GetComponentsInChildren<Animator> ();
		for( int i = 0; i < anims.Length; i ++)
		{
			// Example: an animator at speed 1.5 makes every child animator and particle system of
			// the effect play at 1.5.
			anims[ i].speed = m_actor.m_Animator.speed;
		}
		
		ParticleSystem[] particls = eff.GetComponentsInChildren<ParticleSystem> ();
		for( int i = 0; i < particls.Length; i ++)
		{
			particls[ i].playbackSpeed = m_actor.m_Animator.speed;
		}
	}
	
	/// <summary>
	/// The parameter is "duration,boneid,effindex"; a missing field throws on the array index and a
	/// non-numeric one throws in Parse.
	/// </summary>
	void Event_EffIndex_Link( string param )
	{
		//param1 = "duration,boneid,effindex"
		temp_arr = param.Split(',');
		float dt 		=		float.Parse(temp_arr[0]);
		int boneid 	= 		int.Parse(temp_arr[1]);
		int effindex = 		int.Parse(temp_arr[2]);
		Transform parent = getEff_transform( boneid );
		GameObject eff;
		// Passes the bone as the second transform too, so the effect follows the bone, unlike
		// Event_EffIndex which passes null.
		if( m_actor.charType == CharType.PLAYER )		  eff = cEffectBox.sThis.DrawEffectIndex( effindex, parent,parent, dt, true);
		else eff = cEffectBox.sThis.DrawEffectIndex( effindex, parent ,parent, dt, false);
		Effect_Speed( eff);
	}
	
	
	void Event_EffIndex( string param )
	{
		// 공격시 타격 이펙트
		// param1 = "delay,boneid,effindex"
		temp_arr = param.Split(',');
		float dt 		= 		float.Parse( temp_arr[0]);			// 지속시간
		int boneid 	= 		int.Parse( temp_arr[1]);			// 본 ID
		int effindex = 		int.Parse( temp_arr[2]);			// 이펙트 ID
		
		Transform parent = getEff_transform( boneid );
		GameObject eff;
		if( m_actor.charType == CharType.PLAYER )		  eff = cEffectBox.sThis.DrawEffectIndex( effindex, parent, null, dt, true);
		else eff = cEffectBox.sThis.DrawEffectIndex( effindex, parent , null, dt, false);
		Effect_Speed( eff);
		
	}
	
	/// <summary>
	/// Maps an animation-event bone id to a transform; unknown ids fall back to this object.
	/// </summary>
	Transform getEff_transform( int boneid )
	{
		Transform parent = this.transform;
		switch( boneid)
		{
		case 0:
			parent = this.transform;
			break;
		case 1:
			parent = m_actor.m_bone_root;
			break;
		case 2:
			parent =  m_actor.m_bone_LeftHips;
			break;
		case 3:
			parent = m_actor.m_bone_LeftKnee;
			break;
		case 4:
			parent = m_actor.m_bone_LeftFoot;
			break;
		case 5:
			parent = m_actor.m_bone_RightHips;
			break;
		case 6:
			parent = m_actor.m_bone_RightKnee;
			break;
		case 7:
			parent = m_actor.m_bone_RightFoot;
			break;
		case 8:
			parent = m_actor.m_bone_LeftArm;
			break;
		case 9:
			parent = m_actor.m_bone_LeftElbow;
			break;
		case 10:
			parent = m_actor.m_bone_RightArm;
			break;
		case 11:
			parent = m_actor.m_bone_RightElbow;
			break;
		case 12:
			parent = m_actor.m_bone_MiddleSpine;
			break;
		case 13:
			parent = m_actor.m_bone_Head;
			break;
		case 14:
			// If a weapon slot is empty the effect stays on this object's transform.
			if( m_actor.m_left_weapon)
			{
				parent = m_actor.m_left_weapon.transform;
			}
			break;
		case 15:
			if( m_actor.m_right_weapon)
			{
				parent = m_actor.m_right_weapon.transform;
			}
			break;
		default:
			parent = this.transform;
			break;
		}
				
		return parent;
	}
	
	/// <summary>
	/// The parameter is "delay,soundid"; the sound plays at this object's position at the time of
	/// the event.
	/// </summary>
	void Event_SoundIndex( string param )
	{
		// param1 = "delay,effindex"
		temp_arr = param.Split(',');
		float dt 		= 		float.Parse( temp_arr[0]);			// 지속시간
		int snd_id  			= 		int.Parse( temp_arr[1]);			// 사운드  ID
		
		cSoundBox.sThis.PlaySound( snd_id, this.transform.position, dt);
	}
	
	/// <summary>
	/// The parameter is "duration,amount"; the amount is parsed as an integer, so a fractional
	/// value throws.
	/// </summary>
	void Event_CameraZoom( string param )
	{
		//이벤트는 무조건 플레이어 에게만 적용 함.
		if( ! m_actor.isPlayer() ) return ;
		
		temp_arr = param.Split(',');
		
		float dt 		= 		float.Parse( temp_arr[0]);			// 지속시간
		
		int val  			= 		int.Parse( temp_arr[1]);			// 줌인 줌아웃 양
		
		ThirdPersonCamera.sThis.zoom( dt, val);
		
	}
	
	/// <summary>
	/// The parameter is "seconds,count,amount"; all three fields are required.
	/// </summary>
	void Event_CameraShakeUpDown( string param )
	{
		//이벤트는 무조건 플레이어 에게만 적용 함.
		if( ! m_actor.isPlayer() ) return ;
		
		temp_arr = param.Split(',');
		
		float sec 		= 		float.Parse( temp_arr[0]);			// 지속시간
		
		int count  			= 		int.Parse( temp_arr[1]);			// 흔들기 횟수
		
		int amount			=		int.Parse( temp_arr[2]);				// 흔들림 양
		
		ThirdPersonCamera.sThis.shakeUpDown( sec, count, amount);
		
	}
	
	void Event_CameraShakeRight( string param )
	{
		//이벤트는 무조건 플레이어 에게만 적용 함.
		if( ! m_actor.isPlayer() ) return ;
		
		temp_arr = param.Split(',');
		
		float sec 		= 		float.Parse( temp_arr[0]);			// 지속시간
		
		int count  			= 		int.Parse( temp_arr[1]);			// 흔들기 횟수
		
		int amount			=		int.Parse( temp_arr[2]);				// 흔들림 양
		
		ThirdPersonCamera.sThis.shakeRight( sec, count, amount);
	}
	
	/// <summary>
	/// The parameter is "duration,startTerm,speed", where startTerm is the interval between
	/// repeated trail spawns.
	/// </summary>
	void Event_EffObjTrail(string param)
	{
		//param1 = "duration,startTerm,speed"
		temp_arr = param.Split(',');
		float dt 		=		float.Parse(temp_arr[0]);				//duration
		float startTerm	=	float.Parse(temp_arr[1]);		//반복 발사 시간 term
		float speed 		=		float.Parse(temp_arr[2]);	//잔상 발사 속도
		StartCoroutine(m_actor.Draw_ObjTrail( dt, startTerm, speed));
	}
	
	/// <summary>
	/// The parameter is "duration,startTerm,cnt,type"; cnt is the number of trail weapon copies.
	/// </summary>
	void Event_EffObjTrailWeapon(string param)
	{
		//param1 = "duration,startTerm,cnt,type"
		temp_arr = param.Split(',');
		float dt 	=		float.Parse(temp_arr[0]);				//duration
		float startTerm	= 	float.Parse(temp_arr[1]);		//반복 발사 시간 term
		int cnt		=		int.Parse(temp_arr[2]);				// 잔상 무기 갯수
		int type	=		int.Parse(temp_arr[3]);				// 잔상 타입
		
		StartCoroutine(m_actor.Draw_ObjTrailWeapon( dt, startTerm, cnt, type));
	}
	

#endregion
}
