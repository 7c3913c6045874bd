/// <summary>
/// Ad failure reasons, numbered from None at 0 through Unknown at 5; default(AdError) is None.
/// </summary>
public enum AdError
{
	None,
	IsPlaying,
	CoolDownTime,
	NoAds,
	AbnormalShutdown,
	Unknown
}
