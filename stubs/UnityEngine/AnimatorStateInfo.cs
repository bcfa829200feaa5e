// Stands in for UnityEngine.AnimatorStateInfo: a snapshot of a layer's current state (see Animator). nameHash is
// the hash of the full path ("Base Layer.Stand"), as in Unity 4; no state played yet gives an empty name.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private string m_ShortName;
        private string m_FullPath;
        private float m_NormalizedTime;

        internal AnimatorStateInfo(string shortName, string fullPath, float normalizedTime)
        {
            m_ShortName = shortName;
            m_FullPath = fullPath;
            m_NormalizedTime = normalizedTime;
        }

        public bool IsName(string name)
        {
            if (string.IsNullOrEmpty(m_ShortName) || name == null) return false;
            return name == m_ShortName || name == m_FullPath;
        }

        public int nameHash { get { return string.IsNullOrEmpty(m_FullPath) ? 0 : Animator.StringToHash(m_FullPath); } }

        public float normalizedTime { get { return m_NormalizedTime; } }
    }
}
