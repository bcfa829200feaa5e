/*
 * Walks an animated character around WayPoints in a loop. Each frame it damps the Animator's Speed
 * and Direction floats, turns the transform by the y component of the cross product of its facing
 * and the target direction, and moves on to the next point once within 1.5 units. Two child cube
 * lines show the current facing in blue and the target direction in red.
 */
using UnityEngine;
using AlsaVik;

[RequireComponent(typeof(Animator))]
public class NPC_Patrol : MonoBehaviour
{
    public Transform[] WayPoints;

    const float m_MaxSpeed = 3f;
    const float m_SpeedDampTime = 0.25f;
    const float m_DirectionDampTime = 0.25f;

    /// <summary>
    /// Index into WayPoints; it wraps back to 0 after the last point.
    /// </summary>
    int m_WayPointIndex;
    Animator m_Animator;

    GameObject debugLine0;
    GameObject debugLine1;

    void Start()
    {
        m_Animator = GetComponent<Animator>();
        // Both lines start at zero length and are reshaped every frame by CubeLine_mod.
        debugLine0 = Telrolin.CubeLine(Vector3.zero, Vector3.zero, 0.1f, Color.blue, 0);
        debugLine0.transform.parent = gameObject.transform;
        debugLine1 = Telrolin.CubeLine(Vector3.zero, Vector3.zero, 0.1f, Color.red, 0);
        debugLine1.transform.parent = gameObject.transform;
    }

    void Update()
    {
        if (WayPoints.Length > 0)
        {
            Transform wayPoint = WayPoints[m_WayPointIndex];

            // A null entry stops the patrol there, because the index only advances on arrival.
            if (wayPoint)
            {
                // Distance is measured from the Animator's root position, not from the transform.
                if (Vector3.Distance(wayPoint.position, m_Animator.rootPosition) > 1.5f)
                {
                    m_Animator.SetFloat("Speed", m_MaxSpeed, m_SpeedDampTime, Time.deltaTime);
                    Vector3 sourceForward = m_Animator.rootRotation * Vector3.forward;
                    Vector3 targetForward = (wayPoint.position - m_Animator.rootPosition).normalized;
                    Telrolin.CubeLine_mod(debugLine0, transform.position, (transform.position + (sourceForward * 2)));
                    Telrolin.CubeLine_mod(debugLine1, transform.position, (transform.position + (targetForward * 2)));
                    bool isForward = cMath.isForward(transform.position, transform.forward, wayPoint.position);
                    // Turns fast (factor 1000) when the target is not ahead or when the cross
                    // product's y exceeds 0.3 in magnitude, and slowly (factor 300) otherwise.
                    // Example: with a y of 0.5 at a smoothDeltaTime of 0.0167, the character turns
                    // about 8.3 degrees this frame.
                    if (!isForward || Mathf.Abs(Vector3.Cross(sourceForward, targetForward).y) > 0.3f) 
                    {
                        transform.Rotate(0, Vector3.Cross(sourceForward, targetForward).y * Time.smoothDeltaTime * 1000, 0);
                    }
                    else
                    {
                        transform.Rotate(0, Vector3.Cross(sourceForward, targetForward).y * Time.smoothDeltaTime * 300, 0);
                    }
                    // The same signed cross value feeds the Direction parameter, so the turn and
                    // the animation share one sign.
                    m_Animator.SetFloat("Direction", Vector3.Cross(sourceForward, targetForward).y, m_DirectionDampTime, Time.deltaTime);
                }
                else
                {
                    m_Animator.SetFloat("Speed", 0, m_SpeedDampTime, Time.deltaTime);
                    // Example: with 3 points the index runs 0, 1, 2, 0, and Speed starts damping
                    // toward 0 on each arrival.
                    m_WayPointIndex = (m_WayPointIndex + 1) % WayPoints.Length;
                }
            }
        }
    }
}
