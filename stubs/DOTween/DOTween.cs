// Stand-in for DOTween: the registry of live tweens, advanced once a frame through EngineHost.FrameHooks
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static readonly Action<float, float> hook = Update;

        internal static Tweener Add(Tweener tween)
        {
            // Registered again if an engine reset cleared the hooks.
            if (!EngineHost.FrameHooks.Contains(hook))
            {
                EngineHost.FrameHooks.Add(hook);
            }
            tweens.Add(tween);
            return tween;
        }

        private static void Update(float deltaTime, float unscaledDeltaTime)
        {
            Tween[] live = tweens.ToArray();
            foreach (Tween t in live)
            {
                if (!t.active)
                {
                    continue;
                }
                if (t.TargetDestroyed())
                {
                    t.active = false;
                    continue;
                }
                try
                {
                    t.Advance(t.unscaled ? unscaledDeltaTime : deltaTime);
                }
                catch (Exception e)
                {
                    t.active = false;
                    Debug.LogException(e);
                }
            }
            tweens.RemoveAll(t => !t.active);
        }
    }
}
