// Stands in for UnityEngine.NavMeshAgent (Unity 4 keeps it in namespace UnityEngine) and NavMeshPath. There is no
// navigation mesh: a path is the straight line from the agent to the target, and the agent walks it at speed.
// It moves lazily: whenever it is used, it first catches up on the game time gone by since it was last used.
namespace UnityEngine
{
    public sealed class NavMeshAgent : Behaviour
    {
        private NavMeshPath m_Path = new NavMeshPath();
        private Vector3 m_Destination;
        private bool m_HasDestination;
        private float m_LastAdvance;
        private bool m_UpdatePosition = true;

        public float speed { get; set; } = 3.5f;

        public bool updatePosition
        {
            get { return m_UpdatePosition; }
            set
            {
                Advance();
                m_UpdatePosition = value;
            }
        }

        public NavMeshPath path
        {
            get
            {
                Advance();
                return m_Path;
            }
            set
            {
                Advance();
                m_Path = value ?? new NavMeshPath();
            }
        }

        public bool SetDestination(Vector3 target)
        {
            Advance();
            m_Destination = target;
            m_HasDestination = true;
            m_Path.corners = new Vector3[] { transform.position, target };
            return true;
        }

        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            Advance();
            if (path == null) return false;
            path.corners = new Vector3[] { transform.position, targetPosition };
            return true;
        }

        private void Advance()
        {
            float now = Time.time;
            float elapsed = now - m_LastAdvance;
            m_LastAdvance = now;
            if (!m_HasDestination || !m_UpdatePosition || !enabled || elapsed <= 0f || m_GameObject == null) return;
            Transform t = transform;
            t.position = Vector3.MoveTowards(t.position, m_Destination, speed * elapsed);
            if (t.position == m_Destination) m_HasDestination = false;
        }
    }

    public sealed class NavMeshPath
    {
        private Vector3[] m_Corners = new Vector3[0];

        public Vector3[] corners
        {
            get { return (Vector3[])m_Corners.Clone(); }
            internal set { m_Corners = value; }
        }
    }
}
