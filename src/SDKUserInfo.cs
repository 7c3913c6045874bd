/// <summary>
/// 登录SDK返回的账户信息
/// </summary>
public class SDKUserInfo
{
    /// <summary>
    /// LoginGame logs this together with agent on each login.
    /// </summary>
    public string userId;
    public string token;
    public string agent;
    public string appleIdentityToken;
    public string googleIdentityToken;
}
