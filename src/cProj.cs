/*
 * Stores a projectile's start, its target flattened to the start height so LookAt only turns it
 * horizontally, and the owning pet.
 */
using UnityEngine;

public class cProj : MonoBehaviour {
    public float m_speed = 0.05f;
    public int m_shotEff_idx;

    protected Vector3 m_StartPos;
    protected Vector3 m_TargetPos;
    protected cPet_Normal m_actor;

    public void Set(Vector3 targetPos, cPet_Normal actor){
        m_StartPos = transform.position;

        m_TargetPos = targetPos;
        m_TargetPos.y = m_StartPos.y;
        transform.LookAt(m_TargetPos);
        m_actor = actor;
    }
}
