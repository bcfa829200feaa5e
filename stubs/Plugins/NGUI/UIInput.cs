// Stand-in for NGUI's UIInput: the typed text, stored and read back exactly (the host sets it to simulate typing).
using UnityEngine;

public class UIInput : MonoBehaviour
{
	string mValue = string.Empty;

	public string value
	{
		get { return mValue; }
		set { mValue = value ?? string.Empty; }
	}
}
