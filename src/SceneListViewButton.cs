/*
 * Loads the scene named after this object through TestScenes.Instance.
 */
using UnityEngine;

public class SceneListViewButton : MonoBehaviour {

	public void OnClick()
	{
		TestScenes.Instance.OnChangeScene(name);
	}
}
