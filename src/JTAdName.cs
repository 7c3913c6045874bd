/// <summary>
///  广告名
/// </summary>
public class JTAdName
{
    /// <summary>
    /// Maps each ad type to its Chinese display name. Types without a case fall to default and use
    /// the enum member's own identifier, so any AdType added later is shown by its name.
    /// </summary>
    public static string GetAdName(AdType adType)
    {
        var name = "";

        switch(adType)
        {
            case AdType.Null:
                name = "未命名广告";
                break;
            case AdType.Remove:
                name = "移出";
                break;
            case AdType.Roolback:
                name = "回退";
                break;
            case AdType.Refresh:
                name = "洗牌";
                break;
            case AdType.Revive:
                name = "复活";
                break;
            case AdType.Danmu:
                name = "弹幕";
                break;
            default:
                name = adType.ToString();
                break;
        }

        return name;
    }
}
