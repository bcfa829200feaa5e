/*
 * Draws debug lines in edit mode only, on Repaint GUI events. It outlines each cEdge boundary, the
 * spawn markers found by tag, optional wall and ground colliders, and the player path chain. Lines
 * are drawn with a one-second duration, and every lookup is redone on each repaint.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[ExecuteInEditMode()]
public class cShowEdge_Editor : MonoBehaviour {
	public bool m_showPywall					=	false;
	public bool m_showWall						=	false;
	public bool showGround						=	false;
	private GameObject[] wayobjs				=	null;
	private GameObject[] posobjs				=	null;
	private GameObject[] hangobjs				=	null;
	private GameObject[] underobjs				=	null;
	private GameObject	playerpath				=	null;
	private ArrayList jumppoint					=	new ArrayList();
	
	void Awake () {
	}

	void OnGUI () {
		if(Application.isPlaying) return;
		// Skipping every non-Repaint event keeps the scene scans from running for layout and input
		// events too.
		if(Event.current.type !=    EventType.Repaint) return;
		cEdge[] edges = FindObjectsOfType<cEdge>();
		for(int i=0; i<edges.Length; i++){
			DrawEdge(edges[i]);	
		}
		
		DrawWay();
		DrawCollider();
		DrawGround();
		DrawPlayerPath();
	}
	
	/// <summary>
	/// Children tagged "Edge" are sorted by cEdge.SortArray and joined into a closed loop. Each
	/// point links to the next one, and the last point links back to the first.
	/// </summary>
	private void DrawEdge(cEdge root){		
		List<GameObject> clist = new List<GameObject>();
		for (int i = 0; i < root.transform.childCount; i++) {
			if(root.transform.GetChild(i).tag=="Edge") clist.Add(root.transform.GetChild(i).gameObject);
		}
		cEdge.SortArray(clist);
		
		List<Edge> elist = new List<Edge>();				
		for (int i = 0; i < clist.Count; ++i) {
			SphereCollider spcoll = clist[i].GetComponent<SphereCollider >();
			if(clist[i].collider) clist[i].collider.enabled = false;	
			if(i==clist.Count-1){
				Vector3 dir = clist[0].transform.position - clist[i].transform.position;
				// The normal lies in the horizontal plane, perpendicular to the segment. For
				// example, dir (1,0,0) crossed with up gives (0,0,1).
				Vector3 inner = Vector3.Cross(dir, Vector3.up);
				Edge edge = new Edge();
				edge.p0 = clist[i].transform.position; edge.p0.y=0;				
				edge.p1 = clist[0].transform.position; edge.p1.y=0;				
				edge.inner = inner.normalized;
				// A point that has a SphereCollider makes its outgoing segment non-fall, drawn
				// blue. A point without one makes a fall segment, drawn red.
				if(spcoll)edge.isFall = false; else edge.isFall = true;
				elist.Add(edge);
			}else{					
				Vector3 dir = clist[i+1].transform.position - clist[i].transform.position;
				Vector3 inner = Vector3.Cross(dir, Vector3.up);
				Edge edge = new Edge();
				edge.p0 = clist[i].transform.position; edge.p0.y=0;				
				edge.p1 = clist[i+1].transform.position; edge.p1.y=0;				
				edge.inner = inner.normalized;
				if(spcoll)edge.isFall = false; else edge.isFall = true;
				elist.Add(edge);
			}
		}
				
		if (elist.Count > 0) {
			for (int i = 0; i < elist.Count; i++) {
				if(elist[i].isFall){
					Debug.DrawLine(elist[i].p0, elist[i].p1, Color.red, 1f, false);
				}else{
					Debug.DrawLine(elist[i].p0, elist[i].p1, Color.blue, 1f, false);
				}
				
				Vector3 mid = Vector3.Lerp(elist[i].p0,elist[i].p1,0.5f);
				// A yellow tick of length 1 from each midpoint shows which way the inner normal
				// faces.
				Debug.DrawLine(mid, mid + elist[i].inner*1 , Color.yellow, 1f, false);				
			}
		}
	}
	
	private void DrawWay(){	
		wayobjs = GameObject.FindGameObjectsWithTag("Spawnpoint_way");
		for(int i=0; i<wayobjs.Length; i++){
			Vector3 end = wayobjs[i].transform.GetChild(0).transform.position;			
			Debug.DrawLine(wayobjs[i].transform.position, end, Color.white, 1f, false);
		}
		
		GameObject[] jumpobjs = GameObject.FindGameObjectsWithTag("Spawnpoint_jump");		
		for(int i=0; i<jumpobjs.Length; i++){
			// jumppoint is reset for each jump spawn and seeded with that spawn's position.
			// findPoint then extends it before the spline is drawn.
			jumppoint.Clear();
			jumppoint.Add(jumpobjs[i].transform.position);
			findPoint(jumpobjs[i].transform);
			drawCurve();
		}
		
		posobjs = GameObject.FindGameObjectsWithTag("Spawnpoint_pos");
		for(int i=0; i<posobjs.Length; i++){
			Telrolin.drawCircle(posobjs[i].transform.position, 0.2f, Color.white);
		}	
		
		hangobjs = GameObject.FindGameObjectsWithTag("Spawnpoint_hang");
		for(int i=0; i<hangobjs.Length; i++){
			Telrolin.drawCircle(hangobjs[i].transform.position, 0.2f, Color.red);
		}						
		
		underobjs = GameObject.FindGameObjectsWithTag("Spawnpoint_underground");
		for(int i=0; i<underobjs.Length; i++){
			Telrolin.drawCircle(underobjs[i].transform.position, 0.2f, Color.red);
			Telrolin.drawCircle(underobjs[i].transform.position, 0.3f, Color.red);			
		}						
		
		posobjs = GameObject.FindGameObjectsWithTag("Spawnpoint_long");
		for (int i = 0; i < posobjs.Length; i++) {
			BoxCollider co = posobjs[i].GetComponentInChildren<BoxCollider>();
			Transform coot = co.transform;
			// The transform scale is swapped for the collider size so drawBox shows the collider's
			// extent. The original scale is restored right after.
			Vector3 keep = coot.localScale;
			coot.localScale = co.size;
			Telrolin.drawBox(coot, Color.green, true);
			coot.localScale = keep;
		}
	}
	
	/// <summary>
	/// Follows only the first child at each level and appends positions until it reaches a node
	/// with no children.
	/// </summary>
	private void findPoint(Transform obj){
		if(obj.transform.childCount!=0){
			Transform tar = obj.transform.GetChild(0);
			if(tar) {
				jumppoint.Add(tar.transform.position);
				findPoint(tar);	
			}
		}
	}
	
	private void drawCurve(){
		// Draws 100 segments that sample the spline from t = 0 to t = 1 in steps of 0.01.
		for (int i = 0; i < 100; i++) {			
			Vector3 curr = cMath.LengthInterpSpline(jumppoint, i * 0.01f, 10);
			Vector3 next = cMath.LengthInterpSpline(jumppoint, (i + 1) * 0.01f, 10);
			Debug.DrawLine(curr, next, Color.white, 1f, false);			
		}
	}
	
	private void DrawCollider(){
		GameObject root = null;
		GameObject[] allGameObjects = GameObject.FindObjectsOfType<GameObject>();
		for(int i=0; i<allGameObjects.Length; i++){
			if(allGameObjects[i].name.ToUpper() == "PYWALLROOT"){
				root = allGameObjects[i];
				break;
			}
		}
		
		if(root){
			BoxCollider[] boxs = root.GetComponentsInChildren<BoxCollider>();
			for(int i=0; i<boxs.Length; i++){
				// Boxes on layer "pyWall" are drawn green when m_showPywall is on. All other boxes
				// are drawn cyan when m_showWall is on.
				if(LayerMask.LayerToName(boxs[i].gameObject.layer) == "pyWall"){
					if(m_showPywall) Telrolin.drawBox(boxs[i].transform, Color.green, true);
				}else{
					if(m_showWall)	Telrolin.drawBox(boxs[i].transform, Color.cyan, true);
				}
			}
		}
	}
	
	private void DrawGround(){
		if(!showGround) return;	
		
		GameObject[] allGameObjects = GameObject.FindObjectsOfType<GameObject>();
		for(int i=0; i<allGameObjects.Length; i++){
			if(LayerMask.LayerToName(allGameObjects[i].layer) == "Ground"){
				Telrolin.drawMesh(allGameObjects[i]);
			}
		}
	}
	
	private void DrawPlayerPath(){
		playerpath = GameObject.FindGameObjectWithTag("Player_path");
		if(playerpath) PlayerPath_depth(playerpath.transform);
	}
	
	/// <summary>
	/// Walks the first-child chain, circling each child and linking it to its parent.
	/// </summary>
	private void PlayerPath_depth(Transform target){
		if(target.childCount>0){
			Transform next = target.GetChild(0);
			Telrolin.drawCircle(next.position, 0.1f, Color.yellow);
			Debug.DrawLine(target.position, next.transform.position, Color.yellow, 1f, false);
			PlayerPath_depth(next);
		}
	}
}
