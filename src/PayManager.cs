/*
 * Runs in-app payment through one SDK chosen by InitSdk: the default channel from PaySwitchSetting
 * when enabled, else the first enabled PayType. ToPay accepts one order at a time, registers it
 * with ad tracking and hands it to the SDK; OnServerValidate normalises the result, clears the
 * pending order and, on success, reports the payment to ad tracking and analytics before answering
 * the caller. Native callbacks are forwarded only when the SDK implements IPayCallBack.
 */
using System;
using System.Collections.Generic;
using QUAVENOR.Framework;
using UnityEngine;

/// <summary>
/// 内购管理：渠道取自支付开关配置，经 PayFactory 取得支付SDK。
/// 安卓原生层按对象名 "PayManager" 回调本对象。
/// </summary>
public class PayManager : SingleTonBase<PayManager>
{
    private IPayBase paySdk;
    /// <summary>
    /// Set only by GetPaySdk; until a channel is found it holds the enum's first value, JW.
    /// </summary>
    private PayType payType;

    // 进行中的订单与其回调
    private OrderParam payingOrder;
    private Action<PayStatusCode, string> payCallBack;

    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// 初始化内购商品
    /// </summary>
    public void InitSdk(List<RechargeGood> productGoods, Action callback)
    {
        paySdk = GetPaySdk();
        if (paySdk == null)
        {
            DebugUtil.LogErrorReal(GetType() + "/InitSdk()  无可用支付渠道");
            // paySdk is now null, so HadInitSuccess is false and ToPay refuses orders.
            return;
        }
        DebugUtil.Log(GetType() + "/InitSdk()  支付渠道：" + payType);
        paySdk.Init(productGoods, callback);
    }

    /// <summary>
    /// 默认渠道不可用时取第一个可用渠道
    /// </summary>
    private IPayBase GetPaySdk()
    {
        PaySwitchSetting setting = PaySwitchSetting.Instance;
        if (setting == null)
        {
            return null;
        }
        if (setting.IsPayTypeUseable(setting.DefultPayType))
        {
            payType = setting.DefultPayType;
            return PayFactory.GetPaySdk(payType);
        }
        // Tried in enum order JW, WeChat, Google, Apple, which may re-test the default.
        foreach (PayType type in Enum.GetValues(typeof(PayType)))
        {
            if (setting.IsPayTypeUseable(type))
            {
                payType = type;
                return PayFactory.GetPaySdk(type);
            }
        }
        return null;
    }

    public bool HadInitSuccess()
    {
        return paySdk != null && paySdk.HadInit();
    }

    public bool IsPayTypeUseable(PayType type)
    {
        return PaySwitchSetting.Instance != null && PaySwitchSetting.Instance.IsPayTypeUseable(type);
    }

    public string GetPrice(string productId)
    {
        if (!HadInitSuccess())
        {
            // An empty string, not null, means no price before init succeeds.
            return "";
        }
        return paySdk.GetPrice(productId);
    }

    public PayType GetPayType()
    {
        return payType;
    }

    public string GetCurrencyType()
    {
        // CNY is the fallback when no SDK was chosen.
        return paySdk != null ? paySdk.GetCurrencyType() : "CNY";
    }

    /// <summary>
    /// 去支付，回调：支付结果，支付数据
    /// </summary>
    public void ToPay(OrderParam productOrder, Action<PayStatusCode, string> callback)
    {
        if (!HadInitSuccess())
        {
            DebugUtil.LogErrorReal(GetType() + "/ToPay()  内购未初始化");
            callback?.Invoke(PayStatusCode.Fail, "");
            return;
        }
        // A second order is refused until OnServerValidate clears payingOrder.
        if (payingOrder != null)
        {
            DebugUtil.LogError(GetType() + "/ToPay()  正在支付中");
            callback?.Invoke(PayStatusCode.Fail, "");
            return;
        }

        payingOrder = productOrder;
        payCallBack = callback;
        // The order reaches ad tracking before the SDK starts paying, with the amount in fen.
        AdTrackingSDKManager.SetOrder(GameAnalyticsManager.PlayerData.uuId, productOrder.OrderId,
            GetAmountFen(productOrder), GetCurrencyType(), payType.ToString());
        paySdk.ToPay(productOrder);
    }

    /// <summary>
    /// 支付结果。WeChat渠道的取消与失败以 Success 状态传入 "cancel" / "failed"
    /// </summary>
    public void OnServerValidate(string payData, PayStatusCode statusCode)
    {
        PayStatusCode result = statusCode;
        // Example: Success with payData "cancel" becomes Cancel, with "failed" becomes Fail; any
        // other payData keeps Success.
        if (statusCode == PayStatusCode.Success)
        {
            if (payData == "cancel")
                result = PayStatusCode.Cancel;
            else if (payData == "failed")
                result = PayStatusCode.Fail;
        }
        DebugUtil.Log(GetType() + "/OnServerValidate()  结果：" + result);

        OrderParam order = payingOrder;
        Action<PayStatusCode, string> callback = payCallBack;
        // Cleared for every result, so Cancel or Fail also frees ToPay for the next order.
        payingOrder = null;
        payCallBack = null;

        // A result arriving with no pending order skips tracking, and its callback is null, so
        // nobody is told.
        if (result == PayStatusCode.Success && order != null)
        {
            AdTrackingSDKManager.OnPay(GameAnalyticsManager.PlayerData.uuId, order.OrderId,
                GetAmountFen(order), GetCurrencyType(), payType.ToString());
            GameAnalyticsManager.PaySuccess(order.ProductID, (float)order.CurrencyAmount, 0, order.ProductName, 1, -1);
        }
        callback?.Invoke(result, payData);
    }

    private int GetAmountFen(OrderParam order)
    {
        // Amount times 100, rounded to a whole number: 6.48 gives 648, 19.999 gives 2000.
        return (int)Math.Round(order.CurrencyAmount * 100);
    }

    /*/-------------------安卓回调----------------------/*/

    public void PaySuccessCallBack(string payData)
    {
        (paySdk as IPayCallBack)?.PaySuccessCallBack(payData);
    }

    public void PayFailedCallBack(string error)
    {
        (paySdk as IPayCallBack)?.PayFailedCallBack(error);
    }

    public void PayCancelCallBack(string noParam)
    {
        (paySdk as IPayCallBack)?.PayCancelCallBack(noParam);
    }
}
