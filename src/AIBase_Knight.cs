/*
 * Variant of AIBase that replaces only the chase and position steering; guards, the last-corner
 * override and corner stepping follow the base flow. The radius for inner corners is 0.9 instead
 * of 0.8, and the speed parameter is driven to 2.1 while the target is more than 3 units away.
 * Turning is also allowed in an animator state named Fast. Patrol and planning are inherited
 * unchanged.
 */
using DynamicDataId;
using Mosframe;
using UnityEngine;


public class AIBase_Knight : AIBase
{ 

   
    
    /// <summary>
    /// Called from AIBase.Update for every mode except Patrol, in place of the base steering.
    /// </summary>
    protected override void MoveTarget()
    {
        
        if (m_actor.m_targetActor == null)
        {
            return;
        }

        if (!m_isTargeting)
            return;

        if (NavCorners == null) return;
        
        // With fewer than two corners the actor does not move; the log is gated by delay2 with
        // 1.0.
        if (NavCorners.Length < 2)
        {
            if (Telrolin.delay2(ref fdelay4, 1.0f))
            {
                Telrolin.LOOG("NavCorners 에러" , NavCorners.Length);
            }

            return;
        }

        if (m_type == TargetType.Patrol) return;

        if (m_actor.isDeath()) return;
        if (m_actor.isFloating) return;
        if (m_actor.isHang) return;

        if (m_actor.isState_stun) return;

        dis_player = Vector3.Distance(m_actor.m_targetActor.transform.position, m_actor.transform.position);

        if (dis_player < 2.0f)
        {
            if (m_type == TargetType.tActor)
            {
                CnIndex = NavCorners.Length - 1;
            }

        }

        debug_CnIndex = CnIndex;
        debug_NavCorners_Length = NavCorners.Length;
        Vector3 corners_pos = NavCorners[CnIndex];
        
        // When chasing on the last corner, the aim is the target's live position; types other than
        // the four listed keep the field's previous radius.
        if (CnIndex == NavCorners.Length - 1 && m_type == TargetType.tActor)
        {
            corners_pos = m_actor.m_targetActor.transform.position;

            if (m_actor.charType == CharType.Player)
            {
                targetChangeTolerance = 2;             
            }
            else if (m_actor.charType == CharType.ARCHER0)
            {
                targetChangeTolerance = 4;
            }
            else if (m_actor.charType == CharType.BOSS0)
            {
                targetChangeTolerance = 2.2f;
            
            }
            else if (m_actor.charType == CharType.BOSS1)
            {
                targetChangeTolerance = 2.2f;
            
            }

            debug_idx = 1;
        }
        else
        {
            targetChangeTolerance = 0.9f;
            debug_idx = 2;
        }

        float distance = Vector3.Distance(corners_pos, m_actor.m_Animator.rootPosition);

        if (distance > targetChangeTolerance)
        {
            if (!m_actor.m_mover.m_isPush && !m_actor.isFloating )
            {
                if (m_actor.m_targetActor)
                {
                    // Chooses speed 2.1 beyond 3 units from the target and 1 within, both with 0.1
                    // s damping. For example, at 5 units the parameter ramps toward 2.1, then
                    // falls back toward 1 as the gap closes.
                    var dis = Vector3.Distance(m_actor.transform.position,
                        m_actor.m_targetActor.transform.position);
                    
                    if (dis > 3f)
                    {
                        m_actor.m_Animator.SetFloat(cMonsterBox.s_Speed_Hash, 2.1f, 0.1f, Time.deltaTime);
                    }
                    else
                    {
                        m_actor.m_Animator.SetFloat(cMonsterBox.s_Speed_Hash, 1, 0.1f, Time.deltaTime );
                    }
                }
            }

            
            Vector3 rot = m_actor.m_Animator.rootRotation * Vector3.forward;
            Vector3 dir = (corners_pos - m_actor.m_Animator.rootPosition).normalized;
            debug_dis_targetpos = distance;
            if (m_actor.isStop_delay)
            {
                return;
            }

            if (m_actor.isFreeze) return;
            
            // The Fast check uses the state name, while Run and Idle0 compare stored hashes; the
            // turn factors match the base class (1000 or 300 per unit of cross y).
            if (m_stateInfo.nameHash == cMonsterBox.sThis.m_Run 
                || m_stateInfo.nameHash == cMonsterBox.sThis.m_Idle0
                || m_stateInfo.IsName("Fast")
            )
            {

                bool isForward = cMath.isForward(transform.position, transform.forward, corners_pos);

                if (!isForward || Mathf.Abs(Vector3.Cross(rot, dir).y) > 0.3f)
                {
                    transform.Rotate(0, Vector3.Cross(rot, dir).y * Time.smoothDeltaTime * 1000.0f, 0);
                }
                else
                {
                    transform.Rotate(0, Vector3.Cross(rot, dir).y * Time.smoothDeltaTime * 300.0f, 0);
                }
            }
        }
        else
        {
            // Inside the radius: go to the next corner, or at the last corner stop once the speed
            // parameter exceeds 0.1.
            if (CnIndex < NavCorners.Length - 1)
            {
                CnIndex += 1;
                CnIndex = Mathf.Clamp(CnIndex, 0, NavCorners.Length - 1);
            }
            else if (CnIndex == NavCorners.Length - 1)
            {
                if (m_actor.m_Animator.GetFloat(cMonsterBox.s_Speed_Hash) > 0.1f)
                { 
                    m_actor.stop();
                }
            }
        }
    }

}
