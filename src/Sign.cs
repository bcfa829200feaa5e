using UnityEngine;

public class Sign : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Billboard: copies the dice camera's rotation each frame. Does nothing when no dice
		// camera is present.
		if( dice_cam.sThis )
		{
			transform.rotation = dice_cam.sThis.camera.transform.rotation;
		}
	}
}
