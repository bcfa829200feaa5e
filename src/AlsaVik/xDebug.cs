using UnityEngine;

namespace AlsaVik
{
	/// <summary>
	/// Framework log helper.
	/// </summary>
	public static class xDebug
	{
		public static void Log(object message)
		{
			Debug.Log(message);
		}
	}
}
