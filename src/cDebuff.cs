/*
 * Base component for timed status effects on an actor. It holds the actor, duration, tint and
 * attached effect object, and applies damage-over-time ticks.
 */
using UnityEngine;

public class cDebuff : MonoBehaviour
{
    public GameObject debuff_object;
	public cActor m_actor;
	public float m_sec;
	public Color m_color;
	public cDebuff()
    { 
    }
	public virtual void Close()
	{
        debuff_object = null;
		// Resets to white only if the actor still shows this debuff's tint, so a different tint
		// set later is kept.
		if (m_actor.Actor_Color == m_color) {
			m_actor.ActorColor (Color.white);
		}
	}
	public void OnDestroy()
	{
		if (debuff_object)Destroy (debuff_object);
		Close ();
	}

	public virtual void DamageDebuff(float val)
	{
		if (m_actor.isDeath()) return;
		// NPC receivers are preferred; otherwise a DamageReceiver is required.
		if (GetComponent<NPC_DamageReceiver> () != null) {
			GetComponent<NPC_DamageReceiver> ().Damage (val,false, DamType.NoPush, DamEffType.Dot, null);
		} else {
			GetComponent<DamageReceiver> ().Damage(null,val,DamType.NoPush, DamEffType.Dot);
		}
	}

}
