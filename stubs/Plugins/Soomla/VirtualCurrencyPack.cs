// Stand-in for Soomla's VirtualCurrencyPack: a bought pack that would credit an amount of a currency.
namespace Soomla.Store
{
	public class VirtualCurrencyPack : PurchasableVirtualItem
	{
		internal readonly int amount;
		internal readonly string currencyItemId;

		public VirtualCurrencyPack(string name, string description, string itemId, int amount, string currencyItemId, PurchaseWithMarket offer)
			: base(itemId, offer)
		{
			this.amount = amount;
			this.currencyItemId = currencyItemId;
		}
	}
}
