/*
 * Logout result hooks, each carrying one string for success or error.
 */
namespace QUAVENOR.Framework;

public interface ILogoutCallBack
{
	void SDKLogoutSuccessCallBack(string str);

	void SDKLogoutErrorCallBack(string error);
}
