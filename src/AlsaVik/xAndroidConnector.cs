using System.Collections.Generic;
using UnityEngine;

namespace AlsaVik
{
	/// <summary>
	/// Bridge to the app's Android side. Send passes a request (a key and string arguments) to
	/// Android and keeps its callback under the key; Android answers by sending OnAndroidMessage
	/// to this object. A reply to a waiting request goes to that request's callback (once); any
	/// other message is one Android started itself and goes to OnAndroid.
	/// This machine has no Android side: a request is only logged and nothing answers.
	/// </summary>
	public class xAndroidConnector : MonoBehaviour
	{
		public delegate void Callback(params string[] p);

		/// <summary>Separates the key and the arguments in a message from Android.</summary>
		private const char MessageSeparator = '\t';

		private readonly Dictionary<string, Callback> m_Waiting = new Dictionary<string, Callback>();

		/// <summary>The connector lives as long as the app, as the Android side's fixed partner.</summary>
		protected virtual void Awake()
		{
			DontDestroyOnLoad(gameObject);
		}

		/// <summary>Sends a request to Android; cb (may be null) gets the reply.</summary>
		public void Send(string key, Callback cb, params string[] args)
		{
			if (cb != null)
			{
				m_Waiting[key] = cb;
			}
			else
			{
				m_Waiting.Remove(key);
			}

			Debug.Log(string.Format("xAndroidConnector.Send : {0}({1}) : no Android side on this machine", key, string.Join(", ", args ?? new string[0])));
		}

		/// <summary>
		/// A message from Android (Unity delivers it as one string): the key, then the arguments,
		/// separated by tabs.
		/// </summary>
		public void OnAndroidMessage(string message)
		{
			string[] parts = (message ?? string.Empty).Split(MessageSeparator);
			string[] args = new string[parts.Length - 1];
			System.Array.Copy(parts, 1, args, 0, args.Length);

			Callback cb;
			if (m_Waiting.TryGetValue(parts[0], out cb))
			{
				m_Waiting.Remove(parts[0]);
				cb(args);
			}
			else
			{
				OnAndroid(parts[0], args);
			}
		}

		/// <summary>A message Android started itself (no request was waiting for its key).</summary>
		protected virtual void OnAndroid(string key, params string[] args)
		{
			Debug.Log(string.Format("xAndroidConnector.OnAndroid : {0} : no request waits for it", key));
		}
	}
}
