// Stand-in for the Unity engine: UnitySendMessage from the Java side, delivered on the main thread.
namespace UnityEngine
{
    public static class UnitySendMessageBridge
    {
        public static void Send(string gameObjectName, string method, string arg)
        {
            EngineHost.Post(() =>
            {
                GameObject go = GameObject.Find(gameObjectName);
                if (go != null) go.SendMessage(method, arg);
            });
        }
    }
}
