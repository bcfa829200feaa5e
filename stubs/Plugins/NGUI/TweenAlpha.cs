// Stand-in for NGUI's TweenAlpha: fades the alpha of the object's UIRect (widget or panel) from `from` to `to`.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	/// <summary>The alpha of the UIRect on this object; 1 when it has none.</summary>
	public float value
	{
		get
		{
			UIRect rect = GetComponent<UIRect>();
			if (rect == null) return 1f;
			return rect.alpha;
		}
		set
		{
			UIRect rect = GetComponent<UIRect>();
			if (rect != null) rect.alpha = value;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = Mathf.Lerp(from, to, factor);
	}

	/// <summary>Fades go from the alpha it has now to alpha over duration seconds.</summary>
	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha fade = Begin<TweenAlpha>(go, duration);
		fade.to = alpha;
		fade.from = fade.value;
		return fade;
	}
}
