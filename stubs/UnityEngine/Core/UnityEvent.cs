// Stands in for UnityEngine.Events: UnityEvent with runtime listeners and the persistent calls of prefabs.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent : IPrefabReadable
    {
        [NonSerialized] readonly List<UnityAction> m_Calls = new List<UnityAction>();
        List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        public void AddListener(UnityAction call) => m_Calls.Add(call);
        public void RemoveListener(UnityAction call) => m_Calls.Remove(call);
        public void RemoveAllListeners() => m_Calls.Clear();

        // Persistent calls first, then the runtime listeners, as in Unity.
        public void Invoke()
        {
            foreach (PersistentCall p in m_PersistentCalls.ToArray()) p.Invoke();
            foreach (UnityAction a in m_Calls.ToArray()) a();
        }

        void IPrefabReadable.ReadPrefab(JsonElement value, Func<string, GameObject> findPath)
        {
            foreach (JsonElement e in value.EnumerateArray())
                m_PersistentCalls.Add(new PersistentCall
                {
                    target = findPath(e.GetProperty("target").GetString()),
                    method = e.GetProperty("method").GetString()
                });
        }

        [Serializable]
        class PersistentCall
        {
            public GameObject target;
            public string method;

            // The method of that name on a component of the target.
            internal void Invoke()
            {
                if (target == null) return;
                // Unity binds each persistent call to one stored component; this stub instead
                // takes the first component on the target object that has a parameterless method
                // of that name.
                foreach (Component c in target.m_Components.ToArray())
                {
                    MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                    if (m != null) { m.Invoke(c, null); return; }
                }
                Debug.LogError($"Missing method {method} on {target.name}");
            }
        }
    }
}
