// Stand-in for NGUI's UIFont: the dynamic font it uses; MarkAsChanged has nothing to rebuild here.
using UnityEngine;

public class UIFont : MonoBehaviour
{
	public Font dynamicFont;

	/// <summary>Labels would be rebuilt with the new font; nothing is drawn here.</summary>
	public void MarkAsChanged()
	{
	}
}
