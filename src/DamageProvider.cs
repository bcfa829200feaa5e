/*
 * Unity component whose collision handler is empty, so contacts trigger nothing.
 */
using UnityEngine;

public class DamageProvider : MonoBehaviour 
{
	void OnCollisionEnter( Collision collider )
	{
	}	
}
