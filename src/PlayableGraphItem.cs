/*
 * Plays one animation clip at a time through a mixer attached as the single input of the owning
 * playable: each clip gets a mixer input, the current one weighted 1 and the rest 0. PrepareFrame
 * counts down the clip length and, when it runs out, starts a queued next clip, loops, or removes
 * the clip. Removing a clip disconnects it, shifts later inputs down and reports the clip to the
 * completion callback. Init must run before any other call.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Animations;

public class PlayableGraphItem : PlayableBehaviour
{
    private PlayableGraph m_Graph;
    private AnimationMixerPlayable m_Mixer;
    private List<AnimationClip> m_Clips;

    /// <summary>
    /// -1 means no clip is playing; RecycleAnimation uses the index to find the mixer input.
    /// </summary>
    private int m_CurClipIndex = -1;
    private float m_CurClipRemainTime = 0;

    private bool m_Loop = false;

    private AnimationClip m_NextClip;

    private System.Action<AnimationClip> m_PlayCompleteCallback;

    public GameObject Obj { get; set; }

    public void Init(Playable owner, PlayableGraph graph, System.Action<AnimationClip> playCompleteCallback)
    {
        owner.SetInputCount(1);
        m_Mixer = AnimationMixerPlayable.Create(graph);
        graph.Connect(m_Mixer, 0, owner, 0);
        owner.SetInputWeight(0, 1f);
        m_Graph = graph;
        m_Clips = new List<AnimationClip>();
        m_PlayCompleteCallback = playCompleteCallback;
    }

    /// <summary>
    /// m_Loop is overwritten after Play, so nextLoop decides looping; the current clip still ends
    /// once, because the queued next clip takes precedence.
    /// </summary>
    public void PlayCurAndNext(AnimationClip clip, AnimationClip nextClip, bool nextLoop = false)
    {
        Play(clip);
        m_NextClip = nextClip;
        m_Loop = nextLoop;
    }

    public void Play(AnimationClip clip, bool Loop = false)
    {
        if (m_CurClipIndex != -1)
        {
            // The playing clip is removed first, and the completion callback fires, even when the
            // same clip is requested again; it is then added back as a new input.
            RecycleAnimation();
        }

        if (!m_Clips.Contains(clip))
        {
            AddAnimationClip(clip);
        }
        int index = m_Clips.IndexOf(clip);
        m_Loop = Loop;
        Play(index);

    }

    public void Stop()
    {
        m_Graph.Stop();
    }

    public void Destroy()
    {
        if (m_CurClipIndex != -1)
        {
            RecycleAnimation();
        }
        m_Graph.Destroy();
    }


    public void AddAnimationClip(AnimationClip clip)
    {
        m_Clips.Add(clip);
        // The new clip goes in the last slot: with two clips already, the count becomes 3 and the
        // clip is connected at input 2.
        int index = m_Clips.Count;
        var clipPlayable = AnimationClipPlayable.Create(m_Graph, clip);
        m_Mixer.SetInputCount(index);
        m_Graph.Connect(clipPlayable, 0, m_Mixer, index - 1);
    }

    public void Play(int index)
    {
        m_CurClipIndex = index;
        for (int i = 0; i < m_Mixer.GetInputCount(); i++)
        {
            if (i == index)
            {
                AnimationClipPlayable clip = (AnimationClipPlayable)m_Mixer.GetInput(i);
                // The countdown starts at the full clip length, and the clip's time is rewound to
                // 0.
                m_CurClipRemainTime = clip.GetAnimationClip().length;
                clip.SetTime(0);
                m_Mixer.SetInputWeight(i, 1f);
            }
            else
            {
                m_Mixer.SetInputWeight(i, 0f);
            }
        }
        m_Graph.Play();
    }

    public override void PrepareFrame(Playable owner, FrameData info)
    {
        if (m_Mixer.GetInputCount() == 0)
        {
            return;
        }
        m_CurClipRemainTime -= info.deltaTime;
        if (m_CurClipRemainTime <= 0 && m_CurClipIndex != -1)
        {
            if (m_NextClip != null)
            {
                // Recycling here leaves the index at -1, so Play does not recycle a second time;
                // the finished clip is reported before the next one starts.
                RecycleAnimation();
                Play(m_NextClip, m_Loop);
                m_NextClip = null;
            }
            else if (m_Loop)
            {
                var clip = (AnimationClipPlayable)m_Mixer.GetInput(m_CurClipIndex);
                // Looping rewinds the clip and resets the countdown; time left over past zero is
                // dropped.
                clip.SetTime(0);
                m_CurClipRemainTime = clip.GetAnimationClip().length;
            }
            else
            {
                RecycleAnimation();
            }
        }

    }

    /// <summary>
    /// The clip is read before the disconnect, because after it the mixer input is empty. The
    /// later inputs move down one slot, as the later clips do in m_Clips. The completion callback
    /// gets the clip that just finished.
    /// </summary>
    private void RecycleAnimation()
    {
        var clip = (AnimationClipPlayable)m_Mixer.GetInput(m_CurClipIndex);
        m_Graph.Disconnect(m_Mixer, m_CurClipIndex);
        for (int i = m_CurClipIndex + 1; i < m_Clips.Count; i++)
        {
            Playable next = m_Mixer.GetInput(i);
            m_Graph.Disconnect(m_Mixer, i);
            m_Graph.Connect(next, 0, m_Mixer, i - 1);
            m_Mixer.SetInputWeight(i - 1, 0f);
        }
        m_CurClipIndex = -1;
        m_CurClipRemainTime = 0;
        AnimationClip oldClip = clip.GetAnimationClip();
        clip.Destroy();
        m_Clips.Remove(oldClip);
        m_PlayCompleteCallback?.Invoke(oldClip);
    }

}
