/*
 * Singleton front for the cost row pool: Create pops a row from the cache and activates it, and
 * Pushback hands one back to the cache.
 */
using UnityEngine;

public class WGUIResCostItemMgr : Singleton<WGUIResCostItemMgr>
{
    private WGUIResCostItemCache m_Cache;

    public void Initialize()
    {
    }
    /// <summary>
    /// 创建item
    /// </summary>
    /// <returns></returns>
    public WGUIResCostItem Create()
    {
        WGUIResCostItem item = m_Cache.popItem();
        item.gameObject.SetActive(true);
        return item;
    }
    /// <summary>
    /// 回收item
    /// </summary>
    public void Pushback(WGUIResCostItem info)
    {
        m_Cache.pushBackCacheItem(info);
    }
}
