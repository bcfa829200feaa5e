/*
 * Holds an item id, a gold type and a price for a GameObject; its Awake has no effect.
 */
using UnityEngine;

public class cItemPrice2 : MonoBehaviour
{
	public int			m_itemid;
	public GoldType		m_goldtype;
	[HideInInspector]
	public int			m_price;
	bool				isSale;

	void Awake()
	{
		if( DB.Instance == null ) return;
	}
}
