/*
 * Checks the board rules of stage 1 by making picks and tool uses through PlayHelper on a fresh
 * game per test and reading the static Board state: the layout's cards, the tray, the temp cards
 * and each card's covering cards. Card finds a card by id, and Grey reads whether the host draws
 * it greyed, which the tests take as the sign that a card is covered. Every test calls EnterGame
 * first, and since moves animate, waits come before any check on positions or destroyed objects.
 */
using Game.Tests.Support;
using UnityEngine;
using Xunit;
using static Game.Tests.Support.PlayHelper;

namespace Game.Tests
{
    /// <summary>The play rules J07-J09 rest on, played through the host's scene (stage 1 is Level1_1, 12 cards).</summary>
    public class PlayRulesTests : IClassFixture<GameFixture>
    {
        private readonly GameFixture fixture;
        public PlayRulesTests(GameFixture fixture) { this.fixture = fixture; }

        /// <summary>
        /// First throws if no card in Board.cards has that id, for example once it has been
        /// cleared.
        /// </summary>
        private static CardBase Card(int id) { return Board.cards.First(c => c.CardId == id); }

        private static bool Grey(GameSession s, CardBase c)
        {
            // Reads the host's rendered line for the card's "card" child and looks for the
            // "(grey)" mark.
            return s.Line(HostShell.PathOf(c.transform) + "/card").Contains("(grey)");
        }

        [Fact]
        public void CoveredCardIsBlockedUntilEveryCoverLeaves()
        {
            using var s = fixture.NewGame();
            EnterGame(s);
            // Card 5 lies under cards 10, 11 and 12.
            var under = Card(5);
            // With only 10, or 10 and 11, gone, card 12 still covers card 5, so it stays grey and
            // a pick of it must not reach the tray.
            foreach (var id in new[] { 10, 11 })
            {
                Pick(s, Card(id));
                Assert.True(Grey(s, under));
                Pick(s, under);
                Assert.DoesNotContain(under, Tray());
            }
            Pick(s, Card(12));
            Assert.False(Grey(s, under));
            Pick(s, under);
            // Once card 5 is free, the pick puts it in the tray, or it is already removed if it
            // completed a triple.
            Assert.True(Tray().Contains(under) || under.IsRemoved);
        }

        [Fact]
        public void ThreeAlikeClear()
        {
            using var s = fixture.NewGame();
            EnterGame(s);
            // Play by the clearing strategy until a pick completes a triple.
            List<CardBase> triple = null;
            // There are at most 12 picks, one per stage 1 card, and the loop stops at the first
            // triple.
            for (int i = 0; i < 12 && triple == null; i++)
            {
                s.WaitUntil(() => FreeCards().Count > 0, 2);
                var c = Choose(false);
                // The same-type tray cards are taken before the pick, because a completing pick
                // clears them from the tray.
                var same = Tray().Where(t => t.CardType == c.CardType).Append(c).ToList();
                Pick(s, c);
                if (same.Count == 3) triple = same;
            }
            Assert.NotNull(triple);
            Assert.DoesNotContain(Tray(), t => triple.Contains(t));
            s.Run("wait 1");
            // Unity's bool conversion gives false for a destroyed object, so !c holds only once
            // each cleared card is destroyed.
            Assert.All(triple, c => Assert.True(!c, "cleared cards leave the scene"));

        }

        [Fact]
        public void TheSeventhTrayCardEndsTheRound()
        {
            using var s = fixture.NewGame();
            EnterGame(s);
            Assert.True(PlayToLose(s));
            // The round ends at exactly seven tray cards, no more.
            Assert.Equal(7, Tray().Count);
        }

        [Fact]
        public void UndoOfAParkedCardSendsItBackToItsTempSlot()
        {
            using var s = fixture.NewGame();
            EnterGame(s);
            var card = Choose(true);
            Pick(s, card);
            Assert.True(UseTool(s, "btn_tempCard"));
            Assert.Contains(card, Board.tempCards);
            // The 0.6 s wait lets the move to the slot finish before its position is read.
            s.Run("wait 0.6");
            var slot = card.transform.position;
            Assert.Equal(s.Find("MainGame/tempGrid/temp_0").transform.position, slot);
            // Picked again from the slot, then undone: back on the slot, free, not in the layout.
            Pick(s, card);
            Assert.Contains(card, Tray());
            Assert.True(UseTool(s, "btn_moveBackCard"));
            s.Run("wait 0.6");
            Assert.DoesNotContain(card, Tray());
            // Undo returns the card to its slot as a free card, not to the layout in Board.cards.
            Assert.DoesNotContain(card, Board.cards);
            Assert.Contains(card, FreeCards());
            Assert.Equal(slot, card.transform.position);
        }

        [Fact]
        public void ShuffleKeepsEachTypeCountAndTheCovers()
        {
            using var s = fixture.NewGame();
            EnterGame(s);
            Pick(s, Choose(false));
            // Builds a type-ordered string such as "1x3,2x3" (type x count), so an unchanged
            // string means no type's count changed.
            string Counts() => string.Join(",", Board.cards.GroupBy(c => c.CardType).OrderBy(g => g.Key).Select(g => g.Key + "x" + g.Count()));
            var before = Counts();
            var covers = Board.cards.ToDictionary(c => c, c => c.parentCards.Count);
            var places = Board.cards.ToDictionary(c => c, c => c.transform.position);
            Assert.True(UseTool(s, "btn_shuffleCards"));
            s.Run("wait 2.5");
            Assert.Equal(before, Counts());
            Assert.All(Board.cards, c => Assert.Equal(covers[c], c.parentCards.Count));
            // A card must be grey exactly when it has covering cards, so the shuffle keeps greying
            // in step with covers.
            Assert.All(Board.cards, c => Assert.Equal(covers[c] > 0, Grey(s, c)));
            // Each card stays within 0.01 of its place, so the shuffle moved types, not cards.
            Assert.All(Board.cards, c => Assert.True(Vector3.Distance(places[c], c.transform.position) < 0.01f));
        }

        [Fact]
        public void ClearingStageOneBringsStageTwoAndOnlyItsClearWins()
        {
            using var s = fixture.NewGame();
            EnterGame(s);
            long passes = MainGameData.Instance.PassNum;
            ClearStage(s);
            // Clearing stage 1 shows no win screen and adds no pass.
            Assert.Null(s.Find(WinScreen));
            Assert.Equal(passes, MainGameData.Instance.PassNum);
            // Stage 2 slides in: Level1_2's 18 cards with stage 2's item types.
            Assert.True(s.WaitUntil(() => Ready() && Board.cards.Count > 0, 5));
            var level = DataManagerBase<StageDataManager, StageVO>.Instance.GetStageDataByID(MainGameData.Instance.CurrentStage);
            Assert.Equal(18, Board.cards.Count);
            // Every stage 2 card type must be in the current stage's stage2Item list.
            Assert.All(Board.cards, c => Assert.Contains(c.CardType, level.stage2Item));
            Assert.True(PlayToWin(s));
            // Only the stage 2 clear adds a pass, and exactly one.
            Assert.Equal(passes + 1, MainGameData.Instance.PassNum);
        }
    }
}
