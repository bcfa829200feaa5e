using UnityEngine;

namespace AlsaVik
{
	public class xNgui 
	{
		//두객체간의 UIWidget 을 활용, 깊어지는 클릭 Depth의 값을 줄여
		//프로젝트에 맞는 Layer 구조를 잡아주는부분
		//사용법 (참고 : \Project\Assets\Resources\__ ui _\_ui_Board\Popup.prefab )
		//		  해당 객체와, 이동시킬객체를 같이 넣어준다. 
		// xNgui.SetDepth(UIPopup,DestObj) : 상위 UiPopup, DestObj 레벨제한)
		// xNgui.SetDepth(UIPopup2,DestObj) : 상위 UiPopup2 ,DestObj 레벨제한)
		
		public static string SetDepth(GameObject Parent,GameObject Obj)
		{
			// Returns a message naming the first problem found, or null on success.
			if(Parent == null)
			{
				return "Parent==null";
			}
			
			if(Obj == null)
			{
				return "Obj==null";
			}
			
			UIWidget ParentWidget = Parent.GetComponent<UIWidget>();
			if(ParentWidget == null)
			{
				return "ParentWidget==null";
			}
			// Example: with a parent depth of 10 and Obj depth 3, a child at depth 5 becomes 11 +
			// 5 - 3 = 13, so the relative order is kept.
			int ParentDepth				= ParentWidget.depth + 1;
			
			UIWidget[] ObjWidgets	= Obj.GetComponentsInChildren<UIWidget>();
			if(ObjWidgets == null)
			{
				return "ObjWidgets==null";
			}
			
			// Throws when Obj itself has no UIWidget, even if its children do.
			int ObjDepth				= Obj.GetComponent<UIWidget>().depth;
			
			foreach(UIWidget wd in ObjWidgets) {
				wd.depth = ParentDepth + wd.depth - ObjDepth;
				wd.ParentHasChanged();
			}
			return null;
		}
	}

}
