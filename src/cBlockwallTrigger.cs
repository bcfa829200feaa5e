/*
 * Sets the Animator integer Stop to 1 while the current Player.sThis is inside this trigger and
 * back to 0 when it leaves; other colliders, even ones tagged Player, are ignored.
 */
using UnityEngine;



public class cBlockwallTrigger : MonoBehaviour
{
	Animator m_Ani;
	public  cBlockwallTrigger()
	{
	}
	
	void Start()
	{
		m_Ani = GetComponent<Animator>();	
	}
	
	void OnTriggerEnter( Collider coll)
	{
		if( coll.gameObject.tag == "Player")
		{
			Player obj = coll.GetComponent<Player>();
			if( obj && obj == Player.sThis)
			{
				m_Ani.SetInteger( "Stop", 1);
			}
		}
	}

	void OnTriggerExit( Collider coll)
	{
		if( coll.gameObject.tag == "Player")
		{
			Player obj = coll.GetComponent<Player>();
			if( obj && obj == Player.sThis)
			{
				m_Ani.SetInteger( "Stop", 0);
			}
		}
	}



}
