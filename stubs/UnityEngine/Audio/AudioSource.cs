// Stands in for UnityEngine.AudioSource and AudioRolloffMode: plays silently for its clip's length.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public sealed class AudioSource : Behaviour
    {
        static readonly List<AudioSource> s_Playing = new List<AudioSource>();

        static AudioSource() { EngineLoop.AfterUpdate += Tick; }

        [System.NonSerialized] bool m_Playing;
        [System.NonSerialized] bool m_Paused;
        [System.NonSerialized] float m_Time;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public float pitch { get; set; } = 1f;
        public float panStereo { get; set; }
        public float spatialBlend { get; set; }
        public float maxDistance { get; set; } = 500f;
        public float dopplerLevel { get; set; } = 1f;
        public bool playOnAwake { get; set; } = true;
        public AudioRolloffMode rolloffMode { get; set; }

        public bool isPlaying { get { return m_Playing && !m_Paused; } }

        public float time
        {
            get { return m_Time; }
            set { m_Time = clip == null ? 0f : Mathf.Max(0f, System.Math.Min(value, clip.length)); }
        }

        public void Play()
        {
            // A missing clip or an inactive or disabled source returns silently here, while Unity
            // logs a warning for a disabled source.
            if (clip == null || !isActiveAndEnabled) return;
            m_Time = 0f;
            m_Paused = false;
            if (!m_Playing) { m_Playing = true; s_Playing.Add(this); }
        }

        public void Stop()
        {
            m_Time = 0f;
            m_Paused = false;
            if (m_Playing) { m_Playing = false; s_Playing.Remove(this); }
        }

        public void Pause() { if (m_Playing) m_Paused = true; }

        public void UnPause() { m_Paused = false; }

        internal override void Internal_OnEnable()
        {
            base.Internal_OnEnable();
            if (playOnAwake) Play();
        }

        internal override void Internal_OnDisable()
        {
            base.Internal_OnDisable();
            Stop();
        }

        static void Tick()
        {
            float dt = Time.unscaledDeltaTime;
            for (int i = s_Playing.Count - 1; i >= 0; i--)
            {
                var s = s_Playing[i];
                if (s.m_Paused) continue;
                float len = s.clip == null ? 0f : s.clip.length;
                // A negative pitch still moves the time forward here, while Unity plays the clip
                // backwards.
                s.m_Time += dt * System.Math.Abs(s.pitch);
                if (s.m_Time < len) continue;
                if (!s.loop) s.Stop();
                else s.m_Time = len > 0f ? s.m_Time % len : 0f;
            }
        }
    }
}
