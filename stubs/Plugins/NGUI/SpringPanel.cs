// Stand-in for NGUI's SpringPanel: while enabled, eases a clipped panel's local position towards target (the clip offset
// moves the other way, so the clipped region stays put) and stops there.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	void Update()
	{
		Transform t = transform;
		Vector3 before = t.localPosition;
		Vector3 after = SpringStep(before, target, strength, Time.deltaTime);
		if ((after - target).sqrMagnitude < 0.01f)
		{
			after = target;
			enabled = false;
		}
		t.localPosition = after;

		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			Vector3 moved = after - before;
			panel.clipOffset = new Vector2(panel.clipOffset.x - moved.x, panel.clipOffset.y - moved.y);
		}
	}

	/// <summary>One step of the spring: covers the share 1 - e^(-strength * dt) of the distance left.</summary>
	internal static Vector3 SpringStep(Vector3 from, Vector3 to, float strength, float deltaTime)
	{
		float share = 1f - Mathf.Exp(-strength * deltaTime);
		return from + (to - from) * share;
	}
}
