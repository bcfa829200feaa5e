/*
 * Moves a projectile in fixed steps toward a target point while replacing its height along a
 * curve. On a trigger contact it either bursts on the ground or damages every actor near the
 * impact point. FixedUpdate drives the motion from m_StartPos, m_TargetPos and m_speed inherited
 * from cProj. OnTriggerEnter handles both kinds of contact, and m_exploded keeps the creature
 * branch from running twice.
 */
using UnityEngine;
using System.Collections.Generic;

public class cProj_Golem : cProj
{
    /// <summary>
    /// Set on the first valid creature hit. Destroy only takes effect at the end of the frame, so a
    /// second trigger in that frame would otherwise apply the splash damage again.
    /// </summary>
    private bool m_exploded = false;

    void FixedUpdate()
    {
        // The step is not scaled by time, so m_speed is a distance per physics tick.
        transform.position += transform.forward * m_speed;

        float target_dist = Vector3.Distance(m_StartPos, m_TargetPos);
        float cur_dist = Vector3.Distance(transform.position, m_TargetPos);

        // Once the target point falls behind, the distance is forced to 0 so the ratio stays at 1
        // instead of falling again as the projectile moves away.
        if (!cMath.isForward(transform, m_TargetPos))
            cur_dist = 0;

        // InverseLerp clamps the result: remaining distance equal to the full distance gives 0,
        // and zero gives 1. For a full distance of 10 with 4 left, the ratio is 0.6.
        float ratio = Mathf.InverseLerp(target_dist, 0, cur_dist);
        float height_ratio = cMath.catmullrom(ratio, m_StartPos.y - 2, m_StartPos.y, 0, -7);
        // Only y is replaced; x and z keep the straight forward step from above.
        transform.position = new Vector3(transform.position.x, height_ratio, transform.position.z);
    }

    void OnTriggerEnter(Collider coll)
    {
        if (coll.gameObject.layer == LayerMask.NameToLayer("Ground"))
        {
            Vector3 temp = transform.position;
            // The burst is drawn just above ground level, whatever height the projectile had.
            temp.y = 0.1f;
            cEffectBox.sThis.DrawEffectIndex(m_shotEff_idx, temp, null, 2, true);
            GameObject.Destroy(transform.gameObject);
        }
        else if (Telrolin.isInBitFlag(coll.gameObject.layer, (int)cActor.CreatureLayer3))
        {
             cActor _target = coll.gameObject.GetComponent<cActor>();
            // Skips the shooter itself, actors flagged Exclude, and any contact after the first
            // valid hit.
            if (_target && _target != m_actor && !_target.Exclude && !m_exploded)
            {
                m_exploded = true;
                GameObject.Destroy(transform.gameObject);
                // The transform is still usable after Destroy within this frame, so the effect and
                // the search below use the impact position.
                Vector3 temp = transform.position;
                temp.y = 0.1f;
                cEffectBox.sThis.DrawEffectIndex(m_shotEff_idx, temp, null, 2, true);
                // Every actor within radius 1 of the impact gets damage computed from its own
                // defence, the shooter's level and the pet attack.
                List<cActor> _list = Telrolin.FindNearActorList(m_actor, transform.position, 1f, true);
                if (_list != null)
                {
                    foreach (cActor _actortemp in _list)
                    {
                        if (_actortemp)
                        {
                            float damage = Telrolin.DamageFormal(_actortemp.m_defence, m_actor.m_level, cPet.GetPetAttack(m_actor.m_petInfo));
                            // Both branches apply the same amount, so the direct target and the
                            // splash victims are hit equally.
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
