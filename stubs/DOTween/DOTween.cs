// Stand-in for DOTween (DG.Tweening): Transform and Image tweens driven by a hidden MonoBehaviour in the frame loop, with eases and callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Unset,
        OutQuad,
        InCubic,
        OutCubic
    }

    public abstract class Tween
    {
        internal object target;
        internal object id;
        internal float duration;
        internal float elapsed;
        internal bool started;
        internal bool isPlaying = true;
        internal bool killed;
        internal Ease ease = Ease.OutQuad; // DOTween's default ease
        internal TweenCallback onComplete;
        internal TweenCallback onUpdate;

        /// <summary>
        /// Only flags the tween, which leaves the list at the next tick; unlike DOTween's
        /// Kill(true), it never jumps to the end value or fires OnComplete.
        /// </summary>
        public void Kill()
        {
            killed = true;
        }

        internal abstract void Begin();
        internal abstract void Apply(float eased);
    }

    public abstract class Tweener : Tween
    {
    }

    internal sealed class Tweener<T> : Tweener
    {
        private readonly Func<T> getter;
        private readonly Action<T> setter;
        private readonly Func<T, T, float, T> lerp;
        private readonly T endValue;
        private T startValue;

        public Tweener(object target, Func<T> getter, Action<T> setter, Func<T, T, float, T> lerp, T endValue, float duration)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.lerp = lerp;
            this.endValue = endValue;
            this.duration = duration;
        }

        internal override void Begin() { startValue = getter(); }
        internal override void Apply(float eased) { setter(lerp(startValue, endValue, eased)); }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease == Ease.Unset ? Ease.OutQuad : ease;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(new Tweener<Vector3>(target, () => target.position, v => target.position = v, LerpV3, endValue, duration));
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return DOTween.Add(new Tweener<float>(target, () => target.position.x, x =>
            {
                Vector3 p = target.position;
                target.position = new Vector3(x, p.y, p.z);
            }, LerpF, endValue, duration));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(new Tweener<Vector3>(target, () => target.localScale, v => target.localScale = v, LerpV3, endValue, duration));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static int DOKill(this Transform target)
        {
            return DOTween.KillTarget(target);
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return DOTween.Add(new Tweener<Color>(target, () => target.color, c => target.color = c, LerpColor, endValue, duration));
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            if (endValue > 1f) endValue = 1f;
            else if (endValue < 0f) endValue = 0f;
            return DOTween.Add(new Tweener<float>(target, () => target.fillAmount, f => target.fillAmount = f, LerpF, endValue, duration));
        }

        private static float LerpF(float a, float b, float t) { return a + (b - a) * t; }

        private static Vector3 LerpV3(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        private static Color LerpColor(Color a, Color b, float t)
        {
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
    }

    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static DOTweenRunner runner;

        static DOTween()
        {
            Engine.Resetting += () =>
            {
                tweens.Clear();
                runner = null;
            };
        }

        /// <summary>
        /// Matches only tweens whose id equals the argument, whereas DOTween.Play also matches by a
        /// tween's target.
        /// </summary>
        public static int Play(object id)
        {
            int count = 0;
            foreach (Tween t in tweens)
            {
                if (!t.killed && id != null && id.Equals(t.id) && !t.isPlaying)
                {
                    t.isPlaying = true;
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Matches only tweens whose id equals the argument, whereas DOTween.Pause also matches by
        /// a tween's target.
        /// </summary>
        public static int Pause(object id)
        {
            int count = 0;
            foreach (Tween t in tweens)
            {
                if (!t.killed && id != null && id.Equals(t.id) && t.isPlaying)
                {
                    t.isPlaying = false;
                    count++;
                }
            }
            return count;
        }

        internal static Tweener Add(Tweener t)
        {
            if (runner == null)
            {
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenRunner>();
            }
            tweens.Add(t);
            return t;
        }

        internal static int KillTarget(object target)
        {
            int count = 0;
            foreach (Tween t in tweens)
            {
                if (!t.killed && ReferenceEquals(t.target, target))
                {
                    t.killed = true;
                    count++;
                }
            }
            return count;
        }

        internal static void Tick(float deltaTime)
        {
            // Tweens created during this tick (e.g. in OnComplete) start at the next one.
            Tween[] snapshot = tweens.ToArray();
            foreach (Tween t in snapshot)
            {
                if (t.killed || !t.isPlaying) continue;
                if (t.target is UnityEngine.Object o && o == null)
                {
                    t.killed = true;
                    continue;
                }
                if (!t.started)
                {
                    t.started = true;
                    t.Begin();
                }
                t.elapsed += deltaTime;
                float p = t.duration <= 0f ? 1f : Math.Min(1f, t.elapsed / t.duration);
                t.Apply(Evaluate(t.ease, p));
                Invoke(t.onUpdate);
                if (p >= 1f && !t.killed)
                {
                    t.killed = true;
                    Invoke(t.onComplete);
                }
            }
            tweens.RemoveAll(t => t.killed);
        }

        private static void Invoke(TweenCallback callback)
        {
            if (callback == null) return;
            try
            {
                callback();
            }
            catch (Exception e)
            {
                // DOTween's safe mode: a throwing callback is reported and the other tweens keep running.
                Engine.Report(e);
            }
        }

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.OutQuad: return t * (2f - t);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: { float u = t - 1f; return u * u * u + 1f; }
                default: return t * (2f - t);
            }
        }
    }

    internal class DOTweenRunner : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Tick(Time.deltaTime);
        }
    }
}
