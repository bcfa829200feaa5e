// Stand-in for the Facebook SDK's FB: the sign-in stand-in. Init answers at once; the user is never logged in, and Login
// calls back with a result that carries an error.
using Facebook;
using UnityEngine;

public sealed class FB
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

	/// <summary>The SDK is "ready" at once: onInitComplete is called.</summary>
	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity, string authResponse)
	{
		Debug.Log("FB.Init: no Facebook here");
		if (onInitComplete != null) onInitComplete();
	}

	/// <summary>No login is possible: callback gets a failed result and IsLoggedIn stays false.</summary>
	public static void Login(string scope, FacebookDelegate callback)
	{
		Debug.Log("FB.Login(" + scope + "): no Facebook here, not logged in");
		if (callback != null) callback(new FBResult("not logged in"));
	}
}
