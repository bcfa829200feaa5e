// Stand-in for NGUI's NGUITools: the helpers the game calls (AddChild, GetActive, FindInParents, FindCameraForLayer).
using UnityEngine;

public static class NGUITools
{
	/// <summary>A copy of prefab hung under parent: at the parent's origin, unrotated, at scale 1, on the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject copy = (GameObject)Object.Instantiate(prefab);
		if (copy == null || parent == null) return copy;

		copy.layer = parent.layer;
		Transform place = copy.transform;
		place.parent = parent.transform;
		place.localScale = new Vector3(1f, 1f, 1f);
		place.localRotation = Quaternion.identity;
		place.localPosition = new Vector3(0f, 0f, 0f);
		return copy;
	}

	/// <summary>Whether go exists and is active in the hierarchy.</summary>
	public static bool GetActive(GameObject go)
	{
		if (go == null) return false;
		return go.activeInHierarchy;
	}

	/// <summary>Whether mb exists, is enabled and sits on an object active in the hierarchy.</summary>
	public static bool GetActive(Behaviour mb)
	{
		if (mb == null || !mb.enabled) return false;
		return GetActive(mb.gameObject);
	}

	/// <summary>The T nearest up the hierarchy from trans, trans itself included; null when there is none.</summary>
	public static T FindInParents<T>(Transform trans) where T : Component
	{
		Transform at = trans;
		while (at != null)
		{
			T found = at.GetComponent<T>();
			if (found != null) return found;
			at = at.parent;
		}
		return null;
	}

	/// <summary>A camera whose culling mask takes layer, looked for among the UI cameras, then Camera.main, then all cameras; null when none does.</summary>
	public static Camera FindCameraForLayer(int layer)
	{
		int bit = 1 << layer;

		foreach (UICamera ui in UICamera.list)
		{
			Camera c = ui.cachedCamera;
			if (c != null && (c.cullingMask & bit) != 0) return c;
		}

		if (Camera.main != null && (Camera.main.cullingMask & bit) != 0) return Camera.main;

		foreach (Camera c in Object.FindObjectsOfType<Camera>())
		{
			if ((c.cullingMask & bit) != 0) return c;
		}
		return null;
	}
}
