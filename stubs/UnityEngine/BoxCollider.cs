// Stands in for UnityEngine.BoxCollider: a box shape (settings stored only).
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        private Vector3 m_Size = new Vector3(1f, 1f, 1f);

        public Vector3 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }
    }
}
