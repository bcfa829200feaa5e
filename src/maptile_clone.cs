/*
 * At start, spawns one copy of m_target as a child, centred here with matching world rotation and
 * unit local scale.
 */
using UnityEngine;

public class maptile_clone : MonoBehaviour {
	public GameObject m_target;
	
	// Use this for initialization
	void Start () {
		// An unassigned target spawns nothing.
		if (m_target == null) {
			return;		
		}

		GameObject clone = Instantiate (m_target) as GameObject;
		clone.transform.parent = this.transform;
		clone.transform.localPosition = Vector3.zero;
		clone.transform.rotation = this.transform.rotation;
		clone.transform.localScale = Vector3.one;
	}
}
