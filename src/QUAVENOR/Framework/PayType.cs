namespace QUAVENOR.Framework
{
    /// <summary>
    /// 支付渠道，名称对应 [PayType]PaySdkManager
    /// </summary>
    public enum PayType
    {
        JW,
        WeChat,
        Google,
        Apple
    }
}
