// Stand-in for DOTween: the Transform and RectTransform shortcuts (move, scale, shake, anchor, size)
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        private static readonly System.Random random = new System.Random();

        internal static Tweener To<T>(object target, float duration, Func<T> get, Action<T> set, Func<T, float, T> lerpFromStart)
        {
            T start = default(T);
            return DOTween.Add(new Tweener(target, duration, () => start = get(), p => set(lerpFromStart(start, p))));
        }

        private static float Lerp(float a, float b, float p)
        {
            return a + (b - a) * p;
        }

        private static Vector3 Lerp(Vector3 a, Vector3 b, float p)
        {
            return new Vector3(Lerp(a.x, b.x, p), Lerp(a.y, b.y, p), Lerp(a.z, b.z, p));
        }

        private static Vector2 Lerp(Vector2 a, Vector2 b, float p)
        {
            return new Vector2(Lerp(a.x, b.x, p), Lerp(a.y, b.y, p));
        }

        /// <summary>
        /// The snapping flag is ignored here and in the other shortcuts; DOTween rounds the tweened
        /// values to whole numbers when it is set.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return To(target, duration, () => target.position, v => target.position = v, (s, p) => Lerp(s, endValue, p));
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return To(target, duration, () => target.localPosition.x, x =>
            {
                Vector3 v = target.localPosition;
                v.x = x;
                target.localPosition = v;
            }, (s, p) => Lerp(s, endValue, p));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, duration, () => target.localScale, v => target.localScale = v, (s, p) => Lerp(s, endValue, p));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        // Random offsets around the scale at start, vibrato changes a second, fading to the
        // original value when fadeOut is set; ends exactly on the original value.
        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            Vector3 original = Vector3.zero;
            int shakes = Math.Max(2, (int)Math.Round(vibrato * duration));
            Vector3[] offsets = new Vector3[shakes];
            Tweener t = new Tweener(target, duration, () =>
            {
                original = target.localScale;
                for (int i = 0; i < shakes; i++)
                {
                    // The randomness argument is ignored, so each offset direction is drawn fully
                    // at random, whereas DOTween uses it to limit how far each new direction may
                    // turn from the last.
                    Vector3 dir = new Vector3((float)(random.NextDouble() * 2 - 1), (float)(random.NextDouble() * 2 - 1), (float)(random.NextDouble() * 2 - 1));
                    float len = (float)Math.Sqrt(dir.x * dir.x + dir.y * dir.y + dir.z * dir.z);
                    float s = len > 0.0001f ? strength / len : 0f;
                    offsets[i] = new Vector3(dir.x * s, dir.y * s, dir.z * s);
                }
            }, p =>
            {
                if (p >= 1f)
                {
                    target.localScale = original;
                    return;
                }
                int i = Math.Min(shakes - 1, (int)(p * shakes));
                float k = fadeOut ? 1f - p : 1f;
                Vector3 o = offsets[i];
                target.localScale = new Vector3(original.x + o.x * k, original.y + o.y * k, original.z + o.z * k);
            });
            t.ease = Ease.Linear;
            return DOTween.Add(t);
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return To(target, duration, () => target.anchoredPosition, v => target.anchoredPosition = v, (s, p) => Lerp(s, endValue, p));
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return To(target, duration, () => target.anchoredPosition.x, x =>
            {
                Vector2 v = target.anchoredPosition;
                v.x = x;
                target.anchoredPosition = v;
            }, (s, p) => Lerp(s, endValue, p));
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return To(target, duration, () => target.sizeDelta, v => target.sizeDelta = v, (s, p) => Lerp(s, endValue, p));
        }
    }
}
