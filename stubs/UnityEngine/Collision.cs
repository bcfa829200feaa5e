// Stands in for UnityEngine.Collision and UnityEngine.ContactPoint: what OnCollisionEnter would receive. Nothing
// collides here, so none is ever made by the engine; the types exist for the handlers' signatures.
namespace UnityEngine
{
    public class Collision
    {
        private ContactPoint[] m_Contacts = new ContactPoint[0];

        public ContactPoint[] contacts { get { return m_Contacts; } }
    }

    public struct ContactPoint
    {
        private Vector3 m_Point;

        public Vector3 point { get { return m_Point; } }
    }
}
