/*
 * Tints this object red while it lies, in the x-z plane, inside the polygon through all
 * Creature-tagged objects in the order they were found, and white otherwise.
 */
using UnityEngine;
using System.Collections.Generic;

public class test1 : MonoBehaviour {

	GameObject[] cub;
	void Start () {
		cub = GameObject.FindGameObjectsWithTag("Creature");
		Telrolin.LOOG("count",points.Count);
	}
	
	List<Vector3> points = new List<Vector3>();
	
	void Update () {
		
		points.Clear();
		for(int i=0;i<cub.Length;i++){
			points.Add(cub[i].transform.position);
		}
		
		if(PointInPolygon(transform.position, points))
			transform.renderer.material.color = Color.red;
		else
			transform.renderer.material.color = Color.white ;
	}
	bool PointInPolygon(Vector3 point, List<Vector3> points) {
		int i, j;
		bool c = false;
		 j = points.Count - 1;
	    for(i = 0; i < points.Count; j = i++) {
	        // Even-odd test that toggles for each edge a +x ray crosses; an edge only counts when
	        // its ends straddle point.z, so the divisor is never zero.
	        if((points[i].z >= point.z) != points[j].z >= point.z) {
	            if(point.x <= (points[j].x - points[i].x) * (point.z - points[i].z) / (points[j].z - points[i].z) + points[i].x) {
	                c = !c;
	            }
	        }
	    }
	    return c;
	}
}
