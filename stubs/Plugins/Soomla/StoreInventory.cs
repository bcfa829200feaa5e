// Stand-in for Soomla's StoreInventory: buying answers unpaid. BuyItem logs the request and raises nothing, so a purchase
// never completes on its own.
using UnityEngine;

namespace Soomla.Store
{
	public class StoreInventory
	{
		public static void BuyItem(string itemId, string payload)
		{
			Debug.Log("StoreInventory.BuyItem(" + itemId + "): no billing service here, the purchase stays unpaid");
		}
	}
}
