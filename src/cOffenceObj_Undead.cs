/*
 * Makes a destructible object bound to a boss master. A shield effect is attached to it, and the
 * object stays out of targeting while the master's Animator int "weak" is 0. obj_update polls
 * every 0.5 s and toggles both the shield's "ShieldDisable" flag and Exclude. DoDamage and
 * AddHealth ignore all changes until a master exists and is weak, which includes the base class's
 * per-second regeneration. Unlike the base class, Init here sets no health; it only keeps
 * searching with FindBoss each frame until a master is found.
 */
using UnityEngine;
using System.Collections;

public class cOffenceObj_Undead : cOffenceObj {
    public cActor master;
    public GameObject eff_shield;
    
	private void Awake() {
		charType = CharType.OFFENCE;
		broken = Telrolin.FindTransform(transform, "Broken");
		rnd = GetComponentInChildren<MeshRenderer>();
		m_Animator = GetComponent<Animator>();
		
		m_bone_Chest = transform;
		m_bone_Head = Telrolin.FindTransform(transform, "Bip01 Head");
		m_bone_MiddleSpine = transform;
		
        // Shield effect 40 follows this transform and has a lifetime of float.MaxValue. It is
        // removed only when obj_update sees this object dead.
        eff_shield = cEffectBox.sThis.DrawEffectIndex(40, transform, transform, float.MaxValue, true);
        
		StartCoroutine(Init());
		StartCoroutine(obj_update());
		base.Awake();
	}
	private IEnumerator Init() {
		while (Player.sThis == null)
			yield return null;
			
		m_targetActor = Player.sThis;
		CreateHealthbar();
		
		Exclude = true;				// 일단 타겟에서 빠지게
		
		// 체력은 마스터 따라가게
	 	while(master == null) {
	 	    master = Telrolin.FindBoss();
            yield return null;
        }
	}
	
	/// <summary>
	/// The shield's Animator is fetched once. After that, weak&gt;0 drops the shield and makes the
	/// object targetable, and weak==0 restores it. The loop keeps running after death, and each
	/// pass calls Destroy on the shield again.
	/// </summary>
	private IEnumerator obj_update() {
	    cBoss_skeleton boss = null;
	    Animator ani = null;
	    while(true) {
	        if(boss == null) 
                boss = master as cBoss_skeleton;
            
            if(eff_shield != null && ani == null)
         	    ani = eff_shield.GetComponentInChildren<Animator>();
		 	
		 	if(master != null && ani != null) {
    			if (boss.m_Animator.GetInteger("weak") > 0) {
					ani.SetBool("ShieldDisable", true);
    				Exclude = false;
    			} else {
    				ani.SetBool("ShieldDisable", false);
    				Exclude = true;
    			}		 	    
		 	}
		 	
		 	if(isDeath()) {
		 	    Destroy(eff_shield);
		 	}
		 	
    		yield return new WaitForSeconds(0.5f);
	    }
	}
	
	//보스에게 물어보자..
	override public void DoDamage(cActor offence, float val, bool isCritical, DamEffType effType) {
	    if(master == null)
	        return;
	    if (master.m_Animator.GetInteger("weak") == 0)
	        return;
		// 중요도가 낮으면 파괴 불가
		if(Telrolin.OffenceObj_CurrentPriority() != m_offence_priority) {
           	cEffectBox.sThis.DrawEffectIndex(26, transform.position, null, 2.0f, true);
		}
		else {
			AddHealth(-val);
			Healthbar_reload();
			
			nui_DamageNumber.sThis.DrawNumber((int)val, m_bone_MiddleSpine.position, Color.yellow);
		}
	}
	
    /// <summary>
    /// absolute replaces health and otherwise val is added, then the result is clamped to [0,
    /// m_health_max]. With a max of 100, health 95 plus 10 gives 100.
    /// </summary>
    override public void AddHealth(float val, bool absolute = false) {
	    if(master == null)
	        return;
        if (master.m_Animator.GetInteger("weak") == 0)
	        return;
        if (absolute)
            m_health = val;
        else
            m_health += val;
        m_health = Mathf.Clamp(m_health, 0.0f, m_health_max);
    }

}
