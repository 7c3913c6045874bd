// Stand-in for the GroMore ad SDK: the banner, draw, native and splash ad types named by the callback interfaces
namespace ByteDance.Union
{
    public class ABUBannerAd
    {
    }

    public class ABUDrawAd
    {
    }

    public class ABUNativeAd
    {
    }

    public class ABUSplashAd
    {
    }
}
