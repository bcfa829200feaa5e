/*
 * Slows one actor for a set time with a tint and an absolute_speed override from Set that Close
 * resets to 1, and limits its visual effect through a static counter.
 */
using UnityEngine;

public class cDebuff_water : cDebuff {
	float m_dt;

	public cDebuff_water ()
	{
	}

	/// <summary>
	/// Shared by all instances: only 2 effects are spawned at once, and Close decrements only when
	/// this instance has an effect, clamped so it never drops below 0.
	/// </summary>
	static int eff_count = 0;

		public void Set (cActor act, float sec, float speed)
		{
				m_actor = act;
				m_actor.isState_water = true;
				m_sec = sec;
		
				m_dt = 0;
		
				enabled = true;
		
				m_color = Telrolin.ColorTo (88, 234, 255);
				m_actor.ActorColor (m_color);
				m_actor.absolute_speed = speed;
		
				if (debuff_object == null) {
						Attach_Debuff_eff (m_actor.m_bone_root);
				}
		}

		public override void Close ()
		{
				m_actor.isState_water  = enabled = false;
		
				if (debuff_object) {
						eff_count--;
						eff_count = Mathf.Clamp (eff_count, 0, int.MaxValue);

						Animator a = debuff_object.GetComponentInChildren<Animator> ();
						if (a) {
								a.SetInteger ("end", 1);
						}
						Destroy (debuff_object, 0);
				}
		
				m_actor.absolute_speed = 1;
				base.Close ();
		}
		
		void Attach_Debuff_eff (Transform bone)
		{
				if (eff_count < 2) {
					debuff_object = cEffectBox.sThis.DrawEffectIndex (20, transform.position, transform, 999, true);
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
