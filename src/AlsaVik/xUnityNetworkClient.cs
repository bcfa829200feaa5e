using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

namespace AlsaVik
{
	/// <summary>
	/// Sends the game's requests to xUnityNetwork.ServerURL + method over HTTP (the engine's WWW),
	/// each in a coroutine on the owner given to Initialize. A reply's text goes to the request's
	/// callback and the error callback hears 1; a request that fails (WWW.error set) reports -7
	/// and its callback is not called.
	/// </summary>
	public static class xUnityNetworkClient
	{
		public delegate void ActionCallback(string data);

		private const int ErrorSuccess = 1;
		private const int ErrorNetwork = -7;

		/// <summary>The signed-in account; sent with every request.</summary>
		public static ulong AccountCode { get; set; }

		/// <summary>The access token the server gave at sign-in.</summary>
		public static string AccessToken { get; set; }

		private static MonoBehaviour s_Owner;
		private static Action<int> s_OnError;

		/// <summary>Sets the object whose coroutines carry the requests and the error callback.</summary>
		public static void Initialize(MonoBehaviour owner, Action<int> onError)
		{
			s_Owner = owner;
			s_OnError = onError;
		}

		/// <summary>
		/// POSTs a form to ServerURL + method: the name/value pairs given (names and values
		/// alternating; a null value is sent empty), then AccountCode and AppKey.
		/// </summary>
		public static void Send(string method, ActionCallback callback, params string[] fieldNamesAndValues)
		{
			WWWForm form = new WWWForm();
			for (int i = 0; i < fieldNamesAndValues.Length; i += 2)
			{
				form.AddField(fieldNamesAndValues[i], fieldNamesAndValues[i + 1] ?? string.Empty);
			}
			form.AddField("AccountCode", AccountCode.ToString(CultureInfo.InvariantCulture));
			form.AddField("AppKey", xUnityNetwork.AppKey ?? string.Empty);

			string url = xUnityNetwork.ServerURL + method;
			s_Owner.StartCoroutine(Request(url, new WWW(url, form), callback));
		}

		private static IEnumerator Request(string url, WWW www, ActionCallback callback)
		{
			yield return www;

			if (!string.IsNullOrEmpty(www.error))
			{
				Debug.LogWarning(string.Format("xUnityNetworkClient : {0} : {1}", url, www.error));
				ReportError(ErrorNetwork);
				yield break;
			}

			ReportError(ErrorSuccess);
			if (callback != null)
			{
				callback(www.text);
			}
		}

		private static void ReportError(int code)
		{
			if (s_OnError != null)
			{
				s_OnError(code);
			}
		}
	}
}
