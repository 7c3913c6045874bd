/*
 * Plays real rounds through PlayHelper to a win or a loss, then checks the settle screens against
 * the server's own view of the player: passes, tries, best time, condition counters and world
 * rank. The win, settle-failure and reset tests get a server of their own from StartServer(false),
 * so rank and reset counts are not shared with other tests. The settle-failure test also shuts
 * that server down in the middle of a round. AssertBackToMenu and LoseRound are step sequences
 * shared by the tests. Millis turns the client's reset time into the epoch milliseconds the server
 * reports.
 */
using Game.Tests.Support;
using UnityEngine;
using Xunit;
using static Game.Tests.Support.PlayHelper;

namespace Game.Tests
{
    /// <summary>J10, J11, J17: the win and fail screens after a played round, and the daily reset.</summary>
    public class SettleTests : IClassFixture<GameFixture>
    {
        /// <summary>
        /// The fixture's default server is shared with the other tests in this class.
        /// </summary>
        private readonly GameFixture fixture;
        public SettleTests(GameFixture fixture) { this.fixture = fixture; }

        // Return: the menu shows again with the menu music.
        private static void AssertBackToMenu(GameSession s, string screen)
        {
            // This check runs straight after the click, before any frame wait. First throws if no
            // looping source is playing.
            s.Run("click " + screen + "/btn_return");
            Assert.Equal("bgm_game", AudioController.Instance.GetComponentsInChildren<AudioSource>(true).First(a => a.loop && a.isPlaying).clip.name);
            Assert.True(s.WaitFor("MainSceneUI/btn_enterGame"));
            Assert.Null(s.Find("MainGame"));
            // The playing source is looked up again once the menu is back. Its clip must have the
            // same file name as the Main sound entry.
            var bgm = AudioController.Instance.GetComponentsInChildren<AudioSource>(true).First(a => a.loop && a.isPlaying);
            Assert.Equal(Path.GetFileName(SoundDataManager.Instance.GetSound((int)AllEnum.Sounds.Main).sound), bgm.clip.name);
        }

        [Fact]
        public void J10_WinScreenShowsTheServersTimesAndRank()
        {
            // The using disposes this private server when the test ends.
            using var server = fixture.StartServer(false);
            using var s = fixture.NewGame(server);
            EnterGame(s);
            Assert.True(PlayToWin(s));
            // On the first pass this time is both the current time and the best time.
            int first = Board.TimeCount;
            // This is checked before the settle reply arrives: the first win on a fresh server
            // counts as new.
            Assert.NotNull(s.Find(WinScreen + "/gob_new"));
            Assert.True(s.WaitFor(WinScreen + "/bg"), "settle and rank refresh done");
            var me = s.ServerView().me;
            Assert.Equal(1, me.GetProperty("passes").GetInt32());
            Assert.Equal(first, me.GetProperty("bestTime").GetInt32());
            Assert.Equal(WinScreen + "/current \"Time: " + MainGameData.GetTimeStr(first) + "\"", s.Line(WinScreen + "/current"));
            Assert.Equal(WinScreen + "/best \"Best: " + MainGameData.GetTimeStr(first) + "\"", s.Line(WinScreen + "/best"));
            // The player is alone on this server, so the world rank is 1.
            Assert.Equal(WinScreen + "/rank \"World rank: 1\"", s.Line(WinScreen + "/rank"));

            // Replay: the level starts again (a new try on the server), and a second win settles again.
            s.Run("click " + WinScreen + "/btn_replay");
            // A TimeCount lower than the winning time shows the timer restarted; the win screen
            // must also be gone.
            Assert.True(s.WaitUntil(() => Ready() && Board.TimeCount < first && s.Find(WinScreen) == null));
            // The value is 2: one from entering the level and one from the replay.
            Assert.Equal(2, s.ServerView().me.GetProperty("conditions").GetProperty("1:2").GetInt32());
            s.Run("wait 2");
            Assert.True(PlayToWin(s));
            int second = Board.TimeCount;
            // gob_new shows exactly when the second time beats the first; an equal time shows
            // nothing.
            Assert.Equal(second < first, s.Find(WinScreen + "/gob_new") != null);
            Assert.True(s.WaitFor(WinScreen + "/bg"));
            me = s.ServerView().me;
            Assert.Equal(2, me.GetProperty("passes").GetInt32());
            // The server keeps the smaller time as best. For example, times of 90 and 75 leave 75.
            Assert.Equal(Math.Min(first, second), me.GetProperty("bestTime").GetInt32());
            Assert.EndsWith("\"Best: " + MainGameData.GetTimeStr(Math.Min(first, second)) + "\"", s.Line(WinScreen + "/best"));
            AssertBackToMenu(s, WinScreen);
        }

        [Fact]
        public void J10_WinScreenOpensWhenTheSettleFails()
        {
            // No using here: the server is disposed by hand after the level is entered, so the
            // settle request at the win fails.
            var server = fixture.StartServer(false);
            using var s = fixture.NewGame(server);
            EnterGame(s);
            server.Dispose();
            Assert.True(PlayToWin(s));
            // The 3 s limit shows the screen does not wait for a settle answer that never comes.
            Assert.True(s.WaitFor(WinScreen + "/bg", 3), "the texts show without the server's answer");
            // The time comes from the board, because the server never got it.
            Assert.Equal(WinScreen + "/current \"Time: " + MainGameData.GetTimeStr(Board.TimeCount) + "\"", s.Line(WinScreen + "/current"));
        }

        // A round lost: the tray fills, the revive offer is declined, the fail screen opens.
        private static void LoseRound(GameSession s)
        {
            // Losing opens the revive ad offer first. Declining it is what leads to the fail
            // screen.
            Assert.True(PlayToLose(s));
            s.Run("click " + AdOffer + "/btn_cancleAd");
            Assert.True(s.WaitFor(FailScreen + "/bg"));
        }

        [Fact]
        public void J11_FailScreenShowsTodaysCounters()
        {
            using var s = fixture.NewGame();
            EnterGame(s);
            LoseRound(s);
            var me = s.ServerView().me;
            Assert.Equal(1, me.GetProperty("tries").GetInt32());
            Assert.Equal(0, me.GetProperty("passes").GetInt32());
            // This counter rises by one with each lost round, in step with tries: 1 here, then 2
            // after the replay.
            Assert.Equal(1, me.GetProperty("conditions").GetProperty("2:9").GetInt32());
            Assert.Equal(FailScreen + "/current \"Tries today: 1\"", s.Line(FailScreen + "/current"));
            Assert.Equal(FailScreen + "/best \"Wins today: 0\"", s.Line(FailScreen + "/best"));
            // No winning time yet: the server ranks the player nowhere.
            Assert.Equal(FailScreen + "/rank \"World rank: 999999999+\"", s.Line(FailScreen + "/rank"));

            s.Run("click " + FailScreen + "/btn_replay");
            // An empty tray shows the board started again from scratch.
            Assert.True(s.WaitUntil(() => Ready() && Tray().Count == 0 && s.Find(FailScreen) == null));
            LoseRound(s);
            me = s.ServerView().me;
            Assert.Equal(2, me.GetProperty("tries").GetInt32());
            Assert.Equal(2, me.GetProperty("conditions").GetProperty("2:9").GetInt32());
            Assert.Equal(FailScreen + "/current \"Tries today: 2\"", s.Line(FailScreen + "/current"));
            AssertBackToMenu(s, FailScreen);
        }

        [Fact]
        public void J17_DailyResetReloadsTriggersAndDayCounters()
        {
            // The reset is scheduled 15 units after start-up, so it falls inside the 40-second
            // real-time wait below.
            using var server = fixture.StartServer(false, "--reset-in", "15");
            using var s = fixture.NewGame(server);
            EnterGame(s);
            var data = MainGameData.Instance;
            var before = s.ServerView();
            Assert.Equal(0, before.all.GetProperty("resets").GetInt32());
            // Entering the level has already counted one try for today.
            Assert.Equal(1, data.TryNumToday);
            Assert.Equal(1, before.me.GetProperty("conditions").GetProperty("2:9").GetInt32());
            var firstReset = data.RefreshTime;
            Assert.Equal(before.all.GetProperty("nextReset").GetInt64(), Millis(firstReset));
            int rankRefreshes = 0;
            // Counts rank refreshes, so a refresh after the reset can be told apart from earlier
            // ones.
            data.OnRankListChanged += () => rankRefreshes++;

            // Game time runs ahead of the real clock here, so wait on the real one.
            var until = DateTime.UtcNow.AddSeconds(40);
            // The real deadline also ends the wait, so the 1e6 limit never applies. The check
            // after it fails if the deadline, and not a new RefreshTime, ended the wait.
            Assert.True(s.WaitUntil(() => data.RefreshTime > firstReset || DateTime.UtcNow > until, 1e6f) && data.RefreshTime > firstReset);
            // Snapshot at the reset, so only later refreshes count.
            int refreshesAtReset = rankRefreshes;
            Assert.True(s.WaitUntil(() => rankRefreshes > refreshesAtReset, 5), "ranks refreshed after the reset");
            var after = s.ServerView();
            Assert.Equal(1, after.all.GetProperty("resets").GetInt32());
            Assert.Equal(after.all.GetProperty("nextReset").GetInt64(), Millis(data.RefreshTime));
            Assert.Equal(0, after.me.GetProperty("conditions").GetProperty("2:9").GetInt32());
            Assert.Equal(0, data.TryNumToday);
            // After the reset the current stage follows the level the server reports.
            Assert.Equal(after.all.GetProperty("level").GetInt32(), data.CurrentStage);
        }

        // RefreshTime holds the trigger's epoch milliseconds as a UTC wall-clock time.
        private static long Millis(DateTime t)
        {
            // SpecifyKind relabels the value as UTC without shifting it, so DateTimeOffset takes a
            // zero offset. A Local or Unspecified kind would apply the machine's offset instead.
            // For example, one second past the epoch gives 1000.
            return new DateTimeOffset(DateTime.SpecifyKind(t, DateTimeKind.Utc)).ToUnixTimeMilliseconds();
        }
    }
}
