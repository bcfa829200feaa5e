/*
 * Timed attack boost component. Set records a percentage bonus on the actor and attaches effect
 * 95. Update closes the boost after m_sec seconds and keeps the effect positioned above the actor.
 */
using UnityEngine;

public class cDebuff_UpAtk : cDebuff
{
	public float m_val;

	float m_dt;
	float m_height = 1;
	public cDebuff_UpAtk()
    { 
    }

	public void Set(cActor act, float sec ,float val)
	{
		m_actor = act;
		if (!m_actor.isState_Up_Atk) {
			// The bonus is val percent of m_attack, e.g. val 20 on 150 gives 30. It is kept from
			// the first application while active.
			m_actor.m_State_UpAtk = val*0.01f * m_actor.m_attack;
		}
		m_actor.isState_Up_Atk = true; m_actor.SetState();


		m_sec = sec;
		m_val = val;
		m_dt = 0;
		enabled = true;
        if (debuff_object == null) Attach_Debuff_eff(); 
	}
	public override void Close()
	{
		// The flag and bonus are cleared before SetState is called, and enabled is cleared, which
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
		m_actor.isState_Up_Atk = enabled = false;
		m_actor.m_State_UpAtk = 0;
	}

	void Attach_Debuff_eff()
	{
		debuff_object = cEffectBox.sThis.DrawEffectIndex (95, Vector3.zero, null, 99999);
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
