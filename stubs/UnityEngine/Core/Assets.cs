// Stands in for UnityEngine's asset classes (TextAsset, ScriptableObject, Sprite, AudioClip, Material, Shader, clips, Mesh, Font, AnimationCurve).
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        internal byte[] m_Bytes = Array.Empty<byte>();
        public string text => Encoding.UTF8.GetString(m_Bytes);
        public byte[] bytes => m_Bytes;
    }

    public class ScriptableObject : Object { }

    public sealed class Sprite : Object { }

    public sealed class AudioClip : Object
    {
        internal float m_Length;
        public float length => m_Length;
    }

    public sealed class AnimationClip : Object
    {
        internal float m_Length;
        public float length => m_Length;
    }

    public class RuntimeAnimatorController : Object
    {
        // The .controller file's JSON; the Animator interprets it.
        internal string json;
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
        public static Shader Find(string name)
        {
            // Any name gets a shader, made on first use, while Unity's Shader.Find returns null
            // for a name it has no shader for.
            if (!s_Shaders.TryGetValue(name, out Shader s) || IsNull(s)) s_Shaders[name] = s = new Shader { m_Name = name };
            return s;
        }
    }

    public class Material : Object
    {
        internal readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Shader shader { get; set; }
        public void SetFloat(string name, float value) => m_Floats[name] = value;
    }

    public sealed class Mesh : Object { }

    public struct CharacterInfo
    {
        public int advance;
    }

    public sealed class Font : Object
    {
        public void RequestCharactersInTexture(string characters, int size) { }
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size)
        {
            // The advance is a fixed guess, for example size 15 gives 8 below code 128 and 15
            // above, and the call always succeeds, while Unity reads glyph metrics and returns
            // false for a character not in the font texture.
            info = new CharacterInfo { advance = ch < 128 ? (size + 1) / 2 : size };
            return true;
        }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time, value;
    }

    // Linear between keys.
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = Array.Empty<Keyframe>();

        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    return b.time > a.time ? a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time) : b.value;
                }
            return keys[keys.Length - 1].value;
        }
    }
}
