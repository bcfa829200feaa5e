// Stand-in for Soomla's PurchaseWithMarket: an item paid for in the platform store, by product id and price.
namespace Soomla.Store
{
	public class PurchaseWithMarket : PurchaseType
	{
		public string ProductId;
		public double Price;

		public PurchaseWithMarket(string productId, double price)
		{
			ProductId = productId;
			Price = price;
		}
	}
}
