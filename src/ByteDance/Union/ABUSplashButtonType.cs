/*
 * Splash button styles with explicit values 1 and 2, so default(ABUSplashButtonType), which is 0,
 * matches no member.
 */
namespace ByteDance.Union
{
	public enum ABUSplashButtonType
	{
		ABUSplashButtonTypeFullScreen = 1,
		ABUSplashButtonTypeDownloadBar = 2
	}
}
