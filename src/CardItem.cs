/*
 * Unity component that only stores one public ItemInfo value, svitem.
 */
using UnityEngine;
using static NetworkConnector;

public class CardItem : MonoBehaviour 
{
	public ItemInfo svitem;
}
