// Stand-in for Soomla's PurchasableVirtualItem: a catalogue entry that is bought in the platform store (the store's
// purchase events hand one over). It keeps its item id and the market offer it is bought through.
namespace Soomla.Store
{
	public abstract class PurchasableVirtualItem
	{
		internal readonly string itemId;
		internal readonly PurchaseWithMarket offer;

		protected PurchasableVirtualItem(string itemId, PurchaseWithMarket offer)
		{
			this.itemId = itemId;
			this.offer = offer;
		}
	}
}
