// Stands in for Unity's Instantiate: a deep clone of serialized state, references inside the tree remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, bool> s_Plain = new Dictionary<Type, bool>();

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject src = (original as GameObject) ?? (original as Component)?.m_GameObject;
            if (src == null)
            {
                Object copy = (Object)Copy(original, map, true);
                copy.m_Name = original.m_Name + "(Clone)";
                return copy;
            }
            var pairs = new List<(Component, Component)>();
            GameObject root = CloneTree(src, map, pairs);
            foreach ((Component s, Component d) in pairs) CopyFields(s, d, map);
            root.m_Name = src.m_Name + "(Clone)";
            Transform rt = root.m_Transform, st = src.m_Transform;
            if (parent == null || worldSpace) { rt.m_LocalPosition = st.position; rt.m_LocalRotation = st.rotation; }
            foreach ((Component s, Component _) in pairs) if (s is Transform t) ((GameObject)map[t.m_GameObject]).m_Template = false;
            EngineLoop.s_Roots.Add(rt);
            if (parent != null) rt.SetParent(parent, worldSpace);
            if (root.activeInHierarchy) Lifecycle.ActivationChanged(root, true);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject s, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var g = new GameObject(s.m_Name, true, s.m_Transform is RectTransform) { layer = s.layer, tag = s.tag, m_ActiveSelf = s.m_ActiveSelf };
            map[s] = g;
            foreach (Component c in s.m_Components)
            {
                Component d = c is Transform ? g.m_Transform : g.AddBare(c.GetType());
                map[c] = d;
                pairs.Add((c, d));
            }
            foreach (Transform child in s.m_Transform.m_Children)
            {
                Transform ct = CloneTree(child.m_GameObject, map, pairs).m_Transform;
                ct.m_Parent = g.m_Transform;
                g.m_Transform.m_Children.Add(ct);
            }
            return g;
        }

        static void CopyFields(Component s, Component d, Dictionary<object, object> map)
        {
            if (s is Transform st)
            {
                var dt = (Transform)d;
                dt.m_LocalPosition = st.m_LocalPosition; dt.m_LocalRotation = st.m_LocalRotation; dt.m_LocalScale = st.m_LocalScale;
            }
            if (s is Behaviour sb) ((Behaviour)d).m_Enabled = sb.m_Enabled;
            for (Type t = s.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
                foreach (FieldInfo f in FieldsOf(t)) f.SetValue(d, Copy(f.GetValue(s), map, false));
        }

        // Stand-in types copy every instance field but delegates; script types their serialized fields.
        static FieldInfo[] FieldsOf(Type t)
        {
            if (s_Fields.TryGetValue(t, out FieldInfo[] fs)) return fs;
            bool stub = t.Assembly == typeof(Object).Assembly;
            var list = new List<FieldInfo>();
            foreach (FieldInfo f in t.GetFields(Fields))
            {
                if (f.IsNotSerialized || IsDelegate(f.FieldType)) continue;
                if (stub || !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType))
                    list.Add(f);
            }
            return s_Fields[t] = list.ToArray();
        }

        static bool IsDelegate(Type t) =>
            typeof(Delegate).IsAssignableFrom(t) || (t.IsArray || IsList(t)) && IsDelegate(Elem(t));
        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        static Type Elem(Type t) => t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];

        // What Unity's serializer keeps.
        internal static bool Serializable(Type t)
        {
            if (t.IsArray || IsList(t)) { Type e = Elem(t); return !e.IsArray && !IsList(e) && Serializable(e); }
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsInterface || t.IsAbstract || t.IsGenericTypeDefinition) return false;
            return t.Namespace != null && t.Namespace.StartsWith("UnityEngine") || t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");
        }

        internal static object Copy(object v, Dictionary<object, object> map, bool top)
        {
            // A null field stays null in the clone, while Unity's serializer fills a null field of
            // a serializable plain class with a new instance.
            if (v == null) return null;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate) return v;
            if (v is Object o && !top) return map.TryGetValue(o, out object m) ? m : o;
            if (t.IsValueType)
            {
                if (Plain(t)) return v;
            }
            else if (map.TryGetValue(v, out object done)) return done;
            if (v is Array a)
            {
                Array c = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = c;
                for (int i = 0; i < a.Length; i++) c.SetValue(Copy(a.GetValue(i), map, false), i);
                return c;
            }
            if (v is IList l && IsList(t))
            {
                var c = (IList)Activator.CreateInstance(t);
                map[v] = c;
                foreach (object x in l) c.Add(Copy(x, map, false));
                return c;
            }
            if (v is IDictionary dict && (t.Namespace ?? "").StartsWith("System"))
            {
                var c = (IDictionary)Activator.CreateInstance(t);
                map[v] = c;
                foreach (DictionaryEntry e in dict) c[Copy(e.Key, map, false)] = Copy(e.Value, map, false);
                return c;
            }
            if (!t.IsValueType && (t.Namespace ?? "").StartsWith("System")) return v;
            object copy = t.IsValueType || t.GetConstructor(Type.EmptyTypes) == null && !typeof(Object).IsAssignableFrom(t)
                ? RuntimeHelpers.GetUninitializedObject(t) : Activator.CreateInstance(t, true);
            if (!t.IsValueType) map[v] = copy;
            for (Type k = t; k != null && k != typeof(Object) && k != typeof(object) && k != typeof(ValueType); k = k.BaseType)
                foreach (FieldInfo f in FieldsOf(k)) f.SetValue(copy, Copy(f.GetValue(v), map, false));
            return copy;
        }

        // A struct without references inside is copied as it is.
        static bool Plain(Type t)
        {
            if (s_Plain.TryGetValue(t, out bool p)) return p;
            s_Plain[t] = true;
            p = true;
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (!(f.FieldType.IsPrimitive || f.FieldType.IsEnum || f.FieldType.IsValueType && Plain(f.FieldType))) p = false;
            return s_Plain[t] = p;
        }
    }
}
