/*
 * Login result hooks: a JSON string on success, or an error string.
 */
namespace QUAVENOR.Framework;

public interface ILoginCallBack
{
	void SDKLoginSuccessCallBack(string json);

	void SDKLoginErrorCallBack(string error);
}
