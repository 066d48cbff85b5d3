// Stand-in for the DOTween tweening plug-in (not served by NuGet): tweens that run on the engine stand-in's frames.
// Only the members the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;

namespace DG.Tweening.Plugins.Options { }
namespace DG.Tweening.Core {
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening {
    /// <summary>
    /// Only four ease types exist here, while DOTween has many more.
    /// </summary>
    public enum Ease { Linear, InExpo, InOutExpo, OutQuad }
    public enum LoopType { Yoyo }
    public enum RotateMode { LocalAxisAdd }
    public delegate void TweenCallback();

    public class Tween {
        internal object target;
        internal float duration, delay, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve curve;
        internal int loops = 1;
        internal bool realtime, started;
        internal Func<bool, Action<float>> setup;
        internal Action<float> apply;
        internal TweenCallback onComplete;

        float Eased(float t) {
            if (curve != null) return curve.Evaluate(t);
            switch (ease) {
                case Ease.Linear: return t;
                case Ease.InExpo: return t == 0 ? 0 : MathF.Pow(2, 10 * (t - 1));
                case Ease.InOutExpo:
                    if (t == 0 || t == 1) return t;
                    return t < 0.5f ? MathF.Pow(2, 20 * t - 10) / 2 : (2 - MathF.Pow(2, -20 * t + 10)) / 2;
                default: return t * (2 - t);
            }
        }

        /// <summary>Advances the tween; true when it has finished.</summary>
        internal bool Step(float dt) {
            elapsed += dt;
            if (elapsed < delay) return false;
            if (!started) { started = true; apply = setup(false); }
            float p = duration <= 0 ? float.MaxValue : (elapsed - delay) / duration;
            if (loops >= 0 && p >= loops) { apply(Eased(1)); return true; }
            int cycle = (int)MathF.Floor(p);
            float local = p - cycle;
            apply(Eased(loops != 1 && cycle % 2 == 1 ? 1 - local : local));
            return false;
        }

        internal void Complete() {
            if (!started) { started = true; apply = setup(false); }
            apply(Eased(1));
            onComplete?.Invoke();
        }
    }

    public class Tweener : Tween { }

    public static class DOTween {
        internal static List<Tween> tweens = new List<Tween>();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Make(null, () => getter(), x => setter(x), endValue, duration, (a, b, t) => a + (b - a) * t);

        public static int Kill(object targetOrId, bool complete = false) {
            var hit = tweens.Where(t => Equals(t.target, targetOrId)).ToList();
            foreach (var t in hit) { tweens.Remove(t); if (complete) t.Complete(); }
            return hit.Count;
        }

        internal static Tweener Make<T>(object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp) {
            var tw = new Tweener { target = target, duration = duration };
            tw.setup = from => {
                T a = get(), b = end;
                if (from) (a, b) = (b, a);
                return t => set(lerp(a, b, t));
            };
            tweens.Add(tw);
            return tw;
        }

        internal static void Update(float dt, float realDt) {
            foreach (var t in tweens.ToArray()) {
                if (!tweens.Contains(t)) continue;
                if (t.target is UnityEngine.Object o && o == null) { tweens.Remove(t); continue; }
                if (t.Step(t.realtime ? realDt : dt)) { tweens.Remove(t); t.onComplete?.Invoke(); }
            }
        }
    }

    public static class ShortcutExtensions {
        static Vector3 V(Vector3 a, Vector3 b, float t) => a + (b - a) * t;
        static float F(float a, float b, float t) => a + (b - a) * t;
        static Color C(Color a, Color b, float t) => new Color(F(a.r, b.r, t), F(a.g, b.g, t), F(a.b, b.b, t), F(a.a, b.a, t));

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
            DOTween.Make(t, () => t.localScale, v => t.localScale = v, endValue, duration, V);
        public static Tweener DOScaleX(this Transform t, float endValue, float duration) =>
            DOTween.Make(t, () => t.localScale.x, v => t.localScale = new Vector3(v, t.localScale.y, t.localScale.z), endValue, duration, F);
        public static Tweener DOScaleY(this Transform t, float endValue, float duration) =>
            DOTween.Make(t, () => t.localScale.y, v => t.localScale = new Vector3(t.localScale.x, v, t.localScale.z), endValue, duration, F);
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration) =>
            DOTween.Make(t, () => t.position, v => t.position = v, endValue, duration, V);
        public static Tweener DOMoveX(this Transform t, float endValue, float duration) =>
            DOTween.Make(t, () => t.position.x, v => t.position = new Vector3(v, t.position.y, t.position.z), endValue, duration, F);
        public static Tweener DOMoveY(this Transform t, float endValue, float duration) =>
            DOTween.Make(t, () => t.position.y, v => t.position = new Vector3(t.position.x, v, t.position.z), endValue, duration, F);
        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration) =>
            DOTween.Make(t, () => t.localPosition.x, v => t.localPosition = new Vector3(v, t.localPosition.y, t.localPosition.z), endValue, duration, F);
        /// <summary>
        /// mode is ignored. endValue is always added to the starting angles, as with DOTween's
        /// LocalAxisAdd, while DOTween's other modes behave differently.
        /// </summary>
        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode) =>
            DOTween.Make(t, () => t.localEulerAngles, v => t.localEulerAngles = v, Vector3.zero, duration, (a, b, k) => a + endValue * k);
        public static Tweener DOFade(this SpriteRenderer r, float endValue, float duration) =>
            DOTween.Make(r, () => r.color.a, v => r.color = new Color(r.color.r, r.color.g, r.color.b, v), endValue, duration, F);
        public static Tweener DOColor(this Text t, Color endValue, float duration) =>
            DOTween.Make(t, () => t.color, v => t.color = v, endValue, duration, C);
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
    }

    public static class TweenSettingsExtensions {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; t.curve = null; return t; }
        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween { t.curve = animCurve; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.realtime = isIndependentUpdate; return t; }
        /// <summary>
        /// loopType is ignored and odd cycles always run backward. That matches DOTween's Yoyo, the
        /// only loop type defined here.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T From<T>(this T t) where T : Tween {
            t.started = true;
            t.apply = t.setup(true);
            t.apply(0);
            return t;
        }
    }
}
