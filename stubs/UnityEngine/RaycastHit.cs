// Stands in for UnityEngine.RaycastHit: what a physics query hit. The physics stand-in never hits, so these stay default.
namespace UnityEngine
{
    public struct RaycastHit
    {
        private Vector3 m_Point;
        private Collider m_Collider;

        public Vector3 point { get { return m_Point; } set { m_Point = value; } }
        public Collider collider { get { return m_Collider; } }

        public Transform transform
        {
            get
            {
                if (m_Collider == null) return null;
                return m_Collider.transform;
            }
        }
    }
}
