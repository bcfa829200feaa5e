using UnityEngine;

public class NGUI_AniAlpha : MonoBehaviour 
{
	public UIWidget				Widget;
	public AnimationCurve		Curve;
	
	public NGUI_AniAlpha()
	{
	}
	
	/// <summary>
	/// Falls back to the UIWidget on this object when none is assigned.
	/// </summary>
	private void Reaet()
	{
		if(Widget==null) Widget = GetComponent<UIWidget >();
	}
	
	// Use this for initialization
	private void Start () 
	{
		Reaet();
	}
	
	// Update is called once per frame
	private void Update () 
	{
		// The loop length is the time of the last key; the curve needs at least one key, and a
		// last key at 0 makes the modulo give NaN.
		float Time = Curve.keys[Curve.keys.Length-1].time;
		Widget.alpha = Curve.Evaluate( UnityEngine.Time.time % Time );
	}
}
