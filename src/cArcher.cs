/*
 * Ranged creature whose attack animation event spawns an arrow and aims it from the weapon it
 * holds toward its current target, hitting on the Player layer.
 */
using UnityEngine;



public class cArcher : cCreature
{
	public  cArcher()
	{
	}
	
	//Animator event
	public override void Event_Attack___Normal(int index)
	{
		if(m_targetActor == null)		return ;

		GameObject obj = Instantiate(cEffectBox.sThis.m_arrow, this.transform.position, this.transform.rotation) as GameObject;

		if(obj)
		{
			cProjectile proj = obj.GetComponent<cProjectile>();
			if(m_right_weapon)
			{
				proj.Set(m_right_weapon.transform.position, m_targetActor.transform.position, this, m_targetActor, LayerMask.NameToLayer("Player"));
			}else if(m_left_weapon)
			{
				proj.Set(m_left_weapon.transform.position, m_targetActor.transform.position, this, m_targetActor, LayerMask.NameToLayer("Player"));
			}
		}
	}
	
	/// <summary>
	/// Empty override, so the attack-start event does nothing for this creature.
	/// </summary>
	public override void Event_Attack___Start(int index)
	{
	}
}
