// Stand-in for NGUI's UICamera: marks the camera that draws the UI; currentCamera is that camera. Pointer events are not simulated (the host sends OnClick itself).
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>Every enabled UICamera, in the order they were enabled.</summary>
	public static List<UICamera> list = new List<UICamera>();

	/// <summary>The camera of the UI: the first enabled UICamera's camera.</summary>
	public static Camera currentCamera;

	/// <summary>The object under the pointer: none, no pointer is simulated.</summary>
	public static GameObject hoveredObject;

	/// <summary>The camera component on this object.</summary>
	public Camera cachedCamera
	{
		get { return GetComponent<Camera>(); }
	}

	void OnEnable()
	{
		list.Add(this);
		if (currentCamera == null) currentCamera = cachedCamera;
	}

	void OnDisable()
	{
		list.Remove(this);
		if (currentCamera == cachedCamera) currentCamera = list.Count > 0 ? list[0].cachedCamera : null;
	}
}
