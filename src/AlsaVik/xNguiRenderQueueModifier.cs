using UnityEngine;


namespace AlsaVik
{
	/*
	 * TargetWidget을 관찰하여 TargetWidget의 drawcall 순서보다 앞이나 뒤에 z축순서를 런타임에서 바꾸어준다.
	 * 스킬 이펙트 등 ngui를 정렬할 때 사용
	 * 본 스크립트는 NGUIDynamicFont의 예제중 2Dtest로부터 만들었다.
	 */
	public class xNguiRenderQueueModifier : xMonoBehaviour
	{
		public enum RenderOrder
		{
			FRONT, BACK
		}
		
		public UIWidget Target;
		public RenderOrder Order;
	
		private int mLastQueue;
		private Renderer[] mRenderers;
	
		void Start()
		{
			mRenderers = GetComponentsInChildren<Renderer>();
		}
	
		void FixedUpdate()
		{
			if(Target == null || Target.drawCall == null)
				return;
			
			
			// Follows the target's draw call every fixed step, because NGUI can change render
			// queues at runtime.
			int queue = Target.drawCall.renderQueue;
	
			if (Order == RenderOrder.FRONT)
				queue++ ;
			else
				queue-- ;
	
			// Materials are only written when the queue changes. Accessing .material creates
			// per-renderer material copies.
			if (mLastQueue != queue)
			{
				mLastQueue = queue;
	
				for (int i = 0; i < mRenderers.Length; i++)
				{
					mRenderers[i].material.renderQueue = mLastQueue;
				}
			}
		}
	}
}
