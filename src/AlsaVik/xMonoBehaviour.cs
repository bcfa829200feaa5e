using UnityEngine;

namespace AlsaVik
{
	/// <summary>
	/// Base of the game's own behaviours: a plain MonoBehaviour with a log line that names the
	/// object and the class. It declares no Unity messages, so subclasses keep their own Awake,
	/// Start, Update and Reset.
	/// </summary>
	public class xMonoBehaviour : MonoBehaviour
	{
		public void Log(string msg)
		{
			Debug.Log(string.Format("[{0}:{1}] {2}", GetType().Name, name, msg));
		}
	}
}
