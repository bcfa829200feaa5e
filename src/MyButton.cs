using UnityEngine;

public class MyButton : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	/// <summary>
	/// Public so it can be chosen as a button's click handler in the inspector.
	/// </summary>
	public void MyClick(){
		Debug.Log("MyClick-----------------------------------");
	}
}
