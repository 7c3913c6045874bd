/*
 * Analytics contract covering init, account register and login, level, game entry, charge requests
 * and payments, missions, custom dictionary events, and the event encoding type.
 */
using System.Collections.Generic;

namespace QUAVENOR.Framework;

public interface IGameAnalyticsBase
{
	void Init();

	/// <summary>
	/// Role name defaults to empty and account type defaults to LoginType.Guest.
	/// </summary>
	void Register(string account, string serverId, string rolename = "", LoginType accountType = LoginType.Guest);

	/// <summary>
	/// Level defaults to -1 when the caller leaves it out.
	/// </summary>
	void Login(string account, string serverId, LoginType accountType, string rolename, int level = -1);

	void SetLevel(int level);

	void EnterGame();

	/// <summary>
	/// When left out, the defaults are "CNY" for currency, 1000.0 for virtual currency and "WeChat"
	/// for payment type.
	/// </summary>
	void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType = "CNY", double virtualCurrencyAmount = 1000.0, string paymentType = "WeChat");

	void PaySuccess(string productId, string payChanel, string currencyType, float currencyAmount, float virtualCoinAmount, string iapName, int iapAmount, int level);

	void SetMission(string questId, MissionStatus questStatu, string questType = "", string failReason = "");

	void SetEvent(string eventName, Dictionary<string, object> dict);

	EventEncodeType GetEventEncodeType();
}
