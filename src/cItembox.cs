/*
 * Keeps the first instance as the static sThis and marks its GameObject to survive scene loads; it
 * holds lists of weapon and costume transforms. Later instances leave sThis unchanged.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class cItembox : MonoBehaviour 
{
	public static cItembox	sThis;
	public List<Transform> 	m_weapon;
	public List<Transform> 	m_costume;


	void Awake()
	{
		if( sThis == null ) {
			sThis = this;
			DontDestroyOnLoad( gameObject );
		}
	}
}
