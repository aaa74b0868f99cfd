// Stands in for UnityEngine.GameObject: components, activity, layer, tag, Find, messages by name.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Components are kept in a list, and lookups skip destroyed ones. A non-template object joins
    /// the scene roots when built. Adding a component or toggling activity passes to Lifecycle,
    /// which runs Awake and OnEnable or OnDisable only for objects active in the hierarchy.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        // Part of a loaded prefab (or a clone being built): outside the scene, no lifecycle.
        internal bool m_Template;
        /// <summary>
        /// This is a plain field that takes any int, whereas Unity's layer setter logs an error for
        /// values outside 0 to 31.
        /// </summary>
        public int layer;
        /// <summary>
        /// Any string is accepted here, whereas Unity throws when assigning a tag that the Tag
        /// Manager does not define.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false, false) { }
        public GameObject(string name, params Type[] components) : this(name, false, Array.IndexOf(components, typeof(RectTransform)) >= 0)
        {
            foreach (Type t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        internal GameObject(string name, bool template, bool rect)
        {
            m_Name = name;
            m_Template = template;
            m_Transform = rect ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (!template) EngineLoop.s_Roots.Add(m_Transform);
        }

        public GameObject gameObject => this;
        public Transform transform => m_Transform;
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy =>
            !m_Destroyed && m_ActiveSelf && (m_Transform.m_Parent == null ? !m_Template : m_Transform.m_Parent.m_GameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == m_ActiveSelf) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            if (activeInHierarchy != was) Lifecycle.ActivationChanged(this, !was);
        }

        public bool CompareTag(string t) => tag == t;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component c = AddInert(type);
            if (!m_Template && activeInHierarchy) Lifecycle.Activate(c);
            return c;
        }

        // Adds without running Awake/OnEnable (prefab building, cloning, or the caller runs them).
        internal Component AddInert(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes<RequireComponent>(true))
                if (r.m_Type != null && GetComponent(r.m_Type) == null) AddComponent(r.m_Type);
            if (type == typeof(RectTransform) || type == typeof(Transform))
            {
                if (type == typeof(RectTransform) && !(m_Transform is RectTransform)) m_Transform.ReplaceWith(new RectTransform());
                return m_Transform;
            }
            return AddBare(type);
        }

        internal Component AddBare(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components) if (c is T t && !c.m_Destroyed) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            return null;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy) return default;
            T t = GetComponent<T>();
            if (t != null) return t;
            foreach (Transform child in m_Transform.m_Children)
            {
                t = child.m_GameObject.GetComponentInChildren<T>(includeInactive);
                if (t != null) return t;
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }

        void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in m_Components) if (c is T t && !c.m_Destroyed) list.Add(t);
            foreach (Transform child in m_Transform.m_Children) child.m_GameObject.Collect(list, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                T c = t.m_GameObject.activeInHierarchy ? t.m_GameObject.GetComponent<T>() : default;
                if (c != null) return c;
            }
            return default;
        }

        // Calls the method of that name (any visibility) on every MonoBehaviour of this object.
        public void SendMessage(string methodName, object value = null)
        {
            // With no receiving method this does nothing, whereas Unity's SendMessage by default
            // logs an error that the message has no receiver.
            foreach (Component c in m_Components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.m_Destroyed) continue;
                for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    MethodInfo m = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                        x => x.Name == methodName && x.GetParameters().Length <= 1);
                    if (m == null) continue;
                    Lifecycle.Call(() => m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value }));
                    break;
                }
            }
        }

        // An active object by name, or by path ("a/b") from a root.
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.TrimStart('/').Split('/', 2);
                foreach (Transform r in EngineLoop.s_Roots.ToArray())
                {
                    if (r.m_GameObject.m_Name != parts[0] || !r.m_GameObject.activeInHierarchy) continue;
                    Transform t = r.Find(parts[1]);
                    if (t != null && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
                }
                return null;
            }
            return Search(go => go.m_Name == name);
        }

        /// <summary>
        /// A tag that is not defined just gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Search(go => go.tag == tag);

        static GameObject Search(Predicate<GameObject> match)
        {
            foreach (Transform r in EngineLoop.s_Roots.ToArray())
            {
                GameObject g = Search(r, match);
                if (g != null) return g;
            }
            return null;
        }

        static GameObject Search(Transform t, Predicate<GameObject> match)
        {
            if (!t.m_GameObject.m_ActiveSelf || t.m_GameObject.m_Destroyed) return null;
            if (match(t.m_GameObject)) return t.m_GameObject;
            foreach (Transform c in t.m_Children)
            {
                GameObject g = Search(c, match);
                if (g != null) return g;
            }
            return null;
        }
    }
}
