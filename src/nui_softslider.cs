/*
 * Animates an NGUI slider toward queued target values one at a time, updating an optional label
 * that maps the slider's 0..1 value onto the range given to init.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

[RequireComponent (typeof (UISlider))]
public class nui_softslider : MonoBehaviour {

	UISlider			m_slider;
	public UILabel		m_label;
	[HideInInspector]
	public float		min_label;
	[HideInInspector]
	public float		max_label;
	void Awake(){m_slider = GetComponent<UISlider>();}
	/// <summary>
	/// Example: init(0, 200) with the slider at 0.5 makes the label show 100.
	/// </summary>
	public void init(float min, float max){
		min_label = min;
		max_label = max;
	}
	public void SetVal(float val){
		// The value is clamped to 0..1 (1.3 becomes 1) and queued; Update starts it once no
		// animation is running.
		val = Mathf.Clamp01(val);
		sequence.Add(val);
	}

	bool		isProgress = false;
	IEnumerator ToProgress(float val) {
		if(isProgress) yield break;
		isProgress = true;

		float old = m_slider.value;
		string color = string.Empty;
		if(val == old){
			color = string.Empty;
		}else if(val < old){
			color = "[ff0000]";
		}else{
			color = "[00ff00]";
		}

		float dt = 0.0f;
		while(dt < 1f){
			// dt grows by 1.25 per second, so each move takes about 0.8 seconds.
			dt += Time.deltaTime * 1.25f;
			m_slider.value = Mathf.Lerp(old, val, dt);
			if(m_label){
				m_label.text = color + Mathf.Lerp(min_label, max_label, m_slider.value).ToString("0");
			}
			yield return null;
		} 

		m_slider.value = val;
		if(m_label){
			m_label.text = Mathf.Lerp(min_label, max_label, m_slider.value).ToString("0");
		}
		// The finished target leaves the queue only now, so Update starts the next one on a later
		// frame.
		sequence.RemoveAt(0);
		isProgress = false;
	}

	List<float>	sequence = new List<float>();
	void Update(){
		if(isProgress==false && sequence.Count > 0){
			StartCoroutine(ToProgress(sequence[0]));
		}
	}
}
