// Stand-in for Google Play Games' PlayGamesPlatform: the sign-in stand-in. Nobody is signed in; an achievement step is
// logged, answered with false and goes nowhere.
using System;
using UnityEngine;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		static PlayGamesPlatform only;

		/// <summary>The one platform object, made on first use.</summary>
		public static PlayGamesPlatform Instance
		{
			get
			{
				if (only == null) only = new PlayGamesPlatform();
				return only;
			}
		}

		/// <summary>Would put Play Games behind Social; Social stays the engine stand-in's.</summary>
		public static void Activate()
		{
			Debug.Log("PlayGamesPlatform.Activate: no Play Games here");
		}

		/// <summary>Adds value steps to the achievement key: not signed in, so it is only logged and done hears false.</summary>
		public void IncrementAchievement(string key, int value, Action<bool> done)
		{
			Debug.Log("PlayGamesPlatform.IncrementAchievement(" + key + ", " + value + "): not signed in");
			if (done != null) done(false);
		}
	}
}
