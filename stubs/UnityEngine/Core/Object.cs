// Stands in for UnityEngine.Object: instance ids, names, destroyed-is-null, Instantiate, Destroy.
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// Each constructed Object takes the next id and joins a shared list. After destroys, an
    /// engine-loop pass prunes destroyed objects from that list.
    /// </summary>
    public class Object
    {
        static int s_NextId;
        internal static readonly List<Object> s_All = new List<Object>();
        internal readonly int m_InstanceID;
        internal bool m_Destroyed;
        internal string m_Name = "";

        public Object()
        {
            m_InstanceID = Interlocked.Increment(ref s_NextId);
            lock (s_All) s_All.Add(this);
        }

        public string name
        {
            get => this is Component c ? c.gameObject.m_Name : m_Name;
            set { if (this is Component c) c.gameObject.m_Name = value; else m_Name = value; }
        }

        public int GetInstanceID() => m_InstanceID;

        internal static bool IsNull(Object o) => (object)o == null || o.m_Destroyed;

        // Every live object of a type, active or not.
        internal static IEnumerable<T> AllLive<T>() where T : Object
        {
            Object[] all;
            lock (s_All) all = s_All.ToArray();
            return all.OfType<T>().Where(o => !o.m_Destroyed).ToList();
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            return xn || yn ? xn && yn : ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object exists) => !IsNull(exists);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => m_InstanceID;
        public override string ToString() => IsNull(this) ? "null" : $"{name} ({GetType().FullName})";

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original, null, true);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Instantiate(original, parent, false);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T t = (T)Cloner.Instantiate(original, null, true);
            Transform tr = (t as GameObject)?.transform ?? (t as Component)?.transform;
            if (tr != null) { tr.position = position; tr.rotation = rotation; }
            return t;
        }

        // Takes effect at the end of the frame, as in Unity.
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj)) EngineLoop.s_PendingDestroy.Add(obj);
        }

        /// <summary>
        /// This does nothing here, whereas Unity moves the object into its DontDestroyOnLoad scene.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
    }
}
