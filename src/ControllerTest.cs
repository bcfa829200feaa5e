using UnityEngine;

public class ControllerTest : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	/// <summary>
	/// NGUI sends OnClick to the clicked object when it has a collider.
	/// </summary>
	void OnClick(){
		Debug.Log("Clicked....................");
	}
}
