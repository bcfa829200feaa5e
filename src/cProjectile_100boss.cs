/*
 * Flies straight along a given direction up to m_range. It damages only the shooter's current
 * target, when that target is among the creatures it touches. Set must run first to supply the
 * start point, direction and shooter.
 */
using UnityEngine;

public class cProjectile_100boss : MonoBehaviour
{
    public GameObject   m_hit_effect;
    public cActor m_actor;
    public float    m_speed;

    Vector3 m_StartPos;
    public float m_range = 10;
    public void Set(Vector3 StartPos, Vector3 dir, cActor actor)
    {
        m_StartPos = StartPos;
        m_actor = actor;
        

        transform.position = StartPos;
        // Aims along dir from the start point; dir's length does not matter as long as it is
        // nonzero.
        transform.LookAt(StartPos + dir * 2);
    }
    void Update()
    {


        transform.position += transform.forward * Time.smoothDeltaTime * m_speed;
        float dist = Vector3.Distance(m_StartPos, transform.position);
        if (dist > m_range)
            GameObject.Destroy(transform.gameObject);
    }

    void OnTriggerEnter(Collider coll)
    {
       
        if (Telrolin.isInBitFlag(coll.gameObject.layer, (int)cActor.CreatureLayer3))
        {
            Telrolin.LOOG("cProjectile충돌 ", coll);
            cActor _target = coll.gameObject.GetComponent<cActor>();
            // The target is read from m_actor when the contact happens, so switching the shooter's
            // target changes what this projectile can hurt.
            if (_target && m_actor.m_targetActor && _target == m_actor.m_targetActor)
            {
                // Deals 1.5 times the shooter's monster damage against that target, as IMPACT.
                _target.DoDamageReceiver(cActor.GetMonsterDamage(m_actor, m_actor.m_targetActor) * 1.5f, false, DamType.IMPACT, DamEffType.NORMAL, m_actor);
            }
        }
    }

    void OnTriggerExit(Collider coll)
    {
    }
}
