using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Tests.Support
{
    /// <summary>
    /// Plays a stage as a player would, through the host's commands: a fresh account into the game
    /// (consent, login, real-name check, continent), then picks of free cards by a strategy that
    /// clears (free covering cards first, then the type with most copies in the tray) or by one that
    /// fills the tray.
    /// </summary>
    public static class PlayHelper
    {
        public const string AdOffer = "MainGame/AdPlayUI";
        public const string WinScreen = "MainGame/BattleWinUI";
        public const string FailScreen = "MainGame/BattleFailedUI";

        /// <summary>Agrees on the title screen's consent panel and waits for what comes next (the login button).</summary>
        public static void Consent(GameSession s, string next = "Logo/btn_wechat")
        {
            Assert(s.WaitFor("Logo/Gerenxinxi/agreeToggle"), "consent");
            s.Run("toggle Logo/Gerenxinxi/agreeToggle on");
            s.Run("click Logo/Gerenxinxi/btn_agree");
            Assert(s.WaitFor(next), next);
        }

        /// <summary>Fresh account to the real-name check: consent, WeChat login or the scene's guest button (hidden by the title screen).</summary>
        public static void SignIn(GameSession s, bool guest = false)
        {
            Consent(s);
            if (guest) GameObject.Find("Logo").transform.Find("btn_guest").gameObject.SetActive(true);
            s.Run("click Logo/btn_" + (guest ? "guest" : "wechat"));
            Assert(s.WaitFor("Logo/IdCardVerifyUI/btn_confirm"), "real-name check");
        }

        /// <summary>Fresh account to the continent list: sign-in and the real-name check with a valid ID.</summary>
        public static void ToContinents(GameSession s, bool guest = false)
        {
            SignIn(s, guest);
            s.Run("type Logo/IdCardVerifyUI/name_input 张三");
            s.Run("type Logo/IdCardVerifyUI/idcard_input 11010519491231002X");
            s.Run("click Logo/IdCardVerifyUI/btn_confirm");
            Assert(s.WaitFor("ContinentSelectUI/continentList/continent_1"), "continent choice");
        }

        /// <summary>Fresh account to the main menu: consent, login, real-name check, continent; returns the session.</summary>
        public static GameSession ToMenu(GameSession s, bool guest = false, int continent = 1)
        {
            ToContinents(s, guest);
            s.Run("toggle ContinentSelectUI/continentList/continent_" + continent + " on");
            Assert(s.WaitFor("MainSceneUI/btn_enterGame") && Settled(s), "main menu");
            return s;
        }

        /// <summary>Waits until the loading cover has slid away (it ignores new transitions while it plays).</summary>
        public static bool Settled(GameSession s)
        {
            return s.WaitUntil(() => s.Find("SceneLoading/gob_loadingPanel") == null, 5);
        }

        /// <summary>Into stage 1 of the current level from the menu's play button (a fresh account to the menu first, unless fromMenu).</summary>
        public static void EnterGame(GameSession s, bool fromMenu = false)
        {
            if (!fromMenu) ToMenu(s);
            s.Run("click MainSceneUI/btn_enterGame");
            Assert(s.WaitUntil(Ready) && Settled(s), "stage 1 laid out");
        }

        public static MainGame Board => MainGame.Instance;

        /// <summary>The tray, in slot order.</summary>
        public static List<CardBase> Tray()
        {
            return (List<CardBase>)typeof(MainGame).GetField("selectedCards", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Board);
        }

        /// <summary>True when the layout is built, linked (every card started) and takes taps.</summary>
        public static bool Ready()
        {
            var game = Board;
            if (game == null || !game.gameObject.activeInHierarchy) return false;
            var canvas = game.GetComponentInChildren<GraphicRaycaster>(true);
            return (canvas == null || canvas.enabled) && game.cards.All(c => c.trans != null)
                && (game.cards.Count > 0 || game.tempCards.Count > 0);
        }

        /// <summary>Cards a player can pick: uncovered layout cards and the top card of each temp slot.</summary>
        public static List<CardBase> FreeCards()
        {
            var tray = Tray();
            return Board.cards.Concat(Board.tempCards.Where(c => !tray.Contains(c)))
                .Where(c => c && !c.IsRemoved && c.parentCards.Count == 0).ToList();
        }

        /// <summary>Whether the card lies on top of another card still in play.</summary>
        public static bool Covers(CardBase card)
        {
            return Board.cards.Concat(Board.tempCards).Any(c => c && c.parentCards.Contains(card));
        }

        /// <summary>The card the strategy picks next, or null when none is free.</summary>
        public static CardBase Choose(bool toLose)
        {
            var tray = Tray();
            Func<CardBase, int> inTray = c => tray.Count(t => t.CardType == c.CardType);
            var free = FreeCards();
            if (toLose)
                return free.OrderBy(c => inTray(c) == 2).ThenBy(c => !Covers(c)).ThenBy(inTray).FirstOrDefault();
            return free.OrderBy(c => !Covers(c)).ThenByDescending(inTray).FirstOrDefault();
        }

        /// <summary>Clicks the card as the player taps it; the host's click output ("" when it went through).</summary>
        public static string Pick(GameSession s, CardBase card)
        {
            return s.Run("click " + HostShell.PathOf(card.transform));
        }

        /// <summary>Plays by the clearing strategy until the win screen shows; true if it did.</summary>
        public static bool PlayToWin(GameSession s, int maxPicks = 80)
        {
            return PlayUntil(s, false, () => s.Find(WinScreen) != null, maxPicks);
        }

        /// <summary>Clears the stage on the board by the clearing strategy, until layout and tray are empty.</summary>
        public static void ClearStage(GameSession s)
        {
            for (int i = 0; i < 40 && Tray().Count + Board.cards.Count > 0; i++)
            {
                s.WaitUntil(() => Ready() && FreeCards().Count > 0, 5);
                Pick(s, Choose(false));
            }
        }

        /// <summary>Fills the tray until the game ends the round (revive offer or fail screen); true if it did.</summary>
        public static bool PlayToLose(GameSession s, int maxPicks = 80)
        {
            return PlayUntil(s, true, () => s.Find(AdOffer) != null || s.Find(FailScreen) != null, maxPicks);
        }

        /// <summary>
        /// Opens a tool's ad offer (button: btn_tempCard, btn_moveBackCard, btn_shuffleCards), takes it
        /// (a share or a rewarded ad; expectShare checks which the offer shows) and waits until the tool
        /// shows ready; true if it did.
        /// </summary>
        public static bool Unlock(GameSession s, string button, bool? expectShare = null)
        {
            s.Run("click MainGame/MainUI/" + button);
            if (expectShare != null && s.Find(AdOffer + (expectShare.Value ? "/gob_share" : "/gob_ad")) == null) return false;
            s.Run("click " + AdOffer + "/btn_ad");
            var use = "MainGame/MainUI/use_" + (button == "btn_tempCard" ? "temp" : button == "btn_moveBackCard" ? "move" : "shuffle");
            return s.WaitUntil(() => s.Find(AdOffer) == null && s.Find(use) != null, 5);
        }

        /// <summary>Unlocks a tool as above and uses it once.</summary>
        public static bool UseTool(GameSession s, string button)
        {
            if (!Unlock(s, button)) return false;
            s.Run("click MainGame/MainUI/" + button);
            return true;
        }

        private static bool PlayUntil(GameSession s, bool toLose, Func<bool> done, int maxPicks)
        {
            for (int i = 0; i < maxPicks && !done(); i++)
            {
                if (!s.WaitUntil(() => done() || (Ready() && FreeCards().Count > 0), 10)) return false;
                if (done()) break;
                Pick(s, Choose(toLose));
            }
            return s.WaitUntil(done, 2);
        }

        private static void Assert(bool ok, string step)
        {
            if (!ok) throw new InvalidOperationException("PlayHelper: did not reach " + step);
        }
    }
}
