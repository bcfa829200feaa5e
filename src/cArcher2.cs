/*
 * Ranged creature that throws an axe projectile at its target from an animation event and, when
 * the throw comes from the right weapon, hides that weapon's mesh for two seconds.
 */
using UnityEngine;


using System.Collections;

public class cArcher2 : cCreature
{
	bool	isHideAxe;
	public  cArcher2()
	{
	}
	
	//Animator event
	public override void Event_Attack___Normal(int index)
	{
		if(m_targetActor == null)		return ;
		
		GameObject obj = Instantiate(cEffectBox.sThis.m_mon_axe, this.transform.position, this.transform.rotation) as GameObject;

		if(obj)
		{
			cProjectile proj = obj.GetComponent<cProjectile>();
			if(m_right_weapon)
			{
				proj.Set(m_right_weapon.transform.position, m_targetActor.transform.position, this, m_targetActor, LayerMask.NameToLayer("Player"));
				StartCoroutine( HideAxe());
			}else if(m_left_weapon)
			{
				proj.Set(m_left_weapon.transform.position, m_targetActor.transform.position, this, m_targetActor, LayerMask.NameToLayer("Player"));
			}
		}
	}
	
	public override void Event_Attack___Start(int index)
	{
	}
	
	IEnumerator HideAxe()
	{
		// The flag keeps a second throw within the two seconds from starting another timer, so the
		// axe reappears two seconds after the first hide.
		if(isHideAxe)		yield break ;
		isHideAxe = true;

		if(m_right_weapon)
		{
			// Only the first MeshRenderer found under the weapon is toggled.
			m_right_weapon.GetComponentInChildren<MeshRenderer>().enabled = false;
		}
		
		
		float dt = 0;
		while( dt < 2)
		{
			dt += Time.deltaTime;
			yield return null;
		}
		
		if(m_right_weapon)
		{
			m_right_weapon.GetComponentInChildren<MeshRenderer>().enabled = true;
		}

		isHideAxe = false;
	}
}
