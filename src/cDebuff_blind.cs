/*
 * Timed blind status. Set raises isState_blind and attaches effect 72. Update clears it after
 * m_sec seconds and keeps the effect above the actor's root or ragdoll root.
 */
using UnityEngine;

public class cDebuff_blind : cDebuff
{
	float m_dt;
	float delay0;
	float m_height = 1;
	public cDebuff_blind()
    { 
    }

	public void Set(cActor act, float sec)
	{
		m_actor = act;
		m_actor.isState_blind = true;
		m_sec = sec;
		m_dt = 0;
		enabled = true;
        if (debuff_object == null) Attach_Debuff_eff(); 
	}
	public override void Close()
	{
		// Clearing enabled stops Update, so the timer no longer runs after closing.
		m_actor.isState_blind  = enabled = false;
		if (debuff_object) {
			Destroy (debuff_object);
		}
		base.Close ();
	}
	void Attach_Debuff_eff()
	{
        // Spawned at height 100; the first Update moves it onto the actor.
        debuff_object = cEffectBox.sThis.DrawEffectIndex(72, new Vector3(0, 100, 0), null, 99999);
	}

	void Update()
	{
		m_dt += Time.deltaTime;
		if (m_dt > m_sec) {
			Close ();
		}
		if (debuff_object) {
			if (m_actor.isRagDoll) {
				debuff_object.transform.position = m_actor.m_ragdoll_root.position + Vector3.up * m_height * 0.7f ;
			} else {
				m_height = m_actor.m_bone_root.position.y + m_actor.m_bone_Head.position.y;
				debuff_object.transform.position = m_actor.m_bone_root.position + Vector3.up * m_height * 0.7f ;
			}
		}
	}
}
