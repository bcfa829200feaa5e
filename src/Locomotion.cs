/*
 * Drives an Animator's Speed float from a caller-supplied speed, damping toward it over 0.02
 * seconds using the frame's delta time.
 */
using UnityEngine;

public class Locomotion
{
    private UnityEngine.Animator m_Animator;
    private int m_SpeedId = 0;
    private float m_SpeedDampTime = 0.1f;
    private float m_AnguarSpeedDampTime = 0.25f;
    private float m_DirectionResponseTime = 0.2f;

    public Locomotion(UnityEngine.Animator animator)
    {
        m_Animator = animator;
        // Hashing once here lets Do set the parameter by integer id on every call instead of by
        // string.
        m_SpeedId = UnityEngine.Animator.StringToHash("Speed");
    }

    public void Do(float speed, float direction)
    {
        m_Animator.SetFloat(m_SpeedId, speed, 0.02f, UnityEngine.Time.deltaTime);
    }
}
