using AndroidStandIns;
using Game.Tests.Support;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Support.PlayHelper;

namespace Game.Tests
{
    /// <summary>J12-J14: settings, skins, name card and rename, through the host's scene and the stand-in server.</summary>
    public class MenuScreensTests : IClassFixture<GameFixture>
    {
        /// <summary>
        /// Root object of the menu scene; every menu path in these tests is built on it.
        /// </summary>
        private const string Menu = "MainSceneUI";
        private readonly GameFixture fixture;

        public MenuScreensTests(GameFixture fixture) { this.fixture = fixture; }

        /// <summary>
        /// Starts the session again and takes the skin button's appearance as the sign the menu is
        /// up; the extra second lets startup finish before the caller checks restored state.
        /// </summary>
        private static void Restart(GameSession s)
        {
            s.Start();
            Assert.True(s.WaitFor(Menu + "/btn_skin"));
            s.Run("wait 1");
        }

        [Fact]
        public void J12_SettingsTogglesSurviveRestartAndExitReturnsToMenu()
        {
            using var s = ToMenu(fixture.NewGame());
            s.Run("wait 1");
            s.Run("click " + Menu + "/btn_setup");
            s.Run("toggle SetUPUI/bgmToggle off");
            s.Run("toggle SetUPUI/soundToggle off");
            // Each toggle must set its volume to exactly 0 straight away, with no wait between the
            // toggle and the check.
            Assert.Equal(0f, AudioController.Instance.PlayerBGMVolume);
            Assert.Equal(0f, AudioController.Instance.SoundEffectVolume);
            foreach (var panel in new[] { "gob_yinsi", "gob_fuwu" })
            {
                // Substring(4) drops the four-character "gob_" prefix, so "gob_fuwu" is opened by
                // "SetUPUI/btn_fuwu".
                s.Run("click SetUPUI/btn_" + panel.Substring(4));
                Assert.NotNull(s.Find("SetUPUI/" + panel));
                s.Run("click SetUPUI/" + panel + "/btn_close");
                // The short wait gives the closed panel time to leave the scene before the Null
                // check.
                s.Run("wait 0.1");
                Assert.Null(s.Find("SetUPUI/" + panel));
            }
            s.Run("click SetUPUI/btn_close");
            // From the game: exit asks first, then goes back to the menu.
            s.Run("click " + Menu + "/btn_enterGame");
            Assert.True(s.WaitFor("MainGame/btn_setUp"));
            s.Run("wait 2");
            s.Run("click MainGame/btn_setUp");
            s.Run("click SetUPUI/exitGame");
            // The first click only asks; the game scene must still be there until the confirm
            // button is clicked.
            Assert.NotNull(s.Find("MainGame"));
            s.Run("click SetUPUI/confirmPanel/btn_confirmExit");
            // Show's dump is passed as the message, so a failure prints the whole scene.
            Assert.True(s.WaitUntil(() => s.Find("MainGame") == null && s.Find(Menu + "/btn_setup") != null), s.Show());

            Restart(s);
            // The volumes read 0 after a restart, so the toggles were stored and not only applied
            // to the running session.
            Assert.Equal(0f, AudioController.Instance.PlayerBGMVolume);
            Assert.Equal(0f, AudioController.Instance.SoundEffectVolume);
            s.Run("click " + Menu + "/btn_setup");
            // Show writes each toggle with its state in brackets, so these lines prove the panel
            // reopens with both toggles off.
            Assert.Contains("SetUPUI/bgmToggle [off]", s.Show());
            Assert.Contains("SetUPUI/soundToggle [off]", s.Show());
        }

        [Fact]
        public void J13_UnlockedSkinsShowcasedWatchedEquippedAndKeptAfterRestart()
        {
            // Cloned skin entries are addressed as "#n"; the expected icons below put cat_2 at #2
            // and cat_4 at #4.
            const string list = Menu + "/CatSkinUI/skinRoot/skinItem(Clone)";
            using var s = ToMenu(fixture.NewGame());
            s.Run("wait 1");
            // There is no new-skin tip before the progress changes.
            Assert.Null(s.Find(Menu + "/NewSkinTips/tips"));
            // Progress the server holds: one win (skin 2) and three tries (skin 3).
            MainGameData.Instance.PassNum = 1;
            MainGameData.Instance.TryNum = 3;
            // The half-second wait comes before Restart so the changed counts have time to take
            // effect first.
            s.Run("wait 0.5");
            Restart(s);
            // The tip appears only after the restart.
            Assert.NotNull(s.Find(Menu + "/NewSkinTips/tips"));

            s.Run("click " + Menu + "/btn_skin");
            s.Run("wait 1");
            var show = s.Show();
            // Carriage returns are stripped so the trailing "\n" matches on any line ending; the
            // line must end right after "<cat_2>", with no "(grey)" mark, so skin 2 is unlocked
            // while skin 4 below is grey.
            Assert.Contains(list + "#2/icon <cat_2>\n", show.Replace("\r", ""));
            Assert.Contains(list + "#4/icon <cat_4> (grey)", show);
            Assert.NotNull(s.Find(list + "#2/gob_newTips"));
            // The showcase opens on skin 2, btn_next moves to skin 3 after the 1.2 s wait, and a
            // second btn_next closes the showcase.
            Assert.NotNull(s.Find(Menu + "/NewCatShowUI/skinTrans/Cat_2(Clone)"));
            s.Run("click " + Menu + "/NewCatShowUI/btn_next");
            s.Run("wait 1.2");
            Assert.NotNull(s.Find(Menu + "/NewCatShowUI/skinTrans/Cat_3(Clone)"));
            s.Run("click " + Menu + "/NewCatShowUI/btn_next");
            Assert.Null(s.Find(Menu + "/NewCatShowUI"));
            // After both showcases the "1:8" value must be (1<<2)|(1<<3) = 4 + 8 = 12, one bit for
            // each skin shown.
            Assert.Equal((1L << 2) | (1L << 3), s.ServerView().me.GetProperty("conditions").GetProperty("1:8").GetInt64());

            // A locked skin's detail: task text and progress, no use button.
            s.Run("click " + list + "#4/btn_open");
            Assert.Equal("0/1", s.Text(Menu + "/SkinDetailUI/missionProgress"));
            Assert.Null(s.Find(Menu + "/SkinDetailUI/btn_use"));
            s.Run("click " + list + "#3/btn_open");
            // Opening skin 3's detail clears its new-skin tip.
            Assert.Null(s.Find(list + "#3/gob_newTips"));
            s.Run("click " + Menu + "/SkinDetailUI/btn_use");
            s.Run("wait 1");
            Assert.NotNull(s.Find(list + "#3/gob_using"));
            Assert.Null(s.Find(list + "/gob_using"));
            // The equipped skin also shows as a Cat_3 clone in the rank list's current entry.
            Assert.NotNull(s.Find(Menu + "/RankListUI/currentRankList/trans/Cat_3(Clone)"));
            var player = s.ServerView().me;
            Assert.Equal(3, player.GetProperty("skin").GetInt32());
            // Only bit 3 (mask 8) of "1:7" is checked, so other bits may also be set.
            Assert.True((player.GetProperty("conditions").GetProperty("1:7").GetInt64() & (1L << 3)) != 0);

            Restart(s);
            // CurrentSkin comes back as 3 after the restart, and the list still marks skin 3 as in
            // use.
            Assert.Equal(3, MainGameData.Instance.CurrentSkin);
            s.Run("click " + Menu + "/btn_skin");
            Assert.NotNull(s.Find(list + "#3/gob_using"));
        }

        [Fact]
        public void J14_NameCardShowsPlayerBindsGuestAndRenames()
        {
            const string card = Menu + "/NameCardUI";
            using var s = ToMenu(fixture.NewGame(), guest: true);
            s.Run("wait 1");
            s.Run("click " + Menu + "/btn_nameCard");
            s.Run("wait 1.5");
            Assert.Equal("North Woods", s.Text(card + "/contientNameText"));
            Assert.EndsWith("continent_1", s.Find(card + "/map").GetComponent<Image>().sprite.name);
            Assert.NotNull(s.Find(card + "/icon").GetComponent<RawImage>().texture);
            Assert.Equal(s.ServerView().me.GetProperty("name").GetString(), s.Text(card + "/nameText"));
            Assert.Equal("Tries today: 0", s.Text(card + "/tryNumToday"));
            Assert.Equal("Wins today: 0", s.Text(card + "/passNumToday"));
            Assert.Equal("Best time: 00:00:00", s.Text(card + "/passTimeToday"));
            Assert.Equal("World rank: 999999999+", s.Text(card + "/worldRankNow"));
            // "Reset in " is stripped and the rest parsed as a TimeSpan; the gap to RefreshTime
            // minus ServerTime is taken as an absolute value by Duration and must be at most 3 s,
            // so 3600 s shown against 3601.5 s computed passes.
            var left = TimeSpan.Parse(s.Text(card + "/bestText").Replace("Reset in ", ""));
            Assert.InRange((MainGameData.Instance.RefreshTime - NetManager.ServerTime - left).Duration().TotalSeconds, 0, 3);

            // Guest: without the WeChat app the bind is refused and the button works again.
            WeChatSdkManager.Installed = false;
            // finally puts the static flag back even if the click throws, so the next click and
            // later tests see the app as installed.
            try { s.Run("click " + card + "/btn_rename"); s.Run("wait 0.5"); }
            finally { WeChatSdkManager.Installed = true; }
            // After the refused bind the button is listed as a plain button, not disabled or
            // removed.
            Assert.Contains(card + "/btn_rename [button]", s.Show());
            // The bind button binds a WeChat account and goes away.
            s.Run("click " + card + "/btn_rename");
            // Waits up to 5 s for the bind to finish and the button to leave the card.
            Assert.True(s.WaitUntil(() => s.Find(card + "/btn_rename") == null, 5));
            // The server account must now hold an auth entry whose platform is "wechat".
            Assert.Contains(s.Server.Account(MainGameData.Instance.Uuid).GetProperty("auths").EnumerateArray(), a => a.GetProperty("platform").GetString() == "wechat");

            s.Run("click " + card + "/btn_openRename");
            // The rename field opens holding the current name.
            Assert.Equal(MainGameData.Instance.PlayerName, s.Find(card + "/RenameUI/inputField").GetComponent<InputField>().text);
            s.Run("click " + card + "/RenameUI/btn_random");
            s.Run("wait 0.5");
            // A random name must differ from the current one, which is still unchanged at this
            // point.
            Assert.NotEqual(MainGameData.Instance.PlayerName, s.Find(card + "/RenameUI/inputField").GetComponent<InputField>().text);
            s.Run("type " + card + "/RenameUI/inputField 改名的猫");
            s.Run("click " + card + "/RenameUI/btn_confirm");
            s.Run("wait 0.5");
            Assert.Null(s.Find(card + "/RenameUI"));
            Assert.Equal("改名的猫", s.Text(card + "/nameText"));
            // Confirming closes the rename panel and stores the new name both on the card and on
            // the server.
            Assert.Equal("改名的猫", s.ServerView().me.GetProperty("name").GetString());
        }

        [Fact]
        public void NameCard_WeChatAccountShowsCharacterNameNotNickname()
        {
            using var s = ToMenu(fixture.NewGame());
            s.Run("wait 1");
            s.Run("click " + Menu + "/btn_nameCard");
            s.Run("wait 0.5");
            // This game is not a guest, so its nickname starts with "wx-", yet the card must show
            // the server's character name.
            Assert.StartsWith("wx-", MainGameData.Instance.NickName);
            Assert.Equal(s.ServerView().me.GetProperty("name").GetString(), s.Text(Menu + "/NameCardUI/nameText"));
        }
    }
}
