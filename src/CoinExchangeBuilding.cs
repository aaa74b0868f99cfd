/*
 * Runs a building that converts one currency into another at a fixed ratio, with an ad option
 * besides. RefreshChangeItems builds three entries from the cost and ad parameters: a fixed trade
 * at index 0, an exchange-everything slot at index 1 that is rewritten from the player's balance
 * on each entry, and an ad trade at index 2. The exchange UI reports the chosen index through
 * UI_OnExchange. Paid trades launch twenty objects toward the building; each departure deducts its
 * share, and the last arrival credits the reward. The ad trade credits at once. The world UI is
 * hidden while the exchange UI is open and shown again afterwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CoinExchangeBuilding : ExchangeBuilding
{
    private CoinExchangeWorldUI m_WorldUI;
    private List<ExChangeItem> m_Items;

    private float m_ExchangePercent;            //兑换比例

    /// <summary>
    /// Copy of the entry being traded; the completion callbacks read its reward id and count.
    /// </summary>
    private ExChangeItem m_CurExchangeItem;
    private int m_SendCount;
    private int m_ReceiveCount;

    public override void OnStateChange(int newState)
    {
    }

    public override void Init(int tileId, BuildingItem data, int childType, GameObject obj)
    {
        base.Init(tileId, data, childType, obj);
        m_Items = new List<ExChangeItem>();
    }

    public override void InitWorldUI()
    {
        base.InitWorldUI();
        GameObject Item = Resources.Load<GameObject>("Build_Res/UI/3DUI/Building/CoinExchange");
        if (Item == null)
        {
            Debug.LogError("Instant world 3dUI is null");
            return;
        }
        Item = GameObject.Instantiate(Item);
        m_WorldUI = Item.GetComponent<CoinExchangeWorldUI>();
        Item.transform.SetParent(Obj.transform);
        // Needs a child named UIPosition under the building object.
        Item.transform.position = Obj.transform.Find("UIPosition").position;

    }

    public override void Parse()
    {
        if (Data.state != BuildingState.Unlocked)
        {
            return;
        }
        RefreshChangeItems(true);
        // Parse uses m_WorldUI, so InitWorldUI has to run first; only the fixed trade's reward
        // icon is shown.
        m_WorldUI.SetIcons(new int[] { m_Items[0].resultId});
    }

    private void RefreshChangeItems(bool isInit)
    {
        if (isInit)
        {
            int[] needIds = null;
            int[] needNums = null;
            int[] rewardIds = null;
            int[] rewardNums = null;

            ParseCostParam(ref needIds, ref needNums, ref rewardIds, ref rewardNums);
            // A parse again, when the building is shown again, starts the list afresh.
            m_Items.Clear();
            ExChangeItem item = default(ExChangeItem);
            // Only the first id and count of each parameter array are used.
            item.needId = needIds[0];
            item.needNum = needNums[0];
            item.resultId = rewardIds[0];
            item.resultNum = rewardNums[0];
            m_Items.Add(item);
            // Reward per unit paid: needing 10 for a reward of 5 gives 0.5.
            m_ExchangePercent = item.resultNum * 1f / item.needNum;
            // The same entry is added a second time as the placeholder for index 1, which
            // RefreshChangeItems(false) overwrites.
            m_Items.Add(item);

            // The reward arrays are reused to receive the ad parameters.
            ParseAdAddParam(ref rewardIds, ref rewardNums);
            var adItem = default(ExChangeItem);
            adItem.needId = (int)CurrencyType.Ad;  //广告
            adItem.needNum = 1;
            adItem.resultId = rewardIds[0];
            adItem.resultNum = rewardNums[0];
            m_Items.Add(adItem);
        }
        else
        {
            // Index 1 becomes an offer of the player's whole balance of the fixed trade's cost id,
            // and resultNum 0 marks it as the exchange-everything entry.
            ExChangeItem receiveItem = m_Items[0];
            int haveNum = Singleton<PlayerDataManager>.instance.GetCondition(receiveItem.needId);
            ExChangeItem item = m_Items[1];
            item.needId = receiveItem.needId;
            item.needNum = haveNum;
            item.resultId = receiveItem.resultId;
            item.resultNum = 0;
            m_Items[1] = item;
        }
    }

    public override void OnEnterBuilding(GameObject obj)
    {
        base.OnEnterBuilding(obj);
        RefreshChangeItems(false);
        // Refreshed right before opening so index 1 reflects the current balance.
        UIManager.Instance.ShowExchangeUI(m_Items, 10, 1);
        m_WorldUI.Hide();       
    }

    public override void OnExitBuilding(GameObject obj)
    {
        base.OnExitBuilding(obj);
        UIManager.Instance.HideExchangeUI();
        m_WorldUI.Show();
    }

    public override void OnShow()
    {
        base.OnShow();
        MsgSend.RegisterMsg<int>(MsgType.UI_OnExchange, ExchangeItem);
        m_WorldUI.Show();
    }

    public override void OnHide()
    {
        base.OnHide();
        MsgSend.UnregisterMsg<int>(MsgType.UI_OnExchange, ExchangeItem);
    }

    public void ExchangeItem(int index)
    {
        if (Singleton<BuildingManager>.instance.CurBuilding != this)
        {
            return;
        }
        // Indexes outside the list are ignored.
        if (m_Items != null && m_Items.Count > index)
        {
            m_CurExchangeItem = m_Items[index];
            //判断是否是广告兑换
            if (m_CurExchangeItem.needId == (int)CurrencyType.Ad)
            {
                // The ad entry needs no flight: the reward is credited immediately and the UI is
                // closed.
                Utility.Report.ResourceChange(m_CurExchangeItem.resultId, m_CurExchangeItem.resultNum, "金币兑换建筑观看广告获取金币");
                Singleton<PlayerDataManager>.instance.CostCondition(m_CurExchangeItem.resultId, -m_CurExchangeItem.resultNum);
                MsgSend.Broadcast(MsgType.UI_OnMedicamentChange, m_CurExchangeItem.resultId, true);
                Singleton<SoundManager>.instance.PlayUISound(SFX_Building.exchange);
                UIManager.Instance.ShowRewardTips(Singleton<BuildingManager>.instance.player, m_CurExchangeItem.resultId, m_CurExchangeItem.resultNum);
                UIManager.Instance.HideExchangeUI();
                m_WorldUI.Show();
                return;
            }


            if (m_CurExchangeItem.resultNum == 0)                   //既兑换按钮
            {
                // The reward is the balance times the ratio, truncated. At ratio 0.5, a balance of
                // 25 gives 12 and a cost of FloorToInt(12 / 0.5) = 24, so the odd unit stays with
                // the player.
                int exchangeCount = (int)(m_CurExchangeItem.needNum * m_ExchangePercent);
                m_CurExchangeItem.resultNum = exchangeCount;
                UIManager.Instance.HideExchangeUI();
                m_WorldUI.Show();
                // Twenty objects carry the cost to the building; OnExchangeComplete deducts on
                // departure and credits on the last arrival.
                ShowObjectToTarget(20, m_Items[0].needId, Mathf.FloorToInt(exchangeCount / m_ExchangePercent), 0.05f, OnExchangeComplete);
                Utility.Report.ShopBuy("金币兑换建筑", m_Items[0].resultId, m_Items[0].needId, Mathf.FloorToInt(exchangeCount / m_ExchangePercent));
            }
            else                                                    //指定数量兑换按钮
            {
                // Only the fixed trade checks the balance; a resultNum of 5 at ratio 0.5 charges
                // FloorToInt(5 / 0.5) = 10.
                if (Singleton<PlayerDataManager>.instance.GetCondition(m_CurExchangeItem.needId)>= m_CurExchangeItem.needNum)
                {
                    UIManager.Instance.HideExchangeUI();
                    m_WorldUI.Show();
                    ShowObjectToTarget(20, m_Items[0].needId, Mathf.FloorToInt(m_CurExchangeItem.resultNum / m_ExchangePercent), 0.05f, OnExchangeComplete);
                    Utility.Report.ShopBuy("金币兑换建筑", m_Items[0].resultId, m_Items[0].needId, Mathf.FloorToInt(m_CurExchangeItem.resultNum / m_ExchangePercent));
                }
                else
                {
                    UIManager.Instance.ShowTips("材料不足", 1);
                    m_CurExchangeItem.needId = -1;
                    // UI_OnExchangeResult is broadcast here just as after a finished trade, though
                    // nothing was charged.
                    MsgSend.Broadcast(MsgType.UI_OnExchangeResult);
                }
            }
        }
    }

    public override int ShowObjectToTarget(int objectCount, int medicamentId, int num, float showInterval, Action<int, int> callback)
    {
        // Reset before launching so arrivals from this trade count from zero against the returned
        // launch count.
        m_ReceiveCount = 0;
        m_SendCount = base.ShowObjectToTarget(objectCount, medicamentId, num, showInterval, callback);
        return m_SendCount;
    }

    private void OnExchangeComplete(int medicamentId, int num)
    {
        // A negative id marks an object leaving the player. Its amount is deducted at once, so the
        // cost is taken piece by piece during the flight.
        if (medicamentId < 0)
        {
            if(m_CurExchangeItem.needId == (int)CurrencyType.Ad)
            {
                return;
            }
            medicamentId = -medicamentId;
            Singleton<PlayerDataManager>.instance.CostCondition(medicamentId, num);
            MsgSend.Broadcast(MsgType.UI_OnMedicamentChange, medicamentId, false);
            return;
        }

        // Positive ids mark arrivals; the reward is credited only on the last one.
        m_ReceiveCount++;
        if (m_ReceiveCount == m_SendCount)
        {
            MsgSend.Broadcast(MsgType.UI_OnExchangeResult);
            Singleton<SoundManager>.instance.PlayUISound(SFX_Building.exchange);
            Singleton<PlayerDataManager>.instance.CostCondition(m_CurExchangeItem.resultId, -m_CurExchangeItem.resultNum);
            MsgSend.Broadcast(MsgType.UI_OnMedicamentChange, m_CurExchangeItem.resultId, true);
            UIManager.Instance.ShowRewardTips(Singleton<BuildingManager>.instance.player, m_CurExchangeItem.resultId, m_CurExchangeItem.resultNum);
            // Index 1 is rebuilt from the reduced balance, so a reopened UI offers what is left.
            RefreshChangeItems(false);
        }
    }
}
