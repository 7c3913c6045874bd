/// <summary>
/// SDK login failure reasons, from None at 0 through BindRepeat at 6.
/// </summary>
public enum SDKLoginFailType
{
	None,
	SDKLoginError,
	UnInstalled,
	ServerInMaintain,
	GameVersionNotFit,
	NetworkError,
	BindRepeat
}
