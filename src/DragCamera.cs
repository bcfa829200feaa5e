using UnityEngine;

using AlsaVik;

//호환성을 위해 남겨둠
public class DragCamera : xDragCamera
{
	/*
	 * NGUI의 경우 Raycast충돌을 직접처리하지않고 uiManager에 의해여 간접적으로 발생하므로
	 * HitTestGUI에서 처리 
	 */
	protected override bool HitTestGUI()
	{
		// Adds nothing of its own; only the base result decides.
		if(base.HitTestGUI() == true) return true;
		return false;
	}
}
