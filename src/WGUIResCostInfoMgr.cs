/*
 * Singleton front for the cost panel pool. Initialize creates a root object, loads the panel
 * prefab as the template and primes the cache, and it must run before Create, Pushback or
 * RecycleAll.
 */
using UnityEngine;

/// <summary>
/// 对资源消费的格子信息进行单例管理
/// 3D UI
/// </summary>
public class WGUIResCostInfoMgr : Singleton<WGUIResCostInfoMgr>
{
    private WGUIResCostInfoCache m_Cache;

    public void Initialize()
    {
        var parent = new GameObject("WGUIResCostInfoMgr").transform;
        m_Cache = new WGUIResCostInfoCache(parent);
        var template = ResourcesMgr.Load<WGUIResCostInfo>("Build_Res/UI/3DUI/WGUIResCostInfo", "");
        m_Cache.init(template);
    }
    /// <summary>
    /// 回收所有
    /// </summary>
    internal void RecycleAll()
    {
        m_Cache.pushBackAll();
    }
    /// <summary>
    /// 创建item
    /// </summary>
    /// <returns></returns>
    public WGUIResCostInfo Create()
    {
        WGUIResCostInfo item = m_Cache.popItem();
        // The cache's reset deactivates items, so Create activates each one it hands out.
        item.gameObject.SetActive(true);
        return item;
    }
    /// <summary>
    /// 回收item
    /// </summary>
    public void Pushback(WGUIResCostInfo info)
    {
        m_Cache.pushBackCacheItem(info);
    }
}
