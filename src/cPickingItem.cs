using UnityEngine;
public class cPickingItem : MonoBehaviour
{
	private cActor m_actor;

	private ParticleSystem m_ps;

	private float gg;

	private void Awake()
	{
	}

	public void Set(cActor actor)
	{
		m_actor = actor;
	}

	private void FixedUpdate()
	{
		// Nothing moves until Set supplies an actor.
		if (m_actor != null)
		{
			float dist = Vector3.Distance(transform.position, m_actor.m_bone_Chest.position);
			Vector3 toChest = Vector3.Normalize(m_actor.m_bone_Chest.position - transform.position);
			// Speed ramps by 0.03 per tick up to a cap of 2, so the top step of 0.2 units is
			// reached after about 67 ticks.
			gg += 0.03f;
			gg = Mathf.Clamp(gg, 0f, 2f);
			transform.Translate(toChest * 0.1f * gg, Space.World);
			// The arrival check uses the chest bone, which the item steers toward; it is
			// destroyed within 0.1 units of the chest bone.
			if (dist < 0.1f)
			{
				UnityEngine.Object.Destroy(gameObject);
			}
		}
	}
}
