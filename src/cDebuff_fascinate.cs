using UnityEngine;

/// <summary>
/// Timed charm status. Once a second it points a non-player actor at the nearest creature from
/// Telrolin.FindNearMonsterCreatureOnly. Close clears that target.
/// </summary>
public class cDebuff_fascinate : cDebuff
{
	float m_dt;
	float delay0;
	float m_height = 1;
	public cDebuff_fascinate()
    { 
    }

	public void Set(cActor act, float sec)
	{
		m_actor = act;
		m_actor.isState_fascinate = true;
		m_sec = sec;
		m_dt = 0;
		enabled = true;
        if (debuff_object == null) Attach_Debuff_eff(); 
	}
	public override void Close()	
	{
		m_actor.isState_fascinate  = enabled = false;
		if (debuff_object) {
			Destroy (debuff_object);
		}
		// Dropping the target keeps the actor from staying on the charm-chosen creature after
		// closing.
		m_actor.m_targetActor = null; 
		base.Close();
	}
	void Attach_Debuff_eff()
	{
        debuff_object = cEffectBox.sThis.DrawEffectIndex(75, new Vector3(0, 100, 0), null, 99999);
	}
	void Update()
	{
		m_dt += Time.deltaTime;
		if (m_dt > m_sec) {
			Close ();
		}

		// Retargets at most once per second via the delay0 timer.
		if (Telrolin.delay2 (ref delay0, 1)) {
			if(m_actor.charType != CharType.PLAYER){
				m_actor.m_targetActor = Telrolin.FindNearMonsterCreatureOnly(m_actor,m_actor.transform.position);
				m_actor.m_Aibase.SetTargetActor(); 
			}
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
