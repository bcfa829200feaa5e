// Stands in for UnityEngine.LineRenderer: keeps its points, widths and colours (inert; nothing is drawn).
namespace UnityEngine
{
    public class LineRenderer : Renderer
    {
        private Vector3[] m_Positions = new Vector3[0];
        private float m_StartWidth = 1f;
        private float m_EndWidth = 1f;

        public void SetVertexCount(int count)
        {
            if (count < 0) count = 0;
            Vector3[] positions = new Vector3[count];
            System.Array.Copy(m_Positions, positions, System.Math.Min(count, m_Positions.Length));
            m_Positions = positions;
        }

        public void SetPosition(int index, Vector3 position)
        {
            // An index outside the vertex count is ignored silently here, where Unity logs an
            // error.
            if (index < 0 || index >= m_Positions.Length) return;
            m_Positions[index] = position;
        }

        public void SetWidth(float start, float end)
        {
            m_StartWidth = start;
            m_EndWidth = end;
        }
    }
}
