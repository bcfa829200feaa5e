using UnityEngine;
using Soomla.Store;

/// <summary>
/// Soomla store definition: one gem currency and five gem packs bought through the platform store;
/// no goods or categories are offered.
/// </summary>
public class DarklordStoreAsset : IStoreAssets {

		public const string GEM_CURRENCY_ITEM_ID 	= "currency_gem";
		
		
		/** Static final members **/
		
		//Don't forget to update AndroidManifest.xml and iOS bundle as well with these product IDs
		public const string GEM10_PRODUCT_ID 	= "501010101";
		/// <summary>
		/// Each product ID must match the one registered with the platform store, or the purchase
		/// cannot be resolved.
		/// </summary>
		public const string GEM55_PRODUCT_ID 	= "501010201";
		public const string GEM120_PRODUCT_ID 	= "501010301";
		public const string GEM650_PRODUCT_ID 	= "501010401";
		public const string GEM1400_PRODUCT_ID 	= "501010501";
		
		/// <summary>
		/// Item IDs reuse the product ID strings, so each pack's item ID equals its market product
		/// ID.
		/// </summary>
		public const string GEM10_ITEM_ID 	= "501010101";
		public const string GEM55_ITEM_ID 	= "501010201";
		public const string GEM120_ITEM_ID 	= "501010301";
		public const string GEM650_ITEM_ID 	= "501010401";
		public const string GEM1400_ITEM_ID 	= "501010501";
		
		
		/** Virtual Currencies **/
	
		public static VirtualCurrency GEM_CURRENCY = new VirtualCurrency (

			"Gems",															// name
			"",																// description
			GEM_CURRENCY_ITEM_ID 											// item id
				
		);
		
		/** Virtual Currency Packs **/

		public static VirtualCurrencyPack GEM10_PACK = new VirtualCurrencyPack(

			"10 Gems", 														// name
			"10 Gems",														// description
			GEM10_PRODUCT_ID,												// item id
			10,																// number of currencies in the pack
			GEM_CURRENCY_ITEM_ID,											// the currency associated with this pack
		    new PurchaseWithMarket(GEM10_PRODUCT_ID, 0.99)					// purchase type, with product id & price
				
		);
	
	    public static VirtualCurrencyPack GEM55_PACK = new VirtualCurrencyPack(
	
			"55 Gems", 														// name
			"55 Gems",														// description
			GEM55_PRODUCT_ID,												// item id
			55,																// number of currencies in the pack
			GEM_CURRENCY_ITEM_ID,											// the currency associated with this pack
		    new PurchaseWithMarket(GEM55_PRODUCT_ID, 4.99)					// purchase type, with product id & price
			
		);
	
		public static VirtualCurrencyPack GEM120_PACK = new VirtualCurrencyPack(
	
			"120 Gems", 													// name
			"120 Gems",														// description
			GEM120_PRODUCT_ID,												// item id
			120,															// number of currencies in the pack
			GEM_CURRENCY_ITEM_ID,											// the currency associated with this pack
		    new PurchaseWithMarket(GEM120_PRODUCT_ID, 9.99)					// purchase type, with product id & price
			
		);
	
		  public static VirtualCurrencyPack GEM650_PACK = new VirtualCurrencyPack(
	
				"650 Gems", 													// name
				"650 Gems",														// description
				GEM650_PRODUCT_ID,												// item id
				650,															// number of currencies in the pack
				GEM_CURRENCY_ITEM_ID,											// the currency associated with this pack
		     	new PurchaseWithMarket(GEM650_PRODUCT_ID, 49.99)				// purchase type, with product id & price
			
			);
	
		  public static VirtualCurrencyPack GEM1400_PACK = new VirtualCurrencyPack(
	
				"1400 Gems", 													// name
				"1400 Gems",													// description
				GEM1400_PRODUCT_ID,												// item id
				1400,															// number of currencies in the pack
				GEM_CURRENCY_ITEM_ID,											// the currency associated with this pack
		     	new PurchaseWithMarket(GEM1400_PRODUCT_ID, 99.99)				// purchase type, with product id & price
			
			);
		

	
	/// <summary>
	/// Soomla compares this version to the stored catalogue; the catalogue is only reloaded when it
	/// changes, so raise it after editing packs.
	/// </summary>
	public int GetVersion() {
		return 0;
	}
	
	public VirtualCurrency[] GetCurrencies() {
		return new VirtualCurrency[]{GEM_CURRENCY};
		
	}

	public VirtualGood[] GetGoods() {
		return new VirtualGood[0];

	}
	
	/// <summary>
	/// Order here is the order the packs are listed in; each pack credits its amount to
	/// GEM_CURRENCY_ITEM_ID.
	/// </summary>
	public VirtualCurrencyPack[] GetCurrencyPacks() {
		return new VirtualCurrencyPack[]{
			GEM10_PACK,	
			GEM55_PACK,
			GEM120_PACK,
			GEM650_PACK,
			GEM1400_PACK
		};
	}
	
	public VirtualCategory[] GetCategories() {
		return new VirtualCategory[0];

	 }
}
