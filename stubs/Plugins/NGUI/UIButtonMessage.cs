// Stand-in for NGUI's UIButtonMessage: on its trigger it sends functionName, with its own object as argument, to target (its
// own object when target is empty), or to target and everything under it; nothing happens when functionName is empty.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnPress,
		OnRelease,
	}

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	public bool includeChildren = false;

	// Kept private: the game's subclasses declare their own OnClick, which is the one a click then reaches.
	void OnClick()
	{
		if (trigger == Trigger.OnClick) Send();
	}

	void OnPress(bool isPressed)
	{
		Trigger wanted = isPressed ? Trigger.OnPress : Trigger.OnRelease;
		if (trigger == wanted) Send();
	}

	void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		GameObject receiver = (target != null) ? target : gameObject;
		if (!includeChildren)
		{
			receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
			return;
		}
		foreach (Transform part in receiver.GetComponentsInChildren<Transform>())
		{
			part.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
}
