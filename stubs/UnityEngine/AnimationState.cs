// Stands in for UnityEngine.AnimationState: one clip's playback settings in a legacy Animation (stored only).
namespace UnityEngine
{
    public sealed class AnimationState
    {
        private float m_Speed = 1f;

        internal AnimationState()
        {
        }

        public float speed
        {
            get { return m_Speed; }
            set { m_Speed = value; }
        }
    }
}
