/*
 * Silences one actor for a set time and keeps an unparented effect floating above it, repositioned
 * each frame in Update until Close clears the flag and destroys it.
 */
using UnityEngine;

public class cDebuff_silence : cDebuff {
		float m_dt;
	float m_height = 1;
	public cDebuff_silence ()
	{
	}

		public void Set (cActor act, float sec)
		{
				m_actor = act;
				m_actor.isState_silence = true;
				m_sec = sec;

				m_dt = 0;

				enabled = true;
		
				
				if (debuff_object == null) {
						Attach_Debuff_eff ();
				}
		}

		public override void Close ()
		{
				m_actor.isState_silence  = enabled = false;
		
				if (debuff_object) {
						Destroy (debuff_object);
				}
		
				base.Close ();
		}
		
		void Attach_Debuff_eff ()
		{
				debuff_object = cEffectBox.sThis.DrawEffectIndex (83, Vector3.zero, null, 99999, true);
		}
		
		void Update ()
		{
				m_dt += Time.deltaTime;
				if (m_dt > m_sec) {
						Close ();
				}
				
				if (debuff_object) {
						if (m_actor.isRagDoll) {
							debuff_object.transform.position =  m_actor.m_ragdoll_root.position + Vector3.up * m_height*0.7f;
						} else {
								// Recomputed only while not ragdolled, so the ragdoll branch
								// reuses the last height (1 before the first update); with root y
								// 0 and head y 2 the effect sits 1.4 above the root.
								m_height = m_actor.m_bone_root.position.y + m_actor.m_bone_Head.position.y;
								debuff_object.transform.position = m_actor.m_bone_root.position + Vector3.up * m_height * 0.7f;
						}
				}
		}
}
