/*
 * Login provider contract that also receives the login and logout callbacks; its InitCallBack
 * takes a string and returns a bool.
 */
namespace QUAVENOR.Framework;

public interface ILoginBase : ILoginCallBack, ILogoutCallBack
{
	LoginType GetSDKPlatform();

	void Init();

	bool InitCallBack(string hadInit);

	void SDKLogin();

	void SDKLogout();
}
