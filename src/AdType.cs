/// <summary>
/// Ad kinds backed by a short, valued 0 to 7, with Null as the default.
/// </summary>
public enum AdType : short
{
	Null,
	Remove,
	Roolback,
	Refresh,
	Revive,
	Danmu,
	Banner,
	Video
}
