// Stand-in for DOTween's Tween, Tweener, Sequence, Ease and TweenCallback.
using System;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only ten eases exist here, and Linear is the first value; DOTween's Ease has many more, such
    /// as InQuad and InOutSine, and starts with Unset.
    /// </summary>
    public enum Ease { Linear, OutQuad, OutCubic, OutExpo, InOutExpo, InBack, OutBack, OutElastic, InBounce, OutBounce }

    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal float duration, delay, waited, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal Func<Action<float>> startup;
        internal Action<float> apply;
        internal bool done;

        internal void Step(float dt)
        {
            if (target == null) { TweenManager.Kill(this); return; }
            if (waited < delay)
            {
                waited += dt;
                if (waited < delay) return;
                dt = waited - delay;
            }
            if (apply == null) apply = startup();
            elapsed += dt;
            if (elapsed >= duration) Complete();
            else apply(Evaluate(ease, elapsed / duration));
        }

        internal void Complete()
        {
            if (apply == null) apply = startup();
            apply(1f);
            TweenManager.Kill(this);
            if (onComplete == null) return;
            try { onComplete(); }
            catch (Exception e) { UnityEngine.Debug.LogException(e); }
        }

        internal void Restart(bool includeDelay)
        {
            if (apply != null) apply(0f);
            elapsed = 0f;
            if (includeDelay) waited = 0f;
        }

        static float Bounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1f / d) return n * t * t;
            if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }

        internal static float Evaluate(Ease ease, float t)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutQuad: return 1f - (1f - t) * (1f - t);
                case Ease.OutCubic: return 1f - (1f - t) * (1f - t) * (1f - t);
                case Ease.OutExpo: return t >= 1f ? 1f : 1f - MathF.Pow(2f, -10f * t);
                case Ease.InOutExpo:
                    if (t <= 0f || t >= 1f) return t;
                    return t < 0.5f ? MathF.Pow(2f, 20f * t - 10f) / 2f : (2f - MathF.Pow(2f, -20f * t + 10f)) / 2f;
                case Ease.InBack: return t * t * ((s + 1f) * t - s);
                case Ease.OutBack: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
                case Ease.OutElastic:
                    if (t <= 0f || t >= 1f) return t;
                    return MathF.Pow(2f, -10f * t) * MathF.Sin((t - 0.075f) * 2f * MathF.PI / 0.3f) + 1f;
                case Ease.InBounce: return 1f - Bounce(1f - t);
                default: return Bounce(t);
            }
        }
    }

    public sealed class Tweener : Tween { }

    public sealed class Sequence : Tween { }
}
