/*
 * Holds one animation clip with its name, last use time and use count; Reset unloads the clip
 * through Resources.UnloadAsset before clearing every field.
 */
using UnityEngine;

public class AnimationClipItem
{
    public string Name { get; set; }
    public AnimationClip Clip { get; set; }
    public float LastUseTime { get; set; }

    public int UseCount { get; set; }

    public void UnloadAsset()
    {
        Debug.LogFormat("Unload Animation Asset {0}", Name);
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
