using UnityEngine;

namespace AlsaVik
{
	/// <summary>
	/// A one-shot action set up in the scene: enabling the component fires it. Firing sends
	/// FunctionName to Target (this object when Target is empty), then the component disables
	/// itself, so the next enable fires it again. Leave it disabled in the scene until it is
	/// wanted.
	/// </summary>
	public class xAction : MonoBehaviour
	{
		public GameObject Target;
		public string FunctionName;

		void OnEnable()
		{
			OnAction();
			enabled = false;
		}

		protected virtual void OnAction()
		{
			if (string.IsNullOrEmpty(FunctionName))
			{
				return;
			}

			GameObject receiver = (Target != null) ? Target : gameObject;
			receiver.SendMessage(FunctionName, SendMessageOptions.DontRequireReceiver);
		}
	}
}
