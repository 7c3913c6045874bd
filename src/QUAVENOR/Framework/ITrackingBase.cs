/*
 * Ad attribution tracking contract: init, per-account register and login, orders and payments,
 * key-value events, and app and page durations.
 */
using System;

namespace QUAVENOR.Framework;

public interface ITrackingBase
{
	void Init();

	void AdTrackingRegister(string account);

	void AdTrackingLogin(string account);

	void SetOrder(string account, string orderId, double amount, string currencyType, string payType);

	void OnPay(string account, string orderId, double amount, string currencyType, string payType);

	void SetEvent(string eventName, string key, string value);

	/// <summary>
	/// Click and show tracking are marked Obsolete and point to IEventAd instead; calls to them
	/// still compile, with a warning.
	/// </summary>
	[Obsolete("使用'IEventAd'进行广告数据整理")]
	void SetTrackAdClick(string adPlatform, string adId);

	[Obsolete("使用'IEventAd'进行广告数据整理")]
	void SetTrackAdShow(string adPlatform, string adId, bool playSuccess);

	void SetTrackAppDuration(long duration);

	void SetTrackViewDuration(string pageID, long duration);
}
