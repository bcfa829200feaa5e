/*
 * Builds wall and cliff boundary segments from child marker objects and keeps every cEdge in a
 * static array. Awake collects children tagged "Edge", orders them by name hash and links each
 * point to the next, with the last point joining back to the first to close the loop. It then
 * stores each segment flattened to y = 0 with a unit normal. SetAutoID gives each cEdge its
 * position in EdgeArr as m_id and then deactivates the object, so the built edges serve afterwards
 * as data only.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Edge
{
	public Vector3	p0;
	public Vector3	p1;
	/// <summary>
	/// inner is the normalized Cross(p1 - p0, up). For p0 (0,0,0) and p1 (1,0,0), it is (0,0,1).
	/// </summary>
	public Vector3	inner;
	/// <summary>
	/// True when the segment's start marker has no SphereCollider.
	/// </summary>
	public bool 	isFall;
}

public class cEdge : MonoBehaviour
{
	public string text0 = "-----------------------";
	public string text1 = "-- 반시계 방향으로 설치한다";
	public string text2 = "-- boxCollider 낭떨어지/ SphereCollider 벽";
	public string text3 = "-- 모든Collider는 enable = false";

	public static int EdgeIdx = 0;
	List<GameObject> edgeObjs;

	public List<Edge> edges;
	public bool show;
	public int m_id;

	/// <summary>
	/// Filled once by the first cEdge to Awake, using FindObjectsOfType, which only returns active
	/// objects.
	/// </summary>
	public static cEdge[] EdgeArr = null;
	void Awake()
	{
		if (EdgeArr == null)
		{
			EdgeArr = (cEdge[])GameObject.FindObjectsOfType(typeof(cEdge));
			Telrolin.LOOG("EdgeArr", EdgeArr.Length);
		}

		edgeObjs = new List<GameObject>();
		for (int i = 0; i < this.transform.childCount; i++)
		{
			// Only direct children are scanned, and only those tagged "Edge" become points.
			if (this.transform.GetChild(i).tag == "Edge") edgeObjs.Add(this.transform.GetChild(i).gameObject);
		}
		SortArray(edgeObjs);

		if (edges != null) edges.Clear();
		edges = new List<Edge>();
		for (int i = 0; i < edgeObjs.Count; i++)
		{
			SphereCollider col = edgeObjs[i].GetComponent<SphereCollider>();
			// Marker colliders are disabled so they only describe the shape and never block
			// anything.
			if (edgeObjs[i].collider) edgeObjs[i].collider.enabled = false;

			// The last point links to point 0, so n markers give n segments, and a single marker
			// yields a zero-length segment with a zero normal.
			if (i == edgeObjs.Count - 1)
			{
				Vector3 dir = edgeObjs[0].transform.position - edgeObjs[i].transform.position;
				Vector3 innern = Vector3.Cross(dir, Vector3.up);
				Edge newEdge = new Edge();
				newEdge.p0 = edgeObjs[i].transform.position;		newEdge.p0.y = 0;
				newEdge.p1 = edgeObjs[0].transform.position;		newEdge.p1.y = 0;
				newEdge.inner = innern.normalized;
				if(col) newEdge.isFall = false; // 벽
				else 	newEdge.isFall = true;  // 낭떨어지

				edges.Add(newEdge);
			}
			else
			{
				Vector3 dir = edgeObjs[i + 1].transform.position - edgeObjs[i].transform.position;
				Vector3 innern = Vector3.Cross(dir, Vector3.up);
				Edge newEdge = new Edge();
				newEdge.p0 = edgeObjs[i].transform.position;		newEdge.p0.y = 0;
				newEdge.p1 = edgeObjs[i + 1].transform.position;	newEdge.p1.y = 0;
				newEdge.inner = innern.normalized;
				if(col) newEdge.isFall = false; // 벽
				else 	newEdge.isFall = true;  // 낭떨어지

				edges.Add(newEdge);
			}
		}

		if(edges.Count == 0) Debug.LogError("Edges-Count 0");

		StartCoroutine(SetAutoID());
	}


	IEnumerator SetAutoID()
	{
		while (EdgeArr == null) yield return null;
		while (EdgeArr.Length == 0) yield return null;

		for (int i = 0; i < EdgeArr.Length; i++)
		{
			if (EdgeArr[i] == this)
			{
				m_id = i;
				break;
			}
		}
		// Deactivating stops OnGUI, so the debug lines only show before this runs.
		this.transform.gameObject.SetActive(false);
	}

	/// <summary>
	/// Orders markers by string hash rather than alphabetically, and that hash order decides which
	/// points are joined into segments.
	/// </summary>
	public static void SortArray(List<GameObject> arr)
	{
		if (arr.Count > 1)
		{
			for (int i = 0; i < arr.Count - 1; i++)
			{
				for (int j = i + 1; j < arr.Count; j++)
				{
					if (arr[i].name.GetHashCode() > arr[j].name.GetHashCode())
					{
						GameObject tmp = arr[i];
						arr[i] = arr[j];
						arr[j] = tmp;
					}
				}
			}
		}
	}

	void OnGUI()
	{
		if(!show) return;
		
		if (edges.Count > 0)
		{
			for (int i = 0; i < edges.Count; i++)
			{
				if(edges[i].isFall) Telrolin.DrawLine(edges[i].p0, edges[i].p1, Color.red); // 낭떨어지
				else 				Telrolin.DrawLine(edges[i].p0, edges[i].p1, Color.blue); // 벽
				
				Vector3 p2 = Vector3.Lerp(edges[i].p0, edges[i].p1, 0.5f);
				// A yellow 1-unit line from each segment's midpoint shows its inner direction.
				Telrolin.DrawLine(p2, p2 + edges[i].inner * 1f, Color.yellow);
			}
		}
	}
}
