// Stands in for UnityEngine.Animator. No controller asset is read and nothing is animated: parameters are stored
// and read back (the damped SetFloat moves toward its value by deltaTime / dampTime), and each layer's current
// state is the last one played, its normalizedTime advancing with game time x speed from when it was played
// (every state lasts 1 second). Root motion is none: rootPosition/rootRotation are the transform's own.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private const string BaseLayerName = "Base Layer";

        private sealed class LayerState
        {
            public string shortName = "";
            public string fullPath = "";
            public float normalizedTimeAtStamp;
            public float stamp;
        }

        private Dictionary<int, float> m_Floats = new Dictionary<int, float>();
        private Dictionary<int, int> m_Integers = new Dictionary<int, int>();
        private Dictionary<int, bool> m_Bools = new Dictionary<int, bool>();
        private Dictionary<int, LayerState> m_Layers = new Dictionary<int, LayerState>();
        private float m_Speed = 1f;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public bool applyRootMotion { get; set; }
        public bool logWarnings { get; set; }

        public float speed
        {
            get { return m_Speed; }
            set
            {
                // Fold the time run so far at the old speed into each state before the speed changes.
                foreach (LayerState layer in m_Layers.Values)
                {
                    layer.normalizedTimeAtStamp = NormalizedTime(layer);
                    layer.stamp = Time.time;
                }
                m_Speed = value;
            }
        }

        public Vector3 rootPosition
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Quaternion rootRotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        // Unity's hash of a name: the CRC-32 of its UTF-8 bytes.
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1u) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
            }
            return (int)~crc;
        }

        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }

        public float GetFloat(int id)
        {
            float f;
            return m_Floats.TryGetValue(id, out f) ? f : 0f;
        }

        public void SetFloat(int id, float value) { m_Floats[id] = value; }

        public void SetFloat(string name, float value, float dampTime, float deltaTime)
        {
            SetFloat(StringToHash(name), value, dampTime, deltaTime);
        }

        public void SetFloat(int id, float value, float dampTime, float deltaTime)
        {
            if (dampTime <= 0f)
            {
                m_Floats[id] = value;
                return;
            }
            float current = GetFloat(id);
            m_Floats[id] = current + (value - current) * Mathf.Clamp01(deltaTime / dampTime);
        }

        public int GetInteger(string name) { return GetInteger(StringToHash(name)); }

        public int GetInteger(int id)
        {
            int i;
            return m_Integers.TryGetValue(id, out i) ? i : 0;
        }

        public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }
        public void SetInteger(int id, int value) { m_Integers[id] = value; }

        public bool GetBool(string name) { return GetBool(StringToHash(name)); }

        public bool GetBool(int id)
        {
            bool b;
            return m_Bools.TryGetValue(id, out b) && b;
        }

        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
        public void SetBool(int id, bool value) { m_Bools[id] = value; }

        // stateName is either the short name ("Stand") or the full path ("Base Layer.Stand").
        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (layer < 0) layer = 0;
            LayerState state = new LayerState();
            string prefix = (layer == 0 ? BaseLayerName : "Layer " + layer) + ".";
            if (stateName.StartsWith(prefix))
            {
                state.fullPath = stateName;
                state.shortName = stateName.Substring(prefix.Length);
            }
            else
            {
                state.shortName = stateName;
                state.fullPath = prefix + stateName;
            }
            state.normalizedTimeAtStamp = float.IsInfinity(normalizedTime) ? 0f : normalizedTime;
            state.stamp = Time.time;
            m_Layers[layer] = state;
        }

        private float NormalizedTime(LayerState state)
        {
            return state.normalizedTimeAtStamp + (Time.time - state.stamp) * m_Speed;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            LayerState state;
            if (!m_Layers.TryGetValue(layerIndex, out state)) return new AnimatorStateInfo("", "", 0f);
            return new AnimatorStateInfo(state.shortName, state.fullPath, NormalizedTime(state));
        }

        // Nothing is ever mid-transition here.
        public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layerIndex)
        {
            return new AnimatorTransitionInfo();
        }

        // Inverse kinematics would only pose bones; there are none here.
        public void SetLookAtPosition(Vector3 lookAtPosition)
        {
        }

        public void SetLookAtWeight(float weight, float bodyWeight, float headWeight, float eyesWeight, float clampWeight)
        {
        }
    }
}
