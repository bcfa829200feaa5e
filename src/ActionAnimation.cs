/*
 * Plays a named clip on an Animation component at a chosen speed, finding that component among the
 * children on Awake if it is unassigned.
 */
using UnityEngine;
using AlsaVik;

public class ActionAnimation : xActionObject {

	public Animation		Animation;

	public ActionAnimation()
	{

	}

	public override void Awake()
	{
		base.Awake();

		if(Animation == null) Animation = GetComponentInChildren<Animation>();
	}

	// 애니메이션의 재생 속도를 조정.
	public void Play(string ClipName, float Speed)
	{
		Animation[ClipName].speed = Speed;
		Animation.Play(ClipName);
	}
}
