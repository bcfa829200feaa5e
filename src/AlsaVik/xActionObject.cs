using UnityEngine;

namespace AlsaVik
{
	/// <summary>
	/// Base of the objects that answer a request by firing one of two xActions, such as a
	/// success and a failure action.
	/// </summary>
	public class xActionObject : xMonoBehaviour
	{
		public virtual void Awake()
		{
		}

		/// <summary>
		/// Enables the action the condition picks (onTrue when it holds, onFalse otherwise) and
		/// disables the other one. Enabling an xAction fires it; a null action is skipped.
		/// </summary>
		public void EnableAction(bool condition, xAction onTrue, xAction onFalse)
		{
			xAction picked = condition ? onTrue : onFalse;
			xAction other = condition ? onFalse : onTrue;

			if (other != null && other != picked)
			{
				other.enabled = false;
			}

			if (picked != null)
			{
				picked.enabled = true;
			}
		}
	}
}
