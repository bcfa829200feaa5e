// Stand-in for Soomla's SoomlaStore: the billing stand-in. It takes the catalogue and reports itself initialized, but no
// billing service exists here: nothing is ever paid.
using UnityEngine;

namespace Soomla.Store
{
	public class SoomlaStore
	{
		public static bool Initialized { get; private set; }

		/// <summary>Takes the catalogue and raises OnSoomlaStoreInitialized, as the store does once it is set up.</summary>
		public static bool Initialize(IStoreAssets storeAssets)
		{
			Initialized = true;
			Debug.Log("SoomlaStore.Initialize: catalogue version " + storeAssets.GetVersion() + ", " + storeAssets.GetCurrencyPacks().Length + " packs; no billing service here");
			StoreEvents.OnSoomlaStoreInitialized();
			return true;
		}

		/// <summary>Would start the platform billing service; there is none here.</summary>
		public static void StartIabServiceInBg()
		{
			Debug.Log("SoomlaStore.StartIabServiceInBg: no billing service here");
		}

		public static void StopIabServiceInBg()
		{
			Debug.Log("SoomlaStore.StopIabServiceInBg: no billing service here");
		}
	}
}
