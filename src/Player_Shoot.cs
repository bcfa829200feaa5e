/*
 * Declares an empty MonoBehaviour with no fields or methods.
 */
using UnityEngine;

public class Player_Shoot : MonoBehaviour 
{
	
}
