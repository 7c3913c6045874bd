/*
 * Single check returning a bool for whether the SDK is installed.
 */
namespace QUAVENOR.Framework;

public interface IIsAppInstalled
{
	bool IsSDKInstalled();
}
