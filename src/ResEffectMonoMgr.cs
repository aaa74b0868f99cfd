/*
 * Pools resource effect objects, one pool per resource id, under a single root object that
 * survives scene loads. Initialize must run first to create that root. The first request for a
 * resource id loads that item's model, gives it a ResEffectMono and builds a pool from it. Later
 * requests for that id reuse the pool, and finished effects come back through Recycle by their
 * resId.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResEffectMonoMgr : Singleton<ResEffectMonoMgr>
{
    Dictionary<int, ResEffectMonoCache> m_CacheMap = new Dictionary<int, ResEffectMonoCache>();
    Transform m_Root;

    public void Initialize()
    {
        RefData.CLRefDataModule.Init(null);
        m_Root = new GameObject("ResEffectMonoMgr").transform;
        Object.DontDestroyOnLoad(m_Root.gameObject);
    }

    public ResEffectMono CreateEffectMono2Cast(int resId, Vector3 start,Quaternion startRotation, Vector3 end)
    {
        var mono = CreateEffectMono(resId);
        if(mono)
        {
            // Position and rotation are set before PlayCast because the cast captures the
            // transform's matrices as its frame.
            mono.transform.position = start;
            mono.transform.rotation = startRotation;
            mono.Initialize(resId);
            mono.PlayCast(end);
        }
        return mono;
    }

    ResEffectMono CreateEffectMono(int resId)
    {
        ResEffectMonoCache cache;
        if(m_CacheMap.ContainsKey(resId))
        {
            cache = m_CacheMap[resId];
        }
        else
        {
            // An unknown resource id or a missing model returns null without creating a pool, so
            // the next request tries the load again.
            if(!RefData.ItemTable.ContainsKey(resId))
            {
                return null;
            }
            var refItem = RefData.ItemTable.ItemsByKey(resId);
            var res = Resources.Load(refItem.Mode) as GameObject;
            if(res == null)
            {
                Debug.LogErrorFormat("加载失败,id[{0}]物品资源本地不存在[{1}]模型资源路径",
                    refItem.Id, refItem.Mode);
                return null;
            }
            // The ResEffectMono component is ensured on the loaded template, so every pooled copy
            // carries one.
            var template = res.GetOrAddComponent<ResEffectMono>();
            cache = new ResEffectMonoCache(m_Root);
            cache.init(template);
            m_CacheMap.Add(resId, cache);
        }
        var mono = cache?.popItem();
        mono.resId = resId;
        mono?.gameObject.SetActive(true);
        return mono;
    }
    public void Recycle(ResEffectMono mono)
    {
        // The pool is found by the object's resId, which CreateEffectMono sets on each object it
        // pops.
        if (m_CacheMap.ContainsKey(mono.resId))
        {
            m_CacheMap[mono.resId].pushBackCacheItem(mono);
        }
        else
        {
            Debug.LogErrorFormat("不存在id[{0}]的ResEffectMono对象池", mono.resId);
        }
    }
    public void RecycleAll()
    {
        foreach(var item in m_CacheMap.Values)
        {
            item.pushBackAll();
        }
    }
    
}
public class ResEffectMonoCache : CacheController<ResEffectMono, ResEffectMono>
{
    Transform m_Root;
    public ResEffectMonoCache(Transform root) : base(0, 25)
    {
        m_Root = root;
    }
    protected override string _warningTxt => string.Empty;

    protected override ResEffectMono _createItem(ResEffectMono _template)
    {
        return Object.Instantiate(_template, m_Root);
    }

    protected override void _discardItem(ResEffectMono _item)
    {
        GameObject.Destroy(_item.gameObject);
    }

    protected override void _onInit(ResEffectMono _template)
    {
        
    }

    protected override void _resetItem(ResEffectMono _item)
    {
        // Returned objects are deactivated here, and CreateEffectMono reactivates them after
        // popping.
        _item.gameObject.SetActive(false);
    }
}
