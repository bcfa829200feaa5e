/*
 * Each frame, copies the assigned actor's animator speed onto the child Animator so this effect
 * stays in step, once Set provides an actor.
 */
using UnityEngine;

public class cEffSync : MonoBehaviour
{
	public cActor m_actor;
	public string m_aniname;
	bool isStart = false;
	public Animator m_Animator;
	
	void Awake()
	{
		m_Animator = GetComponentInChildren<Animator>();
	}
	
	public void Set(cActor actor, string aniname)
	{
		m_actor = actor;
		m_aniname = aniname;
	}
	
	void Update()
	{
		if (m_actor == null) return;
		if (m_Animator == null) return;
		
		m_Animator.speed = m_actor.m_Animator.speed;
	}
	
	public void Close()
	{
	}
}
