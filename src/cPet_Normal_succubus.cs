/*
 * Spawns a beam-style pet attack. Event_Attack___Normal creates the projectile prefab selected by
 * index at the pet's transform. ElectBall deals one hit right away, plays a hit effect on the
 * target's head, and stretches the object's LineRenderer from the pet to that head. For half a
 * second it keeps both ends tracking while cycling the texture through four frames, then destroys
 * the object.
 */
using System.Collections;
using UnityEngine;
public class cPet_Normal_succubus : cPet_Normal
{
	public override void Event_Attack___Normal(int index)
	{
		if (m_targetActor == null)
		{
			return;
		}
		// The prefab comes from cEffectBox's pet projectile array at index; if the result is not a
		// GameObject the cast gives null and no coroutine starts.
		GameObject beam = UnityEngine.Object.Instantiate(cEffectBox.sThis.m_PetProjectile[index], transform.position, transform.rotation) as GameObject;
		if (beam)
		{
			StartCoroutine(ElectBall(beam));
		}
	}

	private IEnumerator ElectBall(GameObject proj)
	{
		if (m_targetActor == null)
		{
			yield break;
		}
		LineRenderer line = proj.GetComponent<LineRenderer>();
		line.SetPosition(0, transform.position);
		line.SetPosition(1, m_targetActor.m_bone_Head.position);
		// Damage is computed once from the target's defence, the pet level and the pet attack; the
		// loop below only animates the beam.
		float dmg = Telrolin.DamageFormal(m_targetActor.m_defence, m_level, cPet.GetPetAttack(m_petInfo));
		m_targetActor.DoDamageReceiver(dmg, false, DamType.ARROW, DamEffType.NORMAL, this);
		// Pets whose object name contains "Pet_L_Unicorn" play effect 111; every other pet plays
		// 107.
		if (gameObject.name.IndexOf("Pet_L_Unicorn") > -1)
		{
			cEffectBox.sThis.DrawEffectIndex(111, m_targetActor.m_bone_Head, m_targetActor.m_bone_Head, 4f);
		}
		else
		{
			cEffectBox.sThis.DrawEffectIndex(107, m_targetActor.m_bone_Head, m_targetActor.m_bone_Head, 4f);
		}
		// A vertical scale of 0.25 shows a quarter of the texture, so offsets 0, 0.25, 0.5 and
		// 0.75 step through four frames.
		Vector2 size = new Vector2(1f, 0.25f);
		line.material.SetTextureScale("_MainTex", size);
		Vector2 offset = new Vector2(0f, 0.25f);
		int count = UnityEngine.Random.Range(0, 4);
		float dt = 0f;
		for (float time = 0f; time < 0.5f; time += UnityEngine.Time.deltaTime)
		{
			// If the target disappears mid-beam the loop ends early, and the projectile is still
			// destroyed after it.
			if (m_targetActor == null)
			{
				break;
			}
			// The frame advances once more than 0.02 s has accumulated; for example count 3 shows
			// offset 0.75, becomes 4 and wraps to 0.
			if (dt > 0.02)
			{
				if (count == 0)
				{
					line.material.SetTextureOffset("_MainTex", new Vector2(0f, 0f));
				}
				else if (count == 1)
				{
					line.material.SetTextureOffset("_MainTex", new Vector2(0f, 0.25f));
				}
				else if (count == 2)
				{
					line.material.SetTextureOffset("_MainTex", new Vector2(0f, 0.5f));
				}
				else if (count == 3)
				{
					line.material.SetTextureOffset("_MainTex", new Vector2(0f, 0.75f));
				}
				count++;
				if (count % 4 == 0)
				{
					count = 0;
				}
				dt = 0f;
			}
			line.SetPosition(0, transform.position);
			line.SetPosition(1, m_targetActor.m_bone_Head.position);
			dt += UnityEngine.Time.deltaTime;
			yield return null;
		}
		UnityEngine.Object.Destroy(proj);
	}
}
