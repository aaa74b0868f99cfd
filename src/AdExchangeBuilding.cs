/*
 * Runs a one-time building that grants a configured item for one watched ad. Parse builds a single
 * exchange entry from the first AdCost of the building's table row. Entering opens the exchange
 * UI, and the UI_OnExchange message, registered only while the building is shown, reports the ad
 * outcome by index. On a completed ad, ten reward objects fly from the building to the player.
 * When the last one lands, the item is credited, the UI closes, and the building is set to state 2
 * and hidden, which Parse repeats on later loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdExchangeBuilding : ExchangeBuilding
{
    /// <summary>
    /// Number of objects the last launch returned; arrivals are compared to it to detect the final
    /// one.
    /// </summary>
    private int m_SendCount;
    private int m_ReceiveCount;
    private List<ExChangeItem> m_Items;

    public override void OnStateChange(int newState)
    {
    }

    public override void Init(int tileId, BuildingItem data, int childType, GameObject obj)
    {
        base.Init(tileId, data, childType, obj);
    }

    public override void Parse()
    {
        // State 2 is set after the reward is given, so a building loaded in that state stays
        // hidden and builds no items.
        if (Data.state == 2)
        {
            Obj.gameObject.SetActive(false);
            return;
        }
        if (Data.state != BuildingState.Unlocked)
        {
            return;
        }
        // The list stays null in any other state; OnEnterBuilding opens the UI only when unlocked,
        // so it is never shown null.
        m_Items = new List<ExChangeItem>();
        RefData.Building building = RefData.BuildingTable.BuildingsByKey(Data.id);
        ExChangeItem exChangeItem = default(ExChangeItem);
        exChangeItem.needId = (int)CurrencyType.Ad;
        exChangeItem.needNum = 1;
        exChangeItem.resultId = building.AdCost(0).Value.ItemId;
        exChangeItem.resultNum = building.AdCost(0).Value.ItemNum;
        m_Items.Add(exChangeItem);
    }

    public override void OnEnterBuilding(GameObject obj)
    {
        base.OnEnterBuilding(obj);
        if (Data.state == BuildingState.Unlocked)
        {
            UIManager.Instance.ShowExchangeUI(m_Items, 10, 1);
        }
    }

    public override void OnExitBuilding(GameObject obj)
    {
        base.OnExitBuilding(obj);
        UIManager.Instance.HideExchangeUI();
    }

    public override void OnShow()
    {
        base.OnShow();
        MsgSend.RegisterMsg<int>(MsgType.UI_OnExchange, ExchangeItem);
    }

    public override void OnHide()
    {
        base.OnHide();
        MsgSend.UnregisterMsg<int>(MsgType.UI_OnExchange, ExchangeItem);
    }

    public void ExchangeItem(int index)
    {
        // Each shown building registers for the same message, so this check keeps every other
        // building from acting on it.
        if (Singleton<BuildingManager>.instance.CurBuilding != this)
        {
            return;
        }
        // Index 1 only shows a text tip and grants nothing; index 2 pays out.
        if (index == 1)
        {
            UIManager.Instance.ShowRewardTips(Obj.transform, -1, 0, "未观看完广告，无法获得奖励");
        }
        if (index == 2)
        {
            ExChangeItem item = m_Items[0];
            if (item.needId == (int)CurrencyType.Ad)
            {
                // Ten objects carrying one unit each fly from just above the building toward the
                // player; the return value is how many were launched.
                m_SendCount = Singleton<BlockManager>.instance.ShowObjectToRandomPos(10,
                     item.resultId, 1,
                     Obj.transform.position + Obj.transform.up.normalized * 0.5f,
                     Obj.transform.up.normalized * 0.8f,
                     Singleton<BuildingManager>.instance.player.transform, Singleton<BuildingManager>.instance.player.transform.up.normalized,
                     0.01f, 0.02f, 0.02f,
                     OnObjectToRandomComplete);
            }
        }
    }

    private void OnObjectToRandomComplete(int medicamentId, int num)
    {
        if (medicamentId <= 0)
        {
            return;
        }
        // Only arrivals with a positive id are counted, and the reward is applied once the count
        // reaches the number launched.
        m_ReceiveCount++;
        if (m_ReceiveCount == m_SendCount)
        {
            var item = m_Items[0];
            Utility.Report.ResourceChange(item.resultId, item.resultNum, "观看广告获取物品");
            // The reward is credited by passing its count negated, the opposite sign from a cost.
            Singleton<PlayerDataManager>.instance.CostCondition(item.resultId, -item.resultNum);
            MsgSend.Broadcast(MsgType.UI_OnMedicamentChange, item.resultId, true);

            Singleton<SoundManager>.instance.PlayUISound(SFX_Building.exchange);
            
            UIManager.Instance.ShowRewardTips(Singleton<BuildingManager>.instance.player, item.resultId, item.resultNum);
            UIManager.Instance.HideExchangeUI();

            // State 2 also makes Parse hide the building on later loads.
            Data.state = 2;
            Obj.gameObject.SetActive(false);
        }
    }

    public override int ShowObjectToTarget(int objectCount, int medicamentId, int num, float showInterval, Action<int, int> callback)
    {
        // Reset before launching so callbacks from this launch are counted from zero.
        m_ReceiveCount = 0;
        m_SendCount = base.ShowObjectToTarget(objectCount, medicamentId, num, showInterval, callback);
        return m_SendCount;
    }


    private void OnExchangeComplete(int medicamentId, int num)
    {
        if (medicamentId < 0)
        {
            medicamentId = -medicamentId;
            Singleton<PlayerDataManager>.instance.CostCondition(medicamentId, num);
            MsgSend.Broadcast(MsgType.UI_OnMedicamentChange, medicamentId, false);
            return;
        }

        m_ReceiveCount++;
        if (m_ReceiveCount == m_SendCount)
        {
            var item = m_Items[0];
            MsgSend.Broadcast(MsgType.UI_OnExchangeResult);
            Singleton<SoundManager>.instance.PlayUISound(SFX_Building.exchange);
            Singleton<PlayerDataManager>.instance.CostCondition(item.resultId, -item.resultNum);
            MsgSend.Broadcast(MsgType.UI_OnMedicamentChange, item.resultId, true);
            UIManager.Instance.ShowRewardTips(Singleton<BuildingManager>.instance.player, item.resultId, item.resultNum);
        }
    }
}
