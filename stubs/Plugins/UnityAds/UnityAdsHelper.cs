// Stand-in for the Unity Ads helper (UnityAdsHelper): the ad stand-in. No ad is ever ready and nothing is shown.
using UnityEngine;

public class UnityAdsHelper
{
	/// <summary>Whether an ad is on screen: never.</summary>
	public static bool isShowingUnityAds
	{
		get { return false; }
	}

	/// <summary>Whether an ad is ready to show: never.</summary>
	public static bool isMyReady()
	{
		return false;
	}

	/// <summary>Would show an ad; none is ready, so nothing is shown.</summary>
	public static void ShowMyAds()
	{
		Debug.Log("UnityAdsHelper.ShowMyAds: no ad is ready, nothing shown");
	}
}
