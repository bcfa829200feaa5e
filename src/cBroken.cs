/// <summary>
/// Reacts once, on the first collision of an object linked to an actor by Set, by drawing effect 29
/// at the contact point raised 0.1. A contact above 0.3 gets a short effect. A lower one gets a
/// longer effect and DoDownBack. For a ragdoll still moving faster than 0.5, DoDownBack damages
/// nearby pots, moves the actor to its ragdoll root and turns it mostly along its damage direction.
/// It then hides the ragdoll and steps the DownBack animation from 1 to 2.
/// </summary>
public class cBroken : UnityEngine.MonoBehaviour 
{
	cActor							m_actor;
	bool							isOnCollisionEnter;
	
	
	public void						Set					( cActor act )		{
		m_actor			= act;
	}
	
	private void					OnCollisionEnter	( UnityEngine.Collision collider )	{
		if( isOnCollisionEnter )	return;
		isOnCollisionEnter		= true;
		
		var pos				= collider.contacts[0].point;
		pos.y				+= 0.1f;
		if( pos.y > 0.3f )	{
			cEffectBox.sThis.DrawEffectIndex( 29, pos, null, 0.3f, true);
		} else	{
			cEffectBox.sThis.DrawEffectIndex( 29, pos, null, 3f, true);
			StartCoroutine		(DoDownBack());
		}
	}
	private System.Collections.IEnumerator	DoDownBack	()	{
		if( m_actor == null )	yield break;
		// Skipped when the actor's target reports is_Catch.
		if( m_actor.m_targetActor && m_actor.m_targetActor.is_Catch() )	yield break;
		
		if( m_actor.isRagDoll )	{
			if( rigidbody.velocity.magnitude > 0.5f )	{
				var potArr			= Telrolin.FindNearPot(transform.position, 1.5f);
				if( potArr != null )	{
					foreach( var p in potArr )	{
						p.DoDamageReceiver( 1, false, DamType.NORMAL, DamEffType.NORMAL, m_actor );
					}
				}
				
				m_actor.transform.position		= m_actor.m_ragdoll_root.position;
				UnityEngine.Vector3 dir		= UnityEngine.Vector3.Lerp(m_actor.mon_damage_dir, m_actor.m_ragdoll_root.position - m_actor.m_ragdoll_Head.position, 0.8f);
				m_actor.LookAt				(m_actor.transform.position + dir);
				
				m_actor.rigidbody.drag		= 0;
				m_actor.RagDoll_visible		(false);
				
				m_actor.m_Animator.SetInteger	( "DownBack", 1 );
				while( m_actor.m_Animator && m_actor.m_Animator.GetCurrentAnimatorStateInfo(0).IsName("DownBack") == false )	{
					yield return null;
				}
				m_actor.m_Animator.SetInteger	( "DownBack", 2 );
			}
		}
	}
}
