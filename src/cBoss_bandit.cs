/*
 * Drives a bandit boss that shares the Regor damage path and timers but has a simpler attack loop
 * and bandit reinforcements. Update runs UpdateAttack, which sets the melee or ranged animator
 * flag, and UpdateSummonMonster, which calls in two bandits. The animation events then apply the
 * hits through Event_Attack___Normal.
 */
using UnityEngine;

public class cBoss_bandit : cBoss_Regor 
{
	private float bossBanditdelay0 = 0;
	
	public cBoss_bandit()
	{
	}
	
	private void Awake() 
	{
		this.m_targetActor			= Player.sThis;

		this.Bone_init();
		this.RagDoll_init();
		this.RagDoll_visible(false);
		
		// BOSS0 sets this boss apart from the BOSS1 type used by the other two bosses.
		this.charType				= CharType.BOSS0;
		
		this.gameObject.layer		= LayerMask.NameToLayer("CreatureBoss");

		base.Awake();
	}
	
	public override void Damage(float val, bool isCritical, DamType type, DamEffType effType, cActor offence)
	{
		DamageBoss(val, isCritical, type, effType, offence);
	}
	
	public override void Event_Attack___Normal(int index)
	{
		if(null == m_targetActor)	return;

		var target_diff	= m_targetActor.transform.position - transform.position;
		var angle		= Vector3.Angle(transform.forward, target_diff);
		var distance	= Vector3.Distance(m_targetActor.transform.position, transform.position);

		// Index 0 hits anything within 2.5 units regardless of facing and also adds debuff
		// 1100000452. Index 1 also needs the target in the front half.
		if(index == 0){
			if(distance < 2.5f){
				m_targetActor.DoDamageReceiver(GetMonsterDamage(this, m_targetActor), false, DamType.IMPACT, DamEffType.NORMAL, this);
				m_targetActor.Debuff_Add(1100000452, this, false);
			}
		}
		else if(index == 1){
			Telrolin.LOOG("산적보스 2번째 공격");
			if(angle < 90){
				if(distance < 2.5f){
					m_targetActor.DoDamageReceiver(GetMonsterDamage(this, m_targetActor), false, DamType.IMPACT, DamEffType.NORMAL, this);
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
	
	void UpdateSummonMonster(){
		if(!isDeath()){
			if(Telrolin.delay2(ref bossBanditdelay0, 3.0f)){
				// Reinforcements need Telrolin.MonsterCount2 to be exactly one and a 3.0 delay2
				// period; both spawns use Act_Monster_Bandit.
				if(1== Telrolin.MonsterCount2()){
					//소환할 몹이 2가지임
					if(Spawner.sThis.spawnpoint_way.Length>0){
						StartCoroutine(Spawner.sThis.SpawningWaySummon("Act_Monster_Bandit", m_level));
						StartCoroutine(Spawner.sThis.SpawningWaySummon("Act_Monster_Bandit", m_level));
					}
					else{
						Vector3 ranpos;
						int count=0;
						while(true){
							ranpos		= GetPos() + cMath.RandomCircle2(5.0f);
							if(Telrolin.isPointInEdge(ranpos))	break;
							if(count>100)	break;
							count++;
						}
						StartCoroutine(Spawner.sThis.SpawningPosSummon("Act_Monster_Bandit", ranpos, m_level));
						
						count=0;
						while(true){
							ranpos		= GetPos() + cMath.RandomCircle2(5.0f);
							if(Telrolin.isPointInEdge(ranpos))	break;
							if(count>100)	break;
							count++;
						}
						StartCoroutine(Spawner.sThis.SpawningPosSummon("Act_Monster_Bandit", ranpos, m_level));
					}
				}
			}
		}
	}
	
	void UpdateAttack()
	{
		if(isDeath())						return;
		if(m_targetActor == null)		return;
		if(m_targetActor.isDeath())		return;
		if(isFloating)					return;		// 볼이 잡아준 상태가 되면 리턴!
		if(isHang)						return;

		if(m_Aibase.m_type == AIBase.TargetType.tActor){
			// Faces the target at rate 300 except while Atk01 or Atk02 plays, so those swings keep
			// their direction.
			if(m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Atk01")){
			}
			else if(m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Atk02")){
			}
			else{
				LookAtSmooth(m_targetActor.transform.position, 300);
			}
			
			if(!isAttack()){
				// Melee and ranged are checked on separate timers every frame, without the
				// sequence logic used by Regor.
				if(Telrolin.delay2(ref AtkFrequency_dt, AtkFrequency))
				{
					if(Vector3.Distance(m_targetActor.transform.position, m_Animator.rootPosition) < m_Aibase.targetChangeTolerance){
						m_Animator.SetBool("Attack", true);
					}
				}
				if(Telrolin.delay2(ref AtkFrequency2_dt, AtkFrequency2)){
					if(!isState_silence){
						m_Animator.SetBool("Attack2", true);
					}
				}
			}
		}
	}
}
