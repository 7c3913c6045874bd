// Stand-in for Android's android.os.Build$VERSION: the SDK level of a current phone.
using UnityEngine;

namespace AndroidStandIns
{
    [JavaClass("android.os.Build$VERSION")]
    public class BuildVersion
    {
        public static int SDK_INT = 33;
    }
}
