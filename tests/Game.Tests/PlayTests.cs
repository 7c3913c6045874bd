using Game.Tests.Support;
using Xunit;
using static Game.Tests.Support.PlayHelper;

namespace Game.Tests
{
    /// <summary>J07-J09: a level played from the menu's play button through the host's scene and the stand-in server.</summary>
    public class PlayTests : IClassFixture<GameFixture>
    {
        private readonly GameFixture fixture;
        public PlayTests(GameFixture fixture) { this.fixture = fixture; }

        /// <summary>This player's condition counter on the server ("type:param", e.g. "1:3" = temp tool uses).</summary>
        private static long ServerCounter(GameSession s, string key)
        {
            return s.ServerView().me.GetProperty("conditions").TryGetProperty(key, out var v) ? v.GetInt64() : 0;
        }

        [Fact]
        public void J07_PlayClearsBothStagesToAWin()
        {
            using var s = fixture.NewGame();
            EnterGame(s);
            // Stage 1: the 12-card layout, types in threes, covered cards grey and not pickable.
            Assert.Equal(12, Board.cards.Count);
            Assert.All(Board.cards.GroupBy(c => c.CardType), g => Assert.Equal(0, g.Count() % 3));
            var covered = Board.cards.First(c => c.parentCards.Count > 0);
            Assert.Contains("(grey)", s.Line(HostShell.PathOf(covered.transform) + "/card"));
            Pick(s, covered);
            Assert.Empty(Tray());
            s.Run("wait 1");
            Assert.True(Board.TimeCount >= 1, "the timer runs");
            s.Run("click MainGame/btn_setUp");
            Assert.NotNull(s.Find("SetUPUI"));
            s.Run("click SetUPUI/btn_close");

            s.Run("wait 0.1");
            ClearStage(s);
            // Each clear's effects go back to the pool after their second.
            Assert.True(s.WaitUntil(() => s.Show().Contains("FX_Particle(Clone)"), 1));
            s.Run("wait 2");
            Assert.DoesNotContain("FX_Particle(Clone)", s.Show());
            Assert.True(s.WaitUntil(() => Ready() && Board.cards.Count > 0, 10));
            Assert.Equal(18, Board.cards.Count);
            Assert.True(PlayToWin(s), "stage 2 cleared: win screen");
            Assert.Equal(1, ServerCounter(s, "1:1"));
            Assert.Equal(1, ServerCounter(s, "2:10"));
        }

        // The scene's autoload caches the first ad 10 s after start (before that a request only starts a load).
        private static void LetAdLoad(GameSession s)
        {
            s.WaitUntil(() => UnityEngine.Time.unscaledTime > 10.5f, 12);
        }

        [Fact]
        public void J08_ToolsUnlockByShareThenAdAndWorkOncePerRound()
        {
            using var s = fixture.NewGame();
            EnterGame(s);
            // Undo (share 1): the last pick goes back to the layout.
            var first = Choose(true);
            Pick(s, first);
            Assert.True(Unlock(s, "btn_moveBackCard", true));
            s.Run("click MainGame/MainUI/btn_moveBackCard");
            Assert.Empty(Tray());
            Assert.Contains(first, Board.cards);
            Assert.Contains("btn_moveBackCard [button, disabled]", s.Show());
            // Temp slots (share 2): the tray's cards go to the three slots.
            for (int i = 0; i < 3; i++) { s.WaitUntil(() => FreeCards().Count > 0, 2); Pick(s, Choose(true)); }
            var parked = Tray().ToList();
            Assert.True(Unlock(s, "btn_tempCard", true));
            s.Run("click MainGame/MainUI/btn_tempCard");
            Assert.Empty(Tray());
            Assert.Equal(parked.ToHashSet(), Board.tempCards);
            // Shuffle (share 3): the layout's types change places, each type's count kept.
            var counts = string.Join(",", Board.cards.Select(c => c.CardType).OrderBy(t => t));
            Assert.True(Unlock(s, "btn_shuffleCards", true));
            s.Run("click MainGame/MainUI/btn_shuffleCards");
            s.Run("wait 2.5");
            Assert.Equal(counts, string.Join(",", Board.cards.Select(c => c.CardType).OrderBy(t => t)));
            Assert.Equal(3, ServerCounter(s, "2:11"));
            Assert.Equal(new long[] { 1, 1, 1 }, new[] { "1:3", "1:4", "1:5" }.Select(k => ServerCounter(s, k)));

            // Shares used up: back to the menu and a new round; the offer now plays a rewarded ad.
            s.Run("click MainGame/btn_setUp");
            s.Run("click SetUPUI/exitGame");
            s.Run("click SetUPUI/confirmPanel/btn_confirmExit");
            Assert.True(s.WaitFor("MainSceneUI/btn_enterGame") && Settled(s));
            EnterGame(s, fromMenu: true);
            Pick(s, Choose(true));
            LetAdLoad(s);
            // The round's timer stands while the ad plays; an ad the SDK fails to play unlocks nothing.
            s.Run("click MainGame/MainUI/btn_tempCard");
            s.Find(AdOffer + "/btn_ad").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Assert.True(Board.IsPause);
            AdManager.Instance.OnAdPlayError("render failed");
            s.Run("wait 1");
            Assert.False(Board.IsPause);
            Assert.Null(s.Find("MainGame/MainUI/use_temp"));
            Assert.True(Unlock(s, "btn_tempCard", false));
            Assert.False(Board.IsPause);
            s.Run("click MainGame/MainUI/btn_tempCard");
            Assert.Single(Board.tempCards);
            Assert.Equal(2, ServerCounter(s, "1:3"));
        }

        [Fact]
        public void J09_FirstLossOffersReviveSecondLossFails()
        {
            using var s = fixture.NewGame();
            EnterGame(s);
            LetAdLoad(s);
            Assert.True(PlayToLose(s));
            Assert.NotNull(s.Find(AdOffer));
            var first = Tray().Take(3).ToList();
            s.Run("click " + AdOffer + "/btn_ad");
            Assert.True(s.WaitUntil(() => s.Find(AdOffer) == null && Board.tempCards.Count == 3, 5));
            Assert.Equal(first.ToHashSet(), Board.tempCards);
            Assert.Equal(4, Tray().Count);
            Assert.Equal(1, ServerCounter(s, "1:6"));
            // Play goes on; the second loss goes straight to the fail screen.
            Assert.True(PlayToLose(s));
            Assert.Null(s.Find(AdOffer));
            Assert.NotNull(s.Find(FailScreen));

            // Declining the offer on a first loss opens the fail screen too.
            s.Run("click " + FailScreen + "/btn_replay");
            Assert.True(s.WaitUntil(() => Ready() && Tray().Count == 0 && s.Find(FailScreen) == null));
            Assert.True(PlayToLose(s));
            s.Run("click " + AdOffer + "/btn_cancleAd");
            Assert.True(s.WaitFor(FailScreen, 2));
            Assert.Empty(Board.tempCards);
        }
    }
}
