using AndroidStandIns;
using Game.Tests.Support;
using Xunit;

namespace Game.Tests
{
    /// <summary>J05: a new account creates its character on ContinentSelectUI, by a continent pick or by the naming path.</summary>
    public class CreationTests : IClassFixture<GameFixture>
    {
        private const string Create = "ContinentSelectUI/";
        private const string Name = Create + "CreateNameUI/";
        private readonly GameFixture fixture;

        public CreationTests(GameFixture fixture) { this.fixture = fixture; }

        [Fact]
        public void J05_ContinentPick_CreatesCharacterAndOpensMenu()
        {
            using var s = fixture.NewGame();
            PlayHelper.ToContinents(s);
            // The create registers a guest profile (the login's own OnRegister is a WeChat one).
            int registers = TalkingDataSDK.Calls.Count(c => c.StartsWith("OnRegister:") && c.Contains("|ANONYMOUS|"));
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
        public void J05_NamingPath_CreatesWithTypedNameAndCountry()
        {
            using var s = fixture.NewGame();
            PlayHelper.ToContinents(s);
            Assert.True(s.WaitUntil(() => s.Find(Name + "inputField").GetComponent<UnityEngine.UI.InputField>().text != ""));
            // The continent choice as the continent toggle stores it (the toggle itself also creates at once).
            MainGameData.Instance.Continent = 3;
            s.Run("click " + Create + "btn_createName");
            s.Run("click " + Name + "btn_random");
            s.Run("wait 0.5");
            s.Run("type " + Name + "inputField Tabby King");

            s.Run("click " + Name + "btn_return");
            // Continent 3 holds the countries 5 and 6; the second row is country 6.
            var row = Create + "SelectCountryUI/scroll/countryListRoot/countryItem(Clone)#2/toggle";
            Assert.NotNull(s.Find(row));
            Assert.Null(s.Find(Create + "SelectCountryUI/scroll/countryListRoot/countryItem(Clone)#3"));
            s.Run("toggle " + row + " on");
            Assert.Equal(6, MainGameData.Instance.Country);
            s.Run("click " + Name + "btn_confirm");
            Assert.True(s.WaitFor("MainSceneUI/currentRankText"));

            // The next start replays the saved login; the server's login reply holds the created character.
            s.Start();
            Assert.True(s.WaitFor("MainSceneUI/currentRankText"));
            Assert.Equal("Tabby King", MainGameData.Instance.PlayerName);
            Assert.Equal(3, MainGameData.Instance.Continent);
            Assert.Equal(6, MainGameData.Instance.Country);
        }
    }
}
