// Stand-in for DOTween: tweens advanced by the engine frame loop (delay, ease, loops, callbacks, kill)
using System;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal float delay;
        internal bool unscaled;
        internal Ease ease = Ease.Unset;
        internal AnimationCurve curve;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal TweenCallback onComplete;
        internal bool active = true;
        private bool started;
        private float position;
        private int completedLoops;

        // Captures the start value when the tween starts (after its delay).
        internal abstract void Startup();

        // Applies the eased progress (0..1, may overshoot with a curve).
        internal abstract void Apply(float easedProgress);

        internal virtual bool TargetDestroyed()
        {
            return target is UnityEngine.Object o && o == null;
        }

        public void Kill(bool complete = false)
        {
            if (!active)
            {
                return;
            }
            if (complete)
            {
                if (!started)
                {
                    started = true;
                    Startup();
                }
                active = false;
                ApplyAt(loops < 0 ? 0 : loops - 1, 1f);
                onComplete?.Invoke();
            }
            active = false;
        }

        internal void Advance(float dt)
        {
            if (!active)
            {
                return;
            }
            if (delay > 0f)
            {
                delay -= dt;
                if (delay > 0f)
                {
                    return;
                }
                dt = -delay;
                delay = 0f;
            }
            if (!started)
            {
                started = true;
                Startup();
            }
            position += dt;
            while (active)
            {
                if (duration > 0f && position < duration)
                {
                    ApplyAt(completedLoops, position / duration);
                    return;
                }
                position = duration > 0f ? position - duration : 0f;
                completedLoops++;
                if (loops >= 0 && completedLoops >= loops)
                {
                    ApplyAt(completedLoops - 1, 1f);
                    active = false;
                    onComplete?.Invoke();
                    return;
                }
                if (duration <= 0f)
                {
                    // An infinite loop of zero length would never finish a frame.
                    ApplyAt(completedLoops - 1, 1f);
                    return;
                }
            }
        }

        private void ApplyAt(int loopIndex, float fraction)
        {
            float p = loopType == LoopType.Yoyo && loopIndex % 2 == 1 ? 1f - fraction : fraction;
            Apply(Evaluate(p));
        }

        private float Evaluate(float p)
        {
            if (curve != null)
            {
                // The curve is read at p as it stands, whereas DOTween stretches p over the time
                // of the curve's last key, so the two agree only for curves that end at time 1.
                return curve.Evaluate(p);
            }
            switch (ease)
            {
                case Ease.Linear:
                    return p;
                case Ease.InQuad:
                    return p * p;
                case Ease.InOutQuad:
                    return p < 0.5f ? 2f * p * p : -1f + (4f - 2f * p) * p;
                default:
                    return -p * (p - 2f);
            }
        }
    }

    public class Tweener : Tween
    {
        private readonly Action startup;
        private readonly Action<float> apply;

        internal Tweener(object target, float duration, Action startup, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            this.apply = apply;
        }

        internal override void Startup()
        {
            startup();
        }

        internal override void Apply(float easedProgress)
        {
            apply(easedProgress);
        }
    }
}
