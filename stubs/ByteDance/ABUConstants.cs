// Stand-in for the GroMore ad SDK: the show-info keys and scene types
namespace ByteDance.Union
{
    public static class ABUConstantHelper
    {
        public const string ABUShowExtroInfoKeySceneType = "ABUShowExtroInfoKeySceneType";
        public const string ABUShowExtroInfoKeySceneDescription = "ABUShowExtroInfoKeySceneDescription";
    }

    public enum ABURitSceneType
    {
        BURitSceneType_custom,
        ABURitSceneType_game_finish_rewards
    }
}
