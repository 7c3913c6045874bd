/*
 * Returns pay backends by PayType. Each backend is checked against the pay switches, created
 * through reflection on first use and then cached in a static dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUAVENOR.Framework
{
    class PayFactory
    {
        static Dictionary<PayType, IPayBase> dic = new Dictionary<PayType, IPayBase>();

        internal static IPayBase GetPaySdk(PayType payType)
        {
            // Disabled types are refused before the cache is consulted, so switching a type off in
            // the asset also hides an instance that is already cached.
            if (!PaySwitchSetting.Instance.IsPayTypeUseable(payType))
            {
                DebugUtil.LogErrorReal("PayType is UnUseable Or Config Error.Please Check It.");
                return null;
            }


            if (!dic.ContainsKey(payType))
            {
                // PayType.JW resolves to QUAVENOR.Framework.JWPaySdkManager. A failed lookup is
                // not cached, so it is retried and logged again on the next call.
                Type type = Type.GetType("QUAVENOR.Framework." + payType.ToString() + "PaySdkManager");
                object obj = type == null ? null : Activator.CreateInstance(type);
                if (obj != null)
                {
                    dic.Add(payType, obj as IPayBase);
                }
                else
                {
                    DebugUtil.LogError("未找到对应支付SDK：" + payType);
                }
            }

            return dic.ContainsKey(payType) ? dic[payType] : null;
        }
    }
}
