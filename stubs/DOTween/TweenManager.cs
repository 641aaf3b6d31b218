// Stand-in for DOTween's tween manager and its hidden updater object.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static TweenUpdater updater;

        internal static T Add<T>(T t, UnityEngine.Object target, float duration, Func<Action<float>> startup) where T : Tween
        {
            if (updater == null)
            {
                var go = new GameObject("[DOTween]");
                updater = go.AddComponent<TweenUpdater>();
                UnityEngine.Object.DontDestroyOnLoad(go);
            }
            t.target = target;
            t.duration = duration;
            t.startup = startup;
            tweens.Add(t);
            return t;
        }

        internal static void Kill(Tween t)
        {
            t.done = true;
            tweens.Remove(t);
        }

        internal static List<Tween> Of(UnityEngine.Object target) => tweens.FindAll(t => (object)t.target == target);

        internal static void Update(float dt)
        {
            foreach (var t in tweens.ToArray())
                if (!t.done) t.Step(dt);
        }

        internal static void ResetState()
        {
            tweens.Clear();
            updater = null;
        }
    }

    internal sealed class TweenUpdater : MonoBehaviour
    {
        /// <summary>
        /// Tweens advance only here, in Update with scaled Time.deltaTime; DOTween can also run
        /// them in LateUpdate or FixedUpdate, or on unscaled time.
        /// </summary>
        void Update() => TweenManager.Update(Time.deltaTime);
    }
}
