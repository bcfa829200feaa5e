/*
 * Timed speed boost component. Set flags the actor, tints it yellow, attaches effect 96 and
 * restarts the timer. Update closes the boost after m_sec seconds and keeps the effect above the
 * actor.
 */
using UnityEngine;

public class cDebuff_SpeedUp : cDebuff
{
	public float m_val;

	float m_dt;
	float m_height = 1;
	public cDebuff_SpeedUp()
    { 
    }

	public void Set(cActor act, float sec ,float val)
	{
		m_actor = act;
		// The value is stored only when not already boosted, so reapplying restarts the duration
		// but keeps the first value.
		if (!m_actor.isState_SpeedUp) {
			m_actor.m_State_SpeedUp = val;
		}
		m_actor.isState_SpeedUp = true; m_actor.SetState();
		m_color = Color.yellow;
		m_actor.ActorColor(m_color);

		m_sec = sec;
		m_val = val;
		m_dt = 0;
		enabled = true;
        if (debuff_object == null) Attach_Debuff_eff(); 
	}
	public override void Close()	
	{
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
		// Clearing enabled stops Update, so Close runs once per expiry.
		m_actor.isState_SpeedUp = enabled = false;
		m_actor.m_State_SpeedUp = 0;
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
				debuff_object.transform.position = m_actor.m_ragdoll_root.position + Vector3.up * m_height * 0.7f ;
			} else {
				// Height is refreshed from root and head y only while not ragdolled; the ragdoll
				// branch reuses the last value.
				m_height = m_actor.m_bone_root.position.y + m_actor.m_bone_Head.position.y;
				debuff_object.transform.position = m_actor.m_bone_root.position + Vector3.up * m_height * 0.7f ;
			}
		}
	}

}
