/*
 * Pet whose attack event spawns projectile prefab m_PetProjectile[index] at the pet and aims it at
 * the current target's position. Without a target, nothing spawns.
 */
using UnityEngine;
using Telrolins;
using Mosframe;
using DarkTonic.MasterAudio;

public class cPet_Normal_entity : cPet_Normal {

	public override void Event_Attack___Normal(int index) {
		if(m_targetActor == null)
			return;
		GameObject pro = Instantiate(cEffectBox.sThis.m_PetProjectile[index], transform.position, transform.rotation) as GameObject;
		if (pro) {
			cProj p = pro.GetComponent<cProj>();
			Vector2 accuracy = cMath.RandomCircle(m_atk_accuracy);

			// Passes this pet as the projectile's owner, together with the target's current
			// position.
			p.Set(m_targetActor.transform.position, this);
		}
		
	}
}
