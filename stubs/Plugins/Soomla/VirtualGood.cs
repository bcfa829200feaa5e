// Stand-in for Soomla's VirtualGood: a good of the catalogue (the game offers none; only the array type is named).
namespace Soomla.Store
{
	public class VirtualGood
	{
	}
}
