// Stand-in for the Facebook SDK's callback types (namespace Facebook), shaped after the game's handlers in nui_Login:
// SetInit(), OnHideUnity(bool isGameShown), AuthCallback(FBResult result).
namespace Facebook
{
	public delegate void InitDone();
	public delegate void GameShown(bool isGameShown);
	public delegate void LoginDone(FBResult result);
}
