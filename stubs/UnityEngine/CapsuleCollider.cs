// Stands in for UnityEngine.CapsuleCollider: a capsule shape (settings stored only).
namespace UnityEngine
{
    public class CapsuleCollider : Collider
    {
        private float m_Height = 2f;

        public float height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }
    }
}
