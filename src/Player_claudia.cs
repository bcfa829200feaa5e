/*
 * A Player subclass whose init_EffTrail creates four persistent effects from cEffectBox indices
 * 138 to 141 on this transform. It stores each effect's child Animator in m_eff_trail1 to
 * m_eff_trail4, then turns every trail off through eff_offAll_trail.
 */
using UnityEngine;

public class Player_claudia : Player 
{
	////////////////////경과 이펙
	public override void init_EffTrail()
	{
		//claudia
		GameObject eff = cEffectBox.sThis.DrawEffectIndex( 138, transform, transform, float.MaxValue, true );
		m_eff_trail1 = eff.GetComponentInChildren<Animator>();		
		
		eff = cEffectBox.sThis.DrawEffectIndex( 139, transform, transform, float.MaxValue, true );
		m_eff_trail2 = eff.GetComponentInChildren<Animator>();		
	
		eff = cEffectBox.sThis.DrawEffectIndex( 140, transform, transform, float.MaxValue, true );
		m_eff_trail3 = eff.GetComponentInChildren<Animator>();		
	
		eff = cEffectBox.sThis.DrawEffectIndex( 141, transform, transform, float.MaxValue, true );
		m_eff_trail4 = eff.GetComponentInChildren<Animator>();		
		
		eff_offAll_trail();
	}
}
