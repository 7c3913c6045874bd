// Stand-in for DOTween's UI module: fading a UI Image
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return ShortcutExtensions.To(target, duration, () => target.color.a, a =>
            {
                Color c = target.color;
                c.a = a;
                target.color = c;
            }, (s, p) => s + (endValue - s) * p);
        }
    }
}
