/// <summary>
/// A skeleton boss built on cBoss_Regor that can't die while any actor from Telrolin.GetOffenceObj
/// is still alive. When AddHealth would leave it dead with such actors alive, it holds health at 1
/// and starts the weak-and-recover coroutine. Each frame, Update runs the deadzone check, picks
/// attacks and may summon minions. Animation events call Event_Attack___Normal to apply melee or
/// forward capsule hits to the player. DoDeath_Skel plays the death clip and then deals full damage
/// through DoDamage, which breaks the model and drops items.
/// </summary>
public class cBoss_skeleton : cBoss_Regor
{
	/// <summary>
	/// Filled once in Awake and read by CountAlive_OffenceObj; each entry is treated as a cActor.
	/// </summary>
	System.Collections.ArrayList	offenceObjs;
	/// <summary>
	/// Timer passed by ref to Telrolin.delay2 with a 2 second argument, so the summon check in
	/// UpdateSummonMonster is limited by that delay.
	/// </summary>
	float							skelbossdelay0			= 0;
	
	
	public									cBoss_skeleton		() : base()	{}
	/// <summary>
	/// base.Awake runs last, after the target, bones, ragdoll, type, offence list and layer are
	/// set.
	/// </summary>
	private void							Awake				()			{
		m_targetActor								= Player.sThis;
		
		Bone_init();
		RagDoll_init();
		RagDoll_visible(false);
		
		charType									= CharType.BOSS0;
		
		offenceObjs									= Telrolin.GetOffenceObj();
		
		this.gameObject.layer						= UnityEngine.LayerMask.NameToLayer("CreatureBoss");

		base.Awake ();
	}
	
	/// <summary>
	/// Returns -1 when the list is null; otherwise counts entries whose isDeath is false, e.g.
	/// three entries with one dead gives 2.
	/// </summary>
	private int								CountAlive_OffenceObj()	{
		if( offenceObjs == null )	return -1;
		int count								= 0;
		for( int i = 0; i < offenceObjs.Count; ++i )	{
			cActor		act						= offenceObjs[i] as cActor;
			if( act.isDeath() )	continue;
			count++;
		}
		return count;
	}
	private void							DoWeak				()	{
		StartCoroutine( recover() );
	}
	private System.Collections.IEnumerator	recover				()	{
		// A weak value above zero means a recovery is already running, so repeated DoWeak calls
		// don't stack coroutines.
		if( m_Animator.GetInteger("weak") > 0 )	yield break;
		
		var beam								= UnityEngine.GameObject.Find("EFF_BossAttack_Skeleton_Beam(Clone)");
		
		if( beam )	UnityEngine.Object.Destroy( beam );
		
		float dt								= 0;
		m_Animator.SetInteger("weak", 1);
		
		// Waits for the animator to enter the "weak" state, giving up after about 10 seconds.
		while( m_Animator && m_Animator.GetCurrentAnimatorStateInfo(0).IsName("weak") == false )	{
			if( dt > 10 )	break;
			dt									+= UnityEngine.Time.deltaTime;
			yield return null;
		}
		m_Animator.SetInteger("weak", 2);
		// This wait has no timeout; it ends only when the current clip's normalizedTime reaches 1
		// or the animator is gone.
		while( m_Animator && m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1 )	{
			yield return null;
		}
		
		dt										= 0;
		// Two 5 second windows, with effect 41 drawn between them, poll every frame for all
		// offence actors being dead.
		while( dt < 5 )	{
			if( CountAlive_OffenceObj() == 0 )	{
				death_time();
			}
			
			dt								+= UnityEngine.Time.deltaTime;
			yield return null;
		}
		
		cEffectBox.sThis.DrawEffectIndex				(41, transform, transform, 5, true);
		dt										= 0;
		while( dt < 5 )	{
			if( CountAlive_OffenceObj() == 0 )	{
				death_time();
			}
			
			dt								+= UnityEngine.Time.deltaTime;
			yield return null;
		}
		
		// A null list gives -1 and all-dead gives 0, so in both cases the boss stays weak at 1
		// health.
		if( CountAlive_OffenceObj() > 0 )	{
			AddHealth								(m_health_max, true);
			Healthbar_reload						();
			
			m_Animator.SetInteger("weak", 0);
			Telrolin.LOOG( "recover~~" );
		}
	}
	private void							death_time			()	{}
	/// <summary>
	/// If the animator never reaches SkeletonBoss_Die, the first wait stops after about 5 seconds.
	/// </summary>
	public System.Collections.IEnumerator	DoDeath_Skel		()	{
		m_Animator.SetBool( "Dying", true );
		
		Telrolin.LOOG( "DoDeath_Skel~~~~~~~~~~~~~~~~~~~~~~" );
		float dt								= 0;
		while( m_Animator && m_Animator.GetCurrentAnimatorStateInfo(0).IsName("SkeletonBoss_Die") == false )	{
			if( dt > 5 )	break;
			dt									+= UnityEngine.Time.deltaTime;
			yield return null;
		}
		while( m_Animator && m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1 )	{
			yield return null;
		}
		
		m_health								= 0;
		// Full max damage goes through AddHealth, so the offence-actor guard there still applies.
		DoDamage								(Player.sThis, m_health_max, false, DamEffType.NORMAL);
	}
	override public void					Damage				( float val, bool isCritical, DamType type, DamEffType effType, cActor offence )	{
		// All damage is ignored while MissionResult equals 1.
		if( cStageWave.sThis.MissionResult == 1 )	return;
		
		DamageBoss								( val, isCritical, type, effType, offence );
	}
	override public void					DoDamage			(cActor offence, float val, bool isCritical, DamEffType effType)	{
		AddHealth									(-val);
		Healthbar_reload							();
		DrawDamageEff								(effType);
		StartCoroutine								(whiteMat());
		nui_DamageNumber.sThis.DrawNumber			((int)val, m_bone_MiddleSpine.position, UnityEngine.Color.yellow);
		
		// Death leads to Broken and a boss item drop at the middle spine position.
		if( isDeath() == true )	{
			Broken									();
			
			cMonsterBox.sThis.dropitem_boss			(m_bone_MiddleSpine.position, m_dropitem);
		}
	}
	override public void					Event_Attack___Normal(int index)	{
		if( m_targetActor == null )	return;
		// No attack damage is applied while weak.
		if( m_Animator.GetInteger("weak") > 0 )	return;
		if( isDeath() == true )	return;
		
		UnityEngine.Vector3 vTarget				= m_targetActor.transform.position - transform.position;
		float fAngle							= UnityEngine.Vector3.Angle(transform.forward, vTarget);
		float fTargetDistance					= UnityEngine.Vector3.Distance(m_targetActor.transform.position, transform.position);
		
		
		Telrolin.LOOG( "해골보스 공격", index );
		
		
		
		
		if( index == 0 )	{
			// Index 0 is a melee hit: the target must be under 2.5 units away and within 90
			// degrees of forward, which is the front half.
			if( fTargetDistance < 2.5f && fAngle < 90 )	{
				m_targetActor.DoDamageReceiver			(cActor.GetMonsterDamage(this, m_targetActor), false, DamType.IMPACT, DamEffType.NORMAL, this);
			}
		} else if( index == 1 )	{
			UnityEngine.RaycastHit		hit;
			// Index 1 sweeps a 0.5 radius capsule that spans the chest one unit back to one unit
			// forward, 10 units ahead against CreatureLayer3; any hit damages m_targetActor, not
			// the collider that was hit.
			bool		hited						= UnityEngine.Physics.CapsuleCast(m_bone_Chest.transform.position - transform.forward, m_bone_Chest.transform.position + transform.forward, 0.5f, transform.forward, out hit, 10f, (int)cActor.CreatureLayer3);
			
			if( hited == true )	{
				m_targetActor.DoDamageReceiver			(cActor.GetMonsterDamage(this, m_targetActor), false, DamType.IMPACT, DamEffType.NORMAL, this);
			}
		}
	}
	private void							Update				()	{
		ck_Deadzone				();
		UpdateAttack			();
		UpdateSummonMonster		();
	}
	private void							UpdateSummonMonster	()	{
		if( isDeath() )						return;
		if( Telrolin.delay2(ref skelbossdelay0, 2.0f) == false )	return;
		// Summons two skeletons and two archers at the boss's level, only when the stage's
		// monsterCount is exactly 1.
		if( cStageWave.sThis.monsterCount != 1 )	return;
		
		StartCoroutine( Spawner.sThis.SpawningUndergroundSummon( "Act_Monster_Skeleton", this.m_level));
		StartCoroutine( Spawner.sThis.SpawningUndergroundSummon( "Act_Monster_Skeleton", this.m_level));
		StartCoroutine( Spawner.sThis.SpawningUndergroundSummon( "Act_Monster_SkeletonArcher", this.m_level));
		StartCoroutine( Spawner.sThis.SpawningUndergroundSummon( "Act_Monster_SkeletonArcher", this.m_level));
	}
	private void							UpdateAttack		()			{
		if( isDeath() )
			return;
		
		if(m_targetActor == null)
			return;
		if (m_targetActor.isDeath())
			return;
		
		if( isFloating )	return;
		if( isHang )	return;
		
		
		
		
		
		
		if( ((AIBase)m_Aibase).m_type == AIBase.TargetType.tActor )	{
			if( isStop_delay == false )	{
				if( isFreeze )	{}
				else	{
					// Turns toward the target only while in the Idle0 state.
					if( m_Animator.GetCurrentAnimatorStateInfo(0).nameHash == cMonsterBox.sThis.m_Idle0 )	{
						LookAtSmooth	( m_targetActor.transform.position, 300 );
					}
				}
			}
			
			if( isAttack() == false ) {
				if( isState_silence )	AtkSequence_id					= 0;
				
				// A primary attack needs sequence 0, the frequency delay to have passed and the
				// target within targetChangeTolerance + 1 of the root.
				if( AtkSequence() == 0 && Telrolin.delay2( ref AtkFrequency_dt , AtkFrequency ) && UnityEngine.Vector3.Distance(m_targetActor.transform.position, m_Animator.rootPosition) < ((AIBase)m_Aibase).targetChangeTolerance + 1) {
					m_Animator.SetBool( "Attack", true );
					
					// On counts 0, 3, 6 and so on, the id switches to 1, so Attack2 follows the
					// 1st, 4th and 7th primary attacks.
					if( AtkSequence0_count % 3 == 0 )	{
						AtkSequence_id				= 1;
					}
					
					AtkSequence0_count++;
				}
				
				if( AtkSequence() == 1 && Telrolin.delay2( ref AtkFrequency2_dt , AtkFrequency2 ) ) {
					m_Animator.SetBool( "Attack2", true );
					AtkSequence_id					= 0;
					AtkSequence1_count++;
				}
			}
		}
	}
	override public void					AddHealth			(float val, bool absolute = false)	{
		if( absolute )	{
			m_health = val;
		} else	{
			m_health += val;
		}
		
		
		
		// Example: with max 100 and health 30, adding -50 gives -20, which is clamped to 0.
		m_health								= UnityEngine.Mathf.Clamp(m_health, 0, m_health_max);
		
		// Instead of dying while offence actors live, health is held at 1 and the weak sequence
		// begins.
		if( CountAlive_OffenceObj() > 0 && isDeath() )	{
			m_health							= 1;
			
			DoWeak		();
		}
	}
}
