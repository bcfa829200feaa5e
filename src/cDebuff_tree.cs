/*
 * Applies damage over time: Set flags and tints the actor and stores the interval and starting
 * damage, Update deals damage whenever Telrolin.delay2 fires on m_Frequency and doubles it each
 * time, and Close clears the flag and ends the effect.
 */
using UnityEngine;

public class cDebuff_tree : cDebuff {
	float m_DamageTick = 0;
	float DmgTick;
	float m_Frequency = 1;
	float m_dt;
	float delay0;

	public cDebuff_tree ()
	{
	}

	/// <summary>
	/// Shared by all instances; at most 2 of these effects are shown at once.
	/// </summary>
	static int eff_count = 0;
		public void Set (cActor act, float sec,float Frequency, float DamageTick)
		{
				m_actor = act;
				m_actor.isState_tree = true;
				m_sec = sec;
				m_Frequency = Frequency;
				m_DamageTick = DamageTick;
				// Starting damage is at least 1; a value of 0.5 becomes 1, so successive ticks
				// deal 1, 2, 4, 8 and so on.
				m_DamageTick = Mathf.Clamp(m_DamageTick,1,float.MaxValue);
				DmgTick = m_DamageTick;
				
				m_dt = 0;
		
				enabled = true;
		
				m_color = Telrolin.ColorTo (88, 255, 131);
				m_actor.ActorColor (m_color);
		
				if (debuff_object == null) {
						Attach_Debuff_eff (m_actor.m_bone_root);
				}
		}

		public override void Close ()
		{
				m_actor.isState_tree = enabled = false;
				if (debuff_object) {
						eff_count--;
						eff_count = Mathf.Clamp (eff_count, 0, int.MaxValue);

						Animator a = debuff_object.GetComponentInChildren<Animator> ();
						if (a) {
								a.SetInteger ("end", 1);
						}
						Destroy (debuff_object, 1);
				}


				base.Close ();
		}
		
		void Attach_Debuff_eff (Transform bone)
		{
				if (eff_count < 2) {
						debuff_object = cEffectBox.sThis.DrawEffectIndex (131, transform.position, transform, 99999, true);
						eff_count++;
				}
		}
		
		void Update ()
		{
				m_dt += Time.deltaTime;
				if (m_dt > m_sec) {
						// The rest of Update still runs after Close in the same frame, so a damage
						// tick can land on the closing frame.
						Close ();
				}
				
				if (Telrolin.delay2 (ref delay0, m_Frequency)) {
					DamageDebuff(DmgTick);
						DmgTick *= 2;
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
