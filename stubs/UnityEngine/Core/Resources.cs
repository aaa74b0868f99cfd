// Stands in for UnityEngine.Resources: Assets/Resources/<path>.<ext> read by extension (prefab, asset, text, placeholders).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Load tries each extension whose asset kind fits the asked type and takes the first file that
    /// exists. It caches the result per file, and also per type for .asset files, and hands back
    /// the prefab's component when a component type is asked. Prefab.Read works in two passes. It
    /// first builds the whole object tree, then sets component members from JSON. Because of this
    /// order, a reference to another object in the same prefab can be found by path when the
    /// members are set.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static readonly (string ext, Type type)[] s_Kinds =
        {
            (".prefab", typeof(GameObject)), (".asset", typeof(ScriptableObject)), (".json", typeof(TextAsset)),
            (".txt", typeof(TextAsset)), (".bytes", typeof(TextAsset)), (".png", typeof(Sprite)), (".wav", typeof(AudioClip)),
            (".mat", typeof(Material)), (".anim", typeof(AnimationClip)), (".controller", typeof(RuntimeAnimatorController)),
        };

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type type)
        {
            string basePath = Path.Combine(Application.dataPath, "Resources", path);
            bool component = typeof(Component).IsAssignableFrom(type);
            foreach ((string ext, Type kind) in s_Kinds)
            {
                if (!(type.IsAssignableFrom(kind) || component && kind == typeof(GameObject) || kind == typeof(ScriptableObject) && kind.IsAssignableFrom(type)))
                    continue;
                string file = basePath + ext;
                if (!File.Exists(file)) continue;
                string key = file + "|" + (kind == typeof(ScriptableObject) ? type.FullName : "");
                if (!s_Cache.TryGetValue(key, out Object asset) || Object.IsNull(asset))
                {
                    asset = Read(file, ext, type);
                    if (asset == null) continue;
                    asset.m_Name = Path.GetFileName(path);
                    s_Cache[key] = asset;
                }
                return component ? ((GameObject)asset).GetComponent(type) : asset;
            }
            return null;
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (var kv in s_Cache.Where(kv => kv.Value == assetToUnload).ToList()) s_Cache.Remove(kv.Key);
        }

        static Object Read(string file, string ext, Type type)
        {
            switch (ext)
            {
                case ".prefab": return Prefab.Read(File.ReadAllText(file));
                case ".asset":
                    // Loading an .asset without a ScriptableObject type, or with an abstract one,
                    // gives null here, where Unity returns the stored asset. The JSON does not
                    // name a type, so the asked type decides what is built.
                    if (type.IsAbstract || !typeof(ScriptableObject).IsAssignableFrom(type)) return null;
                    using (var doc = JsonDocument.Parse(File.ReadAllText(file)))
                        return (Object)JsonRead.Value(doc.RootElement, type, null, (p, t) => AssetRef(p, t));
                case ".png": return new Sprite();
                case ".wav": return new AudioClip { m_Length = Number(file) };
                case ".mat": return new Material((Shader)null);
                case ".anim": return new AnimationClip { m_Length = Number(file) };
                case ".controller": return new RuntimeAnimatorController { json = File.ReadAllText(file) };
                default: return new TextAsset { m_Bytes = File.ReadAllBytes(file) };
            }
        }

        // 0 for an empty file, else a number or {"length": n}.
        static float Number(string file)
        {
            string s = File.ReadAllText(file).Trim();
            if (s.Length == 0) return 0f;
            if (!s.StartsWith("{")) return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
            using var doc = JsonDocument.Parse(s);
            return doc.RootElement.TryGetProperty("length", out JsonElement l) ? l.GetSingle() : 0f;
        }

        // "res:<path>" names an asset.
        internal static Object AssetRef(string value, Type t) =>
            value != null && value.StartsWith("res:") ? Load(value.Substring(4), t) : null;
    }

    // Builds a prefab template from its JSON (DESIGN.md "Prefab format").
    internal static class Prefab
    {
        static Dictionary<string, Type> s_Types;
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static GameObject Read(string json)
        {
            using var doc = JsonDocument.Parse(json);
            var pending = new List<(Component, JsonElement)>();
            GameObject root = Build(doc.RootElement, null, pending);
            Func<string, Type, Object> refs = (p, t) => Ref(root, p, t);
            foreach ((Component c, JsonElement e) in pending)
                foreach (JsonProperty p in e.EnumerateObject())
                    if (p.Name != "type") SetMember(c, p.Name, p.Value, refs);
            return root;
        }

        static GameObject Build(JsonElement e, Transform parent, List<(Component, JsonElement)> pending)
        {
            JsonElement comps = e.TryGetProperty("components", out JsonElement ce) ? ce : default;
            var list = comps.ValueKind == JsonValueKind.Array ? comps.EnumerateArray().ToList() : new List<JsonElement>();
            bool rect = list.Any(c => c.GetProperty("type").GetString() == "RectTransform");
            var go = new GameObject(Str(e, "name") ?? "GameObject", true, rect);
            if (e.TryGetProperty("layer", out JsonElement l))
                go.layer = l.ValueKind == JsonValueKind.Number ? l.GetInt32() : LayerMask.NameToLayer(l.GetString());
            go.tag = Str(e, "tag") ?? "Untagged";
            if (e.TryGetProperty("active", out JsonElement a)) go.m_ActiveSelf = a.GetBoolean();
            Transform t = go.m_Transform;
            if (e.TryGetProperty("localPosition", out JsonElement lp)) t.m_LocalPosition = (Vector3)JsonRead.Value(lp, typeof(Vector3), null, null);
            if (e.TryGetProperty("localRotation", out JsonElement lr)) t.m_LocalRotation = (Quaternion)JsonRead.Value(lr, typeof(Quaternion), null, null);
            if (e.TryGetProperty("localScale", out JsonElement ls)) t.m_LocalScale = (Vector3)JsonRead.Value(ls, typeof(Vector3), null, null);
            if (parent != null) { t.m_Parent = parent; parent.m_Children.Add(t); }
            foreach (JsonElement c in list)
            {
                string type = c.GetProperty("type").GetString();
                Type ct = type == "RectTransform" || type == "Transform" ? null : FindType(type);
                if (type != "RectTransform" && type != "Transform" && ct == null)
                {
                    Debug.LogError($"Prefab {go.m_Name}: no component type {type}");
                    continue;
                }
                pending.Add((ct == null ? t : go.AddInert(ct), c));
            }
            if (e.TryGetProperty("children", out JsonElement ch))
                foreach (JsonElement c in ch.EnumerateArray()) Build(c, t, pending);
            return go;
        }

        static string Str(JsonElement e, string name) => e.TryGetProperty(name, out JsonElement v) ? v.GetString() : null;

        static Type FindType(string name)
        {
            if (s_Types == null)
            {
                s_Types = new Dictionary<string, Type>();
                try { Assembly.Load("Game"); } catch (Exception) { }
                foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException x) { types = x.Types.Where(y => y != null).ToArray(); }
                    foreach (Type t in types)
                        if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
                        {
                            s_Types[t.FullName.Replace('+', '.')] = t;
                            s_Types.TryAdd(t.Name, t);
                        }
                }
            }
            return s_Types.TryGetValue(name, out Type r) ? r : null;
        }

        // A field (any visibility) or a settable property, by name.
        internal static void SetMember(object target, string name, JsonElement value, Func<string, Type, Object> refs)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Members | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(target, JsonRead.Value(value, f.FieldType, f.GetValue(target), refs)); return; }
                PropertyInfo p = t.GetProperty(name, Members | BindingFlags.DeclaredOnly);
                if (p != null && p.CanWrite)
                {
                    p.SetValue(target, JsonRead.Value(value, p.PropertyType, p.CanRead ? p.GetValue(target) : null, refs));
                    return;
                }
            }
            Debug.LogError($"Prefab: {target.GetType().Name} has no member {name}");
        }

        // A path inside the prefab ("" the root) or "res:<path>"; for a component, that object's one of the type.
        static Object Ref(GameObject root, string path, Type t)
        {
            if (path.StartsWith("res:")) return Resources.AssetRef(path, t);
            Transform tr = path.Length == 0 ? root.m_Transform : root.m_Transform.Find(path);
            if (tr == null) { Debug.LogError($"Prefab {root.m_Name}: no object at {path}"); return null; }
            if (t == typeof(GameObject) || t == typeof(Object)) return tr.m_GameObject;
            return typeof(Component).IsAssignableFrom(t) ? tr.m_GameObject.GetComponent(t) : null;
        }
    }
}
