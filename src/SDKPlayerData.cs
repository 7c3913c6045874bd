/// <summary>
/// 游戏账户相关数据
/// </summary>
public class SDKPlayerData
{
    /// <summary>
    /// Holds the player's account data; serverId is the game server id.
    /// </summary>
    public string uuId;
    /// <summary>
    /// 游戏服务器id
    /// </summary>
    public string serverId;
}
