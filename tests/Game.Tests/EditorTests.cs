/*
 * Drives the stage editor on a layout named j20test with mouse commands in screen pixels, where
 * (540, 960) is editor position (0, 0). Cards snap to a grid, and a newer overlapping card greys
 * the one it covers and raises the row count. The save is read back through Resources and reopened
 * in the editor. Deletion by right click and by alt click, clearing, and parent links from a chain
 * of overlaps follow on the same layout.
 */
using System.Linq;
using Game.Tests.Support;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class EditorTests : IClassFixture<GameFixture>
    {
        private readonly GameFixture fx;
        public EditorTests(GameFixture fx) { this.fx = fx; }

        [Fact]
        public void J20_EditorPlacesDeletesAndSavesALayoutTheGameLoads()
        {
            // The file the layout is saved to and loaded from; it is removed in finally so the
            // next run does not open with this run's cards.
            var file = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", "StageData", "j20test.json");
            using var s = fx.NewGame();
            try
            {
                s.Start(editor: true, layout: "j20test");
                s.Run("mouse 540 960 left");            // (0,0)
                s.Run("mouse 587 1013 left");           // (47,53) snaps to (50,50), covers the first
                s.Run("type StageEditor/x_range 100");
                s.Run("mouse 810 960 left");            // x 270 snaps to 300 on a 100 grid
                var show = s.Show();
                Assert.Contains("StageEditor/text \"3张\"", show);
                Assert.Contains("StageEditor/rowNumText \"2层\"", show);
                Assert.Contains("cardGroup/card(Clone)/image (grey)", show);
                Assert.DoesNotContain("card(Clone)#2/image (grey)", show);

                s.Run("mouse 10 10 right");             // deletes the newest
                s.Run("click StageEditor/btn_save");
                s.Scene.SaveEditorLayout();             // what the host does on quit
                var saved = Resources.Load<StageInfoData>("StageData/j20test").cardData;
                Assert.Equal(2, saved.Count);
                // Once the newest card is gone, two remain. Card 1 lists card 2, the card covering
                // it, as its only parent, and card 2 keeps its snapped position of (50, 50).
                Assert.Equal(new[] { 2 }, saved.Single(c => c.id == 1).parents);
                Assert.Empty(saved.Single(c => c.id == 2).parents);
                Assert.Equal(new Vector2(50, 50), saved.Single(c => c.id == 2).pos);

                s.Start(editor: true, layout: "j20test");  // the saved layout opens where it was placed
                Assert.Equal(new Vector3(50, 50, 0), StageEditor.Instance.cards.Single(c => c.CardId == 2).transform.localPosition);

                // Screen (590, 1010) is editor (50, 50), which is on card 2, so the alt click
                // takes the counts down to 1张 and 1层 and leaves nothing grey.
                s.Run("mouse 590 1010 left alt");       // deletes the card under the cursor
                show = s.Show();
                Assert.Contains("StageEditor/text \"1张\"", show);
                Assert.Contains("StageEditor/rowNumText \"1层\"", show);
                Assert.DoesNotContain("(grey)", show);

                // Clear empties the counts; a card already under the new one through others gets no direct link.
                s.Run("mouse 590 1010 left");
                s.Run("click StageEditor/btn_clear");
                s.Run("wait 0.1");
                Assert.Contains("StageEditor/text \"0张\"", s.Show());
                Assert.Contains("StageEditor/rowNumText \"1层\"", s.Show());
                foreach (var x in new[] { 540, 490, 540, 590 })   // x 0, -50, 0, 50: each covers the one before
                    s.Run("mouse " + x + " 960 left");
                Assert.Contains("StageEditor/rowNumText \"4层\"", s.Show());
                // Traced: card 1 is at x 0, card 2 at -50 covers it, card 3 at 0 covers card 2 and
                // so reaches card 1 only through it, and card 4 at 50 tops the stack. Card 1's
                // direct parents therefore stay [2].
                Assert.Equal(new[] { 2 }, StageEditor.Instance.cards.Single(c => c.CardId == 1).parentCards.Select(c => c.CardId));
            }
            finally
            {
                System.IO.File.Delete(file);
            }
        }
    }
}
