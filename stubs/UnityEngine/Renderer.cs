// Stands in for UnityEngine.Renderer: nothing is drawn. Keeps enabled and the materials; material/materials hand out
// this renderer's own instances of the shared materials, made on first read, as in Unity. A renderer starts with
// Unity's default material (as CreatePrimitive's do in Unity), so renderer.material is never null.
namespace UnityEngine
{
    public class Renderer : Component
    {
        private static Material s_DefaultMaterial;

        private bool m_Enabled = true;
        private Material[] m_Materials = new Material[] { DefaultMaterial };

        private static Material DefaultMaterial
        {
            get
            {
                if (s_DefaultMaterial == null)
                {
                    s_DefaultMaterial = new Material("");
                    s_DefaultMaterial.name = "Default-Material";
                }
                return s_DefaultMaterial;
            }
        }

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public Material material
        {
            get { return m_Materials.Length > 0 ? Instance(0) : null; }
            set
            {
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                m_Materials[0] = Own(value);
            }
        }

        public Material[] materials
        {
            get
            {
                Material[] result = new Material[m_Materials.Length];
                for (int i = 0; i < result.Length; i++) result[i] = Instance(i);
                return result;
            }
            set
            {
                m_Materials = value == null ? new Material[0] : (Material[])value.Clone();
                for (int i = 0; i < m_Materials.Length; i++) Own(m_Materials[i]);
            }
        }

        // A material given to material/materials is used as it is, without a copy.
        private Material Own(Material m)
        {
            if (m != null) m.m_Owner = this;
            return m;
        }

        // A material this renderer does not own yet (shared, or copied along by Instantiate) is replaced by a copy.
        private Material Instance(int index)
        {
            Material shared = m_Materials[index];
            if (shared == null || ReferenceEquals(shared.m_Owner, this)) return shared;
            Material copy = new Material(shared);
            copy.name = shared.name + " (Instance)";
            copy.m_Owner = this;
            m_Materials[index] = copy;
            return copy;
        }
    }
}
