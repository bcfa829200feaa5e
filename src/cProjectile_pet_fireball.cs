/*
 * A pet fireball arcs toward a point using the same height curve as the golem projectile. On
 * ground contact it bursts; on creature contact it bursts and damages everything near the
 * creature, then debuffs it. Set must run first, and FixedUpdate relies on the start and target
 * points it stores.
 */
using UnityEngine;
using System.Collections.Generic;

public class cProjectile_pet_fireball : MonoBehaviour
{
    public float    m_range;
    public float    m_speed;

    Vector3 m_StartPos;
    Vector3 m_TargetPos;
    cActor m_targetActor;
    cActor m_pet;

    public void Set(Vector3 StartPos, Vector3 targetPos, cActor targetActor, cActor pet)
    {
        m_StartPos = StartPos;
        m_TargetPos = targetPos;
        // The target is flattened to the start height, so only the curve below changes y.
        m_TargetPos.y = StartPos.y;

        m_targetActor = targetActor;

        transform.position = StartPos;
        transform.LookAt(m_TargetPos);
        m_pet = pet;
    }

    void FixedUpdate()
    {
        // Not scaled by time: m_speed is a distance per physics tick.
        transform.position += transform.forward * m_speed;
        float target_dist = Vector3.Distance(m_StartPos, m_TargetPos);
        float cur_dist = Vector3.Distance(transform.position, m_TargetPos);

        // Past the target the distance is forced to 0, keeping the curve ratio at 1.
        if (!cMath.isForward(transform, m_TargetPos))
            cur_dist = 0;

        float ratio = Mathf.InverseLerp(target_dist, 0, cur_dist);
        float height_ratio = cMath.catmullrom(ratio, m_StartPos.y - 2, m_StartPos.y, 0, -7);
        transform.position = new Vector3(transform.position.x, height_ratio, transform.position.z);
    }

    void OnTriggerEnter(Collider coll)
    {
        if (coll.gameObject.layer == LayerMask.NameToLayer("Ground"))
        {
            Vector3 _pos = transform.position;
            _pos.y = 0.0f;
            // The burst sits at ground level, y of 0.
            cEffectBox.sThis.DrawEffectIndex(21, _pos, null, 2, true);
            GameObject.Destroy(transform.gameObject);
        }
        else if (coll.gameObject.tag == "Creature")
        {
            Vector3 _pos = transform.position;
            _pos.y = 0.0f;

            // The burst is drawn even when the creature carries no cActor, and the fireball
            // survives that case.
            cEffectBox.sThis.DrawEffectIndex(21, _pos, null, 2, true);
            cActor _target = coll.GetComponent<cActor>();
            if (_target)
            {
                float _range = 5.0f;
                Vector3 _atPos = _target.transform.position;
                _atPos.y = 0.0f;
                GameObject.Destroy(transform.gameObject);

                // The search centres on the hit creature's position at ground level, with radius
                // 2, not on the fireball.
                List<cActor> _list = Telrolin.FindNearMonstersCreatureOnly(m_pet, _atPos, 2);
                if (_list != null)
                {
                    foreach (cActor _actortemp in _list)
                    {
                        if (_actortemp)
                        {
                            // The direct target gets the argument 9 and the others get 3. Every
                            // listed actor must carry an NPC_DamageReceiver, or the GetComponent
                            // result is null.
                            if (_actortemp == _target)
                                _target.GetComponent<NPC_DamageReceiver>().DamagebyPet(9, m_pet);
                            else
                                _actortemp.GetComponent<NPC_DamageReceiver>().DamagebyPet(3, m_pet);
                            Vector3 _atPos2 = _actortemp.transform.position;
                            _atPos2.y = 0.0f;
                            // Each listed actor, the target included, receives this debuff from
                            // the pet.
                            _actortemp.Debuff_Add(1100000101, m_pet);
                        }
                    }
                }
            }
        }
    }
}
