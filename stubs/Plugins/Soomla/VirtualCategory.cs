// Stand-in for Soomla's VirtualCategory: a category of goods (the game offers none; only the array type is named).
namespace Soomla.Store
{
	public class VirtualCategory
	{
	}
}
