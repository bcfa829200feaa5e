// Stand-in for Soomla's PurchaseWithMarket: how a catalogue entry is paid for in the platform store: its product id and price.
namespace Soomla.Store
{
	public class PurchaseWithMarket
	{
		internal readonly string productId;
		internal readonly double price;

		public PurchaseWithMarket(string productId, double price)
		{
			this.productId = productId;
			this.price = price;
		}
	}
}
