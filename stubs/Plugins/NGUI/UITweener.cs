// Stand-in for NGUI's UITweener, the base of the tweens: while enabled, after delay seconds of game time, its factor is the
// time played over duration (Once: clamped to 0-1; Loop: starts over; PingPong: goes back and forth), the subclass sets its
// value for that factor, and a Once tween that gets to its end switches itself off and then runs onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public Style style = Style.Once;
	public float delay = 0f;
	public float duration = 1f;
	public int tweenGroup = 0;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	// Seconds since this run began (the delay included), the factor the run began at, its way, the last factor set.
	float elapsed = 0f;
	float origin = 0f;
	bool forward = true;
	float shown = 0f;

	protected void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;

		float run = (duration > 0f) ? (elapsed - delay) / duration : 1f;
		float reach = forward ? origin + run : origin - run;
		float factor;
		bool done = false;
		if (style == Style.Loop)
		{
			factor = reach - Mathf.Floor(reach);
		}
		else if (style == Style.PingPong)
		{
			float lap = reach - 2f * Mathf.Floor(reach / 2f);
			factor = (lap <= 1f) ? lap : 2f - lap;
		}
		else
		{
			factor = Mathf.Clamp01(reach);
			done = forward ? reach >= 1f : reach <= 0f;
		}

		shown = factor;
		Sample(factor, done);
		if (done)
		{
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}

	/// <summary>Sets the value for factor (kept between 0 and 1).</summary>
	public void Sample(float factor, bool isFinished)
	{
		OnUpdate(Mathf.Clamp01(factor), isFinished);
	}

	/// <summary>Sets the tweened value for the factor (0 = from, 1 = to).</summary>
	protected abstract void OnUpdate(float factor, bool isFinished);

	/// <summary>Runs again from the factor it is at, towards to (forward) or towards from, after the delay.</summary>
	public void Play(bool forward)
	{
		this.forward = forward;
		origin = shown;
		elapsed = 0f;
		enabled = true;
	}

	/// <summary>Gets (or adds) the tween T on go and runs it once, forward from its start, over duration seconds.</summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T tween = go.GetComponent<T>();
		if (tween == null) tween = go.AddComponent<T>();
		tween.style = Style.Once;
		tween.duration = duration;
		tween.forward = true;
		tween.origin = 0f;
		tween.shown = 0f;
		tween.elapsed = 0f;
		tween.enabled = true;
		return tween;
	}
}
