// Stand-in for Google Play Games' PlayGamesPlatform: the sign-in stand-in. Nobody is signed in; achievement calls are
// accepted, call back false and do nothing.
using System;
using UnityEngine;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		static PlayGamesPlatform sInstance;

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (sInstance == null) sInstance = new PlayGamesPlatform();
				return sInstance;
			}
		}

		/// <summary>Would make Play Games the Social platform; Social stays as the engine stand-in sets it.</summary>
		public static PlayGamesPlatform Activate()
		{
			Debug.Log("PlayGamesPlatform.Activate: no Play Games here");
			return Instance;
		}

		/// <summary>Not signed in: nothing is reported and callback gets false.</summary>
		public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
		{
			Debug.Log("PlayGamesPlatform.IncrementAchievement(" + achievementID + ", " + steps + "): not signed in");
			if (callback != null) callback(false);
		}
	}
}
