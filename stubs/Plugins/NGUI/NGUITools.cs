// Stand-in for NGUI's NGUITools: the helpers the game calls (AddChild, GetActive, FindInParents, FindCameraForLayer).
using UnityEngine;

public static class NGUITools
{
	/// <summary>A copy of prefab put under parent with an identity local pose and scale and the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>Whether go exists and is active in the hierarchy.</summary>
	public static bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}

	/// <summary>Whether mb exists, is enabled and its object is active in the hierarchy.</summary>
	public static bool GetActive(Behaviour mb)
	{
		return mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
	}

	/// <summary>The first T on trans or one of its parents, nearest first; null when there is none.</summary>
	public static T FindInParents<T>(Transform trans) where T : Component
	{
		for (Transform t = trans; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	/// <summary>The camera that draws layer: a UI camera first, then the main camera, then any camera; null when none does.</summary>
	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;

		for (int i = 0; i < UICamera.list.Count; ++i)
		{
			Camera cam = UICamera.list[i].cachedCamera;
			if (cam != null && (cam.cullingMask & mask) != 0) return cam;
		}

		Camera main = Camera.main;
		if (main != null && (main.cullingMask & mask) != 0) return main;

		Camera[] cameras = Object.FindObjectsOfType<Camera>();
		for (int i = 0; i < cameras.Length; ++i)
		{
			if ((cameras[i].cullingMask & mask) != 0) return cameras[i];
		}
		return null;
	}
}
