/*
 * Boss that attacks its target from animation events and Update, and summons pairs of soldiers.
 * Update runs the dead-zone check, then attack selection, which sets the Attack and Attack2
 * Animator bools, then the summon step, which spawns two soldiers when its delay2 gate with
 * interval 3 opens and the live count is 1. Damage goes through DamageBoss, and DoDeath clears
 * other monsters outside infinity mode before the timed death.
 */
using UnityEngine;
using PathologicalGames;


public class cBoss_100Captain :cBoss_Regor
{

	
	#region variable
	float boss100Captaindelay0		= 0;
	
	#endregion
	
	public  cBoss_100Captain()
	{
	}
	//유니티
	void Awake()
	{
		m_targetActor = Player.sThis;
		Bone_init();
		RagDoll_init();
		RagDoll_visible( false);
		charType 																		= CharType.BOSS0;
		
		// The base setup runs last, after the target, bones, ragdoll and char type are set.
		base.Awake();
	}
	
	public override void Damage(float val, bool isCritical, DamType type, DamEffType effType, cActor offence)
	{
		DamageBoss( val, isCritical, type, effType, offence);
	}
	
	public void DoDeath()
	{
		//몬스터 다 처형
		if (cStageWave.sThis.m_gameMode != cStageWave.GAMEMODE.INFINITY)
		{
			cMonsterBox.sThis.KillMonsters();
		}
		Destroy(m_healthbar);
		DoDeath( 10.0f);
	}
	
	// Animator event
	public override void Event_Attack___Normal(int index)
	{
		if(m_targetActor == null)		return ;
		
		if(m_targetActor)
		{
			Vector3 v = m_targetActor.transform.position - transform.position;
			float angle = Vector3.Angle(transform.forward, v);
			float targetDist = Vector3.Distance(m_targetActor.transform.position, transform.position);
			// Index 0 is a melee hit reaching 2.5 units in any direction; index 1 fires a
			// projectile straight ahead only when the target lies within 90 degrees of forward.
			if(index == 0)
			{
				if(targetDist < 2.5f)
				{
					m_targetActor.DoDamageReceiver(cActor.GetMonsterDamage(this, m_targetActor), false, DamType.IMPACT, DamEffType.NORMAL, this);
					m_targetActor.Debuff_Add( 1100000453, this);
				}
			}else if(index == 1)
			{
				Telrolin.LOOG("왕국백인대장 2번째 공격");
				
				if(angle < 90)
				{
					GameObject obj = Instantiate(cEffectBox.sThis.m_100boss_proj, this.transform.position, this.transform.rotation) as GameObject;
					if(obj)
					{
						cProjectile_100boss proj = obj.GetComponent<cProjectile_100boss>();
						proj.Set(this.transform.position, this.transform.forward, this);
					}
				}
				
			}
		}
	}
	
	void Update()
	{
		ck_Deadzone();
		
		UpdateAttack();
		
		UpdateSummonMonster();
	}

	void UpdateSummonMonster()
	{
		if(!isDeath() && Telrolin.delay2(ref boss100Captaindelay0, 3))
		{
			int live_soldier						=							Telrolin.MonsterCount2();
			
			
			
			// 몬스터 삭제가 너무 느린듯....
			if( live_soldier == 1)
			{
				// With spawn ways both soldiers follow a path; otherwise each gets its own random
				// spot near the boss.
				if( Spawner.sThis.spawnpoint_way.Length > 0 )// are path follow monster
				{
					StartCoroutine( Spawner.sThis.SpawningWaySummon("Act_Monster_Soldier", m_level));
					StartCoroutine( Spawner.sThis.SpawningWaySummon("Act_Monster_Soldier", m_level));
				}else
				{
					// Tries random offsets around the boss until Telrolin.isPointInEdge accepts
					// one; after 102 rejected tries the last candidate is used anyway.
					int safe = 0;
					Vector3 v;
					while( true)
					{
						v =GetPos() +  cMath.RandomCircle2(5);
						if(Telrolin.isPointInEdge(v))		break;
						if(safe > 100 )			break;
						safe++;
					}
					StartCoroutine( Spawner.sThis.SpawningPosSummon("Act_Monster_Soldier", v, m_level));

					safe = 0;
					while( true)
					{
						v =GetPos() +  cMath.RandomCircle2(5);
						if(Telrolin.isPointInEdge(v))		break;
						if(safe > 100 )			break;
						safe++;
					}
					StartCoroutine( Spawner.sThis.SpawningPosSummon("Act_Monster_Soldier", v, m_level));
					
					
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
		
		if(m_Aibase.m_type == AIBase.TargetType.tActor)
		{
			//Attack
			AnimatorStateInfo currInfo = m_Animator.GetCurrentAnimatorStateInfo(0);
			if(currInfo.IsName("Atk01"))
			{
				
			} else if(currInfo.IsName("Atk02"))
			{
				
			}else
			{
				// The boss turns toward the target only outside both attack states, so it does not
				// rotate mid-attack.
				LookAtSmooth( m_targetActor.transform.position, 300);
			}
			
			// Because && short-circuits, delay2 is called only outside Atk02, and the distance to
			// the target is checked only when delay2 returns true.
			if(!currInfo.IsName("Atk02")
			   && Telrolin.delay2( ref AtkFrequency_dt, AtkFrequency)	//attack frequency
			   && Vector3.Distance( m_targetActor.transform.position, m_Animator.rootPosition) < m_Aibase.targetChangeTolerance)
			{
				//기본 공격
				m_Animator.SetBool( "Attack", true);
			}
			
			// The skill attack has its own timer and needs no range, but is blocked while silenced
			// or in Atk01.
			if(!currInfo.IsName("Atk01")
			   && Telrolin.delay2( ref AtkFrequency2_dt, AtkFrequency2)
			   && !isState_silence
			   // skill attack condition
			   )
			{
				//Boss2
				m_Animator.SetBool( "Attack2", true);
			}
		}
	}
	
	/// <summary>
	/// True while either attack bool is still set.
	/// </summary>
	bool isAttack()
	{
		if(m_Animator.GetBool( "Attack") ||
		   m_Animator.GetBool( "Attack2") )
			return true;
		
		return false;
	}
}
