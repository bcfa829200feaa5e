// Stands in for UnityEngine.ParticleSystem: nothing is emitted or drawn; the calls are accepted and playbackSpeed
// is stored.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        private float m_PlaybackSpeed = 1f;

        public float playbackSpeed
        {
            get { return m_PlaybackSpeed; }
            set { m_PlaybackSpeed = value; }
        }

        public void Play(bool withChildren)
        {
        }

        public void Simulate(float t, bool withChildren)
        {
        }

        public void Clear(bool withChildren)
        {
        }
    }
}
