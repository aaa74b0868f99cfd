// Stands in for UnityEngine.Playables: graphs of playables, ticked each frame while they play.
using System.Collections.Generic;

namespace UnityEngine.Playables
{
    internal sealed class PlayableNode
    {
        public readonly List<PlayableNode> inputs = new List<PlayableNode>();
        public readonly List<float> weights = new List<float>();
        public PlayableBehaviour behaviour;
        public AnimationClip clip;
        public double time;
        public readonly GraphData graph;

        public PlayableNode(GraphData graph, int inputCount) { this.graph = graph; graph.nodes.Add(this); SetInputCount(inputCount); }

        public void SetInputCount(int n)
        {
            while (inputs.Count > n) { inputs.RemoveAt(inputs.Count - 1); weights.RemoveAt(weights.Count - 1); }
            while (inputs.Count < n) { inputs.Add(null); weights.Add(0f); }
        }
    }

    internal sealed class PlayableOutputNode
    {
        public PlayableNode source;
        public Animator target;
    }

    internal sealed class GraphData
    {
        internal static readonly List<GraphData> s_Playing = new List<GraphData>();

        static GraphData() { EngineLoop.AfterUpdate += Tick; }

        public readonly List<PlayableOutputNode> outputs = new List<PlayableOutputNode>();
        public readonly List<PlayableNode> nodes = new List<PlayableNode>();
        public bool playing;

        public void SetPlaying(bool on)
        {
            if (on == playing) return;
            playing = on;
            if (on) s_Playing.Add(this); else s_Playing.Remove(this);
        }

        /// <summary>
        /// Each frame, a playing graph only adds deltaTime to the time of each node it reaches from
        /// an output's source and calls PrepareFrame on it. Weights and clips are never read, and
        /// nothing is written to the target Animator, unlike Unity, which evaluates the graph and
        /// poses the Animator.
        /// </summary>
        static void Tick()
        {
            var info = new FrameData { deltaTime = Time.deltaTime };
            foreach (var g in s_Playing.ToArray())
            {
                foreach (var o in g.outputs.ToArray())
                {
                    if (g.playing && o.source != null) Prepare(o.source, info);
                }
            }
        }

        static void Prepare(PlayableNode node, FrameData info)
        {
            node.time += info.deltaTime;
            node.behaviour?.PrepareFrame(new Playable(node), info);
            foreach (var input in node.inputs.ToArray())
            {
                if (input != null) Prepare(input, info);
            }
        }
    }

    public struct PlayableHandle
    {
        internal PlayableNode node;
    }

    public interface IPlayable
    {
        PlayableHandle GetHandle();
    }

    public struct PlayableOutputHandle
    {
        internal PlayableOutputNode output;
    }

    public interface IPlayableOutput
    {
        PlayableOutputHandle GetHandle();
    }

    public struct FrameData
    {
        public float deltaTime { get; internal set; }
    }

    public struct Playable : IPlayable
    {
        internal readonly PlayableNode node;

        internal Playable(PlayableNode node) { this.node = node; }

        public PlayableHandle GetHandle() { return new PlayableHandle { node = node }; }
    }

    public abstract class PlayableBehaviour
    {
        public virtual void PrepareFrame(Playable playable, FrameData info) { }
    }

    public struct ScriptPlayable<T> : IPlayable where T : PlayableBehaviour, new()
    {
        readonly PlayableNode m_Node;

        ScriptPlayable(PlayableNode node) { m_Node = node; }

        public static ScriptPlayable<T> Create(PlayableGraph graph, int inputCount = 0)
        {
            return new ScriptPlayable<T>(new PlayableNode(graph.data, inputCount) { behaviour = new T() });
        }

        public T GetBehaviour() { return (T)m_Node.behaviour; }

        public PlayableHandle GetHandle() { return new PlayableHandle { node = m_Node }; }

        public static implicit operator Playable(ScriptPlayable<T> playable) { return new Playable(playable.m_Node); }
    }

    public struct PlayableGraph
    {
        internal GraphData data;

        /// <summary>
        /// The name is ignored here, while Unity keeps it as the graph's name for debugging.
        /// </summary>
        public static PlayableGraph Create(string name) { return new PlayableGraph { data = new GraphData() }; }

        public void Play() { data.SetPlaying(true); }

        public void Stop() { data.SetPlaying(false); }

        public void Destroy() { data.SetPlaying(false); data.nodes.Clear(); data.outputs.Clear(); }

        public bool Connect<U, V>(U source, int sourceOutputPort, V destination, int destinationInputPort)
            where U : struct, IPlayable where V : struct, IPlayable
        {
            var dst = destination.GetHandle().node;
            if (dst == null || destinationInputPort < 0 || destinationInputPort >= dst.inputs.Count || dst.inputs[destinationInputPort] != null) return false;
            dst.inputs[destinationInputPort] = source.GetHandle().node;
            return true;
        }

        public void Disconnect<U>(U input, int inputPort) where U : struct, IPlayable
        {
            var node = input.GetHandle().node;
            if (inputPort >= 0 && inputPort < node.inputs.Count) node.inputs[inputPort] = null;
        }
    }

    public static class PlayableExtensions
    {
        public static void SetInputWeight<U>(this U playable, int inputIndex, float weight) where U : struct, IPlayable
        {
            var node = playable.GetHandle().node;
            if (inputIndex >= 0 && inputIndex < node.weights.Count) node.weights[inputIndex] = weight;
        }

        public static Playable GetInput<U>(this U playable, int inputPort) where U : struct, IPlayable
        {
            var node = playable.GetHandle().node;
            return new Playable(inputPort >= 0 && inputPort < node.inputs.Count ? node.inputs[inputPort] : null);
        }

        public static void SetInputCount<U>(this U playable, int value) where U : struct, IPlayable { playable.GetHandle().node.SetInputCount(value); }

        public static int GetInputCount<U>(this U playable) where U : struct, IPlayable { return playable.GetHandle().node.inputs.Count; }

        public static void SetTime<U>(this U playable, double value) where U : struct, IPlayable { playable.GetHandle().node.time = value; }

        /// <summary>
        /// This only drops the node from its graph's list, so its connections and handle stay
        /// usable, unlike Unity, where a destroyed playable becomes invalid.
        /// </summary>
        public static void Destroy<U>(this U playable) where U : struct, IPlayable { var node = playable.GetHandle().node; node.graph.nodes.Remove(node); }
    }

    public static class PlayableOutputExtensions
    {
        public static void SetSourcePlayable<U, V>(this U output, V value) where U : struct, IPlayableOutput where V : struct, IPlayable
        {
            output.GetHandle().output.source = value.GetHandle().node;
        }
    }
}

namespace UnityEngine.Animations
{
    using UnityEngine.Playables;

    public struct AnimationClipPlayable : IPlayable
    {
        readonly PlayableNode m_Node;

        AnimationClipPlayable(PlayableNode node) { m_Node = node; }

        public static AnimationClipPlayable Create(PlayableGraph graph, AnimationClip clip)
        {
            return new AnimationClipPlayable(new PlayableNode(graph.data, 0) { clip = clip });
        }

        public AnimationClip GetAnimationClip() { return m_Node.clip; }

        public PlayableHandle GetHandle() { return new PlayableHandle { node = m_Node }; }

        /// <summary>
        /// There is no type check here, while Unity throws InvalidCastException when the playable
        /// is not an animation clip playable.
        /// </summary>
        public static explicit operator AnimationClipPlayable(Playable playable) { return new AnimationClipPlayable(playable.node); }
    }

    public struct AnimationMixerPlayable : IPlayable
    {
        readonly PlayableNode m_Node;

        AnimationMixerPlayable(PlayableNode node) { m_Node = node; }

        public static AnimationMixerPlayable Create(PlayableGraph graph, int inputCount = 0)
        {
            return new AnimationMixerPlayable(new PlayableNode(graph.data, inputCount));
        }

        public PlayableHandle GetHandle() { return new PlayableHandle { node = m_Node }; }
    }

    public struct AnimationPlayableOutput : IPlayableOutput
    {
        readonly PlayableOutputNode m_Output;

        AnimationPlayableOutput(PlayableOutputNode output) { m_Output = output; }

        public static AnimationPlayableOutput Create(PlayableGraph graph, string name, Animator target)
        {
            var output = new PlayableOutputNode { target = target };
            graph.data.outputs.Add(output);
            return new AnimationPlayableOutput(output);
        }

        public PlayableOutputHandle GetHandle() { return new PlayableOutputHandle { output = m_Output }; }
    }
}
