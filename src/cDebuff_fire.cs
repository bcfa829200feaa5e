using UnityEngine;

/// <summary>
/// Timed burn status. It tints the actor orange and deals m_DamageTick as damage-over-time every
/// m_Frequency seconds through DamageDebuff.
/// </summary>
public class cDebuff_fire : cDebuff
{
	float m_Frequency = 1;
	float m_DamageTick;

	float m_dt;
	float delay0;
	/// <summary>
	/// Static, so it is shared by all fire debuffs; at most 2 effects exist at once.
	/// </summary>
	static int eff_count = 0;
	public cDebuff_fire()
    { 
    }

	public void Set(cActor act, float sec, float Frequency, float DamageTick)
	{
		m_actor = act;
		m_actor.isState_fire = true;
		m_sec = sec;
		m_Frequency = Frequency;
		m_DamageTick = DamageTick;
		m_dt = 0;
		enabled = true;
		m_color = new Color (1, 0.435f, 0);
		m_actor.ActorColor(m_color);
        if (debuff_object == null) Attach_Debuff_eff(m_actor.m_bone_root); 
	}
	public override void Close()
	{
		m_actor.isState_fire  = enabled = false;
		if (debuff_object) {
			
			// Only instances with an effect decrement the count. The effect's animator gets an
			// "end" signal and 1 second before it is destroyed.
			eff_count --; eff_count = Mathf.Clamp(eff_count,0,int.MaxValue);
			Animator ani = debuff_object.GetComponentInChildren<Animator> ();
			if (ani) {
				ani.SetInteger ("end", 1);
			}
			Destroy (debuff_object,1);
		}
		base.Close ();
	}
	void Attach_Debuff_eff(Transform bone)
	{
		if (eff_count < 2) {
            debuff_object = cEffectBox.sThis.DrawEffectIndex(19, transform.position, transform, 99999);
			eff_count++;
		}
	}
	void Update()
	{
		m_dt += Time.deltaTime;
		if (m_dt > m_sec) {
			Close ();
		}
		// Every m_Frequency seconds, e.g. a 5 s burn at 1 s frequency gives about five ticks.
		if (Telrolin.delay2 (ref delay0, m_Frequency)) {
			DamageDebuff (m_DamageTick);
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
