// Stand-in for NGUI's SpringPanel: while enabled, glides a clipped panel's local position to target and then switches
// itself off. The panel's clip offset is shifted back by each move, so the clipped region stays where it was.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	/// <summary>Share of the way left that is covered per second (all of it when a frame is long enough).</summary>
	public float strength = 10f;

	void Update()
	{
		Vector3 was = transform.localPosition;
		Vector3 gap = target - was;
		float share = Mathf.Clamp01(strength * Time.deltaTime);
		Vector3 now;
		if (gap.magnitude * (1f - share) < 0.1f)
		{
			now = target;
			enabled = false;
		}
		else now = was + gap * share;
		transform.localPosition = now;

		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			Vector2 clip = panel.clipOffset;
			panel.clipOffset = new Vector2(clip.x + was.x - now.x, clip.y + was.y - now.y);
		}
	}
}
