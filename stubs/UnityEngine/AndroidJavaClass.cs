// Stand-in for the Unity engine: AndroidJavaClass (static side of a Java class stand-in).
namespace UnityEngine
{
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
            : base(AndroidJavaObject.FindJavaClass(className), null)
        {
        }
    }
}
