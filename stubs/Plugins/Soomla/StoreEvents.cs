// Stand-in for Soomla's StoreEvents: the store's event fields the game subscribes to. The billing stand-in never raises a
// purchase on its own; a test that wants a completed purchase invokes OnMarketPurchase itself.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
	public class StoreEvents
	{
		public static Action OnSoomlaStoreInitialized = delegate { };
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };
		public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate { };
	}
}
