/*
 * Pickup that heals the player by 1 point. After a one-second delay, coming within 3 units turns
 * off its gravity and collisions and adds a cPickingItem aimed at the player. Coming within 0.7
 * units plays an effect and a sound, then destroys the pickup.
 */
using UnityEngine;

public class Dropitem_apple : MonoBehaviour {

	public float start_time;
	
	// Use this for initialization
	void Start () {
		start_time = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(Player.sThis == null) return;
		// This one-second grace period stops the item from being collected at the moment it
		// spawns.
		if( (Time.time - start_time) < 1) return;
		
		float dist = Vector3.Distance (transform.position, Player.sThis.transform.position);
		
		
		if(dist < 0.7f){
			
			cEffectBox.sThis.DrawEffectIndex(12, transform, null, 2, true);
	
			OnItemget();
			
			Destroy(gameObject);
			
			cSoundBox.sThis.PlaySound(10, transform.position, 1.0f);
			
		}else if(dist < 3f)
		{		
			// The check keeps a second cPickingItem from being added on each later frame.
			if(GetComponent<cPickingItem>() == null)
			{
				rigidbody.useGravity = false;
				rigidbody.detectCollisions = false;
				rigidbody.drag = 10;
				
				cPickingItem pi = gameObject.AddComponent<cPickingItem>();		
				pi.Set(Player.sThis);
			
		}		
	}
	}
	
	public void OnItemget(){
		
		Player.sThis.AddHealth(1);
		
	}
}
