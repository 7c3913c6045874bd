/*
 * Payment outcome hooks for success, failure and cancel, each given one string.
 */
namespace QUAVENOR.Framework;

public interface IPayCallBack
{
	void PaySuccessCallBack(string payData);

	void PayFailedCallBack(string error);

	void PayCancelCallBack(string noParam);
}
