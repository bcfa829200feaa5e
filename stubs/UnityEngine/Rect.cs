// Stands in for UnityEngine.Rect: a 2D rectangle (x, y, width, height) with containment tests.
namespace UnityEngine
{
    public struct Rect
    {
        private float m_Left;
        private float m_Top;
        private float m_SizeX;
        private float m_SizeY;

        public Rect(float x, float y, float width, float height)
        {
            m_Left = x;
            m_Top = y;
            m_SizeX = width;
            m_SizeY = height;
        }

        public float x { get { return m_Left; } set { m_Left = value; } }
        public float y { get { return m_Top; } set { m_Top = value; } }
        public float width { get { return m_SizeX; } set { m_SizeX = value; } }
        public float height { get { return m_SizeY; } set { m_SizeY = value; } }

        public bool Contains(Vector2 point) { return Covers(point.x, point.y); }

        public bool Contains(Vector3 point) { return Covers(point.x, point.y); }

        // Inside means from the low edge (included) up to the high edge (excluded) on both axes; a negative
        // width or height spans back from x or y.
        private bool Covers(float px, float py)
        {
            return InSpan(px, m_Left, m_Left + m_SizeX) && InSpan(py, m_Top, m_Top + m_SizeY);
        }

        private static bool InSpan(float p, float edge, float otherEdge)
        {
            float low = Mathf.Min(edge, otherEdge);
            float high = Mathf.Max(edge, otherEdge);
            return p >= low && p < high;
        }

        public static bool operator ==(Rect lhs, Rect rhs)
        {
            // Exact equality of all four numbers.
            return lhs.m_Left == rhs.m_Left && lhs.m_Top == rhs.m_Top && lhs.m_SizeX == rhs.m_SizeX && lhs.m_SizeY == rhs.m_SizeY;
        }

        public static bool operator !=(Rect lhs, Rect rhs) { return !(lhs == rhs); }

        public override bool Equals(object other)
        {
            if (!(other is Rect)) return false;
            return this == (Rect)other;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = m_Left.GetHashCode();
                hash = hash * 397 + m_Top.GetHashCode();
                hash = hash * 397 + m_SizeX.GetHashCode();
                return hash * 397 + m_SizeY.GetHashCode();
            }
        }

        public override string ToString()
        {
            return string.Format("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
        }
    }
}
