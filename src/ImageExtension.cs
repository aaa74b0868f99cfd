/*
 * Puts sprites from Resources onto UI Images and SpriteRenderers and counts how many targets hold
 * each sprite, so the asset is unloaded once its count reaches zero. One dictionary per target
 * type records the path each Image or SpriteRenderer was last given. SetSprite frees the old path
 * before loading a new one, and FreeSprite lowers the shared count. LoadSpriteAsset keeps one
 * Sprite per path, and AddSpriteAsset and UnloadSpriteAsset keep the count per Sprite. SetSlider
 * separately moves a renderer onto a slider shader and writes its progress.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public static class ImageExtension
{
    /// <summary>
    /// Path last given to each Image through SetSprite; an entry means that path went through
    /// LoadSpriteAsset for this image.
    /// </summary>
    static Dictionary<Image, string> m_LoadedImageInfo = new Dictionary<Image, string>();
    static Dictionary<SpriteRenderer, string> m_LoadedSpriteInfo = new Dictionary<SpriteRenderer, string>();

    /// <summary>
    /// One cached Sprite per Resources path, so later loads of a path reuse the same object and the
    /// same count.
    /// </summary>
    static Dictionary<string, Sprite> m_LoadedSpritePathInfo = new Dictionary<string, Sprite>();
    /// <summary>
    /// Count of live assignments per Sprite; for example, two Images set to the same path give 2,
    /// and the asset is unloaded only after both are freed.
    /// </summary>
    static Dictionary<Sprite, int> m_LoadedSpriteCounts = new Dictionary<Sprite, int>();

    public static void SetSprite(this Image image, string path)
    {
        if (image == null)
        {
            Debug.LogError("Set image sprite,image is null");
            return;
        }

        if (string.IsNullOrEmpty(path))
        {
            Debug.LogError("Set image sprite,path is empty");
            return;
        }

        string loadedPath = null;
        if (m_LoadedImageInfo.TryGetValue(image, out loadedPath))
        {
            // Setting the same path again returns early, so one image never adds two counts.
            if (path.Equals(loadedPath))
                return;

            // A different path first releases the old count and removes the entry; otherwise the
            // Add below would throw on the duplicate key.
            image.FreeSprite();
        }

        image.sprite = LoadSpriteAsset(path);
        m_LoadedImageInfo.Add(image, path);
    }

    public static void FreeSprite(this Image image)
    {
        if (image == null)
        {
            Debug.LogError("Free image sprite,image is null");
            return;
        }

        string loadedPath = null;
        Sprite currentSprite = null;
        // Only targets set through SetSprite release a count, but the sprite is cleared either
        // way.
        if (m_LoadedImageInfo.TryGetValue(image, out loadedPath) && m_LoadedSpritePathInfo.TryGetValue(loadedPath, out currentSprite))
        {
            UnloadSpriteAsset(loadedPath, currentSprite);
        }

        image.sprite = null;
        m_LoadedImageInfo.Remove(image);
    }

    public static void SetSprite(this SpriteRenderer spriteRenderer, string path)
    {
        if (spriteRenderer == null)
        {
            Debug.LogError("Set spriteRenderer sprite,spriteRenderer is null");
            return;
        }

        if (string.IsNullOrEmpty(path))
        {
            Debug.LogError("Set spriteRenderer sprite,path is empty");
            return;
        }

        string loadedPath = null;
        if (m_LoadedSpriteInfo.TryGetValue(spriteRenderer, out loadedPath))
        {
            if (path.Equals(loadedPath))
                return;

            // Same release step as for Image, so the Add below finds no existing key.
            spriteRenderer.FreeSprite();
        }

        spriteRenderer.sprite = LoadSpriteAsset(path);
        m_LoadedSpriteInfo.Add(spriteRenderer, path);
    }

    public static void FreeSprite(this SpriteRenderer spriteRenderer)
    {
        if (spriteRenderer == null)
        {
            Debug.LogError("Free spriteRenderer sprite,spriteRenderer is null");
            return;
        }

        string loadedPath = null;
        Sprite currentSprite = null;
        if (m_LoadedSpriteInfo.TryGetValue(spriteRenderer, out loadedPath) && m_LoadedSpritePathInfo.TryGetValue(loadedPath, out currentSprite))
        {
            UnloadSpriteAsset(loadedPath, currentSprite);
        }

        spriteRenderer.sprite = null;
        m_LoadedSpriteInfo.Remove(spriteRenderer);
    }

    static Shader m_SpriteRendererSliderShader = null;
    public static void SetSlider(this SpriteRenderer spriteRenderer, float value)
    {
        if (spriteRenderer == null)
        {
            Debug.LogError("Set spriteRenderer slider,spriteRenderer is null");
            return;
        }

        // Shader.Find runs only while the static field is null, and its result is kept for later
        // calls.
        if (m_SpriteRendererSliderShader == null)
        {
            m_SpriteRendererSliderShader = Shader.Find("Sprites/SpriteRendererSlider");
        }

        // Comparing instance IDs means a new Material is created only when the renderer is not
        // already on this shader, not on every call.
        if (spriteRenderer.material.shader.GetInstanceID() != m_SpriteRendererSliderShader.GetInstanceID())
        {
            spriteRenderer.material = new Material(m_SpriteRendererSliderShader);
        }
        spriteRenderer.material.SetFloat("_Progress", value);
    }

    static Sprite LoadSpriteAsset(string path)
    {
        Sprite spr = null;
        // The first load of a path reads it from Resources; if nothing is found there, null is
        // cached under that path.
        if (!m_LoadedSpritePathInfo.TryGetValue(path, out spr))
        {
            spr = Resources.Load<Sprite>(path);
            m_LoadedSpritePathInfo.Add(path, spr);
        }

        // The count rises on cache hits too, once for each assignment.
        AddSpriteAsset(spr);
        return spr;
    }

    static void AddSpriteAsset(Sprite spr)
    {
        if (spr == null)
        {
            Debug.LogError("add sprite is null");
            return;
        }

        int counts = 0;
        if (!m_LoadedSpriteCounts.TryGetValue(spr, out counts))
            m_LoadedSpriteCounts.Add(spr, 1);
        else
            ++m_LoadedSpriteCounts[spr];
    }

    static void UnloadSpriteAsset(string path, Sprite spr)
    {
        int counts = 0;
        // A sprite with no recorded count is left alone.
        if (m_LoadedSpriteCounts.TryGetValue(spr, out counts))
        {
            --counts;
            // At zero, the path cache entry is also removed, so a later SetSprite loads from
            // Resources again instead of handing back the unloaded sprite.
            if (counts <= 0)
            {
                m_LoadedSpriteCounts.Remove(spr);
                m_LoadedSpritePathInfo.Remove(path);
                Resources.UnloadAsset(spr);
            }
            else
            {
                m_LoadedSpriteCounts[spr] = counts;
            }
        }
    }
};
