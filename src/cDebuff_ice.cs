/*
 * Freezes one actor for a set number of seconds: Set flags, freezes and tints it and records its
 * position, Update pins it there each frame and keeps the effect on whichever root is active, and
 * Close undoes the flag and freeze once the timer runs out.
 */
using UnityEngine;

public class cDebuff_ice : cDebuff
{
		Vector3 m_pos_lock;
		float m_dt;

		public cDebuff_ice ()
		{
		}

		public void Set (cActor act, float sec)
		{
				m_actor = act;
				m_actor.isState_ice = true;
				m_sec = sec;
		
				m_dt = 0;

				enabled = true;

				m_actor.Freeze (true);
				m_color = new Color (71.0f / 255.0f, 209.0f / 255.0f, 1);
				m_actor.ActorColor (m_color);

				// Captured once here; Update writes it back every frame, so the actor cannot move
				// while frozen.
				m_pos_lock = m_actor.transform.position;
		
				if (debuff_object == null) {
						Attach_Debuff_ice (m_actor.m_bone_root);
				}
		}

		public override void Close ()
		{
				m_actor.isState_ice = enabled = false;
				m_actor.Freeze (false);

				if (debuff_object) {
						Animator a = debuff_object.GetComponentInChildren<Animator> ();
						if (a) {
								a.SetInteger ("end", 1);
						}

						// The 3 second delay gives the effect's animator time to play its "end"
						// state before the object is removed.
						Destroy (debuff_object, 3.0f);
				}

				base.Close ();
		}

		void Attach_Debuff_ice (Transform bone)
		{
				GameObject go = cEffectBox.sThis.DrawEffectIndex (67, bone, bone, 999, true);
				debuff_object = go;
				go.transform.rotation = bone.transform.rotation;
		}

		void Update ()
		{
				m_dt += Time.deltaTime;
				if (m_dt > m_sec) {
						Close ();
				}

				m_actor.transform.position = m_pos_lock;
		
				if (debuff_object) {
						if (m_actor.isRagDoll) {
								debuff_object.transform.parent = m_actor.m_ragdoll_root;
								debuff_object.transform.rotation = m_actor.m_ragdoll_root.rotation;
						} else {
								debuff_object.transform.parent = m_actor.m_bone_root;
								debuff_object.transform.rotation = m_actor.m_bone_root.rotation;
						}
				}
		}
}
