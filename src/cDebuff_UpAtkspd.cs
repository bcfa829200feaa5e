/*
 * Timed attack-speed boost component that works like the attack boost. It scales m_attackSpeed
 * instead, and uses effect 96.
 */
using UnityEngine;

public class cDebuff_UpAtkspd : cDebuff
{
	public float m_val;

	float m_dt;
	float m_height = 1;
	public cDebuff_UpAtkspd()
    { 
    }

	public void Set(cActor act, float sec ,float val)
	{
		m_actor = act;
		if (!m_actor.isState_Up_AtkSpd) {
			// The bonus is val percent of m_attackSpeed, e.g. val 50 on 1.2 gives 0.6. Reapplying
			// while active keeps the first bonus and restarts the timer.
			m_actor.m_State_UpAtkSpd = val*0.01f * m_actor.m_attackSpeed;
		}
		m_actor.isState_Up_AtkSpd = true; m_actor.SetState();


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
		m_actor.isState_Up_AtkSpd = enabled = false;
		m_actor.m_State_UpAtkSpd = 0;
	}

	void Attach_Debuff_eff()
	{
		debuff_object = cEffectBox.sThis.DrawEffectIndex (96, Vector3.zero, null, 99999);
	}
	void Update()
	{
		m_dt += Time.deltaTime;
		if (m_dt > m_sec) {
			Close ();
		}
		if (debuff_object) {
			if (m_actor.isRagDoll) {
				// While ragdolled, the effect uses the last measured height, which is 1 if never
				// measured.
				debuff_object.transform.position = m_actor.m_ragdoll_root.position + Vector3.up * m_height * 0.7f ;
			} else {
				m_height = m_actor.m_bone_root.position.y + m_actor.m_bone_Head.position.y;
				debuff_object.transform.position = m_actor.m_bone_root.position + Vector3.up * m_height * 0.7f ;
			}
		}

	}

}
