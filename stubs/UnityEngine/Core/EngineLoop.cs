// Stands in for the Unity player loop: frames paced to the wall clock, fixed steps, destroys, pumping.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// Each frame waits for its 1/60 s slot and advances Time. It then runs every fixed step that
    /// is due, then Start, Update, coroutines, posted continuations and LateUpdate. Last come
    /// end-of-frame coroutines and the destroys queued during the frame. Frames run only when
    /// RunSeconds or Frame is called, not on their own as Unity's player loop does.
    /// </summary>
    internal static class EngineLoop
    {
        // Each frame after the scripts' Update, before LateUpdate (tweens, animators, playables, audio).
        internal static event Action AfterUpdate;
        // Each fixed step after the scripts' FixedUpdate (rigidbodies and triggers).
        internal static event Action AfterFixedUpdate;

        internal static readonly List<Transform> s_Roots = new List<Transform>();
        internal static readonly List<Object> s_PendingDestroy = new List<Object>();
        internal static readonly Stopwatch s_Clock = Stopwatch.StartNew();
        internal const double FrameSeconds = 1.0 / 60.0;
        static double s_LastFrame = -1, s_NextFrame;

        // Runs frames until S seconds of wall clock have passed, 60 a second.
        internal static void RunSeconds(double seconds)
        {
            double end = s_Clock.Elapsed.TotalSeconds + seconds;
            // Time between commands does not count as frame time.
            if (s_LastFrame >= 0 && end - seconds - s_LastFrame > FrameSeconds) s_LastFrame = end - seconds - FrameSeconds;
            s_NextFrame = Math.Max(s_NextFrame, end - seconds);
            do
            {
                double wait = s_NextFrame - s_Clock.Elapsed.TotalSeconds;
                if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
                Frame();
            } while (s_Clock.Elapsed.TotalSeconds + FrameSeconds / 2 < end);
        }

        internal static void Frame()
        {
            MainThreadContext.Install();
            double now = s_Clock.Elapsed.TotalSeconds;
            // Unity lets Time.maximumDeltaTime be set, but here the step is always capped at 1/3
            // s; for example, a 0.5 s stall yields a dt of about 0.333.
            float dt = s_LastFrame < 0 ? (float)FrameSeconds : (float)Math.Min(now - s_LastFrame, 1.0 / 3.0);
            s_LastFrame = now;
            s_NextFrame = Math.Max(s_NextFrame + FrameSeconds, now);
            Time.BeginFrame(dt);

            while (Time.s_FixedTime + Time.fixedDeltaTime <= Time.s_Time)
            {
                Time.s_FixedTime += Time.fixedDeltaTime;
                Time.s_InFixed = true;
                Lifecycle.RunStarts();
                Lifecycle.Run(Lifecycle.s_FixedUpdate);
                AfterFixedUpdate?.Invoke();
                Time.s_InFixed = false;
            }
            Lifecycle.RunStarts();
            Lifecycle.Run(Lifecycle.s_Update);
            Coroutines.Tick(false);
            MainThreadContext.Instance.Pump();
            AfterUpdate?.Invoke();
            Lifecycle.Run(Lifecycle.s_LateUpdate);
            Coroutines.Tick(true);
            ProcessDestroys();
            Input.EndFrame();
        }

        internal static void ProcessDestroys()
        {
            while (s_PendingDestroy.Count > 0)
            {
                Object[] batch = s_PendingDestroy.ToArray();
                s_PendingDestroy.Clear();
                foreach (Object o in batch) Lifecycle.DestroyNow(o);
            }
            lock (Object.s_All) Object.s_All.RemoveAll(o => o.m_Destroyed);
            Lifecycle.Compact();
        }

        // OnApplicationPause / OnApplicationQuit to every awoken script of an active object.
        internal static void SendToAll(string message, object arg)
        {
            foreach (MonoBehaviour b in Object.AllLive<MonoBehaviour>())
                if (b.m_Awoken && b.m_GameObject.activeInHierarchy) Lifecycle.Message(b, message, arg);
        }

        // Destroys every scene object now (the start's quit, and a fresh scene for tests).
        internal static void DestroyScene()
        {
            foreach (Transform r in s_Roots.ToArray()) Object.Destroy(r.m_GameObject);
            ProcessDestroys();
        }
    }

    public static class Time
    {
        internal static float s_DeltaTime, s_UnscaledDeltaTime, s_Time, s_FixedTime;
        internal static bool s_InFixed;
        static float s_TimeScale = 1f;

        internal static void BeginFrame(float unscaled)
        {
            frameCount++;
            s_UnscaledDeltaTime = unscaled;
            s_DeltaTime = unscaled * s_TimeScale;
            s_Time += s_DeltaTime;
        }

        public static float deltaTime => s_InFixed ? fixedDeltaTime : s_DeltaTime;
        public static float unscaledDeltaTime => s_UnscaledDeltaTime;
        public static float time => s_InFixed ? s_FixedTime : s_Time;
        public static float realtimeSinceStartup => (float)EngineLoop.s_Clock.Elapsed.TotalSeconds;
        public static int frameCount { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get => s_TimeScale; set => s_TimeScale = Math.Max(0f, value); }
    }

    // Brings async continuations back to the main thread; the loop pumps it each frame.
    internal sealed class MainThreadContext : SynchronizationContext
    {
        internal static readonly MainThreadContext Instance = new MainThreadContext();
        static int s_MainThread = -1;
        readonly System.Collections.Concurrent.ConcurrentQueue<(SendOrPostCallback, object)> m_Queue =
            new System.Collections.Concurrent.ConcurrentQueue<(SendOrPostCallback, object)>();

        internal static void Install()
        {
            s_MainThread = Environment.CurrentManagedThreadId;
            SetSynchronizationContext(Instance);
        }

        public override void Post(SendOrPostCallback d, object state) => m_Queue.Enqueue((d, state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Environment.CurrentManagedThreadId == s_MainThread) { d(state); return; }
            using var done = new ManualResetEventSlim();
            Post(s => { try { d(s); } finally { done.Set(); } }, state);
            done.Wait();
        }

        public override SynchronizationContext CreateCopy() => this;

        internal void Pump()
        {
            for (int n = m_Queue.Count; n > 0 && m_Queue.TryDequeue(out var w); n--)
                Lifecycle.Call(() => w.Item1(w.Item2));
        }
    }
}
