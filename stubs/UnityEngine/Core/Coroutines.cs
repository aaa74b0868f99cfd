// Stands in for Unity's coroutines and yield instructions (null, WaitForEndOfFrame, nested, custom, async).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal int m_WaitFrame;
        internal bool m_Done;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Progress is only 0 or 1 here, while Unity reports values in between as the operation
        /// runs.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
        public event Action<AsyncOperation> completed;
        internal void Complete() { isDone = true; completed?.Invoke(this); }
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> s_Running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            var co = new Coroutine { m_Owner = owner };
            co.m_Stack.Push(routine);
            Advance(co);
            if (!co.m_Done) s_Running.Add(co);
            return co;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_Running) if (co.m_Owner == (object)owner) co.m_Done = true;
        }

        // Runs the routine to its next wait.
        static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool moved = false;
                Lifecycle.Call(() => moved = top.MoveNext());
                if (!moved)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) co.m_Done = true;
                    continue;
                }
                if (top.Current is IEnumerator nested) { co.m_Stack.Push(nested); continue; }
                co.m_Wait = top.Current;
                co.m_WaitFrame = Time.frameCount;
                return;
            }
        }

        // After Update (endOfFrame false) and at the frame's end (true).
        internal static void Tick(bool endOfFrame)
        {
            for (int i = 0, n = s_Running.Count; i < n; i++)
            {
                Coroutine co = s_Running[i];
                if (co.m_Done) continue;
                if (Object.IsNull(co.m_Owner) || !co.m_Owner.m_GameObject.activeInHierarchy) { co.m_Done = true; continue; }
                // Any other yielded value, including any other YieldInstruction, resumes on the
                // Update pass of a later frame, while Unity waits out timed and fixed-step
                // instructions.
                bool ready = co.m_Wait switch
                {
                    WaitForEndOfFrame _ => endOfFrame,
                    Coroutine c => !endOfFrame && c.m_Done,
                    AsyncOperation a => !endOfFrame && a.isDone,
                    _ => !endOfFrame && Time.frameCount > co.m_WaitFrame
                };
                if (ready) Advance(co);
            }
            s_Running.RemoveAll(c => c.m_Done);
        }
    }
}
