/*
 * Holds an array of Unity objects set in the inspector. The class has no behaviour of its own.
 */
using UnityEngine;

public class Link : MonoBehaviour {

	public Object[] m_obj = null;
	
}
