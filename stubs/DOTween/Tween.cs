// Stands in for DOTween's tween classes (DG.Tweening): tweens that the engine loop advances in scaled time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// DOTween also has Elastic, Back, Bounce and Flash eases, which this enum lacks, so no tween
    /// here can use them.
    /// </summary>
    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo, InCirc, OutCirc, InOutCirc }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public abstract class Tween
    {
        public bool active = true;
        public bool playedOnce;
        public float position;

        internal object target;
        internal float duration, delay, elapsedDelay, elapsed;
        internal int loops = 1, completedLoops;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve curve;
        internal bool autoKill = true, isPlaying = true, isBackwards, isFrom;
        internal TweenCallback onStart, onComplete, onRewind;
        readonly Func<bool, Action<float>> m_Setup;
        Action<float> m_Apply;

        static readonly List<Tween> s_All = new List<Tween>();
        static Tween() { EngineLoop.AfterUpdate += TickAll; }

        internal Tween(object target, float duration, Func<bool, Action<float>> setup)
        {
            this.target = target;
            this.duration = duration;
            m_Setup = setup;
            s_All.Add(this);
        }

        static void TickAll()
        {
            foreach (var t in s_All.ToArray())
            {
                // A tween whose target was destroyed is killed, paused or not.
                if (t.target is UnityEngine.Object o && o == null) t.Kill();
                else if (t.active) t.Tick(Time.deltaTime);
            }
        }

        internal static int KillTarget(object target, bool complete)
        {
            int n = 0;
            foreach (var t in s_All.ToArray())
            {
                if (!t.active || !ReferenceEquals(t.target, target)) continue;
                if (complete && !t.IsDone) { t.elapsed = t.Total; t.Apply(); t.onComplete?.Invoke(); }
                t.Kill();
                n++;
            }
            return n;
        }

        float Total => loops < 0 ? float.PositiveInfinity : duration * loops;
        internal bool IsDone => loops >= 0 && elapsed >= Total;

        internal void Kill()
        {
            active = false;
            isPlaying = false;
            s_All.Remove(this);
        }

        internal void Startup()
        {
            if (m_Apply == null) m_Apply = m_Setup(isFrom);
        }

        // Puts the target at the value of the current elapsed time (loops and yoyo included).
        internal void Apply()
        {
            Startup();
            int loop = duration > 0 ? (int)(elapsed / duration) : 0;
            float pos = elapsed - loop * duration;
            completedLoops = loop;
            if (IsDone) { completedLoops = loops; loop = loops - 1; pos = duration; }
            position = pos;
            float t = duration > 0 ? pos / duration : 1;
            // Only Yoyo reverses. Incremental loops replay like Restart here, whereas in DOTween
            // each Incremental loop starts from where the previous one ended.
            if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1 - t;
            m_Apply(Evaluate(t));
        }

        float Evaluate(float t)
        {
            if (curve != null) return curve.Evaluate(t);
            if (ease == Ease.Linear) return t;
            int e = (ease == Ease.Unset ? (int)Ease.OutQuad : (int)ease) - 2;
            int family = e / 3, kind = e % 3;
            if (kind == 0) return In(family, t);
            if (kind == 1) return 1 - In(family, 1 - t);
            return t < 0.5f ? In(family, 2 * t) / 2 : 1 - In(family, 2 - 2 * t) / 2;
        }

        static float In(int family, float t)
        {
            switch (family)
            {
                case 0: return 1 - (float)Math.Cos(t * Math.PI / 2);
                case 5: return t <= 0 ? 0 : (float)Math.Pow(2, 10 * t - 10);
                case 6: return 1 - (float)Math.Sqrt(Math.Max(0, 1 - t * t));
                default: return (float)Math.Pow(t, family + 1);
            }
        }

        void Tick(float dt)
        {
            if (!isPlaying) return;
            if (isBackwards)
            {
                elapsed -= dt;
                if (elapsed > 0) { Apply(); return; }
                elapsed = 0;
                Apply();
                isPlaying = false;
                onRewind?.Invoke();
                return;
            }
            if (elapsedDelay < delay)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay) return;
                dt = elapsedDelay - delay;
                elapsedDelay = delay;
            }
            if (!playedOnce)
            {
                playedOnce = true;
                Startup();
                onStart?.Invoke();
            }
            elapsed += dt;
            if (!IsDone) { Apply(); return; }
            elapsed = Total;
            Apply();
            isPlaying = false;
            onComplete?.Invoke();
            if (autoKill) Kill();
        }

        internal void DoRewind(bool includeDelay)
        {
            isPlaying = false;
            bool moved = elapsed > 0 || (includeDelay && elapsedDelay > 0);
            elapsedDelay = includeDelay ? 0 : delay;
            elapsed = 0;
            Apply();
            if (moved) onRewind?.Invoke();
        }

        internal void DoRestart(bool includeDelay, float changeDelayTo)
        {
            if (changeDelayTo >= 0) delay = changeDelayTo;
            isBackwards = false;
            elapsedDelay = includeDelay ? 0 : delay;
            elapsed = 0;
            Apply();
            isPlaying = true;
        }

        internal void DoPlay(bool? backwards)
        {
            if (backwards.HasValue) isBackwards = backwards.Value;
            if (isBackwards ? elapsed > 0 : !IsDone) isPlaying = true;
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener(object target, float duration, Func<bool, Action<float>> setup) : base(target, duration, setup) { }
    }
}

namespace DG.Tweening.Plugins.Options
{
    /// <summary>
    /// These structs hold no fields here. DOTween's carry settings such as axis constraint,
    /// snapping, alpha-only and rotate mode.
    /// </summary>
    public struct VectorOptions { }
    public struct ColorOptions { }
    public struct QuaternionOptions { }
}

namespace DG.Tweening.Core
{
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        internal TweenerCore(object target, float duration, Func<bool, Action<float>> setup) : base(target, duration, setup) { }
    }
}
