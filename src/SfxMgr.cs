/*
 * Pools effect instances per effect id: the first request for an id loads its prefab from the
 * route in the effect table, creates a pool under a shared root and keeps it, and later requests
 * reuse that pool. Update ages every in-use effect that has a lifetime and returns expired ones to
 * their pool, so timed effects clean themselves up while untimed ones must be handed to Recycle.
 * Each instance remembers its id, which Recycle uses to find the pool.
 */
using UnityEngine;
using Utility;
using RefData;
using System.Collections.Generic;
using System;

public class SfxMgr :Singleton<SfxMgr>
{
    /// <summary>
    /// 静态Sfx回收池的根节点
    /// </summary>
    private Transform m_PoolRoot;

    //缓存回收池根节点
    private Transform poolRoot
    {
        get
        {
            if (m_PoolRoot == null)
            {
                // Created on first use and shared by every pool as the parent of idle instances.
                m_PoolRoot = new GameObject("SfxPoolRoot").transform;
            }
            return m_PoolRoot;
        }
    }


    //每一种特效类型预制件的对象池
    Dictionary<int, SfxMonoCache> m_CacheMap = new Dictionary<int, SfxMonoCache>();

    #region Public Function
    /// <summary>
    /// 创建特效
    /// </summary>
    /// <param name="sfxId">特效id</param>
    /// <param name="pos">位置</param>
    /// <param name="rot">旋转方向</param>
    /// <param name="onCreated">实例化创建后的回调</param>
    public void CreateSfx(int sfxId, Vector3 pos, Quaternion rot, Action<SfxMono> onCreated = null)
    {
        if (m_CacheMap.ContainsKey(sfxId))
        {
            // Instances reset by the pool are inactive, so activation comes before placement and
            // before the callback sees the instance.
            SfxMono sfxMono = m_CacheMap[sfxId].popItem();
            sfxMono.gameObject.SetActive(true);
            sfxMono.transform.position = pos;
            sfxMono.transform.rotation = rot;
            // sfxId must be set on every pop, because Recycle looks up the pool by it.
            sfxMono.sfxId = sfxId;
            // Play restarts the lifetime timer, so a reused instance gets its full lifetime again;
            // effects without a lifetime are not timed.
            if (sfxMono.haveLife)
            {
                sfxMono.Play();
            }
            onCreated?.Invoke(sfxMono);
        }
        else
        {
            // An unknown id logs and returns without calling onCreated, so callers cannot rely on
            // the callback running.
            if (!SFXTable.ContainsKey(sfxId))
            {
                Debug.LogErrorFormat("特效表中不存在id[{0}]", sfxId);
                return;
            }

            SFX sfx = SFXTable.SFXsByKey(sfxId);
            GameObject prefab = ResourcesMgr.Load<GameObject>(sfx.Route);
            if (prefab != null)
            {
                // Ensures the prefab carries an SfxMono so that every clone has one.
                SfxMono prefabMono = prefab.GetOrAddComponent<SfxMono>();
                SfxMonoCache cache = new SfxMonoCache(poolRoot);
                // A pool is registered only when the prefab loaded; a failed load leaves no entry,
                // so the next request for that id tries loading again.
                m_CacheMap.Add(sfxId, cache);
                cache.init(prefabMono);
                SfxMono sfxMono = cache.popItem();
                sfxMono.gameObject.SetActive(true);
                sfxMono.sfxId = sfxId;
                sfxMono.transform.position = pos;
                sfxMono.transform.rotation = rot;
                if (sfxMono.haveLife)
                {
                    sfxMono.Play();
                }
                onCreated?.Invoke(sfxMono);
            }
            else
            {
                Debug.LogErrorFormat("加载特效失败,请检查特效id[{0}]的路径[{1}]是否存在资源,或者路径是否配置正确", sfxId, sfx.Route);
            }
        }
    }
    /// <summary>
    /// 创建特效
    /// </summary>
    /// <param name="sfxId">特效id</param>
    /// <param name="parent">需要创建到的父节点</param>
    /// <param name="onCreated">实例化创建后的回调</param>
    public void CreateSfx(int sfxId, Transform parent, Action<SfxMono> onCreated = null)
    {
        if (m_CacheMap.ContainsKey(sfxId))
        {
            SfxMono sfxMono = m_CacheMap[sfxId].popItem();
            sfxMono.sfxId = sfxId;
            sfxMono.gameObject.SetActive(true);
            // Reparented under the given transform and zeroed locally, so the effect follows that
            // parent until it is recycled, when the pool moves it back under the root.
            sfxMono.transform.SetParent(parent);
            sfxMono.transform.localPosition = Vector3.zero;
            sfxMono.transform.localRotation = Quaternion.identity;
            if (sfxMono.haveLife)
            {
                sfxMono.Play();
            }
            onCreated?.Invoke(sfxMono);
        }
        else
        {
            if (!SFXTable.ContainsKey(sfxId))
            {
                Debug.LogErrorFormat("特效表中不存在id[{0}]", sfxId);
                return;
            }

            SFX sfx = SFXTable.SFXsByKey(sfxId);
            GameObject prefab = ResourcesMgr.Load<GameObject>(sfx.Route);
            if (prefab != null)
            {
                SfxMono prefabMono = prefab.GetOrAddComponent<SfxMono>();
                SfxMonoCache cache = new SfxMonoCache(poolRoot);
                m_CacheMap.Add(sfxId, cache);
                cache.init(prefabMono);
                SfxMono sfxMono = cache.popItem();
                sfxMono.sfxId = sfxId;
                sfxMono.gameObject.SetActive(true);
                sfxMono.transform.SetParent(parent);
                sfxMono.transform.localPosition = Vector3.zero;
                sfxMono.transform.localRotation = Quaternion.identity;
                if (sfxMono.haveLife)
                {
                    sfxMono.Play();
                }
                onCreated?.Invoke(sfxMono);
            }
            else
            {
                Debug.LogErrorFormat("加载特效失败,请检查特效id[{0}]的路径[{1}]是否存在资源,或者路径是否配置正确", sfxId, sfx.Route);
            }
        }
    }

    /// <summary>
    /// 回收特效
    /// </summary>
    /// <param name="sfx">特效脚本</param>
    public void Recycle(SfxMono sfx)
    {
        // An instance whose id has no pool is only logged, so it stays active and is not returned
        // anywhere.
        int id = sfx.sfxId;
        if (m_CacheMap.ContainsKey(id))
        {
            m_CacheMap[id].pushBackCacheItem(sfx);
        }
        else
        {
            Debug.LogErrorFormat("特效回收池字典中不存在id[{0}]的回收池", id);
        }
    }

    public void RecycleAll()
    {
        foreach (var pair in m_CacheMap)
        {
            pair.Value.pushBackAll();
        }
    }

    public void Update()
    {
        foreach (var cache in m_CacheMap.Values)
        {
            //倒着推出list，避免list在循环过程中发生增删操作，导致报错
            for (int i = cache.usedItemList.Count - 1; i > -1; i--)
            {
                SfxMono mono = cache.usedItemList[i];
                // Effects without a lifetime are skipped here; they stay in use until Recycle or
                // RecycleAll.
                if (mono.haveLife)
                {
                    mono.UpdateLife();
                    if (mono.canRecycle)
                    {
                        mono.RecycleSelf();
                    }
                }
            }
        }
    }
    #endregion
}
