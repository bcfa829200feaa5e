// Stands in for UnityEngine.AsyncOperation: the handle of a scene load (done when the load has happened, at the
// end of the frame it was asked in) or of an unload.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_IsDone;

        public bool isDone { get { return m_IsDone; } }
    }
}
