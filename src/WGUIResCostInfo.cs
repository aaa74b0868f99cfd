/*
 * Per-box cost panel. Show builds one row per resource the box needs, reusing, cloning or
 * destroying rows so their count matches. It then fills each row with current and required amounts
 * and relays them out. Refresh later updates one row by resource id and pulses it. Init must run
 * first, as it creates the row list and map.
 */
using RefData;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// WUGIResCost下的信息
/// 根据Block显示
/// </summary>
public class WGUIResCostInfo : WorldUIBase
{
    [SerializeField] private WGUIResCostItem m_ItemTemplate;
    [SerializeField] private VerticalLayout3D m_Layout;

    private List<WGUIResCostItem> itemList;
    private Dictionary<int, WGUIResCostItem> itemMap;

    public void Init()
    {
        itemList = new List<WGUIResCostItem>();
        itemMap = new Dictionary<int, WGUIResCostItem>();
        m_ItemTemplate.gameObject.SetActive(false);
    }

    public void Show(int boxId)
    {
        //格子所需资源信息
        List<UnlockTileCostInfo> conditions = PlanetDataMgr.instance.GetUnlockBoxCostInfo(boxId);
        if (itemList.Count < conditions.Count)
        {
            while (itemList.Count < conditions.Count)
            {
                var item = GameObject.Instantiate<WGUIResCostItem>(m_ItemTemplate, m_Layout.transform);
                item.transform.SetAsLastSibling();
                item.gameObject.SetActive(true);
                itemList.Add(item);
            }
        }
        else if (itemList.Count > conditions.Count)
        {
            // Surplus rows are hidden, dropped from the list and destroyed, so a later longer list
            // clones new ones instead of piling them up.
            for (int i = itemList.Count - 1; i > conditions.Count - 1; i--)
            {
                // Destroy takes effect only at frame end, so the row is also deactivated to keep
                // the ReLayout below from placing it; for example, 5 rows for 3 needs removes
                // indices 4 and 3.
                itemList[i].gameObject.SetActive(false);
                GameObject.Destroy(itemList[i].gameObject);
            }
            itemList.RemoveRange(conditions.Count, itemList.Count - conditions.Count);
        }

        // The map is rebuilt from scratch on each Show, and a resId listed twice makes
        // Dictionary.Add throw.
        itemMap.Clear();
        for (int i = 0; i < conditions.Count; i++)
        {
            var info = conditions[i];
            int curNum = PlanetDataMgr.instance.GetCostNum(boxId, info.resId);
            var item = itemList[i];
            item.transform.SetParent(m_Layout.transform, false);
            item.transform.SetAsLastSibling();
            item.gameObject.SetActive(true);
            itemMap.Add(info.resId, item);
            item.Refresh(info.resId, curNum, info.resNum);
        }

        m_Layout?.ReLayout();
    }

    /// <summary>
    /// 刷新对应资源数据
    /// </summary>
    /// <param name="resId"></param>
    /// <param name="curNum"></param>
    /// <param name="resNum"></param>
    public void Refresh(int resId, int curNum, int resNum)
    {
        // Only ids from the last Show are known here; any other id logs an error.
        if (itemMap.ContainsKey(resId))
        {
            var item = itemMap[resId];
            item.Refresh(resId, curNum, resNum);
            item.PlayAnimation();
        }
        else
        {
            Debug.LogErrorFormat("消费信息表中就不存在id{0}的资源", resId);
        }
    }

    public void OnRecycle()
    {
    }
}
