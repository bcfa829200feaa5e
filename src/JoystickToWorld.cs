using UnityEngine;

public class JoystickToWorld {
/// Converts the joystick input into world space coordinates relative to the camera
/// @return world space unit vector that the joystick is facing

	public static Vector3 ConvertJoystickToWorldSpace()
	{
		Vector3 joystickVector;
		
		float horizontal	= Input.GetAxis("Horizontal");
		float vertical 		= Input.GetAxis("Vertical");

		// Create a 3D movement vector using the X and Z axis. Then convert it from the joystick vector
		// to the world vector. Set the Y to zero after this, so that we can get an XZ plane worldspace vector.
		joystickVector = new Vector3(horizontal, 0, vertical);
		// Turns stick input by the camera's full rotation, so pitch tilts it before Y is
		// flattened.
		joystickVector = Camera.main.transform.rotation * joystickVector;
		joystickVector.y = 0;
		
		// Normalize it to get a unit length vector once again.
		joystickVector.Normalize();

		// A zero stick gives a zero vector, not a unit one.
		return joystickVector;
	}

    // Computes speed and direction, as if root.forward was the world's forward direction,
    public static void ComputeSpeedDirection(Transform root, ref float speed, ref float direction)
    {
        Vector3 forwardVector = ConvertJoystickToWorldSpace();

        speed = Mathf.Clamp(forwardVector.magnitude, 0 , 1);
        if (speed > 0.01f)
        {
            Vector3 cross = Vector3.Cross(root.forward, forwardVector);
            // Signed angle over 180 gives -1 to 1; the cross product's Y sign picks the side, e.g.
            // 90 degrees to the right gives 0.5.
            direction = Vector3.Angle(root.forward, forwardVector) / 180.0f * (cross.y < 0 ? -1 : 1);
        }
        else
        {
            direction = 0.0f;
        }
       
    }
}
