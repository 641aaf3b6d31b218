// Stand-in for DOTween's shortcut and settings extension methods.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float p) => p == 1f ? b : a + (b - a) * p;
        static float Lerp(float a, float b, float p) => p == 1f ? b : a + (b - a) * p;

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            TweenManager.Add(new Tweener(), target, duration, () => { var a = target.localScale; return p => target.localScale = Lerp(a, endValue, p); });

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
            TweenManager.Add(new Tweener(), target, duration, () => { var a = target.position; return p => target.position = Lerp(a, endValue, p); });

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration) =>
            TweenManager.Add(new Tweener(), target, duration, () => { var a = target.localPosition; return p => target.localPosition = Lerp(a, endValue, p); });

        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration) =>
            TweenManager.Add(new Sequence(), target, duration, () =>
            {
                var a = target.position;
                return p =>
                {
                    // A numJumps below 1 is used as given here, so 0 gives no arc; DOTween raises
                    // it to 1.
                    float f = p * numJumps % 1f;
                    target.position = p == 1f ? endValue : Lerp(a, endValue, p) + new Vector3(0f, 4f * jumpPower * f * (1f - f), 0f);
                };
            });

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            TweenManager.Add(new Tweener(), target, duration, () => { var a = target.alpha; return p => target.alpha = Lerp(a, endValue, p); });

        public static Tweener DOFade(this Image target, float endValue, float duration) =>
            TweenManager.Add(new Tweener(), target, duration, () =>
            {
                var a = target.color.a;
                return p => { var c = target.color; c.a = Lerp(a, endValue, p); target.color = c; };
            });

        public static int DOComplete(this Component target, bool withCallbacks = false)
        {
            var list = TweenManager.Of(target);
            foreach (var t in list)
                if (!t.done) t.Complete();
            return list.Count;
        }

        public static int DORestart(this Component target, bool includeDelay = true)
        {
            var list = TweenManager.Of(target);
            foreach (var t in list) t.Restart(includeDelay);
            return list.Count;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }
}
