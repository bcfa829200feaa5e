/*
 * A skill projectile flies straight up to m_range. It damages and debuffs every creature it passes
 * through, other than the caster and Exclude actors, using the learned skill's damage. Set must be
 * called first to supply the skill info, the caster and the direction.
 */
using UnityEngine;

public class cProjectile_skill1 : MonoBehaviour
{
    public cActor m_actor;
    public float    m_range;
    public float    m_speed;

    Vector3 m_StartPos;
    NetworkConnector.SkillInfo m_learnSkill;


    public void Set(Vector3 StartPos, Vector3 dir, cActor actor, NetworkConnector.SkillInfo learnSkill)
    {
        m_StartPos      = StartPos;
        m_actor         = actor;
        m_learnSkill    = learnSkill;

        transform.position = StartPos;
        // dir is added unscaled, so it must be nonzero for LookAt to aim.
        transform.LookAt(StartPos + dir);
    }
    void Update()
    {
        // Time-scaled, so m_speed is a distance per second.
        transform.position += transform.forward * Time.smoothDeltaTime * m_speed;
        float dist = Vector3.Distance(m_StartPos, transform.position);
        if (dist > m_range)
            GameObject.Destroy(transform.gameObject);
    }

    void OnTriggerEnter(Collider coll)
    {
        if (Telrolin.isInBitFlag(coll.gameObject.layer, (int)cActor.CreatureLayer3))
        {
            cActor _target = coll.gameObject.GetComponent<cActor>();
            // The projectile is not destroyed on a hit, so it keeps flying and can hit each
            // creature it crosses.
            if(_target && _target != m_actor && !_target.Exclude)
            {
                float damage = cPlayerBox.GetSkill_damage(m_learnSkill, m_actor, _target);
                _target.DoDamageReceiver(damage, false, DamType.IMPACT, DamEffType.NORMAL, m_actor);
                // The debuff is applied after the damage, on every valid hit.
                _target.Debuff_Add(1100000102, m_actor);
            }            
        }
    }
}
