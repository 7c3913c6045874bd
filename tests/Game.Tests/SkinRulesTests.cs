/*
 * Tests the skin rules of MainGameData with no game session. The constructor resets the engine
 * host and points NetManager at a loopback address. Each test seeds condition values through the
 * private SetCondition, called by reflection, and then reads the lock, watched and new answers.
 * xUnit runs the constructor before each test and Dispose after it, so singleton state does not
 * carry over.
 */
using System.Reflection;
using Proto.Cat;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The rules the skin screens rest on: the lock by mission progress and the watched/new bit masks.</summary>
    public class SkinRulesTests : IDisposable
    {
        /// <summary>
        /// Taken after the reset, so it is the fresh singleton.
        /// </summary>
        private readonly MainGameData data;

        public SkinRulesTests()
        {
            EngineHost.Reset();
            // Updates go to a closed loopback port: the rules are what the client keeps.
            NetManager.Instance.Init("token", "1", "127.0.0.1:9/");
            data = MainGameData.Instance;
        }

        public void Dispose() { EngineHost.Reset(); }

        // The server's condition values as they arrive in the condition query reply.
        private void FromServer(params (MainGameData.ConditionParam param, long value)[] values)
        {
            // Builds a condition query reply with condition type 1, each parameter as its enum's
            // int value.
            var r = new ConditionQuery.Types.Response();
            foreach (var v in values)
                r.ConditionDatas.Add(new ConditionData { ConditionId = new GameConditionId { ConditionType = 1, ConditionParam = (int)v.param }, Value = v.value });
            // GetMethod returns null if the private method is renamed, and then Invoke throws.
            typeof(MainGameData).GetMethod("SetCondition", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(data, new object[] { r });
        }

        /// <summary>
        /// Unlocked means progress on the skin's quest type has reached its condition count.
        /// </summary>
        private bool Unlocked(int skinId)
        {
            var skin = SkinDataManager.Instance.GetSkinData(skinId);
            return data.MissionProgress(skin.questType) >= skin.questConditions;
        }

        [Fact]
        public void SkinUnlocksWhenItsQuestTypeProgressReachesTheCondition()
        {
            Assert.True(Unlocked(1));
            Assert.False(Unlocked(2));
            FromServer((MainGameData.ConditionParam.PassNum, 1), (MainGameData.ConditionParam.TryNum, 2), (MainGameData.ConditionParam.ReliveTool, 1));
            Assert.True(Unlocked(2));
            Assert.False(Unlocked(3));
            // Skin 7 unlocks while progress on type 7 is 0, so its condition count is 0 or less.
            Assert.True(Unlocked(7));
            Assert.Equal(0, data.MissionProgress(7));
        }

        [Fact]
        public void WatchedMaskDefaultsToFirstSixteenUntilServerValueAndSkinOneIsAlwaysWatched()
        {
            // Before any server value, skin 15 is watched and skin 16 is not.
            Assert.True(data.IsSkinWatched(15));
            Assert.False(data.IsSkinWatched(16));
            // 1 << 4 is 16, a mask with only bit 4 set. It replaces the default, so skin 2 becomes
            // unwatched and skin 4 watched, while skin 1 stays watched.
            FromServer((MainGameData.ConditionParam.WatchSkin, 1L << 4));
            Assert.True(data.IsSkinWatched(1));
            Assert.False(data.IsSkinWatched(2));
            Assert.True(data.IsSkinWatched(4));
            // Setting skin 2 adds its bit and keeps bit 4; bit 3 stays clear.
            data.SetSkinWatched(2);
            Assert.True(data.IsSkinWatched(2));
            Assert.False(data.IsSkinWatched(3));
            Assert.True(data.IsSkinWatched(4));
        }

        [Fact]
        public void NewMaskClearBitIsNewSetBitIsSeenAndSkinOneStaysNew()
        {
            Assert.True(data.IsSkinNew(3));
            // 1 << 3 sets bit 3, so skin 3 is now seen. Skin 5's bit is clear, so it is still new.
            FromServer((MainGameData.ConditionParam.NewSkin, 1L << 3));
            Assert.False(data.IsSkinNew(3));
            Assert.True(data.IsSkinNew(5));
            data.SetSkinNewWatched(5);
            Assert.False(data.IsSkinNew(5));
            // Marking skin 1 as seen does not change it: it still reads as new.
            data.SetSkinNewWatched(1);
            Assert.True(data.IsSkinNew(1));
        }
    }
}
