// Stand-in for NGUI's UIScrollView: the calls the game makes (reset, press, drag, scroll); no pointer is simulated, so they move nothing.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	/// <summary>Would move the content back to its start; the content is not clipped or drawn here.</summary>
	public void ResetPosition()
	{
	}

	public void Press(bool pressed)
	{
	}

	public void Drag()
	{
	}

	public void Scroll(float delta)
	{
	}
}
