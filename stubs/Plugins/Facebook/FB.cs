// Stand-in for the Facebook SDK's FB: the sign-in stand-in. Init answers at once; nobody is ever logged in, and Login
// calls back with a result that says so.
using Facebook;
using UnityEngine;

public static class FB
{
	public static bool IsLoggedIn
	{
		get { return false; }
	}

	/// <summary>Empty: nobody is logged in.</summary>
	public static string UserId
	{
		get { return string.Empty; }
	}

	/// <summary>Ready at once: whenReady is called; the game is never hidden, so whenShown is not.</summary>
	public static void Init(InitDone whenReady, GameShown whenShown, string extra)
	{
		Debug.Log("FB.Init: no Facebook here");
		if (whenReady != null) whenReady();
	}

	/// <summary>No login is possible: whenDone gets a failed result and IsLoggedIn stays false.</summary>
	public static void Login(string scope, LoginDone whenDone)
	{
		Debug.Log("FB.Login(" + scope + "): no Facebook here, not logged in");
		if (whenDone != null) whenDone(new FBResult("not logged in"));
	}
}
