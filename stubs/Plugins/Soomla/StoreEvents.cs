// Stand-in for Soomla's StoreEvents: the store's events the game subscribes to. The billing stand-in raises only
// OnSoomlaStoreInitialized; a purchase is never reported on its own (a test that wants one completed calls
// OnMarketPurchase itself, after the shop has subscribed).
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
	public class StoreEvents
	{
		public static Action OnSoomlaStoreInitialized;
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
		public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
	}
}
