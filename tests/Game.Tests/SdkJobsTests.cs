/*
 * Runs one game session per test and checks what the game's SDK managers leave behind: analytics
 * calls and app-log records held in static lists, signed report bodies and daily active reports
 * kept in the server's debug view, the pay flow through PayManager, and guest login and logout
 * through LoginSDKManager. Every test in the class uses the same GameFixture and so the same
 * server. For that reason counts are measured against a value read at the start of the test rather
 * than from zero. Has scans the record lists by prefix while holding a lock on the list itself.
 */
using AndroidStandIns;
using Game.Tests.Support;
using QUAVENOR.Framework;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>J18 analytics and ad tracking, J19 pay, J21 guest login and logout of LoginExample.</summary>
    public class SdkJobsTests : IClassFixture<GameFixture>
    {
        /// <summary>
        /// Shared by every test in this class, because xUnit makes one GameFixture per class
        /// fixture.
        /// </summary>
        private readonly GameFixture fixture;

        public SdkJobsTests(GameFixture fixture) { this.fixture = fixture; }

        /// <summary>
        /// True when any entry starts with the prefix, and false for an empty list. The ordinal
        /// comparison matches Chinese event names and JSON bodies character for character, with no
        /// culture rules.
        /// </summary>
        private static bool Has(List<string> list, string start)
        {
            lock (list) return list.Exists(x => x.StartsWith(start, StringComparison.Ordinal));
        }

        [Fact]
        public void J18_GameCallsReachAnalyticsTrackingAndDailyActiveReport()
        {
            // Earlier tests on the same server may already have sent active reports, so the count
            // before this session is the baseline.
            int before = fixture.Server.Debug("reports").GetProperty("active").GetArrayLength();
            // ToMenu returns the session it drove, so login and registration have already happened
            // when the checks below run.
            using var s = PlayHelper.ToMenu(fixture.NewGame());
            string uuid = NetManager.Instance.Uuid;
            Assert.False(string.IsNullOrEmpty(uuid));
            // Entering a level and tapping the temporary card opens the ad offer. That screen is
            // what raises the ad-screen event checked below.
            s.Run("click MainSceneUI/btn_enterGame");
            Assert.True(s.WaitFor("MainGame/MainUI/btn_tempCard"));
            s.Run("click MainGame/MainUI/btn_tempCard");
            Assert.True(s.WaitFor("MainGame/AdPlayUI/btn_cancleAd"));

            // TalkingData: Chinese names, register (CreateNameUI/ContinentSelectUI) and login (MainGameData).
            Assert.True(Has(TalkingDataSDK.Calls, "Init:"));
            // The trailing comma makes the uuid match the whole first argument, not just a prefix
            // of a longer id.
            Assert.True(Has(TalkingDataSDK.Calls, "OnRegister:" + uuid + ","));
            Assert.True(Has(TalkingDataSDK.Calls, "OnLogin:" + uuid + ","));
            // Each event must carry 0 as its next argument. The name is also the assert message,
            // so a failure says which event is missing.
            foreach (var name in new[] { "登陆", "关卡参与", "打开广告界面-移除", "C_dl_Activate_Check-Wechat_Login_Success" })
                Assert.True(Has(TalkingDataSDK.Calls, "OnEvent:" + name + ",0,"), name);
            // The app-log SDK (analytics and tracking): account, register, events.
            var log = PangleRangersAppLogManager.Records;
            Assert.True(Has(log, "Init"));
            Assert.True(Has(log, "SetAccount " + uuid));
            Assert.True(Has(log, "SetEvent register {\"Amount\":1}"));
            Assert.True(Has(log, "SetEvent 关卡参与 {}"));

            // App time on focus changes: the seconds between gaining and losing focus.
            Assert.Contains("发送本次游戏在线时间：3", s.Printed(() =>
            {
                EngineHost.SendApplicationFocus(true);
                s.Run("wait 3");
                EngineHost.SendApplicationFocus(false);
            }));

            // The daily active report went out once at start with the device data; a second call sends nothing.
            var active = s.Server.Debug("reports").GetProperty("active");
            // Exactly one report came from this session's start, and it sits at index before, the
            // first entry after the baseline.
            Assert.Equal(before + 1, active.GetArrayLength());
            Assert.Equal("Android", active[before].GetProperty("os").GetString());
            Assert.False(string.IsNullOrEmpty(active[before].GetProperty("oaid").GetString()));
            LoginSDKManager.Instance.ReportJTAdTrackingData();
            // The wait gives a second request time to reach the server; reading the count at once
            // would prove nothing.
            s.Run("wait 2");
            Assert.Equal(before + 1, s.Server.Debug("reports").GetProperty("active").GetArrayLength());
        }

        [Fact]
        public void J18_SylerixReportsPostSignedBodies()
        {
            // No trip to the menu is needed: the report calls are made straight on the manager
            // singleton.
            using var s = fixture.NewGame();
            var sdk = MonoSingleton<SylerixSDKManager>.Instance;
            sdk.UserRegister();
            sdk.OnPauseReport(30);
            sdk.AdLoadReport();
            sdk.AdReport();
            // Six is the number of paths checked below. The check is at least six because the
            // shared server may hold reports from other tests.
            Assert.True(s.WaitUntil(() => s.Server.Debug("reports").GetProperty("sylerix").GetArrayLength() >= 6, 10));
            var paths = new List<string>();
            foreach (var r in s.Server.Debug("reports").GetProperty("sylerix").EnumerateArray())
            {
                // Every stored report must pass the signature check, including reports from
                // earlier tests. The report's JSON is the failure message.
                Assert.True(r.GetProperty("signOk").GetBoolean(), r.ToString());
                paths.Add(r.GetProperty("path").GetString());
            }
            // Register answers ok, so login and the active report follow.
            foreach (var p in new[] { "/user/userInfo", "/user/updateUserInfo", "/ad/callback/activate", "/updateLog/userActivateLog", "/user/savePreLoadEcpm", "/updateLog/userVideoLog" })
                Assert.Contains(p, paths);
        }

        [Fact]
        public void J19_PayInitialisesWeChatChannelAndUnpaidPurchaseFails()
        {
            using var s = fixture.NewGame();
            // The 0.1 s wait runs frames, so the new component's start-up code runs before its
            // state is read.
            var example = new GameObject("PayExample").AddComponent<PayExample>();
            s.Run("wait 0.1");
            Assert.True(example.HadInitSuccess());
            Assert.True(example.IsPayTypeUseable());
            Assert.Equal(PayType.WeChat, PayManager.Instance.GetPayType());
            Assert.Equal("￥9.9", PayManager.Instance.GetPrice("101"));

            var order = new OrderParam { ProductName = "bag", ProductID = "101", OrderId = "o-1", PlatProductId = "101", CurrencyAmount = 9.9, IsConsumable = true };
            PayStatusCode? result = null;
            // The callback records only the status code; WaitUntil polls for it for up to 5 s.
            PayManager.Instance.ToPay(order, (code, data) => result = code);
            Assert.True(s.WaitUntil(() => result != null, 5));
            Assert.Equal(PayStatusCode.Fail, result);
            // An unpaid order fails, and no purchase event reaches the app log.
            Assert.False(Has(PangleRangersAppLogManager.Records, "SetEvent Purchase"));

            // Only this test's own switch makes the stand-in pay; then the purchase is reported.
            WeChatSdkManager.AnswerPaid = true;
            // The finally clears the static switch even if the wait assertion throws, so later
            // tests in the process never get paid answers.
            try
            {
                // Reset so the wait below sees only this second callback.
                result = null;
                PayManager.Instance.ToPay(order, (code, data) => result = code);
                Assert.True(s.WaitUntil(() => result != null, 5));
            }
            finally { WeChatSdkManager.AnswerPaid = false; }
            Assert.Equal(PayStatusCode.Success, result);
            // The purchase event carries the order's product id and product name.
            Assert.True(Has(PangleRangersAppLogManager.Records, "SetEvent Purchase {\"productId\":\"101\",\"goodsName\":\"bag\""));
        }

        [Fact]
        public void J21_GuestLoginSignsInAndLogoutEndsTheSession()
        {
            using var s = fixture.NewGame();
            // The scene's guest button (hidden by the title screen) takes LoginType.Guest.
            PlayHelper.SignIn(s, guest: true);
            // The server's accounts list a guest auth keyed by this device's unique identifier.
            Assert.Contains("{\"platform\":\"guest\",\"uid\":\"" + SystemInfo.deviceUniqueIdentifier + "\"}", s.Server.DebugText("accounts"));
            Assert.NotNull(LoginInfoV2.LoadLocalLoginInfo());
            // A fresh LoginExample reads Guest as its login type from the saved login.
            Assert.Equal(LoginType.Guest, new GameObject("LoginExample").AddComponent<LoginExample>().GetSDKLoginType());
            // A guest binds with this device's id.
            SDKUserInfo bound = null;
            // bound is read right after the call, so the guest bind must answer synchronously;
            // otherwise bound.userId would throw on null.
            LoginSDKManager.Instance.PlayerBind(LoginType.Guest, (ok, info) => bound = info);
            Assert.Equal(SystemInfo.deviceUniqueIdentifier, bound.userId);

            // The logout sets IsLogout and removes the saved login.
            UnityEngine.Object.FindObjectOfType<LoginExample>().LogoutSDK();
            Assert.True(LoginSDKManager.Instance.IsLogout);
            Assert.Null(LoginInfoV2.LoadLocalLoginInfo());
        }
    }
}
