// Stand-in for Soomla's SoomlaStore: the billing stand-in. It takes the catalogue, logs it and says it is set up, but no
// billing service exists here: nothing is ever paid.
using System.Text;
using UnityEngine;

namespace Soomla.Store
{
	public class SoomlaStore
	{
		public static bool Initialized { get; private set; }

		/// <summary>Takes the catalogue, logs its packs and raises OnSoomlaStoreInitialized.</summary>
		public static void Initialize(IStoreAssets storeAssets)
		{
			StringBuilder packs = new StringBuilder();
			foreach (VirtualCurrencyPack pack in storeAssets.GetCurrencyPacks())
			{
				if (packs.Length > 0) packs.Append(", ");
				packs.Append(pack.itemId).Append(" (").Append(pack.amount).Append(' ').Append(pack.currencyItemId);
				if (pack.offer != null) packs.Append(", ").Append(pack.offer.price);
				packs.Append(')');
			}
			Debug.Log("SoomlaStore.Initialize: catalogue version " + storeAssets.GetVersion() + ": " + packs + "; no billing service here");

			Initialized = true;
			if (StoreEvents.OnSoomlaStoreInitialized != null) StoreEvents.OnSoomlaStoreInitialized();
		}

		/// <summary>Would start the platform billing service; there is none here.</summary>
		public static void StartIabServiceInBg()
		{
			Debug.Log("SoomlaStore.StartIabServiceInBg: no billing service here");
		}

		/// <summary>Would stop the platform billing service; there is none here.</summary>
		public static void StopIabServiceInBg()
		{
			Debug.Log("SoomlaStore.StopIabServiceInBg: no billing service here");
		}
	}
}
