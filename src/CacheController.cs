using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of items made from one template: init creates the minimum count, popItem hands out a
/// free item or a new one, a pushed-back item is reset and kept while fewer than the maximum are
/// free, else discarded.
/// </summary>
public abstract class CacheController<T, TEMP> where T : class
{
    private readonly int m_MinCount;
    private readonly int m_MaxCount;
    private TEMP m_Template;
    private readonly List<T> m_FreeItemList = new List<T>();

    /// <summary>
    /// Items handed out and not yet pushed back, in the order they were popped.
    /// </summary>
    public List<T> usedItemList { get; } = new List<T>();

    protected CacheController(int _minCount, int _maxCount)
    {
        m_MinCount = _minCount;
        m_MaxCount = _maxCount;
    }

    protected abstract string _warningTxt { get; }
    protected abstract T _createItem(TEMP _template);
    protected abstract void _discardItem(T _item);
    protected abstract void _onInit(TEMP _template);
    protected abstract void _resetItem(T _item);

    public void init(TEMP _template)
    {
        m_Template = _template;
        _onInit(_template);
        while (m_FreeItemList.Count < m_MinCount)
        {
            T item = _createItem(m_Template);
            _resetItem(item);
            m_FreeItemList.Add(item);
        }
    }

    public T popItem()
    {
        T item;
        int last = m_FreeItemList.Count - 1;
        if (last >= 0)
        {
            item = m_FreeItemList[last];
            m_FreeItemList.RemoveAt(last);
        }
        else
        {
            item = _createItem(m_Template);
        }
        usedItemList.Add(item);
        return item;
    }

    public void pushBackCacheItem(T _item)
    {
        if (!usedItemList.Remove(_item))
        {
            Debug.LogErrorFormat("{0} pushBackCacheItem: the item is not in use", _warningTxt);
            return;
        }
        if (m_FreeItemList.Count >= m_MaxCount)
        {
            _discardItem(_item);
            return;
        }
        _resetItem(_item);
        m_FreeItemList.Add(_item);
    }

    public void pushBackAll()
    {
        for (int i = usedItemList.Count - 1; i >= 0; i--)
        {
            pushBackCacheItem(usedItemList[i]);
        }
    }
}
