/*
 * Two theme states, Normal at 0 (the default) and Night at 1.
 */
namespace ByteDance.Union
{
	public enum ABUAdSDKThemeStatus
	{
		ABUAdSDKThemeStatusNormal,
		ABUAdSDKThemeStatusNight
	}
}
