/*
 * Makes a chargeable object. AddProgress accumulates progress in the range 0–100 and shows it on a
 * health-bar prefab. The first time progress reaches 100, it plays effect 31 and fires a child
 * cAction. ResetProgress clears progress and hides the bar, unless the object has already
 * finished. The bar is created only after a Player exists, 0.5 above the "Bip01 Head" bone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class cOperateObj : MonoBehaviour {
    public float chargeSpeed;
    public bool ResetCharging;
	
	Transform m_bone_Head;
    public float m_prog;
	GameObject m_healthbar;

	[HideInInspector]
	public bool isFinished;
    ///////////////////////////////////////
    void Awake() {
		m_bone_Head = Telrolin.FindTransform(transform, "Bip01 Head");
	    m_prog = 0.0f;
	    StartCoroutine(Init());
    }
    IEnumerator Init() {
        while (Player.sThis == null)
            yield return null;
		CreateHealthbar();
    }
	public void CreateHealthbar() {
		// The bar is parented to this object so it moves with it. It stays hidden until the first
		// AddProgress call.
		m_healthbar = (GameObject)Instantiate(cEffectBox.sThis.m_healthbar2, new Vector3(transform.position.x, m_bone_Head.position.y + 0.5f, transform.position.z), Quaternion.identity);
		if (m_healthbar != null)
			m_healthbar.transform.parent = gameObject.transform;
			
		m_healthbar.gameObject.SetActive(false);
	}
    public void AddProgress(float val) {
        // For example, 90 + 15 is clamped to 100, so hp becomes 1.0 and the object finishes.
        // isFinished keeps the effect and action from firing again.
        m_prog = Mathf.Clamp(m_prog + val, 0.0f, 100.0f);
		float hp = m_prog / 100.0f;
		
		if (m_healthbar && !m_healthbar.gameObject.activeSelf)
			m_healthbar.gameObject.SetActive(true);
		
		if (m_healthbar)
			m_healthbar.GetComponent<cHealthbar>().SetHealth(hp);	// 체력 셋

		if (hp >= 1.0f && !isFinished) {
		 	isFinished = true;
		 
 	        cEffectBox.sThis.DrawEffectIndex(31, m_bone_Head.position, null, 3.0f, true);		 
		 
			// 액션 작용, 오브젝트가 꺼지면서 이벤트 작용할 것
			cAction act = GetComponentInChildren<cAction>();
    		if (act)
                act.SetAction();
		}
    }
    public void ResetProgress() {
		// After finishing, resets are ignored, so progress and bar stay full.
		if (isFinished)
			return ;
			
        m_prog = 0.0f;
		float hp = 0.0f;
		if (m_healthbar) {
			m_healthbar.GetComponent<cHealthbar>().SetHealth(hp);	// 체력 셋
		}
		m_healthbar.gameObject.SetActive(false);
    }
}
