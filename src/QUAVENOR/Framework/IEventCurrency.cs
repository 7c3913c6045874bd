/*
 * Reports currency gained or spent, each described by EventCurrencyData.
 */
namespace QUAVENOR.Framework;

public interface IEventCurrency
{
	void GetMoney(EventCurrencyData currencyData);

	void CostMoney(EventCurrencyData currencyData);
}
