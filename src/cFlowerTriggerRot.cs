/*
 * Rotation counterpart of cFlowerTrigger. A trigger entry at least one second after the last start
 * tilts the object about one axis by ten times the curve value for one second of fixed steps, then
 * snaps it back to the rotation captured in Awake.
 */
using UnityEngine;

public class cFlowerTriggerRot : MonoBehaviour {

    public enum axis{X,Y,Z} public axis m_axis;
    public int m_curve;
    bool isEnter;
    float time;
    float startTime;
    Quaternion bak_rot;
    
	void Awake () {
        bak_rot = transform.rotation;
        startTime = Time.time;
	}
	void OnTriggerEnter (Collider collider) {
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
                // The Euler offset is multiplied after bak_rot, so the tilt is about the object's
                // original local axis. For example, a curve value of 0.5 gives a 5 degree tilt.
                if (m_axis == axis.X)
                    transform.rotation = bak_rot * Quaternion.Euler(curve_elem * 10, 0, 0);
                else if (m_axis == axis.Y)
                    transform.rotation = bak_rot * Quaternion.Euler(0, curve_elem * 10, 0);
                else if (m_axis == axis.Z)
                    transform.rotation = bak_rot * Quaternion.Euler(0, 0, curve_elem * 10);
            }
            else
            {
                transform.rotation = bak_rot;
                isEnter = false;
            }
            // Time advances by the fixed step, so the pulse lasts about one second at any frame
            // rate. One extra step lands on the restore branch.
            time += Time.fixedDeltaTime;
        }
    }
}
