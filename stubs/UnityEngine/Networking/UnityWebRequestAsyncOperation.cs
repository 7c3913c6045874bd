// Stand-in for the Unity engine: the AsyncOperation of a sent UnityWebRequest (done once the response is in).
namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            webRequest = request;
        }

        public UnityWebRequest webRequest { get; private set; }

        // Read on the main thread (coroutines poll it each frame); completed is raised from here.
        public override bool isDone
        {
            get
            {
                if (!webRequest.isDone) return false;
                SetDone();
                return true;
            }
        }
    }
}
