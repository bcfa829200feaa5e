/*
 * Boss health bar split into m_div stacked segments. Queued values from 0 to 1 are animated one at
 * a time, the slider shows the fill of the current segment, and the sprite takes that segment's
 * color. Only the actor passed to init while s_actor is null is tracked.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(UISlider))]
public class nui_softsliderBoss : MonoBehaviour
{
	UISlider m_slider = null;
	UISprite m_spr =null;
	[HideInInspector]
	public float m_min = 0;
	[HideInInspector]
	public float m_max = 0;
	public int m_div = 0;
	public float m_value = 0;
	bool isProgress = false;
	
	private float test = 0;
	List<float> sequence = new List<float>();
	public static cActor s_actor = null;
	void Awake()
	{
		m_slider = this.GetComponent<UISlider>();
		m_spr = Telrolin.Find_UISprite(transform,"BossHP");
	}
	public void init(float min, float max, int div, cActor actor,float len)
	{
		if(s_actor != null) return;
		m_min = min;
		m_max = max;
		m_div = div;
		s_actor = actor;
		StartCoroutine(init_post(len));
	}
	/// <summary>
	/// Waits up to about one second for a running animation, then sets the value directly, drops
	/// queued values and colors the top segment.
	/// </summary>
	IEnumerator init_post(float len)
	{
		float dt=0;
		while(isProgress)
		{
			dt += Time.deltaTime;
			if(dt > 1f)
			{
				isProgress = false;
				break;
			}
			yield return null;
		}
		m_value = len;
		m_slider.value = len;
		sequence.Clear();
		curColor(m_div-1);
	}
	public void SetVal(float val,cActor actor)
	{
		if(s_actor != actor) return;
		sequence.Add(val);
	}
	IEnumerator ToProgress(float val)
	{
		if(isProgress) yield break;
		isProgress = true;
		float old = m_value;
		float dt = 0;
		while(dt < 1)
		{
			if(s_actor == null)
			{
				break;
			}
			dt += Time.deltaTime*2f;
			prog(old,val,dt);
			yield return null;
		}
		prog(old,val,1);
		if(sequence.Count > 0) sequence.RemoveAt(0);
		isProgress = false;
	}
	void prog(float old, float next, float dt)
	{
		m_value = Mathf.Lerp(old,next,dt);
		int cnt = 0;
		for(int i=0;i<m_div;i++){
			// Picks the first segment whose upper bound exceeds the value: with m_div 5 and value
			// 0.45, cnt is 2 and the slider shows 0.45*5-2 = 0.25.
			if(m_value < (float)(i+1)/(float)m_div )
			{
				cnt = i;
				break;
			}
		}
		m_slider.value = m_value * m_div - cnt;
		curColor(cnt);
	}
	void curColor(int idx)
	{
		if(idx == 0)
			m_spr.color = Color.red;
		else if(idx == 1)
			m_spr.color = Telrolin.ColorTo(254f,255f,0f);
		else if(idx == 2)
			m_spr.color = Telrolin.ColorTo(255f,198f,0f);
		else if(idx == 3)
			m_spr.color = Color.green;
		else if(idx == 4)
			m_spr.color = Telrolin.ColorTo(0f,182f,239f);
	}

	void Update()
	{
		if(!isProgress && sequence.Count > 0)
		{
			// ToProgress sets isProgress before its first yield, so no second animation starts on
			// the next frame.
			StartCoroutine(ToProgress(sequence[0]));
		}
	}
}
