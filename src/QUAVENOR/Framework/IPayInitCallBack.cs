/*
 * Payment init hook that receives its result as a single string.
 */
namespace QUAVENOR.Framework;

public interface IPayInitCallBack
{
	void InitCallBack(string result);
}
