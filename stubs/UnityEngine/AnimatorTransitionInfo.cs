// Stands in for UnityEngine.AnimatorTransitionInfo: the Animator stand-in never transitions, so nameHash is 0.
namespace UnityEngine
{
    public struct AnimatorTransitionInfo
    {
        private int m_NameHash;

        public int nameHash { get { return m_NameHash; } }
    }
}
