// Stand-in for the GroMore ad SDK: the SDK entry point (the visual debug tool does nothing here)
namespace ByteDance.Union
{
    public static class ABUAdSDK
    {
        public static void LauchVisualDebugTool()
        {
        }
    }
}
