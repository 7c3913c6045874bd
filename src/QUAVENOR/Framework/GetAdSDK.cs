/*
 * Returns a new GroMoreAdSdkManager on every call to serve as the ad SDK.
 */
namespace QUAVENOR.Framework
{
    public class GetAdSDK
    {
        public static AdSdkManagerBase GetSDK()
        {
            return new GroMoreAdSdkManager();
        }
    }
}
