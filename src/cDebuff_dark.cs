/*
 * Timed dark status that parents its effect to the actor's current root bone. Effects are capped
 * across all instances.
 */
using UnityEngine;

public class cDebuff_dark : cDebuff
{
	/// <summary>
	/// Static, so it is shared by every dark debuff; at most 5 effects exist at once.
	/// </summary>
	static int eff_count = 0;
	float m_dt;
	public cDebuff_dark()
    { 
    }

	public void Set(cActor act, float sec)
	{
		m_actor = act;
		m_actor.isState_dark = true;
		m_sec = sec;
		m_dt = 0;
		enabled = true;
        if (debuff_object == null) Attach_Debuff_eff(m_actor.m_bone_root); 
	}
	public override void Close()
	{
		m_actor.isState_dark  = enabled = false;
		if (debuff_object) {
			
			// Only instances that got an effect decrement the count; clamping keeps it from going
			// below 0.
			eff_count --; eff_count = Mathf.Clamp(eff_count,0,int.MaxValue);
			Animator ani = debuff_object.GetComponentInChildren<Animator> ();
			if (ani) {
				// Signals the effect's animator to end before destroying the effect.
				ani.SetInteger ("end", 1);
			}
			Destroy (debuff_object,0);
		}
		base.Close ();
	}
	void Attach_Debuff_eff(Transform bone)
	{
		if (eff_count < 5) {
            debuff_object = cEffectBox.sThis.DrawEffectIndex(48, transform.position, transform, 999);
			eff_count++;
		}
	}

	void Update()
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
