using System;

namespace AlsaVik
{
	/// <summary>
	/// Wall-clock time for measuring spans: unlike Time.time it keeps running while the game is
	/// paused or in the background.
	/// </summary>
	public static class xTime
	{
		private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		/// <summary>
		/// Seconds since 1970-01-01 UTC.
		/// </summary>
		public static double Now()
		{
			return (DateTime.UtcNow - Epoch).TotalSeconds;
		}
	}
}
