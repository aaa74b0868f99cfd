/*
 * Sets a SpriteRenderer's sprite from the icon path in the item table, loading each sprite through
 * Resources once and caching it by resource id.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpriteMgr : Singleton<SpriteMgr>
{
    private Dictionary<int, Sprite> m_SpriteCache = new Dictionary<int, Sprite>();

    private void LoadResSpriteInternal(int resId, SpriteRenderer sr)
    {
        if(sr == null)
        {
            Debug.LogErrorFormat("参数SpriteRenderer不允许传入null");
            return;
        }

        // A failed lookup or load logs an error, leaves the renderer unchanged and caches nothing,
        // so a later call tries again.
        if(m_SpriteCache.ContainsKey(resId))
        {
            sr.sprite = m_SpriteCache[resId];
            return;
        }

        if(!RefData.ItemTable.ContainsKey(resId))
        {
            Debug.LogErrorFormat("没有id[{0}]的资源", resId);
            return;
        }
        var data = RefData.ItemTable.ItemsByKey(resId);
        var sprite = Resources.Load<Sprite>(data.Icon);
        if(sprite == null)
        {
            Debug.LogErrorFormat("加载Sprite失败,路径[{0}]不存在资源", data.Icon);
            return;
        }
        m_SpriteCache.Add(resId, sprite);
        sr.sprite = sprite;
    }

    public static void LoadResSprite(int resId, SpriteRenderer sr)
    {
        instance.LoadResSpriteInternal(resId, sr);

    }
}
