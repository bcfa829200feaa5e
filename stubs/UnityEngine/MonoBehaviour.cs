// Stands in for UnityEngine.MonoBehaviour: the base of the game's scripts. Its messages (Awake, Start, Update, ...)
// are found by name and called by the frame loop (PlayerLoop); it owns coroutines.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;
        internal bool m_EnabledState;

        public bool useGUILayout { get; set; } = true;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Coroutines.Start(this, routine);
        }
    }
}
