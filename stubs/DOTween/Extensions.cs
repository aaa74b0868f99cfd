// Stands in for DOTween's extension methods (DG.Tweening): tween control, settings and the shortcuts the scripts call.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    // A call on a null or killed tween does nothing.
    public static class TweenExtensions
    {
        public static T Pause<T>(this T t) where T : Tween { if (t != null && t.active) t.isPlaying = false; return t; }
        public static T Play<T>(this T t) where T : Tween { if (t != null && t.active) t.DoPlay(null); return t; }
        public static void PlayForward(this Tween t) { if (t != null && t.active) t.DoPlay(false); }
        public static void PlayBackwards(this Tween t) { if (t != null && t.active) t.DoPlay(true); }
        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1) { if (t != null && t.active) t.DoRestart(includeDelay, changeDelayTo); }
        public static void Rewind(this Tween t, bool includeDelay = true) { if (t != null && t.active) t.DoRewind(includeDelay); }
        public static int CompletedLoops(this Tween t) => t != null && t.active ? t.completedLoops : 0;
        public static float Duration(this Tween t, bool includeLoops = true) => t == null || !t.active ? 0 : !includeLoops ? t.duration : t.loops < 0 ? float.PositiveInfinity : t.duration * t.loops;
        public static bool IsComplete(this Tween t) => t != null && t.active && t.IsDone;
    }

    public static class TweenSettingsExtensions
    {
        static T Set<T>(T t, Action<T> set) where T : Tween { if (t != null && t.active) set(t); return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween => Set(t, x => x.autoKill = autoKillOnCompletion);
        public static T SetEase<T>(this T t, Ease ease) where T : Tween => Set(t, x => { x.ease = ease; x.curve = null; });
        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween => Set(t, x => x.curve = animCurve);
        public static T SetLoops<T>(this T t, int loops) where T : Tween => Set(t, x => x.loops = loops == 0 ? 1 : loops);
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween => Set(t, x => { x.loops = loops == 0 ? 1 : loops; x.loopType = loopType; });
        public static T SetDelay<T>(this T t, float delay) where T : Tween => Set(t, x => x.delay = delay);
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween => Set(t, x => x.onStart = action);
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween => Set(t, x => x.onComplete = action);
        public static T OnRewind<T>(this T t, TweenCallback action) where T : Tween => Set(t, x => x.onRewind = action);

        // Turns a tween to the value into one from it: the target jumps to the value at once.
        public static T From<T>(this T t) where T : Tweener => Set(t, x => { x.isFrom = true; x.Apply(); });
    }

    public static class ShortcutExtensions
    {
        internal static TweenerCore<T1, T2, O> To<T1, T2, O, V>(object target, float duration, Func<V> get, Action<V> set, V end,
            Func<V, V, float, V> lerp) where O : struct
        {
            return new TweenerCore<T1, T2, O>(target, duration, from =>
            {
                V cur = get(), a = from ? end : cur, b = from ? cur : end;
                return t => set(lerp(a, b, t));
            });
        }

        static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * t;
        static float Lerp(float a, float b, float t) => a + (b - a) * t;

        static TweenerCore<Vector3, Vector3, VectorOptions> Vec(Transform tr, float d, Func<Vector3> get, Action<Vector3> set, Vector3 end) =>
            To<Vector3, Vector3, VectorOptions, Vector3>(tr, d, get, set, end, Lerp);
        static TweenerCore<Vector3, Vector3, VectorOptions> Axis(Transform tr, float d, Func<float> get, Action<float> set, float end) =>
            To<Vector3, Vector3, VectorOptions, float>(tr, d, get, set, end, Lerp);

        /// <summary>
        /// The snapping argument is ignored in this stub, unlike DOTween, which rounds the tweened
        /// values to whole numbers when it is true.
        /// </summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            Vec(target, duration, () => target.position, v => target.position = v, endValue);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration) =>
            Vec(target, duration, () => target.localScale, v => target.localScale = v, endValue);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration) =>
            DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleX(this Transform target, float endValue, float duration) =>
            Axis(target, duration, () => target.localScale.x, v => { var s = target.localScale; s.x = v; target.localScale = s; }, endValue);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleY(this Transform target, float endValue, float duration) =>
            Axis(target, duration, () => target.localScale.y, v => { var s = target.localScale; s.y = v; target.localScale = s; }, endValue);
        /// <summary>
        /// Snapping is ignored here as well, while DOTween would round the values to whole numbers.
        /// </summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            Axis(target, duration, () => target.localPosition.y, v => { var p = target.localPosition; p.y = v; target.localPosition = p; }, endValue);

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(target, duration, () => target.rotation, q => target.rotation = q, endValue, mode);
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(target, duration, () => target.localRotation, q => target.localRotation = q, endValue, mode);

        // The *AxisAdd modes turn by the given angles on top of the start rotation; the others turn to the given angles.
        static TweenerCore<Quaternion, Vector3, QuaternionOptions> Rotate(Transform tr, float d, Func<Quaternion> get, Action<Quaternion> set, Vector3 end, RotateMode mode)
        {
            // FastBeyond360 takes this path too, so Quaternion.Lerp always turns the short way;
            // DOTween instead turns through the full angles, beyond 360 degrees.
            if (mode != RotateMode.WorldAxisAdd && mode != RotateMode.LocalAxisAdd)
                return To<Quaternion, Vector3, QuaternionOptions, Quaternion>(tr, d, get, set, Quaternion.Euler(end.x, end.y, end.z), Quaternion.Lerp);
            return new TweenerCore<Quaternion, Vector3, QuaternionOptions>(tr, d, from =>
            {
                Quaternion start = get();
                // Right-multiplying the start rotation turns about the object's own axes for both
                // AxisAdd modes, whereas DOTween's WorldAxisAdd turns about the world axes.
                return t => set(start * Quaternion.Euler(end.x * t, end.y * t, end.z * t));
            });
        }

        public static int DOKill(this Component target, bool complete = false) => Tween.KillTarget(target, complete);
    }

    public static class DOTweenModuleUI
    {
        static TweenerCore<Color, Color, ColorOptions> Fade(Graphic g, float endValue, float duration) =>
            ShortcutExtensions.To<Color, Color, ColorOptions, float>(g, duration, () => g.color.a,
                a => { var c = g.color; g.color = new Color(c.r, c.g, c.b, a); }, endValue, (a, b, t) => a + (b - a) * t);

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Text target, float endValue, float duration) => Fade(target, endValue, duration);
        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Image target, float endValue, float duration) => Fade(target, endValue, duration);
    }
}
