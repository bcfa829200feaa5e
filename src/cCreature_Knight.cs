/*
 * Knight creature that may raise a shield when an attacker starts an attack aimed nearly straight
 * at it. A coroutine sets the Defence animator flag and freezes the creature partway into that
 * clip. It then keeps the knight turning toward its target for up to two seconds, unfreezes it and
 * queues an attack. A separate alarm hook draws an effect at the chest and briefly flashes the
 * left-hand weapon white.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class cCreature_Knight : cCreature
{
	Texture tex_bak;
	public cCreature_Knight()
    { 
    }

    public override void OnOffenceAttackStart (cActor offence)
	{
		if (offence == null) return;
		if (isFreeze) return;

		float angle = cMath.Angle (offence.transform.position, offence.transform.forward, transform.position);
		// Integer Random.Range excludes the upper bound, so this yields 0 or 1: a 50% chance, and
		// then only when cMath.Angle gives under 10.
		if (UnityEngine.Random.Range (0, 2) == 0) {
			if (angle < 10) {
				StartCoroutine (Knight_Defence ());
			}
		}
	}

	public override void OnOffenceDefAlarm (cActor offence)
	{
		Vector3 pos = m_bone_Chest.position + transform.forward * 0.5f;
		cEffectBox.sThis.DrawEffectIndex(2,pos,null,2f,false);
		StartCoroutine (white_shield ());
	}

	IEnumerator white_shield()
	{
		// The real texture is cached only once, so overlapping flashes restore it rather than
		// copying the white one.
		if (tex_bak == null) {
			tex_bak = m_left_weapon.gameObject.renderer.material.mainTexture;
		}
		m_left_weapon.gameObject.renderer.material.mainTexture = cGUI.sThis.m_white_mat.mainTexture;
		yield return new WaitForSeconds(0.15f);
		m_left_weapon.gameObject.renderer.material.mainTexture = tex_bak;
	}

	IEnumerator Knight_Defence()
	{
		// Returns if already defending or attacking, so two defence coroutines never drive the
		// flag at once.
		if (m_Animator.GetBool ("Defence")) yield break;
		if (isAttacking()) yield break;

		m_Animator.SetBool ("Defence", true);

		if (isRagDoll) {
			RagDoll_visible(false);
		}
		m_rbody.mass = 10;

		float dt = 0;
		// Waits for the Defence state to become current, giving up after about 5 seconds.
		while (m_Animator.GetCurrentAnimatorStateInfo (0).IsName ("Defence") == false) {
			if (dt > 5) break;
			dt+=Time.deltaTime; yield return null;
		}
		while (true) {
			if (m_Animator.GetCurrentAnimatorStateInfo (0).normalizedTime > 0.4f) {
				Freeze (true);
				break;
			}
			yield return null;
		}

		dt = 0;
		// Holds the frozen guard for up to 2 seconds, ending early on ground-out, falling or a
		// player catch.
		while (dt < 2) {
			if (m_isGroundOut) break;
			if (isFalling()) break;
			if (Telrolin.isCatchingPlayer()) break;
			
			if (m_targetActor) LookAtSmooth_Knight(m_targetActor.transform.position,100);
			dt+=Time.deltaTime; yield return null;
		}

		Freeze (false);
		StartCoroutine (OffDefence ());
		yield return new WaitForSeconds(0.1f);
		m_Animator.SetBool ("Attack", true);
	}

	public void LookAtSmooth_Knight(Vector3 pos,float speed = 300)
	{
		Vector3 curForward = transform.rotation * Vector3.forward;
		Vector3 dir = (pos - transform.position).normalized;
		// For level unit vectors, cross.y is the sine of the turn angle, so turning slows as
		// facing lines up; 90 degrees off at speed 100 and 0.016 s turns 1.6 degrees.
		transform.Rotate(0, Vector3.Cross(curForward, dir).y * Time.smoothDeltaTime * speed, 0);
	}
}
