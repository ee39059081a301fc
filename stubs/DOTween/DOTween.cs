// Stand-in for DOTween: tweens that move their values each frame (driven by a MonoBehaviour's
// Update, as DOTween does), eases, delays, sequences and completion callbacks. A tween whose target
// is destroyed stops. Written from the scripts' calls; it is not DOTween's code.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { OutQuad, Linear, OutCubic, InCubic, OutBack }

    public enum PathType { Linear, CatmullRom }

    public enum PathMode { Ignore, Full3D }

    public abstract class Tween
    {
        internal float delay;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool killed;
        private float elapsed;
        private bool complete;

        internal abstract float Duration { get; }

        internal abstract bool TargetDestroyed { get; }

        /// <summary>Moves the tween to its own time t (delay included); true once it has completed.</summary>
        internal bool Goto(float t)
        {
            if (killed || complete) return true;
            if (TargetDestroyed) { killed = true; return true; }
            elapsed = t;
            if (elapsed < delay) return false;
            float local = Math.Min(elapsed - delay, Duration);
            Apply(local);
            if (elapsed - delay < Duration) return false;
            complete = true;
            DOTween.Call(onComplete);
            return true;
        }

        internal bool Advance(float dt) { return Goto(elapsed + dt); }

        protected abstract void Apply(float local);

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
                case Ease.InCubic: return t * t * t;
                case Ease.OutBack:
                    const float c1 = 1.70158f;
                    return 1 + (c1 + 1) * (t - 1) * (t - 1) * (t - 1) + c1 * (t - 1) * (t - 1);
                default: return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public class Tweener : Tween
    {
        private readonly object target;
        private readonly float duration;
        private readonly Func<Action<float>> startup;
        private Action<float> apply;

        /// <summary>startup reads the start value when the tween starts and returns the setter for an eased fraction.</summary>
        internal Tweener(object target, float duration, Func<Action<float>> startup)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            DOTween.Add(this);
        }

        internal override float Duration { get { return duration; } }

        internal override bool TargetDestroyed { get { return target is UnityEngine.Object o && o == null; } }

        protected override void Apply(float local)
        {
            if (apply == null) apply = startup();
            apply(Evaluate(ease, duration <= 0 ? 1 : local / duration));
        }
    }

    public class Sequence : Tween
    {
        internal readonly List<(float start, Tween tween)> items = new List<(float, Tween)>();
        internal readonly List<(float time, TweenCallback callback)> callbacks = new List<(float, TweenCallback)>();
        internal float length;
        internal float lastStart;
        private float reached = -1;

        internal Sequence() { DOTween.Add(this); }

        internal override float Duration { get { return length; } }

        internal override bool TargetDestroyed { get { return items.Any(i => i.tween.TargetDestroyed); } }

        internal void Insert(float start, Tween tween)
        {
            DOTween.Remove(tween);
            items.Add((start, tween));
            length = Math.Max(length, start + tween.delay + tween.Duration);
        }

        protected override void Apply(float local)
        {
            foreach ((float start, Tween tween) in items.ToList())
                if (local >= start) tween.Goto(local - start);
            foreach ((float time, TweenCallback callback) in callbacks.ToList())
                if (time > reached && time <= local) DOTween.Call(callback);
            reached = local;
        }
    }

    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static DOTweenComponent driver;

        /// <summary>
        /// Nothing here reads this setting, so new tweens still advance by Time.deltaTime whatever
        /// it holds, unlike DOTween, where true makes newly created tweens ignore the time scale.
        /// </summary>
        public static bool defaultTimeScaleIndependent;

        public static Sequence Sequence() { return new Sequence(); }

        internal static void Add(Tween tween)
        {
            if (driver == null)
            {
                GameObject go = new GameObject("[DOTween]");
                driver = go.AddComponent<DOTweenComponent>();
                UnityEngine.Object.DontDestroyOnLoad(go);
            }
            tweens.Add(tween);
        }

        internal static void Remove(Tween tween) { tweens.Remove(tween); }

        internal static void KillAll() { tweens.Clear(); }

        internal static void Update(float dt)
        {
            foreach (Tween tween in tweens.ToList())
                if (tween.Advance(dt)) tweens.Remove(tween);
        }

        internal static void Call(TweenCallback callback)
        {
            try { callback?.Invoke(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    public class DOTweenComponent : MonoBehaviour
    {
        private void Update() { DOTween.Update(Time.deltaTime); }

        private void OnDestroy() { DOTween.KillAll(); }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }

        /// <summary>
        /// The argument is ignored and the tween keeps advancing by Time.deltaTime, unlike DOTween,
        /// where SetUpdate(true) makes the tween ignore Time.timeScale.
        /// </summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { return t; }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        public static Sequence Join(this Sequence s, Tween t) { s.Insert(s.lastStart, t); return s; }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.lastStart = s.length;
            s.Insert(s.length, t);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval) { s.length += interval; return s; }

        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback)
        {
            s.callbacks.Add((atPosition, callback));
            s.length = Math.Max(s.length, atPosition);
            return s;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.localScale;
                return f => target.localScale = Vector3.Lerp(from, endValue, f);
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(Vector3.one * endValue, duration);
        }

        /// <summary>
        /// pathMode and resolution are not used, and PointOnPath gives each segment an equal share
        /// of the duration whatever its length, unlike DOTween, which moves along a path at
        /// constant speed by distance: from (0,0,0) through (1,0,0) to (4,0,0) on a linear path, f
        /// = 0.5 gives s = 1, i = 1, t = 0, so the target sits at (1,0,0) halfway through the time
        /// though it has covered only a quarter of the distance.
        /// </summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10)
        {
            return new Tweener(target, duration, () =>
            {
                List<Vector3> points = new List<Vector3> { target.position };
                foreach (Vector3 p in path)
                    if (!p.Equals(points[points.Count - 1])) points.Add(p);
                return f => target.position = PointOnPath(points, f, pathType);
            });
        }

        /// <summary>A Catmull-Rom (or straight) path through the points, each segment an equal share of time.</summary>
        private static Vector3 PointOnPath(List<Vector3> p, float f, PathType type)
        {
            int segments = p.Count - 1;
            if (segments < 1) return p[0];
            float s = Math.Clamp(f, 0, 1) * segments;
            int i = Math.Min((int)s, segments - 1);
            float t = s - i;
            if (type == PathType.Linear) return Vector3.Lerp(p[i], p[i + 1], t);
            Vector3 p0 = p[Math.Max(i - 1, 0)], p1 = p[i], p2 = p[i + 1], p3 = p[Math.Min(i + 2, segments)];
            return 0.5f * (2 * p1 + (p2 - p0) * t + (2 * p0 - 5 * p1 + 4 * p2 - p3) * (t * t) + (3 * p1 - p0 - 3 * p2 + p3) * (t * t * t));
        }

        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.volume;
                return f => target.volume = from + (endValue - from) * f;
            });
        }
    }

    public static class ShortcutExtensions46
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.alpha;
                return f => target.alpha = from + (endValue - from) * f;
            });
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Color from = target.color;
                return f => target.color = new Color(from.r, from.g, from.b, from.a + (endValue - from.a) * f);
            });
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Color from = target.color;
                return f => target.color = Color.Lerp(from, endValue, f);
            });
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.anchoredPosition;
                return f => target.anchoredPosition = Vector3.Lerp(from, endValue, f);
            });
        }
    }
}
