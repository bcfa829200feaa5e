/*
 * Decides how a Player reacts to an incoming hit. Damage first drops the hit if the player is
 * caught, using a skill, protected, dead or mid up-attack, or if the attacker is blind or dead. It
 * then picks one reaction: a projectile drawn on the body, damage without push, a blocked push,
 * DoHealthUp while rolling, or full damage with flinch, knockback and turning. Damage_base applies
 * the damage, effects, sound, optional shake and a 0.5 second Protect coroutine. A death check
 * follows, and in PVP mode AI run flags change for both players.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Animator))]
public class DamageReceiver : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; Damage does nothing while this or its m_PlayerAi is null.
	/// </summary>
	Player m_actor = null;
	
	// Animator
	Animator m_Animator = null;
	
	void Awake()
	{
		m_Animator 	= GetComponent<Animator>();
		m_actor 	= GetComponent<Player>();
	}

	/// <summary>
	/// Pulses the Damage bool on for 0.1 s; only the full-hit branch starts it.
	/// </summary>
	private IEnumerator AniDamage()
	{
		m_Animator.SetBool("Damage", true);
		yield return new WaitForSeconds(.1f);
		m_Animator.SetBool("Damage", false);
	}
	
	public void Damage(cActor offence, float val, DamType type, DamEffType effType)
	{
		if(m_actor == null) return;
		if(m_actor.m_PlayerAi == null) return;
		
		if(m_actor.isCatch) return;
		if(m_actor.isSkill) return;
		if(m_actor.isProtect) return;
		if(m_actor.isDeath()) return;
		// A positive up-attack animator integer makes the player ignore hits.
		if(m_Animator.GetInteger(cMonsterBox.s_UpAtk_Hash) > 0) return; 

		// offence may be null; Unity's implicit bool makes null or destroyed attackers skip both
		// checks.
		if(offence && offence.isState_blind) return;
		if(offence && offence.isDeath()) return;	
		
		// A Miss only draws -99999 in gray at the middle spine, if set, and skips every later
		// step, PVP included.
		if(type == DamType.Miss)
		{	
			if(m_actor.m_bone_MiddleSpine)
				nui_DamageNumber.sThis.DrawNumber(-99999, m_actor.m_bone_MiddleSpine.position, Color.gray);
			
			return;
		}
		
		// Operating Check 
		if(m_actor.isOperatingObj) m_actor.DoCancelOperate();

		// Offence Pos & Rot
		Vector3 offPos 		= Vector3.zero;
		Quaternion offRot 	= Quaternion.identity;
		// With no attacker, offPos is the player's own position, so impact normalizes a zero
		// vector and comes out zero.
		if(offence == null)
		{
			offPos 	= transform.position;
			offRot	= transform.rotation;
		}
		else
		{
			offPos	= offence.transform.position;
			offRot	= offence.transform.rotation;
		}
		
		// Set Normalize 
		Vector3 impact  	= Vector3.Normalize(offPos - transform.position);

		// impact points toward the attacker. An arrow or axe hitting an attacking player facing
		// the shooter is only drawn on the head, with no damage.
		if(type == DamType.ARROW && 
		   m_actor.m_Animator.GetBool(cMonsterBox.s_Attack_Hash) && 
		   cMath.isForward(m_actor.transform, offPos)
		) cProjectile.DrawArrowBody(m_actor.m_bone_Head.position, offRot, impact);
		
		else if(type == DamType.ThrowAxe && 
		        m_actor.m_Animator.GetBool(cMonsterBox.s_Attack_Hash) && 
		        cMath.isForward(m_actor.transform, offPos)
		) cProjectile.DrawAxeBody(m_actor.m_bone_Head.position, offRot, impact);
		
		else if(type == DamType.NoPush)
		{
			// NoPush damages without shake, flinch, push or turning.
			Damage_base(offence, val, DamEffType.NORMAL, false);
		}

		else if(m_actor.is_Defence())
		{
			// Defending applies no damage; only projectile drawing, a push and the shield effect.
			if(type == DamType.ARROW) 
				cProjectile.DrawArrowBody(m_actor.m_bone_Head.position, offRot, impact);
			
			if(type == DamType.ThrowAxe) 
				cProjectile.DrawAxeBody(m_actor.m_bone_Head.position, offRot, impact);
			
			// IMPACT pushes with -1000; other types use -500 with 10 as third argument.
			if(type == DamType.IMPACT)
				GetComponent<cActorMover>().SetPush_Player(impact, -1000f, 0);
			else
				GetComponent<cActorMover>().SetPush_Player(impact, -500, 10f);
			
			// Placed 0.5 units ahead of the chest bone along the player's facing.
			Vector3 shiled_eff_pos = m_actor.m_bone_Chest.position + transform.forward * .5f;
			cEffectBox.sThis.DrawEffectIndex(2, shiled_eff_pos, null, 3.0f);
		}
				
		else if(m_actor.isRoll) m_actor.DoHealthUp(val);
		else if(m_actor.isCatch) Damage_base(offence, val, DamEffType.NORMAL, true);
		
		else
		{
			Damage_base(offence, val, DamEffType.NORMAL, true);

			StartCoroutine(AniDamage());
			if(type == DamType.IMPACT)
				GetComponent<cActorMover>().SetPush_Player(impact, -2000f, 0f);	
			
			// Faces the attacker unless it is a pet or the player is stunned or frozen.
			if(!(offence && offence.charType == CharType.PET) &&
			   !(m_actor.isState_stun || m_actor.isFreeze))
				m_actor.LookAt(offPos);
		}
				
		// isDeath was false on entry, so this runs only when this hit killed the player.
		if( m_actor.isDeath() )
		{
			m_actor.Remove_Debuff();
			DoDeath();
			StartCoroutine(gameObject.GetComponent<cActorMover>().
			               DeathPush_Player(impact, -1500f, 1000f));
			m_actor.LookAt(offPos);
			cSoundBox.sThis.PlaySound(8, transform.position);
		}
		
		// Stage Mode Check 
		if(cStageWave.sThis.m_gameMode != cStageWave.GAMEMODE.PVP) return;
		
		// PVP AI Mode Disable 
		if(m_actor.m_PlayerAi.AiRun_Mode) m_actor.m_PlayerAi.Enable_AiRunMode(false);
		
		// PVP Remote Player AI 임자모드
		Player remote = offence as Player;
		// Non-Player attackers cast to null and are skipped.
		if(remote)
		 	if(!remote.m_PlayerAi.AiRun_Mode && remote.m_PlayerAi.AiRun_dy0 > 3f)
				remote.m_PlayerAi.Enable_AiRunMode(true);
	}
	
	/// <summary>
	/// Shared damage path used by NoPush and full hits.
	/// </summary>
	void Damage_base(cActor offence, float val, DamEffType effType, bool shake)
	{
		m_actor.DoDamage(offence, val, false, effType);
		m_actor.DrawDamageEff(effType);
		cSoundBox.sThis.PlaySound(7, transform.position);
		// Shake is off only for NoPush.
		if(shake) ThirdPersonCamera.sThis.shakeUpDown(ThirdPersonCamera.sThis.shakeUpDown_sec, 5, 6);
		
		if (cStageWave.sThis.m_gameMode == cStageWave.GAMEMODE.PVP)
			StartCoroutine(m_actor.Protect(0.5f));	// PVP에서는 무조건 0.5초 
		else
			StartCoroutine(m_actor.Protect(0.5f));
	}
	
	void DoDeath()
	{
		m_actor.DoDeath();
	}
}
