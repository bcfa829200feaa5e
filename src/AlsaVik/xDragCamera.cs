using UnityEngine;

namespace AlsaVik
{
	/// <summary>
	/// Moves DragCamera by dragging the ground with the pointer: the ground point grabbed when
	/// the press began stays under the pointer while it moves. A press that starts on the GUI
	/// (HitTestGUI) does not drag.
	/// </summary>
	public class xDragCamera : MonoBehaviour
	{
		/// <summary>The camera that is dragged.</summary>
		public Camera DragCamera;
		/// <summary>Screen point at the centre of the view; left at zero it becomes the screen centre.</summary>
		public Vector3 ViewCenter;
		/// <summary>Layers that count as ground for the drag rays.</summary>
		public LayerMask GroundLayerMask;

		private bool m_Dragging;
		private Vector3 m_GrabPoint;

		void Start()
		{
			if (DragCamera == null)
			{
				DragCamera = Camera.main;
			}

			if (ViewCenter == Vector3.zero)
			{
				ViewCenter = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
			}
		}

		void Update()
		{
			if (DragCamera == null)
			{
				return;
			}

			if (Input.GetMouseButtonDown(0))
			{
				m_Dragging = !HitTestGUI() && HitGround(Input.mousePosition, out m_GrabPoint);
			}
			else if (m_Dragging && Input.GetMouseButton(0))
			{
				Vector3 point;
				if (HitGround(Input.mousePosition, out point))
				{
					DragCamera.transform.position += m_GrabPoint - point;
				}
			}
			else
			{
				m_Dragging = false;
			}
		}

		/// <summary>
		/// True when the pointer is on the GUI. NGUI does not take part in the physics raycast, so
		/// its camera is asked for the object under the pointer.
		/// </summary>
		protected virtual bool HitTestGUI()
		{
			return UICamera.hoveredObject != null;
		}

		private bool HitGround(Vector3 screenPoint, out Vector3 point)
		{
			RaycastHit hit;
			if (Physics.Raycast(DragCamera.ScreenPointToRay(screenPoint), out hit, Mathf.Infinity, GroundLayerMask))
			{
				point = hit.point;
				return true;
			}

			point = Vector3.zero;
			return false;
		}
	}
}
