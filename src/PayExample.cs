/*
 * Shows in-app purchase setup and use through PayManager. Start registers a product list with
 * InitSdk. ToPay sends one order described by an OrderParam and gets the outcome in a callback.
 * The remaining methods check whether init succeeded, whether a pay type can be used, and a
 * product's display price.
 */
using QUAVENOR.Framework;using System.Collections.Generic;
using UnityEngine;

public class PayExample : MonoBehaviour
{
    /// <summary>
    /// 初始化内购
    /// </summary>
    private void Start()
    {

        PayManager pay = PayManager.Instance;
        List<RechargeGood> raw = new List<RechargeGood>
        {
            new RechargeGood()
            {
                // "101" is the key that GetPrice looks up later; platProductId and productType are
                // handed to the SDK with it.
                productId = "101",
                costShow = "￥9.9",
                platProductId = "jtmd.wa.google.smallbagofdiamonds",
                productType = ProductType.Consumable
            }
        };

        //使用声明的顺序初始化内购
        pay.InitSdk(raw, null);
    }

    /// <summary>
    /// 去内购-ios或者andriod (所有内购都调用这个接口)
    /// </summary>
    private void ToPay()
    {
        OrderParam orderParam = new OrderParam()
        {
            
             
            /// <summary>
            /// 商品名称
            /// </summary>
            ProductName = "",

           
            
            /// <summary>
            /// 订单号：游戏自己下单获得的订单
            /// </summary>
            OrderId = "",
           

            
            

            
            
            /// <summary>
            /// 商品编号：后台商品表里填写的"商品编号"
            /// </summary>
            PlatProductId = "",
           /// <summary>
            /// 服务端校验token
            /// </summary>
            PlatToken = "",

           /// <summary>
           /// 透传参数
           /// </summary>
           CallbackInfo = "",
            /// <summary>
            /// 金额
            /// </summary>
            CurrencyAmount = 1,

            //是否是消耗品
           IsConsumable = true,
            /// <summary>
            /// 回调接口地址
            /// </summary>
            CallbackApi = "",
        };
        // The callback's two arguments are the pay type and the pay data; this example ignores
        // both.
        PayManager.Instance.ToPay(orderParam, (payType, payData) =>
        {
        });
    }

    /// <summary>
    /// 判断内购是否初始化成功
    /// </summary>
    /// <returns></returns>
    public bool HadInitSuccess()
    {
        return PayManager.Instance.HadInitSuccess();
    }

    /// <summary>
    /// 判断支付方式是否可用
    /// </summary>
    /// <returns></returns>
    public bool IsPayTypeUseable()
    {
        return PayManager.Instance.IsPayTypeUseable(PayType.WeChat);
    }

    /// <summary>
    /// 获取订单显示金额
    /// </summary>
    /// <returns></returns>
    private string GetPrice()
    {
        // "101" matches the productId registered in Start, so this returns that product's display
        // price.
        return PayManager.Instance.GetPrice("101");
    }
}
