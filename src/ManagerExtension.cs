/*
 * Lets callers play sounds by numeric id. Each overload looks the id up in RefData.MusicTable,
 * passes the entry's Route to the SoundManager method of the same shape, and returns that method's
 * result. An id missing from the table returns 0. The calls go through
 * Singleton<SoundManager>.instance, not the instance the extension is called on, so the receiver
 * only picks the overload.
 */
using UnityEngine;

public static class ManagerExtension
{
    public static int PlaySound(this SoundManager soundManager, int id)
    {
        // MusicsByKey is called only after ContainsKey confirms the id.
        if (RefData.MusicTable.ContainsKey(id))
        {
            RefData.Music music = RefData.MusicTable.MusicsByKey(id);
            return Singleton<SoundManager>.instance.PlaySound(music.Route);
        }

        return 0;
    }

    public static int PlayUISound(this SoundManager soundManager, int id)
    {
        if (RefData.MusicTable.ContainsKey(id))
        {
            RefData.Music music = RefData.MusicTable.MusicsByKey(id);
            return Singleton<SoundManager>.instance.PlayUISound(music.Route);
        }

        return 0;
    }

    public static int PlaySoundOnlyOne(this SoundManager soundManager, int id)
    {
        if (RefData.MusicTable.ContainsKey(id))
        {
            RefData.Music music = RefData.MusicTable.MusicsByKey(id);
            return Singleton<SoundManager>.instance.PlaySoundOnlyOne(music.Route);
        }

        return 0;
    }

    /// <summary>
    /// pos is passed unchanged to the positional PlaySoundOnlyOne.
    /// </summary>
    public static int PlaySoundOnlyOne(this SoundManager soundManager, int id, Vector3 pos)
    {
        if (RefData.MusicTable.ContainsKey(id))
        {
            RefData.Music music = RefData.MusicTable.MusicsByKey(id);
            return Singleton<SoundManager>.instance.PlaySoundOnlyOne(music.Route, pos);
        }

        return 0;
    }

    public static int PlaySound(this SoundManager soundManager, int id, Vector3 pos)
    {
        if (RefData.MusicTable.ContainsKey(id))
        {
            RefData.Music music = RefData.MusicTable.MusicsByKey(id);
            return Singleton<SoundManager>.instance.PlaySound(music.Route, pos);
        }

        return 0;
    }

    /// <summary>
    /// playSoundParams is forwarded as is, next to the looked-up Route.
    /// </summary>
    public static int PlaySound(this SoundManager soundManager, int id, PlaySoundParams playSoundParams)
    {
        if (RefData.MusicTable.ContainsKey(id))
        {
            RefData.Music music = RefData.MusicTable.MusicsByKey(id);
            return Singleton<SoundManager>.instance.PlaySound(music.Route, playSoundParams);
        }

        return 0;
    }
}
