/*
 * Init completion hook with a success flag and a message.
 */
namespace QUAVENOR.Framework;

public interface IInitCallBack
{
	void InitCallBack(bool success, string message);
}
