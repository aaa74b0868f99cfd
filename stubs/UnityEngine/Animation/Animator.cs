// Stands in for UnityEngine.Animator, AnimatorClipInfo and Animation: states of the .controller JSON, timed, with events.
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine
{
    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
        public float weight { get; internal set; }
    }

    /// <summary>
    /// Empty here: none of Unity's legacy Animation members, such as Play or IsPlaying, exist.
    /// </summary>
    public sealed class Animation : Behaviour { }

    public sealed class Animator : Behaviour
    {
        internal sealed class State
        {
            public string name;
            public float length;
            public bool loop;
            public List<KeyValuePair<float, string>> events = new List<KeyValuePair<float, string>>();
            public AnimationClip clip;
        }

        internal sealed class Layer
        {
            public Dictionary<string, State> states = new Dictionary<string, State>();
            public Dictionary<string, string> triggers = new Dictionary<string, string>();
            public string defaultState;
        }

        static readonly List<Animator> s_Active = new List<Animator>();
        static readonly Dictionary<string, Layer[]> s_Parsed = new Dictionary<string, Layer[]>();

        static Animator() { EngineLoop.AfterUpdate += Tick; }

        internal RuntimeAnimatorController runtimeAnimatorController;

        [System.NonSerialized] Layer[] m_Layers;
        [System.NonSerialized] State[] m_Current;
        [System.NonSerialized] float[] m_Time;
        [System.NonSerialized] float[] m_Weights;
        [System.NonSerialized] Dictionary<string, bool> m_Bools;

        internal string CurrentState(int layer) { Bind(); return m_Current != null && layer < m_Current.Length ? m_Current[layer]?.name : null; }

        /// <summary>
        /// Values are only stored; nothing here reads them, so no transition follows. In Unity,
        /// bool conditions drive transitions.
        /// </summary>
        public void SetBool(string name, bool value)
        {
            if (m_Bools == null) m_Bools = new Dictionary<string, bool>();
            m_Bools[name] = value;
        }

        public void SetLayerWeight(int layerIndex, float weight)
        {
            Bind();
            if (m_Weights != null && layerIndex > 0 && layerIndex < m_Weights.Length) m_Weights[layerIndex] = weight;
        }

        /// <summary>
        /// An unknown state name is silently ignored here, while Unity logs a warning that the
        /// state could not be found.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            Bind();
            if (m_Layers == null) return;
            for (int i = 0; i < m_Layers.Length; i++)
            {
                if ((layer == -1 || layer == i) && m_Layers[i].states.TryGetValue(stateName, out var st))
                {
                    Enter(i, st, normalizedTime);
                    return;
                }
            }
        }

        /// <summary>
        /// The mapped state is entered at once, with no blend, on each layer that maps the trigger.
        /// In Unity the trigger stays set until a transition consumes it.
        /// </summary>
        public void SetTrigger(string name)
        {
            Bind();
            if (m_Layers == null) return;
            for (int i = 0; i < m_Layers.Length; i++)
            {
                if (m_Layers[i].triggers.TryGetValue(name, out var s) && m_Layers[i].states.TryGetValue(s, out var st)) Enter(i, st, 0f);
            }
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            Bind();
            if (m_Current == null || layerIndex >= m_Current.Length || m_Current[layerIndex] == null) return new AnimatorClipInfo[0];
            return new[] { new AnimatorClipInfo { clip = m_Current[layerIndex].clip, weight = m_Weights[layerIndex] } };
        }

        internal override void Internal_OnEnable()
        {
            base.Internal_OnEnable();
            Bind();
            s_Active.Add(this);
        }

        internal override void Internal_OnDisable()
        {
            base.Internal_OnDisable();
            s_Active.Remove(this);
            // Re-enabled, it starts again from the default states, as Unity rebinds.
            m_Layers = null;
        }

        void Bind()
        {
            if (m_Layers != null || runtimeAnimatorController == null) return;
            m_Layers = Parse(runtimeAnimatorController.json);
            m_Current = new State[m_Layers.Length];
            m_Time = new float[m_Layers.Length];
            m_Weights = new float[m_Layers.Length];
            for (int i = 0; i < m_Layers.Length; i++)
            {
                m_Weights[i] = 1f;
                if (m_Layers[i].defaultState != null && m_Layers[i].states.TryGetValue(m_Layers[i].defaultState, out var st)) Enter(i, st, 0f);
            }
        }

        void Enter(int layer, State st, float normalizedTime)
        {
            m_Current[layer] = st;
            m_Time[layer] = normalizedTime * st.length;
        }

        static void Tick()
        {
            float dt = Time.deltaTime;
            foreach (var a in s_Active.ToArray())
            {
                if (a != null && a.m_Layers != null) a.Advance(dt);
            }
        }

        void Advance(float dt)
        {
            for (int i = 0; i < m_Layers.Length; i++)
            {
                var st = m_Current[i];
                if (st == null) continue;
                float from = m_Time[i], to = from + dt;
                m_Time[i] = to;
                bool end = to >= st.length;
                // Events at time 0 fire in the first frame of the state.
                Fire(i, st, from == 0f ? -1f : from, end ? st.length : to);
                // A state that ends without looping jumps at once to the layer's default state.
                // Unity instead holds the last frame unless a transition leaves it.
                if (!end || m_Current[i] != st) continue;
                if (st.loop && st.length > 0f)
                {
                    m_Time[i] = to % st.length;
                    Fire(i, st, -1f, m_Time[i]);
                }
                else if (!st.loop && m_Layers[i].states.TryGetValue(m_Layers[i].defaultState ?? "", out var def)) Enter(i, def, 0f);
            }
        }

        void Fire(int layer, State st, float from, float to)
        {
            // As in Unity, a layer of weight 0 fires no events.
            if (m_Weights[layer] <= 0f && layer > 0) return;
            foreach (var e in st.events)
            {
                if (e.Key > from && e.Key <= to && m_Current[layer] == st) Send(e.Value);
            }
        }

        void Send(string function)
        {
            bool found = false;
            foreach (Component c in m_GameObject.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour b) || c.m_Destroyed || Lifecycle.Find(b.GetType(), function) == null) continue;
                Lifecycle.Message(b, function);
                found = true;
            }
            if (!found) Debug.LogError("AnimationEvent '" + function + "' on '" + name + "' has no receiver!");
        }

        static Layer[] Parse(string json)
        {
            if (s_Parsed.TryGetValue(json, out var cached)) return cached;
            using var doc = JsonDocument.Parse(json);
            var root = doc.RootElement;
            var layers = new List<Layer>();
            if (root.TryGetProperty("layers", out var ls)) foreach (var l in ls.EnumerateArray()) layers.Add(ParseLayer(l));
            else layers.Add(ParseLayer(root));
            return s_Parsed[json] = layers.ToArray();
        }

        static Layer ParseLayer(JsonElement l)
        {
            var layer = new Layer();
            if (l.TryGetProperty("default", out var d)) layer.defaultState = d.GetString();
            if (l.TryGetProperty("triggers", out var tr)) foreach (var p in tr.EnumerateObject()) layer.triggers[p.Name] = p.Value.GetString();
            if (!l.TryGetProperty("states", out var ss)) return layer;
            foreach (var s in ss.EnumerateArray())
            {
                var st = new State { name = s.GetProperty("name").GetString() };
                if (s.TryGetProperty("length", out var len)) st.length = len.GetSingle();
                if (s.TryGetProperty("loop", out var loop)) st.loop = loop.GetBoolean();
                if (s.TryGetProperty("events", out var evs))
                    foreach (var e in evs.EnumerateArray()) st.events.Add(new KeyValuePair<float, string>(e.GetProperty("time").GetSingle(), e.GetProperty("function").GetString()));
                st.clip = new AnimationClip { m_Name = st.name, m_Length = st.length };
                layer.states[st.name] = st;
            }
            return layer;
        }
    }
}
