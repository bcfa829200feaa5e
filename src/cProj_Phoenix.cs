/*
 * Flies straight and, on hitting a creature other than its shooter, damages every actor within
 * radius 1 of the impact. Speed and shooter come from cProj. The object removes itself after three
 * seconds if it hits nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class cProj_Phoenix : cProj
{
    private bool m_exploded = false;

    void Awake()
    {
        // Timed destruction caps the flight, since nothing here checks distance.
        GameObject.Destroy(gameObject, 3);
    }
    void FixedUpdate()
    {
        // Unscaled by time, so m_speed is a distance per physics tick.
        transform.position += transform.forward * m_speed;
    }

    void OnTriggerEnter(Collider coll)
    {
        if (Telrolin.isInBitFlag(coll.gameObject.layer, (int)cActor.CreatureLayer3))
        {
            cActor _target = coll.gameObject.GetComponent<cActor>();
            if (_target && _target != m_actor && !_target.Exclude && !m_exploded)
            {
                // Guards against a second creature trigger in the same frame, before the deferred
                // Destroy takes effect.
                m_exploded = true;
                GameObject.Destroy(transform.gameObject);
                // Unlike a ground burst, the effect is drawn at the projectile's actual height.
                cEffectBox.sThis.DrawEffectIndex(m_shotEff_idx, transform.position, null, 2, true);
                List<cActor> _list = Telrolin.FindNearActorList(m_actor, transform.position, 1f, true);
                if (_list != null)
                {
                    foreach (cActor _actortemp in _list)
                    {
                        if (_actortemp)
                        {
                            float damage = Telrolin.DamageFormal(_actortemp.m_defence, m_actor.m_level, cPet.GetPetAttack(m_actor.m_petInfo));
                            // Target and splash victims receive the same damage value.
                            if (_actortemp == _target)
                            {
                                _target.DoDamageReceiver(damage, false, DamType.ARROW, DamEffType.NORMAL, m_actor);

                            }
                            else
                            {
                                // 스플레쉬 대미지.

                                _actortemp.DoDamageReceiver(damage, false, DamType.ARROW, DamEffType.NORMAL, m_actor);
                            }
                        }
                    }
                }
            }
        }
    }
}
