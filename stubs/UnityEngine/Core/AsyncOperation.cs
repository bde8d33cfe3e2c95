// Stand-in for Unity: UnityEngine.AsyncOperation (isDone, progress, allowSceneActivation, completed) and ResourceRequest.
// Engine stand-ins finish one with SetDone(); a coroutine yielding it resumes the frame after.
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_IsDone;
        internal float m_Progress;
        bool m_AllowSceneActivation = true;
        Action<AsyncOperation> m_Completed;

        public AsyncOperation() { }

        public bool isDone { get { return IsDoneInternal(); } }
        public float progress { get { return IsDoneInternal() ? 1f : ProgressInternal(); } }

        internal virtual bool IsDoneInternal() { return m_IsDone; }
        internal virtual float ProgressInternal() { return m_Progress; }

        public bool allowSceneActivation
        {
            get { return m_AllowSceneActivation; }
            set { m_AllowSceneActivation = value; }
        }

        // Marks it done and raises completed (once).
        internal void SetDone()
        {
            if (m_IsDone) return;
            m_IsDone = true;
            m_Progress = 1f;
            Action<AsyncOperation> c = m_Completed;
            m_Completed = null;
            if (c != null)
            {
                try { c(this); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        internal static AsyncOperation Done()
        {
            AsyncOperation op = new AsyncOperation();
            op.SetDone();
            return op;
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;
    }
}
