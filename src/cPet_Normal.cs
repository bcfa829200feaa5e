/*
 * Makes a pet that follows and fights beside its master. FixedUpdate does nothing without a master
 * or DarkLord; on map id -1 it bobs as in the lobby, and otherwise it runs PetPhysics. PetPhysics
 * picks a new random angle around the master every 3 s, moves toward that point with a clamped
 * step, and picks a facing. Pet_Attack looks for a target every m_atk_frequency seconds and starts
 * DoAttack. isDoAttack is set by DoAttack, which freezes movement and blocks new attacks until the
 * animation finishes or times out.
 */
using UnityEngine;
using System.Collections;
using Telrolins;
using Mosframe;
using System;
using DarkTonic.MasterAudio;

public class cPet_Normal : cPet {
	public Vector3 xAccelerate;
	public Vector3 m_side;
	public Vector3 near;
	
	float m_angle;
	bool isRotate_sec = false;
	bool isDoAttack = false;
	float delay0;
	float delay1;

	///////////////////////////////////////
	private void FixedUpdate() {
		if (m_master == null)
			return;
		
		if (DarkLord.sThis == null)
			return;
		if (DarkLord.sThis.m_mapid == -1) {
			FixedUpdate_Lobby();
		}
		else {
		    PetPhysics();
		}
	}
	public void PetPhysics() {
		if(isFreeze) 
			return ;
			
		// Fallback point 0.5 behind and 1 to the right of the master, flattened to y 0. It is used
		// only when near is exactly zero.
		Vector3 target = m_master.transform.position + -m_master.transform.forward * 0.5f + m_master.transform.right;
		target.y = 0;

		if (Telrolin.delay2(ref delay0, 3.0f)) {
			// 마스터위치를 기본으로 잡는다..
			m_angle = UnityEngine.Random.Range(0.0f, 360.0f);

			// Each new angle also opens a 0.5 s window in which the pet turns freely toward the
			// new point.
			StartCoroutine(Rotate_sec());
		}
		
		near = m_master.transform.position + cMath.Rotate4(Vector3.forward, m_angle);
		near.y = 0;
		
		Vector3 vec1 = new Vector3(this.transform.position.x, 0, this.transform.position.z);
		// Distance is taken to the previous m_side, before it is updated below, so speed follows
		// the old goal for one step.
		float dist = Vector3.Distance(m_side, vec1);

		if (near != Vector3.zero) {
			m_side = near;
		} else {
			m_side = target;
		}
		Vector3 dir = m_side - vec1;
		dir.Normalize();
		// The step scales with distance and is capped at 0.1. With dist 2 and dt 0.02 the raw step
		// is 0.12, so 0.1 is used; with dist 1 it is 0.06.
		xAccelerate = dir * Time.smoothDeltaTime * 3.0f * dist;
		xAccelerate = Vector3.ClampMagnitude(xAccelerate, 0.1f);

		if (isDoAttack) {
		} else {
			transform.position	 += xAccelerate;						
		}		

		// Facing priority is: attack target, then 5 units ahead of a running master, then the
		// free-turn point, then the orbit point while it has a target. The master is cast to
		// Player here.
		if (isDoAttack && m_targetActor) {
			LookAtSmooth(m_targetActor.transform.position, 1000);
		} else if ((m_master as Player).isRun()) {
			LookAtSmooth(m_master.transform.position + m_master.transform.forward * 5.0f, 500);
		} else if (isRotate_sec) {
			LookAtSmooth(near, 1200);		// 자유롭게 회전
		} else if (m_targetActor) {
			LookAtSmooth(near, 1000);
		}
	}
	
	IEnumerator Rotate_sec() {
		isRotate_sec = true;
		yield return new WaitForSeconds(0.5f);
		isRotate_sec = false;
	}

	public override void Pet_Attack() {
		if(isFreeze) 
			return ;
		if (isDoAttack)
			return ;
		if (m_master && m_master.isDeath())
			return ;
			
		if (Telrolin.delay2(ref delay1, m_atk_frequency)) {
			// 새로운 타겟 설정.. 최대 최소 범위는 같고..
			m_targetActor = Telrolin.FindNearActorDistanceMaxMin(this, transform.position, 0.02f, 7.0f);
			
			// 매 초 마다 셋팅이므로 가끔씩 해줘도 됨..
			if (m_targetActor && m_targetActor != m_master) {
				StartCoroutine(DoAttack());
			}
		}
	}
	
	/// <summary>
	/// The attack runs in three phases, and each has a time limit so a missing animation cannot
	/// lock the pet. First it waits up to 2 s for the Idle→Attack transition, then resets the
	/// "Attack" int to 0. Next it waits up to 2 s to enter state "Attack". Last it waits up to 3 s
	/// for normalizedTime to reach 1. The worst case is about 7 s with isDoAttack set.
	/// </summary>
	IEnumerator DoAttack() {
		if (isDoAttack)
			yield break;
			
		isDoAttack = true;
	
		m_Animator.SetInteger("Attack", 1);		
		float dt = 0.0f;
		while (m_Animator.GetAnimatorTransitionInfo(0).nameHash != cMonsterBox.Hash_Idle_Attack) {
			if (dt > 2.0f)
				break;
			
			dt += Time.deltaTime;
			yield return null;
		}
		
		m_Animator.SetInteger("Attack", 0);
		
		// 애니메이션 시작, 안해줄 수 있으므로 강제로 끊어야함.
		dt = 0.0f;		
		while (m_Animator && m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Attack") == false) {
			if (dt > 2.0f)
				break;
			
			dt += Time.deltaTime;
			yield return null;
		}
		
		// 애니메이션 시간이 끝나길 기다림
		dt = 0.0f;
		while (m_Animator && m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f) {
			if (dt > 3.0f)
				break;
				
			dt += Time.deltaTime;
			yield return null;
		}
		
		isDoAttack = false;
	}
	
//로비용
	public void DoAttackAniForLobby() {
		StartCoroutine(DoAttackAniForLobby_post());
	}
	/// <summary>
	/// Lobby version: it runs only the first phase and never touches isDoAttack.
	/// </summary>
	IEnumerator DoAttackAniForLobby_post() {
		m_Animator.SetInteger("Attack", 1);		
		float dt = 0.0f;
		while (m_Animator.GetAnimatorTransitionInfo(0).nameHash != cMonsterBox.Hash_Idle_Attack) {
			if (dt > 2.0f)
				break;
			
			dt += Time.deltaTime;
			yield return null;
		}
		
		m_Animator.SetInteger("Attack", 0);
	}
}
