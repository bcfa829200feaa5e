/*
 * Stuns one actor for a set time by setting the "Stun" animator integer to 1 in Set and back to 0
 * in Close, with an effect spawned above the head and kept on the active root in Update.
 */
using UnityEngine;

public class cDebuff_stun : cDebuff {
	float m_dt;
	float delay0;
	public cDebuff_stun ()
	{
	}

		public void Set (cActor act, float sec)
		{
				m_actor = act;
				m_actor.isState_stun = true;
				m_sec = sec;
		
				m_dt = 0;
		
				enabled = true;
		
				if (debuff_object == null) {
						Attach_Debuff_eff (m_actor.m_bone_root);
				}
				
				if( m_actor ) {
						m_actor.m_Animator.SetInteger ("Stun", 1);
				}
		}

		public override void Close ()
		{
				m_actor.isState_stun = enabled = false;
		
				Destroy (debuff_object, 1.0f);


				if( m_actor )
					m_actor.m_Animator.SetInteger ("Stun", 0);
				
				base.Close ();
		}
		
		void Attach_Debuff_eff (Transform bone)
		{
				// Half a unit above the head bone and parented to it on creation; Update later
				// moves the parent to the bone or ragdoll root.
				Vector3 bonePosition = m_actor.m_bone_Head.position + Vector3.up * 0.5f;
				debuff_object = cEffectBox.sThis.DrawEffectIndex (8, bonePosition, m_actor.m_bone_Head, 99999, true);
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
