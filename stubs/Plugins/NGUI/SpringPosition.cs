// Stand-in for NGUI's SpringPosition: while enabled, glides the object's local position to target and then switches itself off.
using UnityEngine;

public class SpringPosition : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	/// <summary>Share of the way left that is covered per second (all of it when a frame is long enough).</summary>
	public float strength = 10f;

	void Update()
	{
		Vector3 gap = target - transform.localPosition;
		float share = Mathf.Clamp01(strength * Time.deltaTime);
		if (gap.magnitude * (1f - share) < 0.1f)
		{
			transform.localPosition = target;
			enabled = false;
			return;
		}
		transform.localPosition += gap * share;
	}
}
