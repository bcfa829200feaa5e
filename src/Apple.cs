using UnityEngine;

public class Apple : MonoBehaviour {

	public void Play()
	{
		int num = transform.childCount;
		
		for (int i = 0; i < num; ++i)
		{
			var c =  transform.GetChild(i);
			// Pushes each child away from the parent's centre, with an upward bias of up to 0.5.
			// The force is 10 to 30. Each child needs a rigidbody.
			var dir = (c.position - transform.position + Vector3.up * Random.Range(0, 0.5f)).normalized;
			var force = dir * ( 10f + Random.Range(0, 20.0f) ) ;

			c.rigidbody.AddForce(force);
		} 
	}
}
