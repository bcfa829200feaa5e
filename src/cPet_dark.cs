/*
 * A cPet_ice variant that searches for a creature 0.5 to 7 units away on its own timer. It fires a
 * dark ball that is handed the pet and the chosen target.
 */
using UnityEngine;
public class cPet_dark : cPet_ice
{
	private float elect_delay0;

	public override void FixedUpdateAttack()
	{
		if (!isAttackMode && Telrolin.delay2(ref elect_delay0, m_atk_frequency))
		{
			m_mon = Telrolin.FindFarCreatureDistanceMinMax(transform.position, 0.5f, 7f);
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
		GameObject ball = UnityEngine.Object.Instantiate(cEffectBox.sThis.m_pet_darkball, transform.position, Quaternion.identity) as GameObject;
		if (ball)
		{
			cProjectile_pet_darkball darkball = ball.GetComponent<cProjectile_pet_darkball>();
			darkball.Set(this, m_mon);
			// This starts the same post-shot counter that cPet_ice advances until attack mode
			// ends.
			AtkedCount = 1;
		}
	}
}
