using System.Reflection;
using Game.Tests.Support;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class HelperTests : IClassFixture<GameFixture>
    {
        private readonly GameFixture fx;
        public HelperTests(GameFixture fx) { this.fx = fx; }

        /// <summary>
        /// Fills private fields that the components read. Only fields declared on the object's own
        /// runtime type are searched, so a private field of a base class or a misspelt name makes
        /// GetField return null, and SetValue then throws.
        /// </summary>
        private static void Set(object o, string field, object value)
        {
            o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(o, value);
        }

        /// <summary>
        /// Makes a bare RectTransform, attached to the parent without keeping its world position
        /// and sized through sizeDelta.
        /// </summary>
        private static RectTransform Rect(string name, Transform parent = null, float w = 0, float h = 0)
        {
            var rt = (RectTransform)new GameObject(name, typeof(RectTransform)).transform;
            if (parent != null) rt.SetParent(parent, false);
            rt.sizeDelta = new Vector2(w, h);
            return rt;
        }

        /// <summary>
        /// Runs n engine frames of HostShell.FrameTime each, so every wait in these tests is
        /// counted in frames, not seconds.
        /// </summary>
        private static void Frames(int n) { for (int i = 0; i < n; i++) EngineHost.RunFrame(HostShell.FrameTime); }

        [Fact]
        public void J22_TransitionsAndButtonSound()
        {
            using var s = fx.NewGame();
            int clicks = 0;
            var button = new GameObject("j22button", typeof(RectTransform), typeof(Button)).GetComponent<Button>();
            button.AddListener(() => clicks++);
            Assert.Equal("", s.Run("click j22button"));   // the click sound's row exists
            Assert.Equal(1, clicks);

            var loading = SceneLoading.Instance;
            // The loading panel is private, so it is read by reflection to check that PlayEnter
            // shows it at once and that PlayExit hides it again without a second enter callback.
            var panel = (GameObject)typeof(SceneLoading).GetField("gob_loadingPanel", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(loading);
            int entered = 0;
            loading.PlayEnter(() => entered++);
            Assert.True(panel.activeSelf);
            Assert.True(s.WaitUntil(() => entered == 1, 2));
            loading.PlayExit();
            Assert.True(s.WaitUntil(() => !panel.activeSelf, 2));
            Assert.Equal(1, entered);

            var ui = new GameObject("LoadingUI").AddComponent<LoadingUI>();
            var self = Rect("self", ui.transform);
            var mask = new GameObject("mask");
            Set(ui, "target", Rect("target", null, 100, 200));
            Set(ui, "self", self);
            Set(ui, "mask", mask);
            Set(ui, "bg", new GameObject("bg", typeof(RectTransform), typeof(Image)).GetComponent<Image>());
            Set(ui, "curve", AnimationCurve.Linear(0, 0, 1, 1));
            Frames(1);
            Assert.False(self.gameObject.activeSelf);
            bool opened = false, closed = false;
            ui.PlayOpen(() => opened = true);
            // Right after PlayOpen, the view is four times the 100 by 200 target, that is 400 by
            // 800; after 70 frames it has shrunk to zero and called back.
            Assert.Equal(new Vector2(400, 800), self.sizeDelta);
            Frames(70);
            Assert.True(opened);
            Assert.Equal(Vector2.zero, self.sizeDelta);
            Time.timeScale = 0;    // the close runs on real time, as the open does
            ui.PlayClose(() => closed = true);
            // At 62 frames into the close, the view and the mask are already hidden but the
            // callback has not run yet; it runs within the next 8 frames.
            Frames(62);
            Assert.False(self.gameObject.activeSelf);
            Assert.False(mask.activeSelf);
            Assert.False(closed);
            Frames(8);
            Assert.True(closed);
        }

        [Fact]
        public void J22_FlyToAndScrolling()
        {
            EngineHost.Reset();
            var helper = new GameObject("MoveToHelper").AddComponent<MoveToHelper>();
            int ended = 0;
            helper.OnEffectMoveEnd += k => ended++;
            // A coin flown from x 0 to 100 over 0.2 s is strictly between the ends after 3 frames.
            // After 15 frames in all, it has ended once, is hidden and stands within 10 of the
            // end.
            var fly = helper.MoveTo("coin", "Effect/coin", Vector3.zero, new Vector3(100, 0, 0), 0.2f);
            Frames(3);
            Assert.InRange(fly.position.x, 1, 99);
            Frames(12);
            Assert.Equal(1, ended);
            Assert.False(fly.gameObject.activeSelf);
            Assert.InRange(fly.position.x, 90, 100);
            // A second fly with the same name and path hands back the same transform, so a
            // finished effect object is reused.
            Assert.Same(fly, helper.MoveTo("coin", "Effect/coin", Vector3.zero, Vector3.one, 0.2f));
            var kept = new GameObject("kept").transform;   // not hidden at the end: it stands on the end point
            helper.MoveTo(kept, new Vector3(100, 0, 0), "kept", 0.2f, Vector3.one, false);
            Frames(15);
            Assert.True(kept.gameObject.activeSelf && kept.position == new Vector3(100, 0, 0) && kept.localScale == Vector3.zero);

            // A 100 by 300 view whose content hangs from its top edge, so a larger
            // anchoredPosition.y shows items further down the list.
            var view = Rect("view", null, 100, 300);
            var scroll = view.gameObject.AddComponent<ScrollRect>();
            scroll.content = Rect("content", view, 0, 0);
            scroll.content.anchorMin = new Vector2(0, 1);    // as a scroll view's content: top, stretched
            scroll.content.anchorMax = Vector2.one;
            scroll.content.pivot = new Vector2(0, 1);
            var list = Rect("list").gameObject.AddComponent<ScrollViewportExtend>();
            list.scrollRect = scroll;
            list.content = scroll.content;
            Set(list, "ItemPrefab", new GameObject("item", typeof(RectTransform)));
            Set(list, "cellSize", new Vector2(100, 100));
            Set(list, "arrangement", ScrollViewportExtend.Arrangement.TopToBottom);
            Set(list, "padding", new ScrollViewportExtend.MyPadding());
            int filled = 0;
            list.OnInitialzeItem = (go, i) => filled++;
            // Twenty 100-high items make the content 2000 high, yet only five item objects exist
            // for the 300-high view. Each object sits 100 below the one before, so item 03 is at y
            // -300.
            list.Init(20);
            Assert.Equal(2000, scroll.content.sizeDelta.y);
            Assert.Equal(5, scroll.content.childCount);
            Assert.Equal(new Vector3(0, -300, 0), scroll.content.Find("03").localPosition);
            scroll.content.anchoredPosition = new Vector2(0, 350);
            // With the content moved 350 up, the first row in view is row 3, and the five objects
            // now carry the names 03 to 07. The count of 8 fills is the five from Init plus three
            // for rows 05 to 07.
            Frames(1);
            var names = new List<string>();
            foreach (Transform t in scroll.content) names.Add(t.name);
            names.Sort();
            Assert.Equal(new[] { "03", "04", "05", "06", "07" }, names);
            Assert.Equal(8, filled);

            var mover = view.gameObject.AddComponent<ScrollRectMoveToHelper>();
            bool moved = false;
            var set = new ScrollRectMoveToHelper.MoveToSet
            {
                orientation = ScrollRectMoveToHelper.Orientation.Vertical,
                smoothing = new ScrollRectMoveToHelper.MoveToSmoothingData(0.1f, AnimationCurve.Linear(0, 0, 1, 1)),
            };
            scroll.verticalNormalizedPosition = 1;
            // A smoothed move of 0.1 s from the top toward item 05 ends within 10 frames and
            // leaves the list scrolled down from the top.
            mover.MoveTo((RectTransform)scroll.content.Find("05"), set, () => moved = true);
            Frames(10);
            Assert.True(moved);
            Assert.True(scroll.verticalNormalizedPosition < 1);
            // An instant move calls back too; a move from the bottom divides by the scrollable range.
            var target = Rect("target", null, 100, 100);
            target.anchorMax = Vector2.one;
            target.anchoredPosition = new Vector2(950, -1000);
            moved = false;
            mover.MoveTo(target, new ScrollRectMoveToHelper.MoveToSet { orientation = ScrollRectMoveToHelper.Orientation.Vertical }, () => moved = true);
            Assert.True(moved);
            // 1700 is the scrollable range: 2000 of content less 300 of view. The instant move
            // runs its callback before MoveTo returns.
            Assert.Equal(1 - 1200f / 1700, scroll.verticalNormalizedPosition, 2);
            var wide = Rect("wide", null, 100, 100).gameObject.AddComponent<ScrollRect>();
            wide.content = Rect("wideContent", wide.transform, 500, 100);
            wide.gameObject.AddComponent<ScrollRectMoveToHelper>().MoveTo(target, ScrollRectMoveToHelper.Orientation.Horizontal);
            // The wide view can scroll 400 of its 500-wide content, and the horizontal move toward
            // the same target ends at the far end, 1.
            Assert.Equal(1, wide.horizontalNormalizedPosition, 2);

            // A second Init replaces the items; an item added to an empty list shows.
            list.Init(20);
            Assert.Equal(5, scroll.content.childCount);
            list.Init(0);
            list.AddItem(0);
            Assert.Single(list.GetListChildren());
            // Two a line: MoveTo steps by lines.
            Set(list, "maxPerLine", 2);
            list.Init(16);
            list.MoveTo(9);
            Frames(2);
            Assert.Equal(400, scroll.content.anchoredPosition.y);
            // Fixed rows: columns widen the content and scroll sideways.
            Set(list, "constraint", ScrollViewportExtend.Constraint.FixedRowCount);
            Set(list, "ViewCount", 3);
            Set(list, "maxPerLine", 3);
            list.Init(10);
            // With 3 fixed rows, 10 items need 4 columns (10 / 3 rounded up), and 4 columns of 100
            // make the content 400 wide.
            Assert.Equal(400, scroll.content.sizeDelta.x);
            scroll.content.anchoredPosition = new Vector2(-250, 0);
            Frames(1);
            // Moved 250 to the left, the 100-wide view covers x 250 to 350, which is columns 2 and
            // 3. Item 09, the only item in column 3, therefore has an object.
            Assert.NotNull(scroll.content.Find("09"));
            EngineHost.Reset();
        }

        [Fact]
        public void J22_LongPressClickAndDrag()
        {
            EngineHost.Reset();
            var go = new GameObject("btn", typeof(RectTransform));
            var l = EventTriggerListener.Get(go);
            // Get hands back the listener already on the object instead of adding a second one.
            Assert.Same(l, EventTriggerListener.Get(go));
            int clicks = 0, presses = 0;
            var deltas = new List<Vector2>();
            l.OnClick = g => clicks++;
            l.SetLongFun(g => presses++);
            l.Drag = d => deltas.Add(d);
            var data = new PointerEventData(EventSystem.current);
            ((IPointerEnterHandler)l).OnPointerEnter(data);

            ((IPointerDownHandler)l).OnPointerDown(data);
            ((IPointerUpHandler)l).OnPointerUp(data);
            ((IPointerClickHandler)l).OnPointerClick(data);
            Assert.Equal(1, clicks);

            ((IPointerDownHandler)l).OnPointerDown(data);
            // 14 frames stay under the 0.3 s delay and 24 frames pass it, so by frame 24 only two
            // or three repeats at 0.07 s can have fired.
            Frames(14);
            Assert.Equal(0, presses);       // 0.3 s before the long press starts
            Frames(10);
            Assert.InRange(presses, 2, 3);  // then one every 0.07 s
            ((IPointerUpHandler)l).OnPointerUp(data);
            ((IPointerClickHandler)l).OnPointerClick(data);
            Assert.Equal(1, clicks);        // no click after a long press

            ((IBeginDragHandler)l).OnBeginDrag(new PointerEventData(EventSystem.current) { position = new Vector2(10, 10) });
            ((IDragHandler)l).OnDrag(new PointerEventData(EventSystem.current) { position = new Vector2(20, 15) });
            ((IDragHandler)l).OnDrag(new PointerEventData(EventSystem.current) { position = new Vector2(25, 15) });
            // Each drag delta is measured from the previous drag position, not from where the drag
            // began: (20,15) - (10,10) is (10,5), and then (25,15) - (20,15) is (5,0).
            Assert.Equal(new[] { new Vector2(10, 5), new Vector2(5, 0) }, deltas);
            EngineHost.Reset();
        }

        [Fact]
        public void J22_ScreenFitting()
        {
            EngineHost.Reset();
            var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(CanvasScaler));
            canvas.GetComponent<CanvasScaler>().referenceResolution = new Vector2(720, 1600); // narrower than the 1080x1920 screen
            var match = canvas.AddComponent<ScreenMatch>();
            // ScreenMatch copies its heightRate into the canvas scaler's match value.
            Assert.Equal(match.heightRate, canvas.GetComponent<CanvasScaler>().matchWidthOrHeight);

            var cam = new GameObject("cam").AddComponent<Camera>();
            var scaler = new GameObject("scaler", typeof(RectTransform), typeof(CanvasScaler)).GetComponent<CanvasScaler>();
            scaler.referenceResolution = new Vector2(1080, 1600);
            var dist = cam.gameObject.AddComponent<CameraDistanceControll>();
            Set(dist, "canvasScaler", scaler);

            var root = Rect("root", null, 1080, 1920);
            var bg = Rect("bg", root);
            var fit = root.gameObject.AddComponent<BackGroundMatch>();
            Set(fit, "root", root);
            Set(fit, "rTrans", bg);
            Frames(10);
            // The field of view grows from 40 by the share by which the screen's width-to-height
            // ratio falls short of the scaler's. Here 1080/1600 = 0.675 against 1080/1920 = 0.5625
            // gives 40 + 0.1667 × 40, about 46.67.
            Assert.Equal(40 + (0.675f - 0.5625f) / 0.675f * 40, cam.fieldOfView, 2);
            Assert.Equal(1920f * 1920 / 1080, bg.sizeDelta.x, 1);
            // The background becomes the root's height squared over the root's width in width, and
            // the root's height in height: 1920 × 1920 / 1080 ≈ 3413.3 wide and 1920 high.
            Assert.Equal(1920f, bg.sizeDelta.y, 1);

            // The rank camera's zoom follows each change of the root's width.
            var rankRoot = Rect("rankRoot", null, 1000, 100);
            var rank = new GameObject("rankList", typeof(RectTransform)).AddComponent<RankListMatch>();
            var rankCam = new GameObject("rankCam").AddComponent<Camera>();
            Set(rank, "rTrans", Rect("rankView"));
            Set(rank, "rootTrans", rankRoot);
            Set(rank, "rankListCamera", rankCam);
            Frames(1);
            foreach (var width in new[] { 2000f, 4000f })
            {
                rankRoot.sizeDelta = new Vector2(width, 100);
                Frames(1);
            }
            Assert.Equal(20f, rankCam.orthographicSize, 2);
            EngineHost.Reset();
        }

        [Fact]
        public void J22_StringLerpAndArrayHelpers()
        {
            Assert.Equal("12.3K", StringUtility.GetMoneyStr(12345));
            Assert.Equal("1.23M", StringUtility.GetMoneyStr(1234567));
            // GetIntValue splits on both commas and semicolons and drops the empty piece after the
            // final separator.
            Assert.Equal(new[] { 1, 2, 3, 4 }, "1,2;3,4;".GetIntValue());
            // RemoveSameElement drops the repeated a but keeps the separator after b, which leaves
            // a trailing comma.
            Assert.Equal("a,b,", "a,b,a".RemoveSameElement(','));
            Assert.Equal("<color=#ff0000>5</color>", StringUtility.GetColorStr(Color.red, 5));
            Assert.True(new[] { 1, 2, 3 }.ContainsItem(2));
            Assert.False(new[] { "a", "b" }.ContainsItem("c"));

            EngineHost.Reset();
            var text = new GameObject("num", typeof(RectTransform), typeof(Text)).GetComponent<Text>();
            text.StartCoroutine(LerpUtility.ChangeNumTo(text, 0, 10, AnimationCurve.Linear(0, 0, 1, 1), 0.5f));
            Frames(15);
            // The count runs from 0 to 10 over 0.5 s along a linear curve. After 15 frames the
            // text shows a value strictly between the ends; after 35 frames it shows exactly 10.
            Assert.InRange(int.Parse(text.text), 1, 9);
            Frames(20);
            Assert.Equal("10", text.text);
            EngineHost.Reset();
        }

        [Fact]
        public void J22_IdNumberChecksum()
        {
            Assert.True(IDCardVertifyUtils.Verification("110101200001011232"));
            // A lowercase x is accepted as the check character.
            Assert.True(IDCardVertifyUtils.Verification("11010120000101170x"));
            Assert.False(IDCardVertifyUtils.Verification("110101200001011233"));  // wrong check digit
            Assert.False(IDCardVertifyUtils.Verification("110101200001011720"));  // 0 where X is due
            Assert.False(IDCardVertifyUtils.Verification("11010120000101123"));   // too short
            Assert.False(IDCardVertifyUtils.Verification("1101012000010A1232"));  // a letter in the body
        }
    }
}
