/*
 * Full-screen black overlay driven through static methods on the shared instance
 * cGUI.sThis.m_Fade. FadeIn holds full black (step 0) until DoFadeIn waits its delay and sets step
 * 1. From then on the alpha follows fadein_curve, and the object deactivates once alpha drops
 * below 0.01. FadeOut draws alpha from fadeout_curve until FadeOut_off is called. ForceFade draws
 * a fixed alpha and takes precedence over both fades until ForceFade_Close.
 */
using UnityEngine;
using System.Collections;

public class GUIFade : GuiControl {
	
	//----------------------------------
	public float m_sec;
	
	//----------------------------------
	private bool isClosing;
	
	public float Fade_speed = 1.0f;
	public bool isFadein;	
	public bool isFadeOut;
	
	public AnimationCurve fadein_curve;
	public AnimationCurve fadeout_curve;
		
	public int Fade_step = 0;
	
	Rect fullRect = new Rect(0, 0, Screen.width, Screen.height);
	
	float dt = 0;
	float up_cv = 0;
	
	private	bool isForceFade;
	private float ForceFadeVal = 1.0f;
	
	//----------------------------------
	private void Awake() 
	{
		bak_ui_scale = m_ui_scale = Telrolin.GetUI_SizeAuto();
		m_win_bounds = new Rect(0, 0, Screen.width, Screen.height);
		m_depth = -10000;
	}
	
	static public bool isVisible()
	{
		if(cGUI.sThis.m_Fade == null) return false;
		
		return cGUI.sThis.m_Fade.gameObject.activeSelf;
		
	}
	
	// Use this for initialization
	public override void Open () 
	{
		// Open clears isFadein but leaves isFadeOut and isForceFade unchanged. FadeIn sets
		// isFadein again right after calling Open.
		dt = 0;
		isClosing = false;
		isFadein = false;
		
		base.Open ();
	}
	
	public override void Close()
	{
		// Close neither hides the overlay nor calls base.Close. It only resets dt and sets
		// isClosing, which Open clears.
		if(isClosing) return;
		
		dt = 0;
		isClosing = true;
	}
	
	public override void OnContent()
	{
		// Only repaint events advance dt, so each fade moves forward once per drawn frame rather
		// than once per GUI event.
		if(Event.current.type != EventType.Repaint) return;
		
		if(isForceFade)
		{
			Telrolin.DrawTexture(fullRect, cResourceBox.sThis.black_tex, ForceFadeVal);
			
		}else	if(isFadein){
			
			if(Fade_step == 0)	
			{
				Telrolin.DrawTexture(fullRect, cResourceBox.sThis.black_tex, 1.0f);			
				
			}else if(Fade_step == 1)
			{					
				// With Fade_speed 2, dt reaches 1 after about 0.5 seconds.
				dt += Time.deltaTime * Fade_speed;
		
	        	up_cv = fadein_curve.Evaluate(dt);
				
				Telrolin.DrawTexture(fullRect, cResourceBox.sThis.black_tex, up_cv);
				
				if(up_cv < 0.01f)
				{
					isFadein = false;
					gameObject.SetActive(false);
				}
			}
			
		}else if(isFadeOut)
		{
			// The rectangle is rebuilt on every frame so that a resolution change during the
			// fade-out is still fully covered.
			fullRect = new Rect(0, 0, Screen.width, Screen.height);
			
			dt += Time.deltaTime * Fade_speed;
			
			up_cv = fadeout_curve.Evaluate(dt);
			
			Telrolin.DrawTexture(fullRect, cResourceBox.sThis.black_tex, up_cv);
			
		}
	}
	
	static public void FadeIn(float speed)
	{
		cGUI.sThis.m_Fade.Open();
		cGUI.sThis.m_Fade.isFadein = true;
		cGUI.sThis.m_Fade.Fade_step = 0;
		cGUI.sThis.m_Fade.Fade_speed = speed;
		
	}
	
	static public void DoFadeIn(float delay)
	{
		cGUI.sThis.m_Fade.StartCoroutine(cGUI.sThis.m_Fade.DoFadeIn_post(delay));
	}
	
	IEnumerator DoFadeIn_post(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		cGUI.sThis.m_Fade.Fade_step = 1;		
	}
	
	static public bool isDoingFadeIn(){
		// A fade counts as running only while dt is below 1, whatever the length of the curve.
		if(cGUI.sThis.m_Fade.isFadein && cGUI.sThis.m_Fade.dt < 1)
		{
			return true;
		}
		
		return false;
	}
	
	static public void FadeOut(float speed)
	{
		cGUI.sThis.m_Fade.Open();
		cGUI.sThis.m_Fade.isFadeOut = true;
		cGUI.sThis.m_Fade.Fade_speed = speed;
		
	}
	
	static public void FadeOut_off()
	{
		cGUI.sThis.m_Fade.isFadeOut = false;
		cGUI.sThis.m_Fade.gameObject.SetActive(false);
		
	}
	
	static public bool isDoingFadeOut(){
		if(cGUI.sThis.m_Fade.isFadeOut && cGUI.sThis.m_Fade.dt < 1)
		{
			return true;
		}
		
		return false;
	}
	
	static public void ForceFade(float alpha)
	{
		cGUI.sThis.m_Fade.Open();
		
		cGUI.sThis.m_Fade.isForceFade = true;
		cGUI.sThis.m_Fade.ForceFadeVal = alpha;
	}
	
	static public void ForceFade_Close()
	{
		cGUI.sThis.m_Fade.isForceFade = false;
		cGUI.sThis.m_Fade.gameObject.SetActive(false);
		
	}
	
}
