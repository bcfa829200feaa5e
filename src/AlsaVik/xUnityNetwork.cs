namespace AlsaVik
{
	/// <summary>
	/// Settings shared by the game's HTTP requests: the server's base address, the session key
	/// that every reply renews and every request carries, and the text a ping reply holds.
	/// </summary>
	public static class xUnityNetwork
	{
		/// <summary>Result codes of the server's replies.</summary>
		public enum eErrorCode : short
		{
			Ok = 1,
			Success = 1,
		}

		/// <summary>Base address of the server; a request goes to ServerURL + its method name.</summary>
		public static string ServerURL { get; set; }

		/// <summary>Session key: sent with every request and replaced from every reply.</summary>
		public static string AppKey { get; set; }

		/// <summary>Text that the server's answer to a ping contains.</summary>
		public static string PingMessage { get; set; }

		static xUnityNetwork()
		{
			ServerURL = string.Empty;
			AppKey = string.Empty;
			PingMessage = "DarkLordPing";
		}
	}
}
