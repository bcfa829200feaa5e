/*
 * Boss that picks attacks through a two-step sequence and summons warriors. Update pins the
 * rigidbody mass, runs the dead-zone check, then UpdateAttack and UpdateSummonMonster; a new
 * attack is chosen only when isAttack finds no attack state playing. Animation events call
 * Event_Attack___Normal with an index that selects a melee hit, an aimed projectile or a
 * capsule-cast area hit.
 */
using UnityEngine;
using System;
using PathologicalGames;


public class cBoss_Propus1 :cBoss_Regor
{

	//변수
	float bossdelay2		= 0;
	
	
	public  cBoss_Propus1()
	{
	}
	//유니티
	void Awake()
	{
		m_targetActor = Player.sThis;
		
		Bone_init();
		RagDoll_init();
		RagDoll_visible( false);
		charType 																		= CharType.BOSS1;
		// Moved to the CreatureBoss layer before the base setup runs.
		gameObject.layer														= LayerMask.NameToLayer( "CreatureBoss");
		base.Awake();
	}
	
	
	// Animator event
	public override void Event_Attack___Normal(int index)
	{
		if(m_targetActor == null)		return ;
		if( isDeath())		return ;
		
		Vector3 v = m_targetActor.transform.position - transform.position;
		float angle = Vector3.Angle(transform.forward, v);
		float targetDist = Vector3.Distance(m_targetActor.transform.position, transform.position);
		Telrolin.LOOG("프로푸스1 공격", index);
		
		if( index == 0)
		{
			// Unlike the Captain's melee, this one needs both range under 2.5 and the target
			// within 90 degrees of forward.
			if(targetDist < 2.5f && angle < 90)
			{
				m_targetActor.DoDamageReceiver(cActor.GetMonsterDamage(this, m_targetActor), false, DamType.IMPACT, DamEffType.NORMAL, this);
				
			}
		}
		
		else if(index == 1)
		{
			GameObject obj = cEffectBox.sThis.DrawEffectIndex( 51, this.transform.position, null, 10.0f,true );
			if(obj)
			{
				cProjectile_100boss proj = obj.GetComponent<cProjectile_100boss>();
				
				// The shot's direction is forward turned by the angle to the target, clamped to
				// ±30 degrees; a returned 50 becomes 30, so the shot leaves 30 degrees off
				// forward.
				float q = cMath.ContAngle2(transform.position, transform.forward, m_targetActor.transform.position);
				q = Mathf.Clamp( q, -30, 30);
				Vector3 q0 = cMath.Rotate4(transform.forward, q);
				proj.Set(this.transform.position, q0 , this);
			}
			
		}
		else if(index == 11)
		{
			GameObject obj = cEffectBox.sThis.DrawEffectIndex( 52, this.transform.position, null, 10.0f,true );
			if(obj)
			{
				cProjectile_100boss proj = obj.GetComponent<cProjectile_100boss>();
				
				float q = cMath.ContAngle2(transform.position, transform.forward, m_targetActor.transform.position);
				q = Mathf.Clamp( q, -30, 30);
				Vector3 q0 = cMath.Rotate4(transform.forward, q);
				proj.Set(this.transform.position, q0 , this);
			}
			
		}
		else if(index == 2)
		{
			//전방 원형 공격 범위공격
			RaycastHit info;
			// Sweeps a 0.5-radius capsule, spanning one unit behind to one unit ahead of the
			// chest, along forward for up to 10 units against the Player layer only; a hit applies
			// 1.5 times the damage to m_targetActor itself, not to the collider found.
			bool isHit = Physics.CapsuleCast(m_bone_Chest.transform.position - transform.forward, m_bone_Chest.transform.position + transform.forward, 0.5f, transform.forward, out info, 10.0f, 1 << LayerMask.NameToLayer("Player"));
			if(isHit)
			{
				m_targetActor.DoDamageReceiver(cActor.GetMonsterDamage(this, m_targetActor) * 1.5f, false, DamType.IMPACT, DamEffType.NORMAL, this);
				m_targetActor.Debuff_Add( 1100000452, this);
			}
		}
		else if(index == 3)
		{
			//근거리 원형 범위공격
			RaycastHit info;
			// The same sweep with a 3-unit reach and no debuff.
			bool isHit = Physics.CapsuleCast(m_bone_Chest.transform.position - transform.forward, m_bone_Chest.transform.position + transform.forward, 0.5f, transform.forward, out info, 3.0f, 1 << LayerMask.NameToLayer("Player"));
			if(isHit)
			{
				m_targetActor.DoDamageReceiver(cActor.GetMonsterDamage(this, m_targetActor) * 1.5f, false, DamType.IMPACT, DamEffType.NORMAL, this);
			}
		}
	}
	
	public override void Event_Attack___Start(int index)
	{
	}
	
	void Update()
	{
		// Mass is forced back to 5 on every frame it differs.
		if( m_rbody && m_rbody.mass != 5)		m_rbody.mass = 5;
		
		ck_Deadzone();
		
		UpdateAttack();
		UpdateSummonMonster();
	}
	
	void UpdateSummonMonster()
	{
		// Two warriors are spawned when the delay2 gate on bossdelay2 with 3 opens and the live
		// count is 1, along spawn ways if any exist, else at random accepted points near the boss.
		if(!isDeath() && Telrolin.delay2(ref bossdelay2, 3))
		{
			// Counts with cStageWave.monsterCount, where the Captain uses Telrolin.MonsterCount2.
			int live_soldier					=					cStageWave.sThis.monsterCount;
			
			
			
			// 몬스터 삭제가 너무 느린듯....
			if( live_soldier == 1)
			{
				if( Spawner.sThis.spawnpoint_way.Length > 0 )// are path follow monster
				{
					StartCoroutine( Spawner.sThis.SpawningWaySummon("Act_Monster_Warrior", m_level));
					StartCoroutine( Spawner.sThis.SpawningWaySummon("Act_Monster_Warrior", m_level));
				}else
				{
					int safe = 0;
					Vector3 v;
					while( true)
					{
						v =GetPos() +  cMath.RandomCircle2(5);
						if(Telrolin.isPointInEdge(v))		break;
						if(safe > 100 )			break;
						safe++;
					}
					StartCoroutine( Spawner.sThis.SpawningPosSummon("Act_Monster_Warrior", v, m_level));
					
					safe = 0;
					while( true)
					{
						v =GetPos() +  cMath.RandomCircle2(5);
						if(Telrolin.isPointInEdge(v))		break;
						if(safe > 100 )			break;
						safe++;
					}
					StartCoroutine( Spawner.sThis.SpawningPosSummon("Act_Monster_Warrior", v, m_level));
				}
				
				
			}
		}
	}
	
	void UpdateAttack()
	{
		if(isDeath())		return ;
		if(m_targetActor == null)		return ;
		if(m_targetActor.isDeath())		return ;
		
		if(isFloating)		return ;
		if(isHang)		return ;
		//프로푸스1 공격은  같은 공격을 2연타로 사용하는데 멀티플레이에서는 이게 불가능 하므로 멀티공격때는 공격 횟수를 늘려 준다..
		bool isone = false;
		// IndexOf == 0 means the parent's name starts with this prefix; such a boss is marked
		// isone and gets AtkFrequency3 and AtkFrequency4 set to 0. Needs a parent transform.
		if( transform.parent.name.IndexOf("Act_Boss_Propus_1st") == 0)
		{
			isone = true;
			AtkFrequency3 = 0;
			AtkFrequency4 = 0;
		}
		
		
		if(m_Aibase.m_type == AIBase.TargetType.tActor)
		{
			if( isStop_delay)
			{
				
			}else if(isFreeze)
			{
				
			} else if( m_Animator.GetCurrentAnimatorStateInfo(0).nameHash == cMonsterBox.sThis.m_Idle0)
			{
				// Turns toward the target only while in the idle state and neither stopped nor
				// frozen.
				LookAtSmooth( m_targetActor.transform.position, 300);
			}
			

			
			if(! isAttack())
			{
				if( isState_silence)
				{
					// Silence sends the sequence back to step 0, where only the melee branch can
					// start.
					AtkSequence_id = 0;
				}
				
				// Step 0: when its timer opens, melee inside targetChangeTolerance, otherwise the
				// ranged Attack2 with a trail unless silenced.
				if( AtkSequence() == 0)
				{
					if(Telrolin.delay2( ref AtkFrequency_dt, AtkFrequency))	//attack frequency
					{
						//Attack
						if(Vector3.Distance( m_targetActor.transform.position, m_Animator.rootPosition) < m_Aibase.targetChangeTolerance)
						{
							m_Animator.SetBool( "Attack", true);
						}else
						{
							if( ! isState_silence)
							{
								m_Animator.SetBool( "Attack2", true);
								StartCoroutine( Draw_ObjTrail( 2, 1, 0.03f));
							}
						}
						
						
						// The count is tested before it grows, so counts 0, 3, 6 and so on switch
						// to step 1: the very first attack is followed by a step-1 attack, then
						// every third one.
						if( AtkSequence0_count % 3 == 0)
						{
							AtkSequence_id = 1;
						}
						AtkSequence0_count ++;
					}
				}
				
				
				// Step 1 plays one Attack3 or Attack4 and returns to step 0; with isone it is
				// always Attack3, otherwise it alternates, starting with Attack3 on count 0.
				if( AtkSequence() == 1 &&  Telrolin.delay2( ref AtkFrequency2_dt, AtkFrequency2))
				{
					if( isone)
					{
						m_Animator.SetBool( "Attack3", true);
					}else if( AtkSequence1_count  % 2 == 0 )
					{
						m_Animator.SetBool( "Attack3", true);
					}else
					{
						m_Animator.SetBool( "Attack4", true);
					}
					
					AtkSequence_id = 0;
					AtkSequence1_count++;
				}
			}
		}
	}
	
	
	bool isAttack()
	{
		// Compares the current state hash with the four attack hashes held by cMonsterBox;
		// UpdateAttack chooses nothing new while any of them plays.
		if(m_Animator.GetCurrentAnimatorStateInfo(0).nameHash == cMonsterBox.sThis.m_Atk01 ||
		   m_Animator.GetCurrentAnimatorStateInfo(0).nameHash== cMonsterBox.sThis.m_Atk02 ||
		   m_Animator.GetCurrentAnimatorStateInfo(0).nameHash== cMonsterBox.sThis.m_Atk03  ||
		   m_Animator.GetCurrentAnimatorStateInfo(0).nameHash== cMonsterBox.sThis.m_Atk04  )
			return true;
		
		return false;
	}
}
