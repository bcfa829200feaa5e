// Stands in for UnityEngine.Keyframe: one key of an AnimationCurve (time, value and its tangents).
namespace UnityEngine
{
    public struct Keyframe
    {
        private float m_KeyTime;
        private float m_KeyValue;
        private float m_SlopeIn;
        private float m_SlopeOut;

        // A key with flat tangents.
        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            m_KeyTime = time;
            m_KeyValue = value;
            m_SlopeIn = inTangent;
            m_SlopeOut = outTangent;
        }

        public float time { get { return m_KeyTime; } set { m_KeyTime = value; } }
        public float value { get { return m_KeyValue; } set { m_KeyValue = value; } }
        public float inTangent { get { return m_SlopeIn; } set { m_SlopeIn = value; } }
        public float outTangent { get { return m_SlopeOut; } set { m_SlopeOut = value; } }
    }
}
