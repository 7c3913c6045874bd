/*
 * Checks how MainGameData orders continent ranks and how the danmu toggle controls the chat
 * connection, with other players and chat messages injected through OtherPlayers on the fixture's
 * server. The rank test seeds players before the game starts, then adds one more, calls
 * RefreshRankList and waits for OnRankListChanged. The danmu test counts the clients a chat
 * message reaches and starts the session again to check that the off setting, kept in PlayerPrefs,
 * holds.
 */
using Game.Tests.Support;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The rules the rank and danmu screens rest on: continent order with missing entries, danmu on/off.</summary>
    public class RankDanmuRulesTests : IClassFixture<GameFixture>
    {
        private const string Menu = "MainSceneUI";
        private readonly GameFixture fixture;

        public RankDanmuRulesTests(GameFixture fixture) { this.fixture = fixture; }

        [Fact]
        public void ContinentsOnTheBoardComeFirstByScoreThenTheMissingOnesInTableOrder()
        {
            // Added before the game starts; the passNum check below shows the third number is that
            // continent's pass count (5 on 3, 2 on 7).
            OtherPlayers.Add(fixture.Server, "Gus", 3, 5, 50);
            OtherPlayers.Add(fixture.Server, "Hal", 7, 2, 60);
            OtherPlayers.Add(fixture.Server, "Ivy", 12, 0, 0);
            using var s = fixture.NewGame();
            PlayHelper.ToMenu(s); // continent 1, no clears yet
            s.Run("wait 1");
            var ranks = MainGameData.Instance.ContinentRanks;
            // Traced: 3 with 5 passes, then 7 with 2, then 1 and 12, which have entries but no
            // clears, then the twelve continents with no entry in ascending id.
            Assert.Equal(new[] { 3, 7, 1, 12, 2, 4, 5, 6, 8, 9, 10, 11, 13, 14, 15, 16 }, ranks.Select(r => r.id));
            Assert.Equal(Enumerable.Range(1, 16), ranks.Select(r => r.rank));
            Assert.Equal(new[] { 5, 2, 0, 0, 0 }, ranks.Take(5).Select(r => r.passNum));

            // A missing continent that gets clears joins the board; the rest move down without gaps.
            OtherPlayers.Add(fixture.Server, "Jon", 16, 3, 45);
            // -1 marks that the handler has not run yet.
            int playersOn16 = -1;
            MainGameData.Instance.OnRankListChanged += () => playersOn16 = ranks.First(r => r.id == 16).roles.Count;
            MainGameData.Instance.RefreshRankList();
            Assert.True(OtherPlayers.Within(s, () => ranks[1].id == 16, 5));
            // The change is announced once every continent's players are in, the last queried too.
            Assert.True(OtherPlayers.Within(s, () => playersOn16 >= 0, 5));
            Assert.Equal(1, playersOn16);
            s.Run("wait 0.5");
            // Continent 16 with 3 passes goes between 3 (5 passes) and 7 (2 passes); the rest move
            // down one place.
            Assert.Equal(new[] { 3, 16, 7, 1, 12, 2, 4, 5, 6, 8, 9, 10, 11, 13, 14, 15 }, ranks.Select(r => r.id));
            Assert.Equal(Enumerable.Range(1, 16), ranks.Select(r => r.rank));
        }

        [Fact]
        public void DanmuOffIsSavedAndDropsTheSocketOnIsBack()
        {
            var server = fixture.Server;
            using var s = fixture.NewGame();
            PlayHelper.ToMenu(s);
            Assert.True(OtherPlayers.Within(s, () => OtherPlayers.Chat(server, "ping") == 1, 10)); // on by default

            s.Run("click " + Menu + "/btn_danmu");
            s.Run("toggle " + Menu + "/DanmuUI/openToggle off");
            Assert.NotNull(s.Find(Menu + "/DanmuUI/gob_off"));
            Assert.Equal(0, PlayerPrefs.GetInt("isDanmuOpen", 1));
            Assert.True(OtherPlayers.Within(s, () => OtherPlayers.Chat(server, "ping") == 0, 5));

            // Off holds after a restart: no socket, even after the retry time.
            s.Start();
            Assert.True(s.WaitFor(Menu + "/btn_danmu"));
            s.Run("wait 3");
            // After the restart the message reaches no client.
            Assert.Equal(0, OtherPlayers.Chat(server, "ping"));
            s.Run("click " + Menu + "/btn_danmu");
            // The toggle also reads off after the restart.
            Assert.False(s.Find(Menu + "/DanmuUI/openToggle").GetComponent<Toggle>().isOn);

            s.Run("toggle " + Menu + "/DanmuUI/openToggle on");
            Assert.Null(s.Find(Menu + "/DanmuUI/gob_off"));
            Assert.Equal(1, PlayerPrefs.GetInt("isDanmuOpen", 0));
            Assert.True(OtherPlayers.Within(s, () => OtherPlayers.Chat(server, "back on") == 1, 5));
            // The "back on" message must show on screen as a danmuText clone within 5 s.
            Assert.True(OtherPlayers.Within(s, () => s.Find(Menu + "/DanmuManager/rTrans/danmuText(Clone)") != null, 5));
        }
    }
}
