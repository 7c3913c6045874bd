using UnityEngine;

namespace QUAVENOR.Framework
{
    /// <summary>
    ///     支付信息,自研支付
    /// </summary>
    public class OrderParam
    {
        public string ProductName; //商品名称
        public string ProductID; //商品Id

        public string OrderId; //订单ID
        public string PlatProductId; //平台商品ID
        public string PlatToken; //平台TOKEN

        public string CallbackInfo; //发放商品callback_info

        public double CurrencyAmount; //商品价格

        public bool IsConsumable; //是否是消耗品sku/时效性道具


        /// <summary>
        ///     支付回调Api地址
        /// </summary>
        public string CallbackApi;

        public string Sign; //签名
        public long OrderTime;
    }
}
