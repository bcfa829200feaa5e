/*
 * Steers an actor along NavMeshAgent paths by setting the animator's speed parameter and yawing
 * the transform, in one of three modes held in m_type: chase m_actor.m_targetActor, walk to
 * m_targetPos, or loop through patrol_arr. Update refreshes the animator state; then UpdateAction,
 * when Telrolin.delay2 allows, starts the coroutine for the current mode. That coroutine plans one
 * path, stores its corners in NavCorners and keeps m_isTargeting true until the actor stalls or
 * the mode changes. Each frame MoveTarget or MoveTarget_Patrol walks CnIndex along those corners.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DynamicDataId;
using Mosframe;
using UnityEngine;


[RequireComponent(typeof(Animator))]
public class AIBase : MonoBehaviour
{
    /// <summary>
    /// Refreshed by UpdateAttk each frame before movement runs, so the Run/Idle0 check in
    /// MoveTarget sees the current layer-0 state.
    /// </summary>
    protected AnimatorStateInfo m_stateInfo;
    public TargetType m_type = TargetType.None;
    /// <summary>
    /// Corners of the current path, rebuilt by each planning coroutine; CnIndex is the corner being
    /// walked to and is read by the per-frame movers.
    /// </summary>
    protected Vector3[] NavCorners;
    protected Vector3[] NavCorners2;
    protected int CnIndex = 0;
    public Vector3 m_targetPos;

    /// <summary>
    /// True while a planning coroutine runs. TargetActor, TargetPos and Target_Patrol start no new
    /// run while it is true, and MoveTarget does nothing while it is false.
    /// </summary>
    public bool m_isTargeting = false;
    public Vector3[] patrol_arr; 
    /// <summary>
    /// Index of the last patrol point sent to the agent. TargetGen_Patrol advances it before use,
    /// and it is not reset when patrol_arr is replaced.
    /// </summary>
    int patrol_index = 0;
    public enum TargetType
    {
        None,
        Pos,
        tActor,
        Patrol,
    }
    
    public NavMeshAgent m_agent { get; private set; }
    
    public cActor m_actor;
    
    void Awake()
    {
        this.useGUILayout = false;

		m_agent = GetComponentInChildren<NavMeshAgent>();
        patrol_arr = new Vector3[3];
        patrol_arr[0] = new Vector3(-9.7f, 0, -12);
        patrol_arr[1] = new Vector3(-7.8f, 0, -1.8f);
        patrol_arr[2] = new Vector3(4.7f, 0, -3.8f); 
        m_actor = GetComponent<cActor>();
    }

    /// <summary>
    /// A running chase or patrol coroutine sees the new m_type and ends; UpdateAction then starts
    /// TargetPos with m_targetPos.
    /// </summary>
    public void SetTargetPos(Vector3 pos)
    {
        CnIndex = 0;
        m_targetPos = pos;
        m_type = TargetType.Pos;
    }

    /// <summary>
    /// The actor to chase is read from m_actor.m_targetActor, which must already be set;
    /// TargetActor does nothing while it is null.
    /// </summary>
    public void SetTargetActor()
    {
        CnIndex = 0;
        m_type = TargetType.tActor;
    }

    public bool isDebug = false;
    protected float fdelay = 0;
    protected float fdelay2 = 0;
    protected float fdelay3 = 0;
    protected float fdelay4 = 0;

    /// <summary>
    /// Besides the values in the trailing note, 3 is held during the 0.5 s wait in NextPatrolPath;
    /// MoveTarget_Patrol does nothing while the value is above 0.
    /// </summary>
    public int Patrol_break = 0; //0 ok, 1 set go , 2 :gogogo

    /// <summary>
    /// Starts TargetGenActor only when no run is active and the actor is not dead, floating or
    /// hanging; otherwise it ends at once.
    /// </summary>
    public IEnumerator TargetActor()
    {
        if (m_actor.m_targetActor == null)
        {
            yield break;
        }
        if (!m_isTargeting)
        { 
            if (m_actor.isDeath())
            {                
                yield break;
            }
            if (m_actor.isFloating)
            {
                yield break;
            }
            if (m_actor.isHang)
            {
                yield break;
            }
            StartCoroutine(TargetGenActor());
        }
        yield break;
    }

    /// <summary>
    /// Uses the same gate as TargetActor, including the requirement that m_actor.m_targetActor is
    /// set, but starts TargetGen for a fixed position.
    /// </summary>
    public IEnumerator TargetPos(Vector3 pos)
    {
        if (m_actor.m_targetActor == null)
        {
            yield break;
        }
        if (!m_isTargeting)
        { 
            if (m_actor.isDeath())
            {              
                yield break;
            }
            if (m_actor.isFloating)
            {
                yield break;
            }
            if (m_actor.isHang)
            {
                yield break;
            }

            StartCoroutine(TargetGen(pos));
        }
        yield break;
    }

    /// <summary>
    /// The caller's array becomes the route as it is. patrol_index keeps its old value, so
    /// TargetGen_Patrol may wrap it to 0 on the next leg.
    /// </summary>
    public void SetTartget_Patrol(Vector3[] posArr)
    {
        CnIndex = 0;
        patrol_arr = null;
        patrol_arr = posArr;
        
        m_type = TargetType.Patrol;
        Patrol_break = 0;
        
    }

    /// <summary>
    /// Holds Patrol_break at 3 for half a second before clearing it. During that time
    /// MoveTarget_Patrol does not move the actor, so it pauses at each patrol point.
    /// </summary>
    private IEnumerator NextPatrolPath()
    {
        Patrol_break = 3;
        yield return new WaitForSeconds(0.5f);
        Patrol_break = 0;
        yield break;
    }

    /// <summary>
    /// Patrol handshake: MoveTarget_Patrol sets Patrol_break to 1 at the last corner,
    /// TargetGen_Patrol turns that into 2 and ends, and a 2 here starts the pause, after which a
    /// new leg is planned.
    /// </summary>
    private IEnumerator Target_Patrol()
    {
        if (Patrol_break == 2)
        {
            StartCoroutine(NextPatrolPath());
            yield break;
        }

        if (!m_isTargeting)
        {
            if (m_actor.isDeath())
            {              
                yield break;
            }
            if (m_actor.isFloating)
            {
                yield break;
            }
            if (m_actor.isHang)
            {
                yield break;
            }
            StartCoroutine(TargetGen_Patrol());
            yield return null;
        }
    }

    /// <summary>
    /// Plans one path to where the target stands now and does not replan while the run lasts; a
    /// moving target is followed only through the last-corner override in MoveTarget.
    /// </summary>
    private IEnumerator TargetGenActor()
    {
        m_isTargeting = true;
        m_targetPos = m_actor.m_targetActor.transform.position;

        if (m_agent.SetDestination(m_targetPos))
        {
            // Puts the agent back on the actor before computing the path, so the path starts from
            // the actor's current position.
            m_agent.transform.position = transform.position;
            m_agent.updatePosition = true;
            m_agent.CalculatePath(m_targetPos, m_agent.path);
        }
        // The corners are read after one frame. CnIndex starts at 1 because corner 0 of a NavMesh
        // path is its start point.
        yield return null;

        CnIndex = 1;
        NavCorners = m_agent.path.corners;
        CornerOutline();
        
        
        
        Vector3 bak_pos = transform.position;
        float count = 0;

        // Stall check: each time the helper fires, a move of under 0.5 units since the last sample
        // adds one to count. count is never lowered, so the fifth such sample ends the run and
        // lets UpdateAction plan again.
        while (m_isTargeting)
        {
            if (Telrolin.delay(ref fdelay, 0.1f))
            {
                if (Vector3.Distance(transform.position, bak_pos) < 0.5)
                {
                    count++;
                    if (count >= 5)
                    {
                        m_isTargeting = false;
                        yield break;
                    }
                }

                bak_pos = transform.position;
            }

            if (m_type == TargetType.Pos)
            {
                m_isTargeting = false;
                yield break;
            }

            if (m_type == TargetType.Patrol)
            {
                m_isTargeting = false;
                yield break;
            }

            if (m_type == TargetType.None)
            {
                m_isTargeting = false;
                m_actor.stop();
                yield break;
            }

            yield return null;
        }

        yield break;
    }

    /// <summary>
    /// Same flow as TargetGenActor but for a fixed point, with null checks first; it ends when the
    /// mode becomes tActor, Patrol or None.
    /// </summary>
    private IEnumerator TargetGen(Vector3 pos)
    {
        if (m_agent == null)
        {
            yield break;
        }

        if (m_actor == null)
        {
            yield break;
        }


        m_isTargeting = true;
        if (m_agent.SetDestination(pos))
        {
            m_agent.transform.position = transform.position;
            m_agent.updatePosition = true;
            m_agent.CalculatePath(pos, m_agent.path);
        }

        yield return null;

        CnIndex = 1;
        NavCorners = m_agent.path.corners;
        CornerOutline();
        
        Vector3 bak_pos = transform.position;
        float count = 0;
        
        while (m_isTargeting)
        {
            if (m_agent == null)
            {
                yield break;
            }

            if (Telrolin.delay(ref fdelay2, 0.1f))
            {
                if (Vector3.Distance(transform.position, bak_pos) < 0.5)
                {
                    count++;
                    if (count >= 5)
                    {
                        m_isTargeting = false;
                        yield break;
                    }
                }

                bak_pos = transform.position;
            }

            if (m_type == TargetType.tActor)
            {
                m_isTargeting = false;
                yield break;
            }

            if (m_type == TargetType.Patrol)
            {
                m_isTargeting = false;
                yield break;
            }

            if (m_type == TargetType.None)
            {
                m_isTargeting = false;
                m_actor.stop();
                yield break;
            }

           
            yield return null;
        }

        yield break;
    }
    
    /// <summary>
    /// Advances patrol_index with wrap before planning: with three points and index 0 the legs go
    /// to 1, 2, 0, 1. The corners are used as returned, without CornerOutline.
    /// </summary>
    private IEnumerator TargetGen_Patrol()
    {
        m_isTargeting = true;

        if (patrol_index >= (patrol_arr.Length - 1))
        {
            patrol_index = 0;
        }
        else
        {
            patrol_index++;
        }

        Telrolin.LOOG("patrol_index", patrol_index);

        var pos = patrol_arr[patrol_index];
        
        m_agent.SetDestination(pos);
        m_agent.transform.position = transform.position;
        m_agent.updatePosition = true;
        m_agent.CalculatePath(pos, m_agent.path);

        yield return null;

        CnIndex = 1;
        NavCorners = m_agent.path.corners;
        
        while (m_isTargeting)
        {
            if (Patrol_break == 1)
            {
                Patrol_break = 2;
                m_isTargeting = false;
                yield break;
            }

            if (m_type == TargetType.tActor || m_type == TargetType.Pos)
            {
                m_isTargeting = false;
                yield break;

            }

            if (m_type == TargetType.None)
            {
                m_isTargeting = false;
                m_actor.stop();
                yield break;
            }
         
            yield return null;
        }

        yield break;
    }

    /// <summary>
    /// For paths with more than two corners, replaces each inner corner with cMath.corner of it and
    /// its two neighbours (0.3), keeping the first and last corners. Shorter paths are left
    /// unchanged.
    /// </summary>
    private void CornerOutline()
    {
        if(NavCorners.Length > 2)
        {
            NavCorners2 = null;
            NavCorners2 = new Vector3[NavCorners.Length];

            for (int idx = 1; idx < NavCorners.Length-1; ++idx)
            {
                Vector3 c = cMath.corner(NavCorners[idx - 1], NavCorners[idx], NavCorners[idx + 1] , 0.3f );
                NavCorners2[idx] = c;
            }
            NavCorners2[0] = NavCorners[0];
            NavCorners2[NavCorners.Length-1] = NavCorners[NavCorners.Length-1];

            NavCorners = NavCorners2;

        }
        else
        {
        }
    }
    
    public string split0 = "-------------------------------------";
    public int debug_idx = 0;
    public int debug_CnIndex;
    public int debug_NavCorners_Length;
    public float targetChangeTolerance = 1;
    public float dis_player = 0;
    public float debug_dis_targetpos;

    /// <summary>
    /// Per-frame steering for chase and position modes: picks an aim point, then either runs and
    /// turns toward it or, once inside targetChangeTolerance, advances to the next corner or stops
    /// at the last one. It still requires m_actor.m_targetActor in Pos mode.
    /// </summary>
    protected virtual void MoveTarget()
    {
        
        if (m_actor.m_targetActor == null)
        {
            return;
        }

        if (!m_isTargeting)
            return;

        if (NavCorners == null) return;
        
        // A path with fewer than two corners has nothing to walk; the log is gated by delay2 with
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

        // Within 2 units of the target while chasing, skips the remaining corners and heads for
        // the target directly.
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
        
        // On the last corner of a chase, the aim point is the target's live position and the
        // radius depends on charType. Any other type keeps whatever value the field last held,
        // such as 0.8 from an earlier frame.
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
            targetChangeTolerance = 0.8f;
            debug_idx = 2;
        }

        float distance = Vector3.Distance(corners_pos, m_actor.m_Animator.rootPosition);

        if (distance > targetChangeTolerance)
        {
            if (!m_actor.m_mover.m_isPush && !m_actor.isFloating )
            {
                // Ramps the speed parameter toward 1 with 0.1 s damping; the yaw below points that
                // motion at corners_pos.
                m_actor.m_Animator.SetFloat(cMonsterBox.s_Speed_Hash, 1, 0.1f, Time.deltaTime);
            }

            
            Vector3 rot = m_actor.m_Animator.rootRotation * Vector3.forward;
            Vector3 dir = (corners_pos - m_actor.m_Animator.rootPosition).normalized;
            debug_dis_targetpos = distance;
            if (m_actor.isStop_delay)
            {
                return;
            }

            if (m_actor.isFreeze) return;
            
            // Turns only in Run or Idle0. The y of cross(facing, direction) has the sign of the
            // turn side and grows with the yaw error. The rate factor is 1000 when cMath.isForward
            // is false or |y| > 0.3, else 300; for example, y = 0.5 at smoothDeltaTime 0.016 turns
            // 8 degrees.
            if (m_stateInfo.nameHash == cMonsterBox.sThis.m_Run 
                || m_stateInfo.nameHash == cMonsterBox.sThis.m_Idle0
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
            // Inside the radius: step to the next corner, or at the last corner stop the actor
            // once its speed parameter exceeds 0.1.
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

    /// <summary>
    /// Straight-line steering toward m_targetPos, with no path, no animator state check and no
    /// corner stepping.
    /// </summary>
    private void MoveTarget_simple()
    {
        float distance = Vector3.Distance(m_targetPos, m_actor.m_Animator.rootPosition);
        if (distance > targetChangeTolerance)
        {
            m_actor.m_Animator.SetFloat(cMonsterBox.s_Speed_Hash, 1, 0.1f, Time.deltaTime);

           
            Vector3 rot = m_actor.m_Animator.rootRotation * Vector3.forward;
            Vector3 dir = (m_targetPos - m_actor.m_Animator.rootPosition).normalized;
            

            bool isForward = cMath.isForward(transform.position, transform.forward, m_targetPos);

            if (!isForward || Mathf.Abs(Vector3.Cross(rot, dir).y) > 0.3f)
            {
                transform.Rotate(0, Vector3.Cross(rot, dir).y * Time.smoothDeltaTime * 1000.0f, 0);
            }
            else
            {
                transform.Rotate(0, Vector3.Cross(rot, dir).y * Time.smoothDeltaTime * 300.0f, 0);
            }
             
        }
        else
        {
          
        }
    }
    
    /// <summary>
    /// Patrol steering uses the same turn rule as MoveTarget, with a fixed radius of 1 and no state
    /// check. Reaching the last corner sets Patrol_break to 1 and stops the actor, which ends the
    /// leg.
    /// </summary>
    private void MoveTarget_Patrol()
    {

        if (Patrol_break > 0)
            return;


        if (NavCorners == null)
        {
            return;
        }
        
        if (CnIndex >= NavCorners.Length)
        {
            return;
        }
        
        targetChangeTolerance = 1;
        Vector3 corners_pos = NavCorners[CnIndex];

        float distance = Vector3.Distance(corners_pos, m_actor.m_Animator.rootPosition);
        if (distance > targetChangeTolerance)
        {
            m_actor.m_Animator.SetFloat(cMonsterBox.s_Speed_Hash, 1, 0.1f, Time.deltaTime);

           
            Vector3 rot = m_actor.m_Animator.rootRotation * Vector3.forward;
            Vector3 dir = (corners_pos - m_actor.m_Animator.rootPosition).normalized;
            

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
        else
        {
            if (CnIndex < NavCorners.Length - 1)
            {
                CnIndex += 1;
                CnIndex = Mathf.Clamp(CnIndex, 0, NavCorners.Length - 1);
            }
            else if (CnIndex == NavCorners.Length - 1)
            {
                Telrolin.LOOG("NextPatrol~~");
                Patrol_break = 1;
                m_actor.stop();
            }
        }
    }
    
    
    /// <summary>
    /// Lazily fetches cActor, then skips all AI while the actor is down-hit, ragdolled, or has an
    /// UpAtkDamage animator integer above 0. UpdateAttk runs first so that m_stateInfo is current
    /// for the movers.
    /// </summary>
    void Update()
    {
        if(m_actor == null)
        {
            m_actor = GetComponent<cActor>();
        }

        if (m_actor.m_Animator == null) return;

        if (m_actor.isMon_down_hit)return;
        if (m_actor.isRagDoll)return;

        if (m_actor.m_Animator.GetInteger(cMonsterBox.s_UpAtkDamage_Hash) > 0)
        {
            return;
        }

        
        UpdateAttk();
        UpdateAction();
        if (m_type == TargetType.Patrol)
        {
            MoveTarget_Patrol();
        }
        else
        {
            MoveTarget();
        }

    }

    /// <summary>
    /// Clears each attack bool once layer 0 is in the matching attack state, so each bool starts
    /// its attack once and is then consumed.
    /// </summary>
    private void UpdateAttk()
    {
        m_stateInfo = m_actor.m_Animator.GetCurrentAnimatorStateInfo(0);

        if (m_stateInfo.nameHash == cMonsterBox.sThis.m_Atk01)
        {
            m_actor.m_Animator.SetBool(cMonsterBox.s_Attack_Hash, false);
        }

        if (m_stateInfo.nameHash == cMonsterBox.sThis.m_Atk02)
        {
            m_actor.m_Animator.SetBool(cMonsterBox.s_Attack2_Hash, false);
        }
        if (m_stateInfo.nameHash == cMonsterBox.sThis.m_Atk03)
        {
            m_actor.m_Animator.SetBool(cMonsterBox.s_Attack3_Hash, false);
        }
        if (m_stateInfo.nameHash == cMonsterBox.sThis.m_Atk04)
        {
            m_actor.m_Animator.SetBool(cMonsterBox.s_Attack4_Hash, false);
        }
    }

    private bool isLeaderPatrol = false;
    /// <summary>
    /// isLeaderPatrol stops a second call from starting while one is waiting. After 1 s the actor
    /// gets a two-point patrol from the target's chest bone to either a jittered point near
    /// FindPointInEdgePlayerPath (long maps) or the Playerspawn object. Because patrol_index is
    /// kept, an old index of 2 wraps to 0, so the first leg heads to the chest.
    /// </summary>
    IEnumerator LeaderPatrol()
    {
        if (isLeaderPatrol)
             yield break;

        if (m_actor.m_targetActor.m_isGroundOut)
        {
            yield break;
        }

        if (m_actor.m_targetActor != Player.sThis) //내타겟이 플레이어가아님
        {
            yield break;
        }

        isLeaderPatrol = true;
        yield return new WaitForSeconds(1.0f);
        GameObject spawnpos = GameObject.FindGameObjectWithTag("Playerspawn");

        if (spawnpos)
        {
            if (cStageWave.sThis.isLongMap)
            {
                var circle = cMath.RandomCircle(0.3f);
                Vector3 pos = Telrolin.FindPointInEdgePlayerPath() + new Vector3(circle.x, 0, circle.y);
                Vector3[] arr = new Vector3[] {m_actor.m_targetActor.m_bone_Chest.position, pos};
                this.SetTartget_Patrol(arr);

            }
            else
            {
                Vector3[] arr = new Vector3[] {m_actor.m_targetActor.m_bone_Chest.position, spawnpos.transform.position};
                this.SetTartget_Patrol(arr);
            }
        }

        isLeaderPatrol = false;
    }

    private float delay0 = 0;
    private float delay1 = 0;

    /// <summary>
    /// Falling below y = -1 while m_isGroundOut sets the mode to None and stops the actor.
    /// </summary>
    private void UpdateAction()
    {
        if (m_actor.m_isGroundOut)
        {
            if(transform.position.y < -1)
            {
                m_type = TargetType.None;
                m_actor.stop();
            }
        }

        // When the target is dead and this actor is alive, checks whether every player is dead,
        // with at least one player present. If so, the actor goes idle on long maps and when it is
        // not a leader. A leader stops if its target is ground-out; otherwise it starts
        // LeaderPatrol unless it is already patrolling.
        if (Telrolin.delay2(ref delay1, 1.0f) && m_actor.m_targetActor && m_actor.m_targetActor.isDeath() && !m_actor.isDeath())
        {
            List<cActor> plarr = Telrolin.FindPlayerArray(false);

            int count = 0;

            for (int idx = 0; idx < plarr.Count; ++idx)
            {
                if (plarr[idx].isDeath())
                {
                    count++;
                }
            }

            if (cStageWave.sThis.isLongMap)
            {
                if (count > 0 && count == plarr.Count)
                {
                    m_type = TargetType.None;
                    m_actor.stop();
                }
            }
            else
            {
                if (m_actor.isLeader())
                {
                    
                    if (m_actor.m_targetActor.m_isGroundOut)
                    {
                        m_type = TargetType.None;
                        m_actor.stop();
                    }
                    else if (m_type != TargetType.Patrol)
                    {
                        if (count > 0 && count == plarr.Count)
                        {
                            StartCoroutine(LeaderPatrol());
                        }
                    } 
                }
                else
                {
                    if (count > 0 && count == plarr.Count)
                    {
                        m_type = TargetType.None;
                        m_actor.stop();
                    }
                }

            }

        }

        // Starts the coroutine for the current mode; each one starts no new run while
        // m_isTargeting is true, so repeated calls do not stack. The None mode starts nothing.
        if (Telrolin.delay2(ref delay0, 0.2f))
        {
            if (m_type == TargetType.tActor)
            {
                StartCoroutine(TargetActor());
            }
            else if (m_type == TargetType.Pos)
            {
                StartCoroutine(TargetPos(m_targetPos));
            }
            else if (m_type == TargetType.Patrol)
            {
                StartCoroutine(Target_Patrol());
            }
        }
    }
}
