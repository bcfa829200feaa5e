// Stand-in for NGUI's SpringPosition: while enabled, eases the object's local position towards target and stops there.
using UnityEngine;

public class SpringPosition : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	/// <summary>How fast it closes in: the share of the remaining distance covered per second grows with it.</summary>
	public float strength = 10f;

	void Update()
	{
		Transform t = transform;
		Vector3 pos = SpringPanel.SpringStep(t.localPosition, target, strength, Time.deltaTime);
		if ((pos - target).sqrMagnitude < 0.01f)
		{
			pos = target;
			enabled = false;
		}
		t.localPosition = pos;
	}
}
