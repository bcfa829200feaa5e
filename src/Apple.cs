/*
 * Pushes every child rigidbody outward from this object, tilted upward at random, with a force of
 * 10 to 30.
 */
using UnityEngine;

public class Apple : MonoBehaviour {

	public void Play()
	{
		int childCount = transform.childCount;
		
		for (int i = 0; i < childCount; ++i)
		{
			var child =  transform.GetChild(i);
			var dir = (child.position - transform.position + Vector3.up * Random.Range(0, 0.5f)).normalized;
			var force = dir * ( 10f + Random.Range(0, 20.0f) ) ;

			child.rigidbody.AddForce(force);
		} 
	}
}
