// Stand-in for the Stark mini-game SDK: only its namespace is imported by the game
namespace StarkSDKSpace
{
    public static class StarkSDK
    {
    }
}
