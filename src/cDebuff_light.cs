/*
 * Applies a timed debuff to one actor: Set flags the actor, adds a further debuff through
 * Debuff_Add and attaches an effect, Update counts time and keeps the effect on the active root,
 * and Close clears the flag, removes the effect and calls wakeup_light with the attacker stored in
 * Set.
 */
using UnityEngine;

public class cDebuff_light : cDebuff
{
		cActor m_offence = null;
		/// <summary>
		/// Shared by all instances; at most 10 effects are live at once, so debuffs beyond that run
		/// without a visual.
		/// </summary>
		static int eff_count = 0;

		float m_dt;

		public cDebuff_light ()
		{
		}

		public void Set (cActor act, float sec, cActor offence)
		{
				m_actor = act;
				m_actor.isState_light = true;
				m_sec = sec;

				m_dt = 0;
				m_offence = offence;

				enabled = true;

				m_actor.Debuff_Add (20007, Player.sThis, false);

				if (debuff_object == null) {
						Attach_Debuff_eff (m_actor.m_bone_root);
				}
		}

		public override void Close ()
		{
				m_actor.isState_light = enabled = false;

				if (debuff_object) {
						eff_count--;
						eff_count = Mathf.Clamp (eff_count, 0, int.MaxValue);

						Animator a = debuff_object.GetComponentInChildren<Animator> ();
						if (a) {
								a.SetInteger ("end", 1);
						}

						Destroy (debuff_object, 0);
				}

				if (m_actor) {
						m_actor.wakeup_light (m_offence);
				}

				base.Close ();
		}

		void Attach_Debuff_eff (Transform bone)
		{
				if (eff_count < 10) {
						debuff_object = cEffectBox.sThis.DrawEffectIndex (55, transform.position, transform, 999, true);
						eff_count++;
				}
		}

		void Update ()
		{
				m_dt += Time.deltaTime;
				if (m_dt > m_sec) {
						Close ();
				}

				if (debuff_object) {
						if (m_actor.isRagDoll) {
								debuff_object.transform.parent = m_actor.m_ragdoll_root;
						} else {
								debuff_object.transform.parent = m_actor.m_bone_root;
						}
				}
		}
}
