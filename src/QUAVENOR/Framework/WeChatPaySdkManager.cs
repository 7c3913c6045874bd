/*
 * Adapts the WeChat payment SDK to the game's payment interfaces. Init stores the product
 * catalogue and marks readiness. ToPay serialises an order to JSON and hands it to the Android
 * wrapper. The SDK's success, cancel and failure callbacks each forward a string to
 * PayManager.Instance.OnServerValidate. The wrapper is created in the constructor, so building
 * this class already calls into the Java SDK.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUAVENOR.Framework
{
    public class WeChatPaySdkManager : IPayBase, IPayCallBack, ICallAndroid
    {
        WeChatCAPay weChat;

        List<RechargeGood> productList;
        bool hadInit;

        public WeChatPaySdkManager()
        {
            weChat = new WeChatCAPay();
        }

        /// <summary>
        /// 初始化内购商品
        /// </summary>
        /// <param name="productIds"></param>
        public void Init(List<RechargeGood> productIds, Action callback)
        {
            DebugUtil.Log(GetType() + "/Init() ");
            productList = productIds;
            hadInit = true;
            // The callback runs synchronously before Init returns, so anything it does can already
            // rely on HadInit being true.
            callback?.Invoke();
        }

        public string GetPrice(string productId)
        {
            // Init must run first, and productId must be in that list: Find returns null for an id
            // it lacks, and reading costShow from null throws.
            return productList.Find(a => a.productId == productId).costShow;
        }


        public void ToPay(OrderParam productOrder)
        {
            // JsonUtility serialises the public fields of PayJsonData into one JSON string for the
            // Java side, and gameRoleId is always sent empty.
            string passData = JsonUtility.ToJson(new PayJsonData()
            {
                productId = productOrder.PlatProductId,
                gameOrderId = productOrder.OrderId,
                gameRoleId = "",
                callbackApi = productOrder.CallbackApi,
                callbackInfo = productOrder.CallbackInfo,
                platToken = productOrder.PlatToken,
            });

            weChat.ToPay(passData);
        }

        public bool HadInit()
        {
            return hadInit;
        }

        /*/-------------------SDK回调----------------------/*/


        public void PaySuccessCallBack(string json)
        {
            DebugUtil.Log(GetType() + "/PaySuccessCallBack() json：" + json);
            PayManager.Instance.OnServerValidate(json, PayStatusCode.Success);
        }

        public void PayCancelCallBack(string noParam)
        {
            DebugUtil.Log(GetType() + "/PayCancelCallBack() ");
            // All three callbacks pass PayStatusCode.Success. The outcome is told apart only by
            // the string: the SDK's JSON on success, "cancel" here and "failed" below.
            PayManager.Instance.OnServerValidate("cancel", PayStatusCode.Success);
        }

        public void PayFailedCallBack(string error)
        {
            DebugUtil.Log(GetType() + "/PayFailedCallBack() ");
            PayManager.Instance.OnServerValidate("failed", PayStatusCode.Success);
        }

        public string GetCurrencyType()
        {
            // 币种
            return "CNY";
        }

        public string GetTransactionReceiptForProduct(string platProductId, string callbackInfo, string sign, long orderTime)
        {
            return "";
        }
    }
}
