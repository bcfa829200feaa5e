/*
 * A cPet_ice variant that searches for a creature 0.5 to 7 units away on its own timer. It fires a
 * light ball that is handed the pet and the target.
 */
using UnityEngine;
public class cPet_light : cPet_ice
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
		GameObject ball = UnityEngine.Object.Instantiate(cEffectBox.sThis.m_pet_lightball, transform.position, Quaternion.identity) as GameObject;
		if (ball)
		{
			cProjectile_pet_lightball lightball = ball.GetComponent<cProjectile_pet_lightball>();
			lightball.Set(this, m_mon);
			// This marks the shot as fired, so cPet_ice's movement counts toward leaving attack
			// mode.
			AtkedCount = 1;
		}
	}
}
