// Stand-in for Unity's Android player class (com.unity3d.player.UnityPlayer): the current activity and UnitySendMessage.
using UnityEngine;

namespace AndroidStandIns
{
    [JavaClass("com.unity3d.player.UnityPlayer")]
    public class UnityPlayer
    {
        public static readonly object currentActivity = new object();

        public static void UnitySendMessage(string gameObjectName, string methodName, string message)
        {
            UnitySendMessageBridge.Send(gameObjectName, methodName, message);
        }
    }
}
