using UnityEngine;

/// <summary>
/// Timed bind status that pins the actor by giving its rigidbody extreme drag each frame.
/// </summary>
public class cDebuff_fetter : cDebuff
{
	float m_dt;
	float delay0;
	public cDebuff_fetter()
    { 
    }

	public void Set(cActor act, float sec)
	{
		m_actor = act;
		m_actor.isState_fetter = true;
		m_sec = sec;
		m_dt = 0;
		enabled = true;
        if (debuff_object == null) Attach_Debuff_eff(); 
	}
	public override void Close()
	{
		m_actor.isState_fetter  = enabled = false;
		// The effect is destroyed after 1 second, and drag is reset to 0 rather than to any
		// earlier value.
		Destroy (debuff_object,1);
		m_actor.m_rbody.drag = 0;
		base.Close ();		
	}
	void Attach_Debuff_eff()
	{
        debuff_object = cEffectBox.sThis.DrawEffectIndex(76, m_actor.transform.position, m_actor.m_bone_root, 99999);
	}

	void Update()
	{
		// Reapplied every frame so other code cannot lower the drag while bound.
		m_actor.m_rbody.drag = float.MaxValue;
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
