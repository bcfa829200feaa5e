/*
 * On Awake, collects this object's position followed by the positions along its first-child chain
 * into point. makeline turns those points into 100 yellow cube segments along a spline and parents
 * them here.
 */
using UnityEngine;
using System.Collections;

public class cSpawnJump : MonoBehaviour {
	public bool m_show						=	false;	
	public ArrayList point;
	private bool isMakeLine					=	false;
	
	void Awake () {
		point = new ArrayList();
		point.Clear();
		point.Add(transform.position);
		findPoint(transform);		
	}
	
	private void findPoint(Transform obj){
		if(obj.transform.childCount!=0){
			Transform tar = obj.transform.GetChild(0);
			if(tar) {
				point.Add(tar.transform.position);
				findPoint(tar);	
			}
		}
	}
	
	/// <summary>
	/// isMakeLine makes repeated calls do nothing once the segments exist.
	/// </summary>
	private void makeline(){
		if(isMakeLine) return;
			for (int i = 0; i < 100; i++) {
				Vector3 curr = cMath.LengthInterpSpline(point, i * 0.01f, 10);
				Vector3 next = cMath.LengthInterpSpline(point, (i + 1) * 0.01f, 10);
				GameObject line = Telrolin.CubeLine(curr,next, 0.03f, Color.yellow, 0);
				// Each segment is named after its start parameter along the spline.
				line.name = (i*0.01f).ToString();
				line.transform.parent = transform;
			}
		isMakeLine = true;
	}
}
