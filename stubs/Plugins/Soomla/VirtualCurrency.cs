// Stand-in for Soomla's VirtualCurrency: a currency of the catalogue (the game's gems), known by its item id.
namespace Soomla.Store
{
	public class VirtualCurrency
	{
		internal readonly string itemId;

		public VirtualCurrency(string name, string description, string itemId)
		{
			this.itemId = itemId;
		}
	}
}
