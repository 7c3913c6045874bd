/*
 * Implements the pay and pay-callback interfaces with bodies that do nothing. HadInit reports
 * false and the string getters return empty strings. Init, ToPay and the callbacks return without
 * acting, so the callback passed to Init is never invoked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUAVENOR.Framework
{
    public class ApplePaySdkManager : IPayBase, IPayCallBack
    {
        public string GetCurrencyType() {
            return "";
        }

        public string GetPrice(string productId) {
            return "";
        }

        public string GetTransactionReceiptForProduct(string platProductId, string callbackInfo, string sign, long orderTime) {
            return "";
        }

        public bool HadInit() {
            return false;
        }

        public void Init(List<RechargeGood> productGoods, Action callback) {
        }

        public void PayCancelCallBack(string noParam) {
        }

        public void PayFailedCallBack(string error) {
        }

        public void PaySuccessCallBack(string payData) {
        }

        public void ToPay(OrderParam productOrder) {
        }
    }
}
