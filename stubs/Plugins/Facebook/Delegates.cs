// Stand-in for the Facebook SDK's callback delegates (namespace Facebook).
namespace Facebook
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate(FBResult result);
}
