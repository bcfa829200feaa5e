/*
 * A dice with a flat shadow: Awake builds the shadow and hides both, Visible toggles them
 * together, Update keeps the shadow just above ground under the dice, and collisions play a sound
 * scaled by speed.
 */
using UnityEngine;


public class cDice : MonoBehaviour
{
	GameObject m_shadow;

	void Awake ()
	{
		CreateShadow ();
		Visible (false);
	}

		public void Visible (bool isVis)
		{
				gameObject.renderer.enabled = isVis;
				m_shadow.renderer.enabled = isVis;
		}

		public bool isVisible ()
		{
				return gameObject.renderer.enabled;
		}

		void OnCollisionEnter (Collision collider)
		{
				if (cSoundBox.sThis == null) {
						return;
				}
				cSoundBox.sThis.PlaySoundWithVolume (60, transform.position, rigidbody.velocity.magnitude);
		}

	public void CreateShadow (){
		m_shadow = (GameObject)Instantiate (cEffectBox.sThis.m_shadow, new Vector3 (transform.position.x, transform.position.y +0.1f, transform.position.z), Quaternion.identity);
		if (m_shadow != null) {
			m_shadow.transform.position = transform.position;
			m_shadow.transform.localScale = new Vector3 (1, 1, 1);
			m_shadow.transform.parent = gameObject.transform;
		}
	}
	void Update () {
		if (m_shadow == null) {
			return;
		}
		// Fixed at height 0.01 with identity rotation, so the shadow stays flat below the dice
		// however it tumbles.
		m_shadow.transform.position = new Vector3 (transform.position.x, 0.01f, transform.position.z);
		m_shadow.transform.rotation = Quaternion.identity;
	}
}
