/*
 * Creates login backends by class name through reflection and caches one instance per LoginType in
 * a static dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUAVENOR.Framework
{
    class LoginFactory
    {
        static Dictionary<LoginType, ILoginBase> dic = new Dictionary<LoginType, ILoginBase>();

        public static ILoginBase GetLoginSDK(LoginType loginType)
        {
            if (!dic.ContainsKey(loginType))
            {
                Type type;
                // Builds the type name from the enum, so LoginType.Guest resolves to
                // QUAVENOR.Framework.GuestSDKManager. A missing class returns null without caching
                // anything, so the lookup repeats on later calls.
                type = Type.GetType("QUAVENOR.Framework." + loginType.ToString() + "SDKManager");
                if (type == null)
                {
                    DebugUtil.LogError("请先选择登陆方式：" + loginType.ToString());
                    return null;
                }
                object obj = Activator.CreateInstance(type);
                if (obj != null)
                {
                    dic.Add(loginType, obj as ILoginBase);
                }
                else
                {
                    DebugUtil.LogError("未找到对应登陆SDK：" + type.ToString());
                    return null;
                }
            }

            // Later calls with the same type return the cached instance, so each backend's state
            // persists across calls.
            return dic[loginType];
        }
    }
}
