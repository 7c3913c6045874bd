/*
 * Checks character creation on the continent screen through a shared GameFixture. Each test starts
 * a game, plays it to the continent list with PlayHelper.ToContinents, and then drives the UI with
 * text commands. The first test picks continent 3 and follows that pick into the main menu, the
 * game data, the server's player record and both event logs. The second test takes the server away
 * before the pick and checks that the screen lets the player choose again.
 */
using AndroidStandIns;
using Game.Tests.Support;
using Xunit;

namespace Game.Tests
{
    /// <summary>J05: a new account creates its character on ContinentSelectUI by a continent pick.</summary>
    public class CreationTests : IClassFixture<GameFixture>
    {
        private const string Create = "ContinentSelectUI/";
        private readonly GameFixture fixture;

        public CreationTests(GameFixture fixture) { this.fixture = fixture; }

        [Fact]
        public void J05_ContinentPick_CreatesCharacterAndOpensMenu()
        {
            using var s = fixture.NewGame();
            PlayHelper.ToContinents(s);
            // The create registers a guest profile (the login's own OnRegister is a WeChat one).
            int registers = TalkingDataSDK.Calls.Count(c => c.StartsWith("OnRegister:") && c.Contains("|ANONYMOUS|"));
            // Both logs are counted before the pick, so entries made on the way here do not
            // matter; the last two asserts demand exactly one new entry each.
            int tracked = PangleRangersAppLogManager.Records.Count(c => c.StartsWith("SetEvent register"));
            Assert.Contains("continentNameText \"South Isles\"", s.Show());

            s.Run("toggle " + Create + "continentList/continent_3 on");
            Assert.Contains("continent_1 [off] (locked)", s.Show());
            Assert.True(s.WaitFor("MainSceneUI/currentRankText"));
            Assert.Null(s.Find("ContinentSelectUI"));
            Assert.Equal(3, MainGameData.Instance.Continent);
            Assert.Contains("\"continent\":3,\"country\":0", s.Server.DebugText("players"));
            Assert.Equal(registers + 1, TalkingDataSDK.Calls.Count(c => c.StartsWith("OnRegister:") && c.Contains("|ANONYMOUS|")));
            Assert.Equal(tracked + 1, PangleRangersAppLogManager.Records.Count(c => c.StartsWith("SetEvent register")));
        }

        [Fact]
        public void J05_FailedCreateLetsThePlayerPickAgain()
        {
            // The server is started apart from the game so the test can dispose of it; after
            // Dispose, the pick's request gets no answer.
            var server = fixture.StartServer(false);
            using var s = fixture.NewGame(server);
            PlayHelper.ToContinents(s);
            var clock = NetManager.ServerTime;
            server.Dispose();
            s.Run("toggle " + Create + "continentList/continent_3 on");
            s.Run("wait 2");
            // The unanswered request keeps the server clock, and every continent can be picked again.
            Assert.True(NetManager.ServerTime >= clock);
            Assert.Contains("continent_3 [off]", s.Show());
            Assert.DoesNotContain("(locked)", s.Show());
        }
    }
}
