/*
 * Applies knockback pushes to the actor's rigidbody and later ends them. Each push entry point
 * zeroes velocity, adds a force, raises drag, turns off root motion, and records the push in
 * m_isPush, m_PushStrength and m_dt. Update then counts m_dt every frame and calls Remove_Push
 * once one of its stop conditions is met, which restores root motion and zero drag. ForcePush and
 * DeathPush_Player may also start the short hit animation in AniDamage first.
 */
using UnityEngine;
using System.Collections;
using Mosframe;

public class cActorMover : MonoBehaviour
{

	cActor m_actor;

	public bool  m_isPush;
	float m_PushStrength;
	
	/// <summary>
	/// Seconds since the current push began; Update adds Time.deltaTime while m_isPush holds, and
	/// every push method and Remove_Push reset it to 0.
	/// </summary>
	float m_dt;		//해당 힘에 적응해서 xz가 ground에 떨어지는 사태 방지
	
	public  cActorMover()
	{
	}
	void Awake()
	{
		m_actor = GetComponent<cActor>();
	}
	
	/// <summary>
	/// Random.Range with int bounds excludes the upper one, so 0 or 1 comes back with equal odds,
	/// picking Damage or Damage2; the bool stays true for 0.2 s so the Animator can take the
	/// transition.
	/// </summary>
	public IEnumerator AniDamage()
	{
		if( UnityEngine.Random.Range( 0, 2) == 0 )
		{
			m_actor.m_Animator.SetBool( "Damage", true);
			yield return new WaitForSeconds( 0.2f);
			m_actor.m_Animator.SetBool( "Damage", false);
		}else
		{
			m_actor.m_Animator.SetBool( "Damage2", true);
			yield return new WaitForSeconds( 0.2f);
			m_actor.m_Animator.SetBool( "Damage2", false);
		}
		
	}
	
	
	/// <summary>
	/// The only yield is the early break, so once started the whole body runs in its first step.
	/// </summary>
	public IEnumerator ForcePush( Vector3 dir ,float strength , float up )
	{
		//빙결 상태일때 다음과 같은 Use case로 DoDamageOverRay 쓰면 backpush의 문제 있음.
		//Framelock 10프레임 60 n/r
		// ->
		//... ->Damage --> isFreeze -> backPush
		if( m_actor.isHang )		yield break;		  //대롱된 상황에서 받은 DoDamageOverRay는 무시.
		
		// The hit animation is skipped while a push is already running, so repeated hits during a
		// knockback don't restart it; m_isPush is read here before this call sets it.
		if( !m_actor.isFloating && !m_actor.m_mover.m_isPush && ! m_actor.isDeath() && !m_actor.isRagDoll )
		{
			StartCoroutine( AniDamage());
		}
		
		m_actor.rigidbody.velocity =  Vector3.zero; //이전 속도 제거
		
		// Only x and z are scaled by strength; up is a raw vertical force. Example: dir (0.6, 0,
		// 0.8), strength 500, up 100 gives force (300, 100, 400).
		Vector3 force = new Vector3( dir.x * strength, up, dir.z * strength);
		m_actor.rigidbody.AddForce(force);						 //밀기
		// Drag 10 damps the push quickly; ForcePushSlow uses 5 and Push_forward 7 for a longer
		// slide, and Remove_Push sets it back to 0.
		m_actor.rigidbody.drag = 10;
		// Root motion is switched off so the animation does not overwrite the rigidbody's movement
		// during the push.
		m_actor.m_Animator.applyRootMotion = false;
		
		m_isPush = true;
		m_PushStrength = strength;
		m_dt = 0;
	}

	public IEnumerator ForcePushSlow( Vector3 dir ,float strength , float up )
	{
		m_actor.rigidbody.velocity =  Vector3.zero; //이전 속도 제거
		
		Vector3 force = new Vector3( dir.x * strength, up, dir.z * strength);
		m_actor.rigidbody.AddForce(force);						 //밀기
		m_actor.rigidbody.drag = 5;
		m_actor.m_Animator.applyRootMotion = false;
		
		m_isPush = true;
		m_PushStrength = strength;
		m_dt = 0;
		
		yield return  null;
	}
	
	public void SetPush( Vector3 dir ,float strength )
	{
		m_actor.rigidbody.velocity =  Vector3.zero; //이전 속도 제거
		
		// This overload scales all three axes by strength, so the push's height follows dir.y
		// instead of a separate up value.
		Vector3 force = new Vector3( dir.x * strength, dir.y * strength, dir.z * strength);
		m_actor.rigidbody.AddForce(force);						 //밀기
		m_actor.rigidbody.drag = 10;
		m_actor.m_Animator.applyRootMotion = false;
		
		m_isPush = true;
		m_PushStrength = strength;
		m_dt = 0;
	}
	
	public void SetPush( Vector3 dir ,float strength , float up )
	{
		m_actor.rigidbody.velocity =  Vector3.zero; //이전 속도 제거
		
		Vector3 force = new Vector3( dir.x * strength, up, dir.z * strength);
		m_actor.rigidbody.AddForce(force);						 //밀기
		m_actor.rigidbody.drag = 10;
		m_actor.m_Animator.applyRootMotion = false;
		
		m_isPush = true;
		m_PushStrength = strength;
		m_dt = 0;
	}
	
	public void Push_forward( Vector3 dir ,float strength )
	{
		m_actor.rigidbody.velocity =  Vector3.zero; //이전 속도 제거
		
		Vector3 force = new Vector3( dir.x * strength, dir.y * strength, dir.z * strength);
		m_actor.rigidbody.AddForce(force);						 //밀기
		m_actor.rigidbody.drag = 7;
		m_actor.m_Animator.applyRootMotion = false;
		
		m_isPush = true;
		m_PushStrength = strength;
		m_dt = 0;
	}
	
	
	public void Remove_Push( )
	{
		m_actor.rigidbody.velocity =  Vector3.zero;
		m_isPush = false;
		m_actor.m_Animator.applyRootMotion = true;
		m_actor.rigidbody.drag = 0;
		
		m_dt = 0;
	}
	
	
	void Update()
	{
		// The stop conditions are tried in order and only the first match calls Remove_Push.
		if( m_isPush)
		{
			// Remove push 조건
			// 1. falling중.
			// 2. 강화상태
			// 3. 힘영향.. 엄청 느릴떄
			// 4. 떨어진 경우.
			// 5. 너무 오래갈때
			
			if( m_actor.isFalling())
			{
				Remove_Push();
			}else if( m_actor.is_Defence())
			{
				Remove_Push();
			}else if( m_actor.rigidbody.velocity.magnitude < 0.5f && m_dt > 0.1f)
			{
				Remove_Push();
			}else if(m_actor.isHang)	Remove_Push();
			else if( m_actor.m_isGroundOut ) 	Remove_Push();
			else if( m_dt > 2)
			{
				Telrolin.LOOG("time-out", m_dt);
				Remove_Push();
			}
			
			// Also runs on the frame Remove_Push fired, leaving m_dt slightly above 0; the next
			// push resets it.
			m_dt += Time.deltaTime;
		}
	}
	
	
	
	public void SetPush_Player( Vector3 dir ,float strength , float up )
	{
		m_actor.rigidbody.velocity =  new Vector3( 0,0,0); //이전 속도 제거
		
		Vector3 force = new Vector3( dir.x * strength, up, dir.z * strength);
		m_actor.rigidbody.AddForce(force);						 //밀기
		m_actor.rigidbody.drag = 10;
		m_actor.m_Animator.applyRootMotion = false;
		
		m_isPush = true;
		m_PushStrength = strength;
		m_dt = 0;
	}

	
	public IEnumerator DeathPush_Player( Vector3 dir ,float strength , float up )
	{
		if( m_actor.isHang )		yield break;		  //대롱된 상황에서 받은 DoDamageOverRay는 무시.
		
		if( !m_actor.isFloating && !m_actor.m_mover.m_isPush && ! m_actor.isDeath() && !m_actor.isRagDoll )
		{
			StartCoroutine( AniDamage());
		}
		
		m_actor.rigidbody.velocity =  new Vector3( 0,0,0); //이전 속도 제거
		
		Vector3 force = new Vector3( dir.x * strength, up, dir.z * strength);
		m_actor.rigidbody.AddForce(force);						 //밀기
		m_actor.rigidbody.drag = 10;
		m_actor.m_Animator.applyRootMotion = false;
		m_actor.rigidbody.detectCollisions = true;
		
		m_isPush = true;
		m_PushStrength = strength;
		m_dt = 0;
		
		//wall passing colliding
		yield return new WaitForSeconds( 0.3f);
		// After 0.3 s drag drops to 0 while m_isPush stays set, so the body keeps its remaining
		// speed undamped until one of Update's stop conditions fires.
		m_actor.rigidbody.drag = 0;
		
	}
	
}
