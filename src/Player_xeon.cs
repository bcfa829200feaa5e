/*
 * A Player subclass whose init_EffTrail creates persistent effects from cEffectBox indices 0, 5, 6
 * and 7 on this transform. It keeps their child Animators in the four trail fields, then switches
 * all trails off.
 */
using UnityEngine;

public class Player_xeon : Player 
{
	////////////////////경과 이펙
	public override void init_EffTrail()
	{
		//Xeon
		GameObject eff = cEffectBox.sThis.DrawEffectIndex( 0, transform, transform, float.MaxValue, true );
		m_eff_trail1 = eff.GetComponentInChildren<Animator>();
	
		eff = cEffectBox.sThis.DrawEffectIndex( 5, transform, transform, float.MaxValue, true );
		m_eff_trail2 = eff.GetComponentInChildren<Animator>();		
	
		eff = cEffectBox.sThis.DrawEffectIndex( 6, transform, transform, float.MaxValue, true );
		m_eff_trail3 = eff.GetComponentInChildren<Animator>();		
	
		eff = cEffectBox.sThis.DrawEffectIndex( 7, transform, transform, float.MaxValue, true );
		m_eff_trail4 = eff.GetComponentInChildren<Animator>();		
		
		eff_offAll_trail();
	}
}
