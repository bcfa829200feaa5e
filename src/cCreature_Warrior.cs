/*
 * Warrior creature that tries to dodge-roll when a player starts an attack on it. During its
 * normal attack event it hits a target in a short frontal cone. Each frame it turns toward and
 * attacks its target and runs its knock-down recovery. Rolls are gated by many state flags and a 3
 * second lock coroutine. Recovery steps the Damage3/Damage4 and DamageWakeup animator integers
 * through staged values, one condition per frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class cCreature_Warrior : cCreature
{
	bool RollLock;
    public cCreature_Warrior()
    { 
    }

    public override void OnOffenceAttackStart (cActor offence)
	{
		StartCoroutine (DoRoll (offence));
	}

	public override void Event_Attack___Normal (int index)
	{
		if (m_targetActor == null)
			return;
		// Damage lands only within 45 degrees of forward and under 2 units away; the variable
		// named dot holds that distance.
		Vector3 dir = m_targetActor.transform.position - transform.position;
		float angle = Vector3.Angle (transform.forward, dir);
		float dot = Vector3.Distance (m_targetActor.transform.position , transform.position);
		if (angle < 45 && dot < 2f) {
			m_targetActor.DoDamageReceiver (cActor.GetMonsterDamage (this, m_targetActor), false, DamType.NORMAL, DamEffType.NORMAL, this);
		}
	}

	IEnumerator DoRoll(cActor offence)
	{
		if (RollLock) yield break;
		if (isRoll) yield break;

		if (offence == null) yield break;

		// Only a player's attack can trigger a roll.
		if (offence.charType != CharType.PLAYER) yield break;

		if (isMon_down_hit) yield break;
		if (isDeath()) yield break;
		if (isRagDoll) yield break;
		if (isFloating) yield break;
		if (isHang) yield break;
		if (isStop_delay) yield break;
		if (isFreeze) yield break;
		if (isState_stun) yield break;

		// Probes 3, 4 and 5 units out, first away from the attacker and then toward it, each
		// turned by cMath.Rotate4 with a random integer from -30 to 29. Any probe that fails
		// isPointInEdge rejects that direction. If both are rejected, no roll happens.
		bool isBreak = false;
		Vector3 checkdown = Vector3.zero;
		Vector3 dir = (transform.position - offence.transform.position).normalized;
		dir = cMath.Rotate4 (dir, UnityEngine.Random.Range (-30, 30));
		for (int i=0; i<3; i++) {
			checkdown = transform.position + dir * (i + 3);
			if (Telrolin.isPointInEdge (checkdown)) {
				continue;
			} else {
				isBreak = true;
			}
		}
		if (isBreak) {
			isBreak = false;
			dir = (offence.transform.position - transform.position).normalized;
			dir = cMath.Rotate4 (dir, UnityEngine.Random.Range (-30, 30));
			 checkdown = Vector3.zero;
			for (int i=0; i<3; i++) {
				checkdown = transform.position + dir * (i + 3);
				if (Telrolin.isPointInEdge (checkdown)) {
					continue;
				} else {
					isBreak = true;
				}
			}
		}
		// checkdown now holds the farthest probe, 5 units out, which the roll faces.
		if (isBreak == false) {


			// The lock blocks further rolls for 3 seconds, independent of how long this roll
			// lasts.
			RollLock = true;
			StartCoroutine(DoRollLock());

			isRoll = true;
			// The Ghost layer lasts for the roll and is switched back to Creature at its end.
			gameObject.layer = LayerMask.NameToLayer ("Ghost");
			LookAt (checkdown);


			// Roll integer stages: 1 requests the dodge, 2 is set once Mon_Dodge plays or after 2
			// seconds, and 0 is set once the clip's normalized time reaches 1.
			if (m_Animator )m_Animator.SetInteger ("Roll", 1);
			float time = 0;
			while (m_Animator && !m_Animator.GetCurrentAnimatorStateInfo (0).IsName ("Mon_Dodge")) {
				LookAt (checkdown);
				if (time > 2) {
					break;
				}
				time += Time.deltaTime; yield return null;
			}
			if (m_Animator )m_Animator.SetInteger ("Roll", 2);
			while (m_Animator && m_Animator.GetCurrentAnimatorStateInfo (0).normalizedTime < 1f) {
				yield return null;
			}
			// AtkFrequency_dt is the timer that UpdateAttack passes to Telrolin.delay2.
			AtkFrequency_dt = float.MaxValue;
			if (m_Animator )m_Animator.SetInteger ("Roll", 0);
			gameObject.layer = LayerMask.NameToLayer ("Creature");


			isRoll = false;
		}
	}
	IEnumerator DoRollLock()
	{
		yield return new WaitForSeconds (3.0f);
		RollLock = false;
	}
	

	void Update ()
	{
		// POT-type characters skip all per-frame behaviour.
		if (charType == CharType.POT) return;
		ck_Deadzone ();
		UpdateAttack ();
		Update_mon_down_hit ();
		Update_WalkSpeed ();

	}
		
	void UpdateAttack()
	{
		if (isDeath ())
			return;

		if (m_targetActor == null)
			return;

		if (m_targetActor.isDeath())
			return;
		if (m_targetActor && m_targetActor.is_Catch ())
			return;
		if (isFloating) return;
		if (isHang) return;
		if (isState_stun) return;
		if (isMon_down_hit) return;

		// Turns toward the target only in the Idle0 state and only while not stop-delayed or
		// frozen.
		if (m_Aibase.m_type == AIBase.TargetType.tActor) {
			if (isStop_delay == false && isFreeze == false) {


				if ( m_Animator.GetCurrentAnimatorStateInfo(0).nameHash ==cMonsterBox.sThis.m_Idle0){
					LookAtSmooth(m_targetActor.transform.position,1000);
				}
			}
		}
		if (m_Aibase.m_type == AIBase.TargetType.tActor) {

			// While in Run or Idle0 within targetChangeTolerance + 0.5, a is 0 to 99 and attacks
			// under 90. That is a 90% chance against the player; any other target has a forced 0,
			// so it always attacks.
			if (Telrolin.delay2 (ref AtkFrequency_dt, AtkFrequency)) {

				if (m_Animator.GetCurrentAnimatorStateInfo(0).nameHash == cMonsterBox.sThis.m_Run ||
					m_Animator.GetCurrentAnimatorStateInfo(0).nameHash == cMonsterBox.sThis.m_Idle0
				) { 
					if (Vector3.Distance (m_targetActor.transform.position, m_Animator.rootPosition) < m_Aibase.targetChangeTolerance + 0.5f) {
						int a = UnityEngine.Random.Range (0, 100);
						if (m_targetActor != Player.sThis) {
							a = 0;
						}
						if (a < 90) {
							m_Animator.SetBool ("Attack", true);
						
						}
					}
				}
			}
		}

	}


	public void Update_mon_down_hit()
	{
		if (isMon_down_hit == false)
			return;
		
		// After 10 seconds the flag clears but this frame still runs. Otherwise the method waits
		// while both ground-out and falling.
		if (UnityEngine.Time.time - Mon_down_hit_StartTime > 10f) isMon_down_hit = false;
		else if (m_isGroundOut && isFalling())return;
	
		// Mon_down_hit_rnd chooses Damage3 or Damage4. Each moves 1 to 2 once its state is
		// current, then 2 to 3 once its clip finishes.
		if (m_Animator.GetInteger ("DamageWakeup") == 0) {
			if (Mon_down_hit_rnd == 0) {
				if (m_Animator.GetInteger ("Damage3") == 1) {
					if (m_Animator) if (!m_Animator.GetCurrentAnimatorStateInfo (0).IsName ("Damage3"))
							return;
					m_Animator.SetInteger ("Damage3", 2);
				}
				if (m_Animator.GetInteger ("Damage3") == 2) {
					if (m_Animator) if (m_Animator.GetCurrentAnimatorStateInfo (0).normalizedTime < 1f)
							return;

					m_Animator.SetInteger ("Damage3", 3);
				}
			} else if (Mon_down_hit_rnd == 1) {
				if (m_Animator.GetInteger ("Damage4") == 1) {
					if (m_Animator) if (!m_Animator.GetCurrentAnimatorStateInfo (0).IsName ("Damage4"))
							return;
					m_Animator.SetInteger ("Damage4", 2);
				}
				if (m_Animator.GetInteger ("Damage4") == 2) {
					if (m_Animator) if (m_Animator.GetCurrentAnimatorStateInfo (0).normalizedTime < 1f)
							return;
					m_Animator.SetInteger ("Damage4", 3);
				}
			}
		}



		// A knocked-down warrior targeting the player within 3 units raises Defence and starts
		// OffDefence, if not already defending.
		if (m_Animator.GetBool ("Defence") == false) {
			if (isTargetingPlayer ()) {

				if (m_targetActor) {
					if (Vector3.Distance(m_targetActor.GetPos(),GetPos()) < 3 ) {
						if (m_Animator.GetInteger ("Damage3") > 0 || m_Animator.GetInteger ("Damage4") > 0) {
							m_Animator.SetBool ("Defence", true);
							StartCoroutine (OffDefence ());
						}
					}
				}
			}
		}

		if (isDeath ()) {
			isMon_down_hit = false;

			return;
		}




		// After stage 3, waits 0.5 s accumulated in Mon_down_hit_delay0 before requesting wake-up.
		if (m_Animator.GetInteger ("DamageWakeup") == 0) {
			if (m_Animator.GetInteger ("Damage3") == 3 || m_Animator.GetInteger ("Damage4") == 3) {
				Mon_down_hit_delay0 += Time.deltaTime;
				if (Mon_down_hit_delay0 < 0.5f)
					return;
				m_Animator.SetInteger ("DamageWakeup", 1);
			}
		}

		// Wake-up follows the same 1 to 2 to 0 pattern. On finishing, all three integers reset and
		// the knock-down ends.
		if (m_Animator.GetInteger ("DamageWakeup") == 1) {
			if (m_Animator) if (!m_Animator.GetCurrentAnimatorStateInfo (0).IsName ("DamageWakeup"))
					return;
			m_Animator.SetInteger ("DamageWakeup", 2);
		}
		if (m_Animator.GetInteger ("DamageWakeup") == 2) {
			if (m_Animator) if (m_Animator.GetCurrentAnimatorStateInfo (0).normalizedTime < 1f)
					return;
			
			m_Animator.SetInteger ("DamageWakeup", 0);
			m_Animator.SetInteger ("Damage3", 0);
			m_Animator.SetInteger ("Damage4", 0);

			isMon_down_hit = false;
		}
	}


}
