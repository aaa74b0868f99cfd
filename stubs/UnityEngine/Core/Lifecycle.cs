// Stands in for Unity's script lifecycle: Awake, OnEnable, Start, Update..., OnDisable, OnDestroy in Unity's order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Awake registers a script's Update, LateUpdate and FixedUpdate delegates and queues its
    /// Start. RunStarts then calls Start for enabled scripts before their first update. Activation
    /// changes walk the object's components and then its children, and they stop if a callback
    /// flips the object's state. Destruction disables the component, sends OnDestroy and sets the
    /// destroyed flag; Compact later drops flagged scripts from every list.
    /// </summary>
    internal static class Lifecycle
    {
        internal static readonly List<(MonoBehaviour, Action)> s_Update = new List<(MonoBehaviour, Action)>(),
            s_LateUpdate = new List<(MonoBehaviour, Action)>(), s_FixedUpdate = new List<(MonoBehaviour, Action)>();
        static readonly List<MonoBehaviour> s_StartPending = new List<MonoBehaviour>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

        // A message method of that name on the script or its bases, any visibility.
        internal static MethodInfo Find(Type type, string name)
        {
            if (s_Methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo x in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition) { m = x; break; }
            return s_Methods[(type, name)] = m;
        }

        internal static object Message(MonoBehaviour b, string name, object arg = null)
        {
            MethodInfo m = Find(b.GetType(), name);
            object r = null;
            if (m != null) Call(() => r = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg }));
            return r;
        }

        // Runs script code; an exception is logged and the loop goes on, as in Unity.
        internal static void Call(Action a)
        {
            try { a(); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static void Activate(Component c)
        {
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                if (c is MonoBehaviour b) { Register(b); Message(b, "Awake"); }
            }
            if (!c.m_Destroyed && c.Internal_IsEnabled && !c.m_EnabledState && c.m_GameObject.activeInHierarchy) Enable(c);
        }

        internal static void Enable(Component c)
        {
            c.m_EnabledState = true;
            Call(c.Internal_OnEnable);
            if (c is MonoBehaviour b) Message(b, "OnEnable");
        }

        internal static void Disable(Component c)
        {
            c.m_EnabledState = false;
            Call(c.Internal_OnDisable);
            if (c is MonoBehaviour b) Message(b, "OnDisable");
        }

        static void Register(MonoBehaviour b)
        {
            s_StartPending.Add(b);
            Add(s_Update, b, "Update");
            Add(s_LateUpdate, b, "LateUpdate");
            Add(s_FixedUpdate, b, "FixedUpdate");
        }

        static void Add(List<(MonoBehaviour, Action)> list, MonoBehaviour b, string name)
        {
            MethodInfo m = Find(b.GetType(), name);
            if (m == null || m.GetParameters().Length != 0) return;
            list.Add((b, m.ReturnType == typeof(void) ? (Action)m.CreateDelegate(typeof(Action), b) : () => m.Invoke(b, null)));
        }

        internal static void ActivationChanged(GameObject go, bool active)
        {
            if (go.m_Template) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (go.activeInHierarchy != active) return;
                if (active) Activate(c);
                else
                {
                    if (c.m_EnabledState) Disable(c);
                    if (c is MonoBehaviour b) Coroutines.StopAll(b);
                }
            }
            foreach (Transform t in go.m_Transform.m_Children.ToArray())
                if (t.m_GameObject.m_ActiveSelf) ActivationChanged(t.m_GameObject, active);
        }

        internal static void RunStarts()
        {
            for (int i = 0; i < s_StartPending.Count; i++)
            {
                MonoBehaviour b = s_StartPending[i];
                if (!b.m_EnabledState || b.m_Started || b.m_Destroyed) continue;
                b.m_Started = true;
                if (Message(b, "Start") is IEnumerator e) b.StartCoroutine(e);
            }
            s_StartPending.RemoveAll(b => b.m_Started || b.m_Destroyed);
        }

        /// <summary>
        /// Script Execution Order settings are not applied: scripts run in the order they were
        /// awoken, and those registered during this pass wait until the next one.
        /// </summary>
        internal static void Run(List<(MonoBehaviour, Action)> list)
        {
            for (int i = 0, n = list.Count; i < n; i++)
            {
                (MonoBehaviour b, Action a) = list[i];
                if (b.m_EnabledState && b.m_Started && !b.m_Destroyed) Call(a);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o.m_Destroyed) return;
            if (o is GameObject go)
            {
                if (go.activeInHierarchy) ActivationChanged(go, false);
                DestroyTree(go);
                go.m_Transform.Siblings.Remove(go.m_Transform);
            }
            else if (o is Transform) Debug.LogError("Destroying the transform component is not allowed.");
            else if (o is Component c)
            {
                DestroyComponent(c);
                c.m_GameObject.m_Components.Remove(c);
            }
            else o.m_Destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray()) DestroyComponent(c);
            go.m_Destroyed = true;
            foreach (Transform t in go.m_Transform.m_Children.ToArray()) DestroyTree(t.m_GameObject);
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_EnabledState) Disable(c);
            if (c is MonoBehaviour b)
            {
                Coroutines.StopAll(b);
                if (b.m_Awoken) Message(b, "OnDestroy");
            }
            Call(c.Internal_OnDestroy);
            c.m_Destroyed = true;
        }

        internal static void Compact()
        {
            s_Update.RemoveAll(x => x.Item1.m_Destroyed);
            s_LateUpdate.RemoveAll(x => x.Item1.m_Destroyed);
            s_FixedUpdate.RemoveAll(x => x.Item1.m_Destroyed);
            s_StartPending.RemoveAll(b => b.m_Destroyed);
        }
    }
}
