/*
 * Pay backend that completes purchases locally. Init stores the goods list, marks itself
 * initialised and calls its callback at once. GetPrice formats a stored price, and ToPay
 * immediately tells PayManager that validation succeeded without contacting any store. The pay
 * callbacks only log or do nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUAVENOR.Framework
{
    public class JWPaySdkManager : IPayBase
    {
        private bool hadInit;
        private List<RechargeGood> productList;
        public void Init(List<RechargeGood> productIds, System.Action callback)
        {
            hadInit = true;
            productList = productIds;


            callback?.Invoke();
        }

        public bool HadInit()
        {
            return hadInit;
        }

        public string GetPrice(string productId)
        {


            // Returns a message string instead of a price when Init has not run or was given an
            // empty list.
            if (productList == null || productList.Count <= 0)
                return "商品列表未正确初始化";

            try
            {
                // Find yields null for an unknown productId, so reading costShow throws and the
                // catch returns an empty string. A match whose costShow is "6" returns "￥6".
                return "￥" + productList.Find(a => a.productId == productId).costShow;
            }
            catch (Exception)
            {
                DebugUtil.LogError("未找到对应的商品_" + productId + "，请检查配置表！");
                return "";
            }



        }

        public void ToPay(OrderParam productOrder)
        {
            DebugUtil.Log(GetType() + "/ToPay() ");
            // Passes an empty payload with Success, so every order is treated as paid.
            PayManager.Instance.OnServerValidate("", PayStatusCode.Success);
        }

        public void PayCancelCallBack(string noParam)
        {
            DebugUtil.Log(GetType() + "/PayCancelCallBack() ");
        }

        public void PayFailedCallBack(string error)
        {
            DebugUtil.Log(GetType() + "/PayFailedCallBack() ");
        }

        public void PayPurchaseCallBack(string payIds)
        {

        }

        public void PaySuccessCallBack(string json)
        {

        }

        public string GetCurrencyType()
        {
            return "CNY";
        }

        public string GetTransactionReceiptForProduct(string platProductId, string callbackInfo, string sign, long orderTime)
        {
            return "";
        }
    }
}
