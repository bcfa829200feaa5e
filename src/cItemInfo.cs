/*
 * Attaches a NetworkConnector.ItemInfo value to a GameObject as a public field.
 */
using UnityEngine;
using System.Xml.Serialization;

public class cItemInfo : MonoBehaviour
{
	public NetworkConnector.ItemInfo m_iteminfo;
}
