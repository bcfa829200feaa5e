/*
 * A cPet_ice variant that attacks with a short electric beam. FixedUpdateAttack searches 0.5 to 3
 * units on its own timer and enters attack mode. Pet_Attack spawns the beam object, and ElectBall
 * keeps its LineRenderer between the pet and the target's head for half a second. The hit is dealt
 * once when the beam starts, through the target's NPC_DamageReceiver with a fixed value of 10. The
 * beam texture then cycles through four quarter-height frames before the object is destroyed.
 */
using System.Collections;
using UnityEngine;
public class cPet_elect : cPet_ice
{
	private float elect_delay0;

	public override void FixedUpdateAttack()
	{
		if (!isAttackMode && Telrolin.delay2(ref elect_delay0, m_atk_frequency))
		{
			// This search calls a different Telrolin helper from the ice, dark and light variants,
			// with a 3-unit maximum.
			m_mon = Telrolin.FindNearCreatureDistanceMaxMin(transform.position, 0.5f, 3f);
			if (m_mon)
			{
				isAttackMode = true;
				slowly = 1f;
				AttackMode_Startime = Time.time;
				AtkMode_count = 0;
				AtkedCount = 0;
			}
		}
	}

	public override void Pet_Attack()
	{
		GameObject ball = UnityEngine.Object.Instantiate(cEffectBox.sThis.m_pet_electball, transform.position, transform.rotation) as GameObject;
		if (ball)
		{
			StartCoroutine(ElectBall(ball));
			// Setting AtkedCount to 1 marks the shot as fired, so cPet_ice's movement stops
			// re-firing and counts toward leaving attack mode.
			AtkedCount = 1;
		}
	}

	private IEnumerator ElectBall(GameObject proj)
	{
		LineRenderer line = proj.GetComponent<LineRenderer>();
		line.SetPosition(0, transform.position);
		line.SetPosition(1, m_mon.m_bone_Head.position);
		// The whole hit lands here; the loop below only redraws the line.
		m_mon.GetComponent<NPC_DamageReceiver>().DamagebyPet(10, this);
		cEffectBox.sThis.DrawEffectIndex(48, m_mon.transform, m_mon.transform, 4f);
		Vector2 size = new Vector2(1f, 0.25f);
		line.material.SetTextureScale("_MainTex", size);
		Vector2 offset = new Vector2(0f, 0.25f);
		// The starting frame is random in 0..3, because the integer Range excludes its maximum;
		// the frame then steps one quarter each time more than 0.02 s has built up.
		int count = UnityEngine.Random.Range(0, 4);
		float dt = 0f;
		for (float time = 0f; time < 0.5f; time += UnityEngine.Time.deltaTime)
		{
			// A destroyed target ends the loop early; the projectile is still destroyed
			// afterwards.
			if (m_mon == null)
			{
				break;
			}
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
			line.SetPosition(1, m_mon.m_bone_Head.position);
			dt += UnityEngine.Time.deltaTime;
			yield return null;
		}
		UnityEngine.Object.Destroy(proj);
	}
}
