/*
 * Makes an object pulse in scale when a collider enters its trigger. For one second of fixed steps
 * it multiplies the scale captured in Awake by Telrolin.curve for curve m_curve, then restores
 * that scale.
 */
using UnityEngine;

public class cFlowerTrigger : MonoBehaviour {

    public int m_curve;
    bool isEnter;
    float time;
    float startTime;

    Vector3 bak_scale;

	void Awake () {
        bak_scale = transform.localScale;
        startTime = Time.time;
	}
	void OnTriggerEnter (Collider collider) {
        // Entries less than one second after the last start, or after Awake, are ignored, so
        // overlapping contacts cannot restart the pulse.
        if (Time.time - startTime > 1.0f)
        {
            time = 0;
            startTime = Time.time;
            isEnter = true;
        }
	}

    void FixedUpdate()
    {
        if (isEnter)
        {
            if (time < 1)
            {
                float curve_elem = Telrolin.curve(m_curve, time);
                transform.localScale = new Vector3(bak_scale.x * curve_elem, bak_scale.y * curve_elem, bak_scale.z * curve_elem);
            }
            else
            {
                transform.localScale = bak_scale;
                isEnter = false;
            }
            time += Time.fixedDeltaTime;
        }
    }
}
