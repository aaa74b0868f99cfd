/*
 * Plays clips loaded with Resources.Load through a pool of AudioSource objects and a cache of
 * loaded clips. Initialize must run before any other call, since it creates the collections and
 * the persistent root object. A play request finds or loads the clip entry by asset name, adds a
 * user to it, takes an idle source or creates one, sets mute from the music or sound flag
 * depending on whether the sound loops, and starts it. When a source stops, its DefaultSound
 * reports back, the clip loses that user and the source is cleared. Update then periodically
 * unloads clips left unused and recycles their entries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed class SoundManager : Singleton<SoundManager>
{
    /// <summary>
    /// A clip with no users is unloaded once it has been idle for more than 60 seconds of real
    /// time; the check runs every 10 seconds of the elapsed time passed to Update.
    /// </summary>
    private readonly static float s_ExpireTime = 60f;

    private readonly static float s_CheckExpireTime = 10f;
    //< 音源相关
    private Dictionary<int, DefaultSound> m_Sounds;

    /// <summary>
    /// Clip entries keyed by asset name; a key stays present only while its clip is loaded.
    /// </summary>
    private Dictionary<string, AudioClipItem> m_AudioItems;
    private List<string> m_CacheAudioNames;
    /// <summary>
    /// Entries of unloaded clips, reused by InternalLoadAudioAsset instead of allocating new ones.
    /// </summary>
    private Queue<AudioClipItem> m_CacheAudioItems;
    private float m_CheckExpireTimer;
    /// <summary>
    /// Remembered so that sources started later take the current mute state; looping sources count
    /// as music and the others as sound.
    /// </summary>
    private bool m_MuteMusic = false;
    private bool m_MuteSound = false;
    private Transform m_Parent;

    public void Initialize()
    {
        m_Sounds = new Dictionary<int, DefaultSound>();
        m_AudioItems = new Dictionary<string, AudioClipItem>();
        m_CacheAudioNames = new List<string>();
        m_CacheAudioItems = new Queue<AudioClipItem>();
        m_CheckExpireTimer = 0;
        // 音源不会频繁的创建销毁所以不用缓存池
        m_Parent = new GameObject().transform;
        m_Parent.gameObject.name = "Audio Root";
        // 跨场景不销毁
        GameEntry.instance.RegisterDontDestroyGameobject(m_Parent.gameObject);
    }

    public void Update(float elapsedTime, float realElapsedTime)
    {
        CheckAudioItemExpire(elapsedTime, realElapsedTime);
    }

    private void CheckAudioItemExpire(float elapsedTime, float realElapsedTime)
    {
        // The timer grows with elapsedTime, while idle age is measured from LastUseTime with
        // Time.realtimeSinceStartup.
        m_CheckExpireTimer += elapsedTime;
        if (m_CheckExpireTimer >= s_CheckExpireTime)
        {
            m_CheckExpireTimer = 0;
            if (m_AudioItems.Count > 0)
            {
                // Expired names are gathered first and removed afterwards, because a Dictionary
                // cannot be changed while it is being enumerated.
                m_CacheAudioNames.Clear();
                float now = Time.realtimeSinceStartup;
                foreach (var one in m_AudioItems)
                {
                    // Example: a clip with UseCount 0 last used at 100 s is unloaded by the first
                    // check after 160 s.
                    if (one.Value.UseCount == 0 && now - one.Value.LastUseTime > s_ExpireTime)
                    {
                        m_CacheAudioNames.Add(one.Key);
                    }
                }

                if (m_CacheAudioNames.Count > 0)
                {
                    foreach (var one in m_CacheAudioNames)
                    {
                        var audio = m_AudioItems[one];
                        // Reset unloads the clip asset before the entry is queued for reuse.
                        audio.Reset();
                        m_CacheAudioItems.Enqueue(audio);
                        m_AudioItems.Remove(one);
                    }
                    m_CacheAudioNames.Clear();
                }
            }
        }
    }

    public void MuteMusic(bool state)
    {
        // Only looping sources are muted here and MuteSound handles the others, so between them
        // the two flags cover every non-null source.
        if (m_Sounds != null && m_Sounds.Count > 0)
        {
            foreach (var one in m_Sounds)
            {
                if (one.Value != null && one.Value.Loop)
                {
                    one.Value.Mute = state;
                }
            }
        }
        m_MuteMusic = state;
    }


    public void MuteSound(bool state)
    {
        if (m_Sounds != null && m_Sounds.Count > 0)
        {
            foreach (var one in m_Sounds)
            {
                if (one.Value != null && !one.Value.Loop)
                {
                    one.Value.Mute = state;
                }
            }
        }
        m_MuteSound = state;
    }

    public int PlayUISound(string assetName)
    {
        var playParams = AllocateParams();
        // UI sounds are placed at the player's position.
        playParams.Pos = BuildingManager.instance.player.position;
        return PlaySound(assetName, playParams);
    }

    public int PlaySoundOnlyOne(string assetName)
    {
        var playParams = AllocateParams();
        return PlaySoundOnlyOne(assetName, playParams);
    }

    public int PlaySoundOnlyOne(string assetName, Vector3 pos)
    {
        var playParams = AllocateParams();
        playParams.Pos = pos;
        return PlaySoundOnlyOne(assetName, playParams);
    }

    public int PlaySoundOnlyOne(string assetName, PlaySoundParams playSoundParams)
    {
        AudioClipItem audioItem;
        if (!m_AudioItems.TryGetValue(assetName, out audioItem))
        {
            audioItem = InternalLoadAudioAsset(assetName);
        }

        // If the clip already has users, the first source holding the same clip is rewound to the
        // start and its id returned; the passed parameters are not applied to it.
        if (audioItem.UseCount > 0 && m_Sounds.Count > 0)
        {
            foreach (var one in m_Sounds)
            {
                if (one.Value.AudioClip == audioItem.Clip)
                {
                    one.Value.Time = 0;
                    return one.Key;
                }
            }
        }
        // If no such source is found, the sound plays exactly as in PlaySound.
        audioItem.UseCount++;
        audioItem.LastUseTime = Time.realtimeSinceStartup;
        int soundId = InternalAllocateSound();
        DefaultSound sound = m_Sounds[soundId];

        //还原静音状态，防止前一个音效在播放头时被折中静音操作后，的音效丢失静音设置
        if(playSoundParams.Loop)
        {
            playSoundParams.Mute = m_MuteMusic;
        }
        else
        {
            playSoundParams.Mute = m_MuteSound;
        }
        
        sound.Init(audioItem.Clip, playSoundParams);
        sound.Play(-1);
        return soundId;
    }

    public int PlaySound(string assetName)
    {
        var playParams = AllocateParams();
        return PlaySound(assetName, playParams);
    }

    public int PlaySound(string assetName, Vector3 pos)
    {
        var playParams = AllocateParams();
        playParams.Pos = pos;
        return PlaySound(assetName, playParams);
    }

    public int PlaySound(string assetName, PlaySoundParams playSoundParams)
    {
        AudioClipItem audioItem;
        if (!m_AudioItems.TryGetValue(assetName, out audioItem))
        {
            audioItem = InternalLoadAudioAsset(assetName);
        }
        // Each play adds one user to the clip entry; OnPlayAudioCompleteReset removes it when the
        // source is reclaimed.
        audioItem.UseCount++;
        audioItem.LastUseTime = Time.realtimeSinceStartup;
        int soundId = InternalAllocateSound();
        DefaultSound sound = m_Sounds[soundId];
        //还原静音状态，防止前一个音效在播放头时被折中静音操作后，的音效丢失静音设置
        if(playSoundParams.Loop)
        {
            playSoundParams.Mute = m_MuteMusic;
        }
        else
        {
            playSoundParams.Mute = m_MuteSound;
        }
        sound.Init(audioItem.Clip, playSoundParams);
        // Passing -1 selects the fade-in that Init copied from the parameters.
        sound.Play(-1);
        return soundId;
    }

    public PlaySoundParams AllocateParams()
    {
        // The struct starts from default and is filled with the Constant.Value audio defaults;
        // callers then override only what they need.
        PlaySoundParams playSoundParams = default(PlaySoundParams);
        playSoundParams.Reset();
        return playSoundParams;
    }

    private void OnPlayAudioCompleteReset(DefaultSound sound)
    {
        if (sound != null)
        {
            if (sound.AudioClip != null)
            {
                // The clip entry is found by the clip's instance ID. The first match loses one
                // user and its LastUseTime restarts, so the 60-second idle period counts from the
                // end of playback.
                var clipInstanceId = sound.AudioClip.GetInstanceID();
                foreach (var one in m_AudioItems)
                {
                    if (one.Value.Clip != null && one.Value.Clip.GetInstanceID() == clipInstanceId)
                    {
                        one.Value.UseCount--;
                        one.Value.LastUseTime = Time.realtimeSinceStartup;
                        break;
                    }
                }
            }
            // Clearing the clip stops DefaultSound.Update from reporting this source again, so
            // each finished play is counted once.
            sound.Reset();
        }
    }

    private AudioClipItem InternalLoadAudioAsset(string assetName)
    {
        var clip = Resources.Load<AudioClip>(assetName);
        if (clip == null) {
            // A missing asset is only logged; an entry with a null clip is still cached under the
            // name.
            Debug.LogErrorFormat("Load Path {0} is null", assetName);
        }
        AudioClipItem audioClipItem = null;
        if (m_CacheAudioItems.Count > 0)
        {
            audioClipItem = m_CacheAudioItems.Dequeue();
        }
        else
        {
            audioClipItem = new AudioClipItem();
        }

        audioClipItem.Clip = clip;
        audioClipItem.Name = assetName;
        // Both callers check m_AudioItems first, so Add never meets an existing name here.
        m_AudioItems.Add(assetName, audioClipItem);
        return audioClipItem;
    }

    private int InternalAllocateSound()
    {
        // Any source that is not playing is reused; one whose finish is not reported yet gives its
        // clip back first.
        if (m_Sounds.Count > 0)
        {
            foreach (var one in m_Sounds)
            {
                if (!one.Value.IsPlaying)
                {
                    OnPlayAudioCompleteReset(one.Value);
                    return one.Key;
                }
            }
        }

        return InternalLoadSound();
    }

    private int InternalLoadSound()
    {
        GameObject go = new GameObject();
        // The AudioSource is added before DefaultSound so that its Awake finds it instead of
        // adding a second one.
        go.AddComponent<AudioSource>();
        DefaultSound sound = go.AddComponent<DefaultSound>();
        sound.SetCompleteResetCallBack(OnPlayAudioCompleteReset);

        // Sources are never removed, so the keys stay 0..Count-1 and the new key equals the count
        // before adding; the fourth source gets id 3.
        m_Sounds.Add(m_Sounds.Count, sound);

        // Parenting under the root keeps the sources alive across scene loads.
        go.transform.SetParent(m_Parent);
        return m_Sounds.Count - 1;
    }

    /// <summary>
    /// 音频素材信息
    /// </summary>
    private class AudioClipItem
    {
        public string Name { get; set; }

        public AudioClip Clip { get; set; }

        /// <summary>
        /// Real time of the last play or reclaim; the expiry check reads it only while UseCount is
        /// 0.
        /// </summary>
        public float LastUseTime { get; set; }

        /// <summary>
        /// Number of sources started with this clip and not yet reclaimed.
        /// </summary>
        public int UseCount { get; set; }

        /// <summary>
        /// 卸载音频素材
        /// </summary>
        public void UnloadAsset()
        {
            Debug.LogFormat("Unload Sound Asset {0}", Name);
            Resources.UnloadAsset(Clip);
        }

        public void Reset()
        {
            UnloadAsset();
            Name = string.Empty;
            Clip = null;
            LastUseTime = 0;
            UseCount = 0;
        }
    }

    /// <summary>
    /// 默认的声音
    /// </summary>
    private class DefaultSound : MonoBehaviour
    {
        private Transform m_Tran;

        private AudioSource m_AudioSource;

        /// <summary>
        /// 暂停的时候的音量
        /// </summary>
        private float m_VolumeWhenPause = 0;

        /// <summary>
        /// 程序暂停状态
        /// </summary>
        private bool m_ApplicationPauseFlag = false;

        /// <summary>
        /// 重置状态的回调
        /// </summary>
        private System.Action<DefaultSound> m_OnCompleteReset;

        /// <summary>
        /// 是否正在播放
        /// </summary>
        public bool IsPlaying { get { return m_AudioSource.isPlaying; } }

        public AudioClip AudioClip { get { return m_AudioSource.clip; } }

        public Vector3 Pos { get { return m_Tran.position; } set { m_Tran.position = value; } }

        public float Length { get { return (m_AudioSource.clip != null) ? m_AudioSource.clip.length : 0f; } }

        public float Time { get { return m_AudioSource.time; } set { m_AudioSource.time = value; } }

        public bool Mute { get { return m_AudioSource.mute; } set { m_AudioSource.mute = value; } }

        public bool Loop { get { return m_AudioSource.loop; } set { m_AudioSource.loop = value; } }

        public float Volume { get { return m_AudioSource.volume; } set { m_AudioSource.volume = value; } }

        public float FadeInSeconds { get; set; }

        public float FadeOutSeconds { get; set; }

        public float Pitch { get { return m_AudioSource.pitch; } set { m_AudioSource.pitch = value; } }

        public float PanStereo { get { return m_AudioSource.panStereo; } set { m_AudioSource.panStereo = value; } }

        public float SpatialBlend { get { return m_AudioSource.spatialBlend; } set { m_AudioSource.spatialBlend = value; } }

        public float MaxDistance { get { return m_AudioSource.maxDistance; } set { m_AudioSource.maxDistance = value; } }

        public float DopplerLevel { get { return m_AudioSource.dopplerLevel; } set { m_AudioSource.dopplerLevel = value; } }

        public void Play(float fadeInSeconds)
        {
            // Stopping coroutines cancels any fade, fading stop or fading pause still running on
            // this source.
            StopAllCoroutines();
            // -1 selects the stored FadeInSeconds. A fade-in drops the volume to 0 and raises it
            // back to the volume set before the call.
            if (fadeInSeconds == -1f)
            {
                fadeInSeconds = FadeInSeconds;
            }
            m_AudioSource.Play();
            if (fadeInSeconds > 0f)
            {
                var targetVolume = m_AudioSource.volume;
                m_AudioSource.volume = 0f;
                StartCoroutine(FadeToVolume(m_AudioSource, targetVolume, fadeInSeconds));
            }
        }

        public void Stop(float fadeOutSeconds)
        {
            StopAllCoroutines();
            if (fadeOutSeconds == -1f)
            {
                fadeOutSeconds = FadeOutSeconds;
            }
            // Coroutines cannot start on an inactive object, so an inactive source, or one with no
            // fade, stops at once.
            if (fadeOutSeconds > 0f && gameObject.activeInHierarchy)
            {
                StartCoroutine(StopCo(fadeOutSeconds));
            }
            else
            {
                m_AudioSource.Stop();
            }
        }

        public void Pause(float fadeOutSeconds)
        {
            StopAllCoroutines();
            if (fadeOutSeconds == -1f)
            {
                fadeOutSeconds = FadeOutSeconds;
            }
            // The volume is saved before any fade so that Resume can restore it.
            m_VolumeWhenPause = m_AudioSource.volume;
            if (fadeOutSeconds > 0f && gameObject.activeInHierarchy)
            {
                StartCoroutine(PauseCo(fadeOutSeconds));
            }
            else
            {
                m_AudioSource.Pause();
            }
        }

        public void Resume(float fadeInSeconds)
        {
            StopAllCoroutines();
            if (fadeInSeconds == -1f)
            {
                fadeInSeconds = FadeInSeconds;
            }
            // The saved pause volume is restored, either faded in or set at once.
            m_AudioSource.UnPause();
            if (fadeInSeconds > 0f)
            {
                StartCoroutine(FadeToVolume(m_AudioSource, m_VolumeWhenPause, fadeInSeconds));
            }
            else
            {
                m_AudioSource.volume = m_VolumeWhenPause;
            }
        }

        public bool SetSoundClip(AudioClip audioClip)
        {
            if (audioClip == null)
            {
                return false;
            }
            m_AudioSource.clip = audioClip;
            return true;
        }

        public void Reset()
        {
            // Clearing the clip also ends the completion check in Update.
            m_Tran.localPosition = Vector3.zero;
            m_AudioSource.clip = null;
            m_VolumeWhenPause = 0f;
            m_ApplicationPauseFlag = false;
        }

        public void SetCompleteResetCallBack(System.Action<DefaultSound> callBack)
        {
            m_OnCompleteReset = callBack;
        }

        public void Init(AudioClip audioClip, PlaySoundParams playSoundParams)
        {
            SetSoundClip(audioClip);
            // 位置
            Pos = playSoundParams.Pos;
            Mute = playSoundParams.Mute;
            Loop = playSoundParams.Loop;
            Volume = playSoundParams.Volume;
            FadeInSeconds = playSoundParams.FadeInSeconds;
            FadeOutSeconds = playSoundParams.FadeOutSeconds;
            Pitch = playSoundParams.Pitch;
            PanStereo = playSoundParams.PanStereo;
            SpatialBlend = playSoundParams.SpatialBlend;
            MaxDistance = playSoundParams.MaxDistance;
            DopplerLevel = playSoundParams.DopplerLevel;
        }

        private void Update()
        {
            // This runs every frame while the source is idle and still holds a clip, so the
            // callback must clear the clip. It is held back while the application is paused.
            if (!m_ApplicationPauseFlag && !IsPlaying && m_AudioSource.clip != null)
            {
                if (m_OnCompleteReset != null)
                {
                    m_OnCompleteReset.Invoke(this);
                }
            }
        }

        private void Awake()
        {
            m_Tran = transform;
            m_AudioSource = GetComponent<AudioSource>();
            if (m_AudioSource == null)
            {
                m_AudioSource = gameObject.AddComponent<AudioSource>();
            }
            m_AudioSource.playOnAwake = false;
            // Custom rolloff makes distance attenuation follow the source's custom curve.
            m_AudioSource.rolloffMode = AudioRolloffMode.Custom;
        }


        private void OnApplicationPause(bool pause)
        {
            m_ApplicationPauseFlag = pause;
        }

        private IEnumerator StopCo(float fadeOutSeconds)
        {
            yield return FadeToVolume(m_AudioSource, 0f, fadeOutSeconds);
            m_AudioSource.Stop();
        }

        private IEnumerator PauseCo(float fadeOutSeconds)
        {
            yield return FadeToVolume(m_AudioSource, 0f, fadeOutSeconds);
            m_AudioSource.Pause();
        }

        private IEnumerator FadeToVolume(AudioSource audioSource, float volume, float duration)
        {
            float time = 0;
            float originalVolume = audioSource.volume;
            while (time < duration)
            {
                time += UnityEngine.Time.deltaTime;
                // Volume moves linearly with elapsed time; over 0.5 s with 0.1 s frames it is 20%
                // of the way after the first frame.
                audioSource.volume = Mathf.Lerp(originalVolume, volume, time / duration);
                yield return new WaitForEndOfFrame();
            }
            // The final assignment lands exactly on the target whatever the last step reached.
            audioSource.volume = volume;
        }
    }
}
/// <summary>
/// Settings copied onto a source by DefaultSound.Init. As a struct it is passed by value, so
/// changes a callee makes do not reach the caller.
/// </summary>
public struct PlaySoundParams
{
    public Vector3 Pos { get; set; }
    public float Time { get; set; }
    public bool Mute { get; set; }
    public bool Loop { get; set; }
    public float Volume { get; set; }
    public float FadeInSeconds { get; set; }
    public float FadeOutSeconds { get; set; }
    public float Pitch { get; set; }
    public float PanStereo { get; set; }
    public float SpatialBlend { get; set; }
    public float MaxDistance { get; set; }
    public float DopplerLevel { get; set; }

    public void Reset()
    {
        Pos = Vector3.zero;
        Time = Constant.Value.Audio_DefaultTime;
        Mute = false;
        Loop = false;
        Volume = Constant.Value.Audio_DefaultVolume;
        FadeInSeconds = Constant.Value.Audio_DefaultFadeInSeconds;
        FadeOutSeconds = Constant.Value.Audio_DefaultFadeOutSeconds;
        Pitch = Constant.Value.Audio_DefaultPitch;
        PanStereo = Constant.Value.Audio_DefaultPanStereo;
        SpatialBlend = Constant.Value.Audio_DefaultSpatialBlend;
        MaxDistance = Constant.Value.Audio_DefaultMaxDistance;
        DopplerLevel = Constant.Value.Audio_DefaultDopplerLevel;
    }
}
