/*
 * Slows one actor for a set time: Set flags it, tints it and overrides absolute_speed, Update
 * counts time and keeps the effect on the active root, and Close clears the flag, ends the effect
 * and puts absolute_speed back to 1.
 */
using UnityEngine;

public class cDebuff_slow : cDebuff {
	float m_dt;

	public cDebuff_slow ()
	{
	}

		public void Set (cActor act, float sec, float speed)
		{
				m_actor = act;
				m_actor.isState_slow = true;
				m_sec = sec;
		
				m_dt = 0;
		
				enabled = true;
		
				m_color = new Color (234.0f / 255.0f, 82.0f / 255.0f, 236.0f / 255.0f);
				m_actor.ActorColor (m_color);
				m_actor.absolute_speed = speed;
		
				if (debuff_object == null) {
						Attach_Debuff_eff (m_actor.m_bone_root);
				}
		}

		public override void Close ()
		{
				m_actor.isState_slow = enabled = false;
		
				if (debuff_object) {
						Animator a = debuff_object.GetComponentInChildren<Animator> ();
						if (a) {
								a.SetInteger ("end", 1);
						}
						Destroy (debuff_object, 0);
				}
		
				// Resets to 1 rather than to the value held before Set, so any other speed
				// override on the actor is cleared as well.
				m_actor.absolute_speed = 1;
				base.Close ();
		}
		
		void Attach_Debuff_eff (Transform bone)
		{
			GameObject go = cEffectBox.sThis.DrawEffectIndex (69, transform.position, transform, 999, true);
			debuff_object = go;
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
