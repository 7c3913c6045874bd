/*
 * Walks the start of the game through scene commands: consent and age tips on the title screen,
 * WeChat login (new, replayed and refused), the real-name check, server maintenance and upgrade
 * notices, and the main menu. Consent, SignIn, ToContinents and ToMenu from PlayHelper bring a
 * session to each stage. s.Start restarts the game inside the same session and keeps saved prefs;
 * the restart checks depend on that. J04 and J06 start servers of their own with startup options,
 * such as StartServer(true) for the maintenance notice.
 */
using Game.Tests.Support;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Support.PlayHelper;

namespace Game.Tests
{
    /// <summary>J01-J04, J06: title screen, login, real-name check, server notices, main menu.</summary>
    public class StartJobsTests : IClassFixture<GameFixture>
    {
        /// <summary>
        /// One fixture, and so one server, for every test in this class.
        /// </summary>
        private readonly GameFixture fixture;

        public StartJobsTests(GameFixture fixture) { this.fixture = fixture; }

        [Fact]
        public void J01_TitleScreenConsentAgeTipsThenLoginButton()
        {
            using var s = fixture.NewGame();
            // The first AudioSource on AudioController carries the title music.
            var bgm = GameObject.Find("AudioController").GetComponents<AudioSource>()[0];
            Assert.True(bgm.isPlaying);
            Assert.Equal("bgm_title", bgm.clip.name);
            // The title shows a cat model created under catRoot.
            Assert.StartsWith("Cat_", s.Find("Logo/catRoot").transform.GetChild(0).name);
            var agree = s.Find("Logo/Gerenxinxi/btn_agree").GetComponent<Button>();
            // Agree stays disabled until the toggle is on, and turning the toggle off disables it
            // again.
            Assert.False(agree.interactable);
            s.Run("toggle Logo/Gerenxinxi/agreeToggle on");
            Assert.True(agree.interactable);
            s.Run("toggle Logo/Gerenxinxi/agreeToggle off");
            Assert.False(agree.interactable);
            // The privacy and service pages each open as their own object and are destroyed on
            // close.
            foreach (var p in new[] { "yinsi", "fuwu" })
            {
                s.Run("click Logo/Gerenxinxi/btn_" + p);
                Assert.NotNull(s.Find("Logo/Gerenxinxi/gob_" + p));
                s.Run("click Logo/Gerenxinxi/gob_" + p + "/btn_close");
                Assert.Null(s.Find("Logo/Gerenxinxi/gob_" + p));
            }
            s.Run("click Logo/btn_age");
            Assert.NotNull(s.Find("Logo/gob_ageTips"));
            s.Run("click Logo/gob_ageTips/ageTipsCloseBtn");
            Assert.Null(s.Find("Logo/gob_ageTips"));
            s.Run("click Logo/Gerenxinxi/btn_disagree");
            // Disagreeing asks the engine host to quit the application.
            Assert.True(EngineHost.QuitRequested);

            // No consent was given, so the restart shows the dialog again.
            s.Start();
            Assert.NotNull(s.Find("Logo/Gerenxinxi"));
            Consent(s);
            // After Consent, the next start skips the dialog and goes on to the login button.
            s.Start();
            Assert.Null(s.Find("Logo/Gerenxinxi"));
            Assert.True(s.WaitFor("Logo/btn_wechat"));
        }

        [Fact]
        public void J02_WeChatLoginNewAndReplayedAndFailed()
        {
            using var s = fixture.NewGame();
            ToContinents(s);
            var saved = LoginInfoV2.LoadLocalLoginInfo();
            // The saved login and the server account's first auth both record the wechat platform.
            Assert.Equal("wechat", saved.platform);
            Assert.Equal("wechat", s.Server.Account(saved.data.profile.id).GetProperty("auths")[0].GetProperty("platform").GetString());
            // Choosing a continent finishes character creation and opens the menu.
            s.Run("toggle ContinentSelectUI/continentList/continent_1 on");
            Assert.True(s.WaitFor("MainSceneUI/btn_enterGame"));

            // Next start: the saved login is replayed, no button, straight to the menu.
            s.Start();
            bool sawButton = false;
            // sawButton is ORed in on every frame, so a login button shown even briefly during the
            // replay is caught.
            Assert.True(s.WaitUntil(() => { sawButton |= s.Find("Logo/btn_wechat") != null; return s.Find("MainSceneUI/btn_enterGame") != null; }));
            Assert.False(sawButton);
            Assert.Equal(saved.data.profile.id, NetManager.Instance.Uuid);

            // A saved token the web login refuses: the button comes back.
            s.Start();
            // The saved token in the prefs entry is swapped for one the server does not know. The
            // login screen then comes back, and the menu never loads.
            PlayerPrefs.SetString("localWebInfov2", PlayerPrefs.GetString("localWebInfov2").Replace(saved.data.token.value, "expired"));
            Assert.True(s.WaitFor("Logo/btn_wechat"));
            Assert.Null(s.Find("MainSceneUI"));
        }

        [Fact]
        public void J03_RealNameRefusesMalformedIdAndAcceptsValid()
        {
            using var s = fixture.NewGame();
            SignIn(s);
            string id = LoginInfoV2.LoadLocalLoginInfo().data.profile.id;
            s.Run("type Logo/IdCardVerifyUI/name_input 张三");
            s.Run("type Logo/IdCardVerifyUI/idcard_input 110105200001011230");
            s.Run("click Logo/IdCardVerifyUI/btn_confirm");
            s.Run("wait 0.5");
            // The refused number leaves no mask on screen and no birthday on the server.
            Assert.Equal("您输入的身份证号错误！", s.Text("Logo/IdCardVerifyUI/responseText"));
            Assert.Null(s.Find("Logo/IdCardVerifyUI/gob_mask"));
            Assert.Equal("", s.Server.Account(id).GetProperty("Birthday").GetString());

            // This number differs only in its last digit. It passes, and the server stores the
            // birthday and the name.
            s.Run("type Logo/IdCardVerifyUI/idcard_input 110105200001011238");
            s.Run("click Logo/IdCardVerifyUI/btn_confirm");
            Assert.True(s.WaitFor("ContinentSelectUI/continentList/continent_1"));
            Assert.Null(s.Find("Logo"));
            var account = s.Server.Account(id);
            Assert.Equal("2000-01-01", account.GetProperty("Birthday").GetString());
            Assert.Equal("张三", account.GetProperty("RealName").GetString());
        }

        [Fact]
        public void J04_MaintenanceNoticeAndUpgradePanel()
        {
            // Each using block disposes its server and session before the next pair starts.
            using (var server = fixture.StartServer(true))
            using (var s = fixture.NewGame(server))
            {
                Consent(s);
                s.Run("click Logo/btn_wechat");
                Assert.True(s.WaitFor("Logo/MaintainNoticeUI/closeBtn"));
                Assert.Equal("服务器维护中", s.Text("Logo/MaintainNoticeUI/tittle"));
                Assert.Equal("standin-app 正在维护，请稍后再登录。", s.Text("Logo/MaintainNoticeUI/des"));
                s.Run("click Logo/MaintainNoticeUI/closeBtn");
                Assert.Null(s.Find("Logo/MaintainNoticeUI"));
            }
            using (var server = fixture.StartServer(false, "--client-versions", "2.0"))
            using (var s = fixture.NewGame(server))
            {
                // Consent waits for the upgrade button instead of the login button, and no login
                // button appears.
                Consent(s, "Logo/VersionInfoUI/btnGotoUpgrade");
                Assert.Equal("发现新版本", s.Text("Logo/VersionInfoUI/tittle"));
                Assert.Contains("2.0", s.Text("Logo/VersionInfoUI/content"));
                Assert.Null(s.Find("Logo/btn_wechat"));
                // Printed captures console output. The upgrade button opens the server's download
                // address.
                Assert.Contains("OpenURL: " + server.BaseUrl + "/download", s.Printed(() => s.Run("click Logo/VersionInfoUI/btnGotoUpgrade")));
            }
        }

        [Fact]
        public void J06_MainMenuRankLineAndButtons()
        {
            // A server of its own: the only player is on continent 16, so its rank is 1 (16 without the replies).
            using var server = fixture.StartServer(false);
            using var s = fixture.NewGame(server);
            ToMenu(s, continent: 16);
            // The rank text fills in after the rank replies arrive, so the test waits for it to be
            // non-empty.
            Assert.True(s.WaitUntil(() => s.Text("MainSceneUI/currentRankText") != ""));
            Assert.Equal("Star Cape rank: 1", s.Text("MainSceneUI/currentRankText"));
            // The menu's page of my continent lists me (continent 16's players are queried at login).
            Assert.Equal(1, s.Find("MainSceneUI/RankListUI/currentRankList/trans").transform.childCount);
            // Screens are not closed between clicks, so each button must still work with the
            // previous screen open. The button name is the failure message.
            foreach (var (button, screen) in new[] { ("btn_setup", "SetUPUI/btn_close"), ("btn_nameCard", "MainSceneUI/NameCardUI/btn_close"),
                ("btn_enterRank", "MainSceneUI/RankUI/btn_close"), ("btn_skin", "MainSceneUI/CatSkinUI"), ("btn_danmu", "MainSceneUI/DanmuUI") })
            {
                s.Run("click MainSceneUI/" + button);
                Assert.True(s.WaitFor(screen, 2), button);
            }
            s.Run("click MainSceneUI/btn_enterGame");
            // Entering the game from the same menu loads the level.
            Assert.True(s.WaitFor("MainGame/btn_setUp"));
        }
    }
}
