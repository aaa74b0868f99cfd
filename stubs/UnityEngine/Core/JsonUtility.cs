// Stands in for UnityEngine.JsonUtility, reading through System.Text.Json's JsonDocument.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// The JSON is parsed whole, and then Value walks it by target type, matching members to
    /// serializable fields by exact name. Fields without a matching member are left as they were.
    /// </summary>
    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            using var doc = JsonDocument.Parse(json);
            // For a UnityEngine.Object type this gives null, or a new ScriptableObject from a JSON
            // object, whereas Unity's FromJson throws ArgumentException for such types.
            return JsonRead.Value(doc.RootElement, type, null, null);
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using var doc = JsonDocument.Parse(json);
            JsonRead.Value(doc.RootElement, objectToOverwrite.GetType(), objectToOverwrite, null);
        }
    }

    // Reads a JSON value into a type as JsonUtility does; refs resolves Object-typed values (prefab paths, "res:").
    internal static class JsonRead
    {
        static readonly Dictionary<Type, Dictionary<string, FieldInfo>> s_Fields = new Dictionary<Type, Dictionary<string, FieldInfo>>();

        internal static object Value(JsonElement v, Type t, object existing, Func<string, Type, Object> refs)
        {
            if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (t == typeof(bool)) return v.ValueKind == JsonValueKind.Number ? v.GetDouble() != 0 : v.GetBoolean();
            if (t.IsEnum)
                return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString()) : Enum.ToObject(t, v.GetInt64());
            if (t.IsPrimitive)
            {
                if (v.ValueKind == JsonValueKind.String) return Convert.ChangeType(v.GetString(), t, System.Globalization.CultureInfo.InvariantCulture);
                if (t == typeof(float) || t == typeof(double)) return Convert.ChangeType(v.GetDouble(), t);
                return v.TryGetInt64(out long l) ? Convert.ChangeType(l, t) : Convert.ChangeType(Math.Round(v.GetDouble()), t);
            }
            if (typeof(Object).IsAssignableFrom(t) && !(v.ValueKind == JsonValueKind.Object && typeof(ScriptableObject).IsAssignableFrom(t)))
                return v.ValueKind == JsonValueKind.String && refs != null ? refs(v.GetString(), t) : null;
            if (typeof(IPrefabReadable).IsAssignableFrom(t))
            {
                var r = (IPrefabReadable)(existing ?? Activator.CreateInstance(t, true));
                r.ReadPrefab(v, p => refs?.Invoke(p, typeof(GameObject)) as GameObject);
                return r;
            }
            if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                if (v.ValueKind != JsonValueKind.Array) return existing;
                Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(e));
                foreach (JsonElement x in v.EnumerateArray()) list.Add(Value(x, e, null, refs));
                if (!t.IsArray) return list;
                Array a = Array.CreateInstance(e, list.Count);
                list.CopyTo(a, 0);
                return a;
            }
            if (v.ValueKind != JsonValueKind.Object) return existing;
            // Nested class types are filled whether or not they carry [Serializable], unlike
            // Unity, which skips fields of non-serializable types.
            object o = existing ?? Activator.CreateInstance(t, true);
            foreach (JsonProperty p in v.EnumerateObject())
                if (FieldsOf(t).TryGetValue(p.Name, out FieldInfo f)) f.SetValue(o, Value(p.Value, f.FieldType, f.GetValue(o), refs));
            return o;
        }

        // Public and [SerializeField] instance fields, base classes included.
        static Dictionary<string, FieldInfo> FieldsOf(Type type)
        {
            if (s_Fields.TryGetValue(type, out var d)) return d;
            d = new Dictionary<string, FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !d.ContainsKey(f.Name)) d[f.Name] = f;
            return s_Fields[type] = d;
        }
    }
}
