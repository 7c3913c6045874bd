/*
 * Payment provider contract: initialize with goods and a completion action, then look up prices
 * and currency, place orders, and fetch receipts.
 */
using System;
using System.Collections.Generic;

namespace QUAVENOR.Framework;

public interface IPayBase
{
	void Init(List<RechargeGood> productGoods, Action initCallBack);

	bool HadInit();

	string GetPrice(string productId);

	string GetCurrencyType();

	void ToPay(OrderParam productOrder);

	/// <summary>
	/// Receipt lookup takes the platform product id, callback info, sign and a long order time.
	/// </summary>
	string GetTransactionReceiptForProduct(string platProductId, string callbackInfo, string sign, long orderTime);
}
