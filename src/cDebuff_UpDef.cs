/*
 * Timed defence boost component that works like the other boosts. It scales m_defence and attaches
 * effect 99.
 */
using UnityEngine;

public class cDebuff_UpDef : cDebuff
{
	public float m_val;

	float m_dt;
	float m_height = 1;
	public cDebuff_UpDef()
    { 
    }

	public void Set(cActor act, float sec ,float val)
	{
		m_actor = act;
		if (!m_actor.isState_Up_Defence) {
			// The bonus is val percent of m_defence, e.g. val 10 on 200 gives 20. It is kept from
			// the first application while active.
			m_actor.m_State_UpDefence = val*0.01f * m_actor.m_defence;
		}
		m_actor.isState_Up_Defence = true; m_actor.SetState();

		m_sec = sec;
		m_val = val;
		m_dt = 0;
		enabled = true;
        if (debuff_object == null) Attach_Debuff_eff(); 

	}
	public override void Close()
	{
		// The flag and bonus are reset before SetState is called, and enabled is cleared, which
		// stops Update.
		DoExit (); m_actor.SetState();

		if (debuff_object) {
			Destroy (debuff_object);
		}
		base.Close();
	}
	public new void OnDestroy()
	{
		DoExit (); m_actor.SetState();
		base.OnDestroy ();
	}
	void DoExit()
	{
		m_actor.isState_Up_Defence = enabled = false;
		m_actor.m_State_UpDefence = 0;
	}

	void Attach_Debuff_eff()
	{
		debuff_object = cEffectBox.sThis.DrawEffectIndex (99, Vector3.zero, null, 99999);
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
				// Height is the sum of the root and head y positions, re-measured only outside
				// ragdoll.
				m_height = m_actor.m_bone_root.position.y + m_actor.m_bone_Head.position.y;
				debuff_object.transform.position = m_actor.m_bone_root.position + Vector3.up * m_height * 0.7f ;
			}
		}
	}

}
