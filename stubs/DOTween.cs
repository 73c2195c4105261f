// Stand-in for DOTween (DG.Tweening): the tweens the scripts start (an AudioSource's volume, a
// Transform's scale), advanced each frame after their delay by a hidden object, with OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { OutQuad, OutElastic }

    public delegate void TweenCallback();

    public class Tween
    {
        internal Component target;
        internal float delay;
        internal float duration;
        internal float elapsed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal Action start;
        internal Action<float> apply;
        internal bool started;
    }

    public class Tweener : Tween { }

    public class TweenParams
    {
        internal Ease ease = Ease.OutQuad;
        internal float delay;

        public TweenParams SetEase(Ease ease) { this.ease = ease; return this; }

        public TweenParams SetDelay(float delay) { this.delay = delay; return this; }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetAs<T>(this T t, TweenParams p) where T : Tween
        {
            t.ease = p.ease;
            t.delay = p.delay;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            float from = 0;
            return DOTween.Add(target, duration, () => from = target.volume, t => target.volume = from + (endValue - from) * t);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return DOTween.Add(target, duration, () => from = target.localScale, t => target.localScale = from + (endValue - from) * t);
        }

        /// <summary>
        /// The complete argument is ignored in this stub, which only removes the tweens; in
        /// DOTween, passing true first brings them to their end values and fires OnComplete.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.tweens.RemoveAll(t => ReferenceEquals(t.target, target));
        }
    }

    public class DOTween : MonoBehaviour
    {
        internal static List<Tween> tweens = new List<Tween>();
        static DOTween runner;

        internal static Tweener Add(Component target, float duration, Action start, Action<float> apply)
        {
            if (runner == null)
            {
                tweens.Clear();
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTween>();
            }
            var tween = new Tweener { target = target, duration = duration, start = start, apply = apply };
            tweens.Add(tween);
            return tween;
        }

        void Update()
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.target == null)
                {
                    tweens.Remove(t);
                    continue;
                }
                t.elapsed += Time.deltaTime;
                if (t.elapsed < t.delay) continue;
                if (!t.started)
                {
                    t.started = true;
                    t.start();
                }
                float p = t.duration <= 0 ? 1 : Mathf.Clamp01((t.elapsed - t.delay) / t.duration);
                t.apply(Evaluate(t.ease, p));
                if (p < 1) continue;
                tweens.Remove(t);
                if (t.onComplete != null) t.onComplete();
            }
        }

        static float Evaluate(Ease ease, float p)
        {
            if (p >= 1) return 1;
            if (ease == Ease.OutElastic) return Mathf.Pow(2, -10 * p) * Mathf.Sin((p * 10 - 0.75f) * 2 * Mathf.PI / 3) + 1;
            return 1 - (1 - p) * (1 - p);
        }
    }
}
