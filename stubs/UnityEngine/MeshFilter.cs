// Stands in for UnityEngine.MeshFilter: holds the mesh a MeshRenderer would draw. Reading mesh gives this filter
// its own copy of a shared mesh, as in Unity.
namespace UnityEngine
{
    public sealed class MeshFilter : Component
    {
        private Mesh m_SharedMesh;
        private bool m_Instanced;

        public Mesh sharedMesh
        {
            get { return m_SharedMesh; }
            set
            {
                m_SharedMesh = value;
                m_Instanced = false;
            }
        }

        public Mesh mesh
        {
            get
            {
                if (m_SharedMesh != null && !m_Instanced)
                {
                    Mesh copy = new Mesh();
                    copy.name = m_SharedMesh.name + " Instance";
                    copy.vertices = m_SharedMesh.vertices;
                    copy.uv = m_SharedMesh.uv;
                    copy.triangles = m_SharedMesh.triangles;
                    m_SharedMesh = copy;
                    m_Instanced = true;
                }
                return m_SharedMesh;
            }
            set
            {
                m_SharedMesh = value;
                m_Instanced = true;
            }
        }
    }
}
