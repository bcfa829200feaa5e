/*
 * Passes NGUI press, drag and scroll events on to a scroll view, finding one in the parents when
 * none is assigned. It also shows or hides the first child depending on whether this object's
 * world y lies within ±0.8. Start must run before FixedUpdate, and the object needs at least one
 * child.
 */
using UnityEngine;
public class nui_DragInvenScroll : MonoBehaviour
{
	public UIScrollView scrollView;
	const float viewRange = 0.8f;

	[SerializeField, HideInInspector]
	private UIScrollView draggablePanel;
	
	private Transform mTrans;
	private UIScrollView mScroll;
	private bool mAutoFind = false;
	
	private bool mStarted = false;

	Transform ActiveObj = null;
	void OnEnable()
	{
		mTrans = transform;
		// Moves an old serialized draggablePanel reference into scrollView.
		if (scrollView == null && draggablePanel != null)
		{
			scrollView = draggablePanel;
			draggablePanel = null;
		}
		// Before Start, mTrans and the lookup are left to Start.
		if (mStarted)
		{
			if (mAutoFind || mScroll == null)
			{
				FindScrollView();
			}
		}
	}

	
	void Start()
	{
		mStarted = true;
		FindScrollView();
		ActiveObj = mTrans.GetChild(0);
	}//start
	
	
	void FindScrollView()
	{
		UIScrollView sv = NGUITools.FindInParents<UIScrollView>(mTrans);

		if (scrollView == null)
		{
			scrollView = sv;
			mAutoFind = true;
		}
		else if (scrollView == sv)
		{
			mAutoFind = true;
		}
		mScroll = scrollView;
	}

	void OnPress(bool pressed)
	{
		if (mAutoFind && mScroll != scrollView)
		{
			mScroll = scrollView;
			mAutoFind = false;
		}
		
		if (scrollView && enabled && NGUITools.GetActive(gameObject))
		{
			scrollView.Press(pressed);
			
			// On release, looks up the parent scroll view again in case this object moved to a
			// different parent.
			if (!pressed && mAutoFind)
			{
				scrollView = NGUITools.FindInParents<UIScrollView>(mTrans);
				mScroll = scrollView;
			}
		}
	}

	void OnDrag(Vector2 delta)
	{
		if (scrollView && NGUITools.GetActive(this)) {
			scrollView.Drag();
		}
	}
	
	void OnScroll(float delta)
	{
		if (scrollView && NGUITools.GetActive(this)) scrollView.Scroll(delta);
	}



	void FixedUpdate()
	{
		if (scrollView && NGUITools.GetActive(this) )
		{
			// For example, y = 0.5 shows the child and y = -0.9 hides it.
			if ( Mathf.Abs( mTrans.position.y) < viewRange )
			{
				ActiveObj.gameObject.SetActive(true);
			}
			else
			{
				ActiveObj.gameObject.SetActive(false);
			}
		}
	}

}
