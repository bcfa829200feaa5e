/*
 * Moves the object to (0, 25, 0) whenever it falls below y = -5, checked on every frame.
 */
using UnityEngine;

public class Karma : MonoBehaviour {
	
	void Update () {
		
		if(this.transform.position.y < -5)
		{
			this.transform.position = new Vector3(0, 25, 0);
		}
	}
}
