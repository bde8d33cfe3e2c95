// Stand-in for Unity: UnityEngine.Networking.UnityWebRequestAsyncOperation (done when the request's
// HTTP call ends; coroutines that yield it wait for that; completed is raised on the engine's thread).
namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            webRequest = request;
        }

        public UnityWebRequest webRequest { get; internal set; }

        internal override bool IsDoneInternal()
        {
            if (m_IsDone) return true;
            if (webRequest != null && !webRequest.isDone) return false;
            SetDone();
            return true;
        }

        internal override float ProgressInternal()
        {
            float p = webRequest == null ? 1f : webRequest.downloadProgress;
            return p < 0f ? 0f : p;
        }
    }
}
