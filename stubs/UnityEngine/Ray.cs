// Stands in for UnityEngine.Ray: an origin and a normalized direction.
namespace UnityEngine
{
    public struct Ray
    {
        private Vector3 m_Start;
        private Vector3 m_Heading;

        public Ray(Vector3 origin, Vector3 direction)
        {
            m_Start = origin;
            m_Heading = direction.normalized;
        }

        public Vector3 origin { get { return m_Start; } set { m_Start = value; } }
        public Vector3 direction { get { return m_Heading; } set { m_Heading = value.normalized; } }

        public override string ToString()
        {
            return string.Format("Origin: {0}, Dir: {1}", m_Start, m_Heading);
        }
    }
}
