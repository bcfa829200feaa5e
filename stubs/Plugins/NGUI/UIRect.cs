// Stand-in for NGUI's UIRect (base of widgets and panels): alpha and the parent-changed notice, as the game calls them.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	/// <summary>Opacity of this rectangle; widgets keep it in their color, panels on their own.</summary>
	public abstract float alpha { get; set; }

	/// <summary>Tells the rectangle its parent may have changed. Nothing is drawn here, so there is nothing to refresh.</summary>
	public virtual void ParentHasChanged()
	{
	}
}
