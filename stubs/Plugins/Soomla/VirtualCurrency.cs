// Stand-in for Soomla's VirtualCurrency: a currency of the catalogue (the game's gems).
namespace Soomla.Store
{
	public class VirtualCurrency : VirtualItem
	{
		public VirtualCurrency(string name, string description, string itemId)
			: base(name, description, itemId)
		{
		}
	}
}
