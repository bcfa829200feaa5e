/*
 * Static totals of gold and dropped items, shared by every instance. AddDroptem keeps two parallel
 * lists, pack ids and full drops, at matching indexes.
 */
using UnityEngine;
using System.Collections.Generic;

public class Droptem : MonoBehaviour {
	
	static public List<string> m_Totaltem = new List<string>();
	static public List<NetworkConnector.DropItem> m_TotalDrop = new List<NetworkConnector.DropItem>();
	public int m_gold;
	public NetworkConnector.DropItem m_drop;
	
	static public int m_TotalGold = 0;
	
	static public void AddGold(int gold)
	{
		m_TotalGold += gold;
	}
	
	static public void AddDroptem(NetworkConnector.DropItem drop)
	{
		m_Totaltem.Add(drop.PackId);
		m_TotalDrop.Add(drop);
	}
}
