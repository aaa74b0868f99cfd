/*
 * Runs a building that must first be unlocked by delivering required items, and then converts one
 * resource into another over time. While it is locked, entering it sends the player's owned items
 * to it. Negative-id callbacks deduct stock and record deliveries in Data.param, and positive-id
 * callbacks count visual arrivals in m_UINums and trigger the unlock once every need is met. Once
 * it is unlocked, exchanges picked in the exchange UI reach ProcessItem, which sends the input
 * items; the last arrival of a batch adds time to Data.paramFloat[0]. Update then counts that time
 * down and credits result items as whole time units pass.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ResourceProcessBuilding : ExchangeBuilding
{
    public int State { get { return Data.state; } }
    ResourceProcessWorldUI m_WorldUI;

    /// <summary>
    /// Item ids and amounts needed to unlock, filled by ParseUnlockParam; entries line up by index
    /// with Data.param and m_UINums.
    /// </summary>
    int[] m_NeedIds;
    int[] m_NeedNums;

    string m_Param;
    /// <summary>
    /// The exchange being performed; needId is set to -1 once it has finished or when there is
    /// none.
    /// </summary>
    ExChangeItem m_CurExchangeItem;
    /// <summary>
    /// Exchange options shown in the UI: slot 0 is the fixed recipe, slot 1 trades all of the
    /// player's input stock and is rebuilt by RefreshChangeItems(false), and slot 2 is the ad
    /// reward.
    /// </summary>
    List<ExChangeItem> m_Items;
    /// <summary>
    /// Result items per input item of the fixed recipe, e.g. 2 results for 4 inputs gives 0.5.
    /// </summary>
    float m_ExchangePercent;

    /// <summary>
    /// Arrivals left in the current send batch, and the per-batch object counts recorded by the
    /// ShowObjectToTarget override; OnExchangeComplete consumes them in order.
    /// </summary>
    int m_SendCount;
    Queue<int> m_SendCounts;

    float m_DefaultProcessTimer;

    public override void OnStateChange(int newState)
    {
    }

    /// <summary>
    /// Loads the world-space UI prefab, parents it under the building and places it at the
    /// building's UIPosition child; if the prefab is missing it logs an error and m_WorldUI stays
    /// unset.
    /// </summary>
    public override void InitWorldUI()
    {
        base.InitWorldUI();
        GameObject obj = Resources.Load<GameObject>("Build_Res/UI/3DUI/Building/ResourceProcess");
        if (obj == null)
        {
            Debug.LogError("Instant world 3dUI is null");
            return;
        }

        obj = GameObject.Instantiate(obj);

        m_WorldUI = obj.GetComponent<ResourceProcessWorldUI>();
        obj.transform.SetParent(Obj.transform);
        obj.transform.Find("Tran").localScale = Vector3.one * 0.25f;
        obj.transform.position = Obj.transform.Find("UIPosition").position;
    }

    public override void Init(int tileId, BuildingItem data, int childType, GameObject obj)
    {
        base.Init(tileId, data, childType, obj);
        // A fresh save gets three zeroed delivery counters and one zeroed remaining-time slot, so
        // later code that indexes Data.param[i] and Data.paramFloat[0] finds entries.
        if (data.param.Count == 0)
        {
            data.param = new List<int>();
            data.param.Add(0);
            data.param.Add(0);
            data.param.Add(0);
           
        }

        if (data.paramFloat.Count == 0)
        {
            data.paramFloat = new List<float>();
            data.paramFloat.Add(0f);
        }

        SetUINums(0, 3);
        m_SendCounts = new Queue<int>();
    }

    /// <summary>
    /// Time units of processing per result item; RefreshProcessTime, RefreshProcess and
    /// OnProcessStart all scale by it.
    /// </summary>
    int defaultProcessTime = 1;

    public override void Update(float elapsedTime, float realElapsedTime)
    {
        base.Update(elapsedTime, realElapsedTime);
        RefreshProcessTime(elapsedTime);

        // Key P replays the Start animation while the building is active in the scene.
        if (Input.GetKeyUp(KeyCode.P) && Obj.gameObject.activeInHierarchy)
        {
            PlayAnimation("Start", string.Empty, false);
        }
    }

    /// <summary>
    /// Locked buildings load their unlock needs, and unlocked ones load their recipes and stored
    /// progress; the final Show call relies on InitWorldUI having created m_WorldUI.
    /// </summary>
    public override void Parse()
    {
        if (Data.state == BuildingState.Locked)
        {
            InitUnlockInfo();
        }
        else if (Data.state == BuildingState.Unlocked)
        {
            InitProcessInfo();
        }

        m_WorldUI.Show();
    }

    public override void OnEnterBuilding(GameObject obj)
    {
        base.OnEnterBuilding(obj);
        // Only the player triggers deliveries or opens the exchange UI.
        if (obj.transform == Singleton<BuildingManager>.instance.player)
        {
            if (Data.state == BuildingState.Locked)
            {
                ShowObjectToBuilding();
            }
            else if (Data.state == BuildingState.Unlocked)
            {
                // Slot 1 is rebuilt first so that its amount matches what the player holds right
                // now.
                RefreshChangeItems(false);
                UIManager.Instance.ShowExchangeUI(m_Items, m_Items[0].resultNum + 1, 1);
            }
        }
    }

    public override void OnExitBuilding(GameObject obj)
    {
        base.OnExitBuilding(obj);
        // Runs for any exiting object: it stops locked deliveries or closes the exchange UI.
        if (Data.state == BuildingState.Locked)
        {
            Singleton<BlockManager>.instance.StopObjectToTarget();
        }
        else if (Data.state == BuildingState.Unlocked)
        {
            UIManager.Instance.HideExchangeUI();
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        // ProcessItem listens only while the building is shown, and it also ignores messages
        // unless this is the building the player is in.
        MsgSend.RegisterMsg<int>(MsgType.UI_OnExchange, ProcessItem);
        m_WorldUI.SetState(Data.state);
    }

    public override void OnHide()
    {
        base.OnHide();
        MsgSend.UnregisterMsg<int>(MsgType.UI_OnExchange, ProcessItem);
    }

    /// <summary>
    /// For each unlock need not yet fully delivered, sends as many of the player's items as are
    /// still missing; UpdateBuilding receives the callbacks.
    /// </summary>
    private void ShowObjectToBuilding()
    {
        for (int i = 0; i < m_NeedIds.Length; ++i)
        {
            if (Data.param[i] < m_NeedNums[i])
            {
                int num = Singleton<PlayerDataManager>.instance.GetCondition(m_NeedIds[i]);
                if (num > 0)
                {
                    // Sends no more than is still needed, e.g. need 10 with 4 delivered and 20
                    // owned sends 6. Unlock sends are not queued for the exchange count.
                    int remainNum = m_NeedNums[i] - Data.param[i];
                    num = num <= remainNum ? num : remainNum;
                    base.ShowObjectToTarget(num, m_NeedIds[i], num, 0.1f, UpdateBuilding);
                }
            }
        }
    }

    /// <summary>
    /// Loads the unlock needs, then shows their icons and the current counts against the needs.
    /// </summary>
    private void InitUnlockInfo()
    {
        ParseUnlockParam(ref m_NeedIds, ref m_NeedNums);
        m_WorldUI.SetIcons(m_NeedIds);
        m_WorldUI.SetUnlockInfo(m_UINums, m_NeedNums);
    }

    /// <summary>
    /// Callback for sent items. A negative id is the bookkeeping call that deducts the amount from
    /// the player and adds it to Data.param. A positive id is a visual arrival that advances
    /// m_UINums and the UI counter.
    /// </summary>
    private void UpdateBuilding(int medicamentId, int num)
    {

        int meet;
        if (medicamentId < 0)
        {
            medicamentId = -medicamentId;
            for (int i = 0; i < m_NeedIds.Length; ++i)
            {
                if (m_NeedIds[i] == medicamentId)
                {
                    Singleton<PlayerDataManager>.instance.CostCondition(medicamentId, num);
                    MsgSend.Broadcast(MsgType.UI_OnMedicamentChange, medicamentId, false);
                    Data.param[i] += num;
                }
            }
        }
        else
        {
            meet = 0;
            m_WorldUI.ObjectHitAnim();
            for (int i = 0; i < m_NeedIds.Length; ++i)
            {
                if (m_NeedIds[i] == medicamentId)
                {
                    m_UINums[i] += num;
                    m_WorldUI.SetUnlockItemInfo(i, m_UINums[i], m_NeedNums[i]);

                    // The full check runs only when this item reaches its need exactly; a partial
                    // arrival returns early.
                    if (m_UINums[i] != m_NeedNums[i])
                    {
                        break;
                    }
                    else
                    {
                        meet = 1;
                        break;
                    }
                }
            }

            if (meet == 0)
            {
                return;
            }

            // Every need must match exactly before the unlock starts, e.g. needs 10 and 5 with
            // arrivals 10 and 3 keep the building locked.
            for (int i = 0; i < m_NeedIds.Length; ++i)
            {
                if (m_UINums[i] != m_NeedNums[i])
                {
                    return;
                }
            }


            ShowUnlockAnimation();
        }

    }

    private void ShowUnlockAnimation()
    {
        // The state change happens in the hide callback, so the UI switches to process mode while
        // hidden; the exchange UI opens only if the player is still inside.
        m_WorldUI.Hide(() =>
        {
            m_WorldUI.Show();
            SetChildState(true);
            Data.state = BuildingState.Unlocked;
            m_WorldUI.SetState(Data.state);
            InitProcessInfo();
            RefreshChangeItems(false);
            if (Singleton<BuildingManager>.instance.CurBuilding == this)
            {
                UIManager.Instance.ShowExchangeUI(m_Items, m_Items[0].resultNum + 1, 1);
            }
        });

    }

    /// <summary>
    /// Rebuilds the exchange list from the tables and shows progress for any time already stored.
    /// </summary>
    private void InitProcessInfo()
    {
   
        m_Items = new List<ExChangeItem>();
        RefreshChangeItems(true);

        m_WorldUI.SetProgressIcon(m_Items[0].resultId);
        // Rounds the remaining time up to whole pending items: 2.5 gives floor(2.4999)+1 = 3,
        // exactly 3.0 gives 3, and 0 gives 0. The small offset keeps exact multiples from counting
        // one extra.
        int curNum = Mathf.FloorToInt((Data.paramFloat[0] - 0.0001f) / defaultProcessTime) + 1;
        RefreshProcess(Data.paramFloat[0], curNum);

    }

    private void RefreshProcessTime(float elapsedTime)
    {
        int oldNum;
        int curNum;
        float time;
        // Nothing runs while no time remains.
        if (Data.paramFloat[0] > 0)
        {
            time = Data.paramFloat[0];
            oldNum = Mathf.FloorToInt((time - 0.0001f) / defaultProcessTime) + 1;
            time -= elapsedTime;
            curNum = Mathf.FloorToInt((time - 0.0001f) / defaultProcessTime) + 1;
            // The pending count drops when the time crosses a whole unit, e.g. 2.2 minus 0.3
            // leaves 1.9, so 3 becomes 2. One result item is then credited through a negative
            // cost, once per call in which the count drops.
            if (oldNum > curNum)
            {
                int medictId = m_Items[0].resultId;
                Singleton<PlayerDataManager>.instance.CostCondition(medictId, -1);
                MsgSend.Broadcast(MsgType.UI_OnMedicamentChange, medictId, false);

                UIManager.Instance.ShowRewardTips(Obj.transform, medictId, 1);
                // Keeps the making audio and animation going while more items remain.
                if (curNum >= 1)
                {
                    PlayStartingAudio();
                }

            }
            Data.paramFloat[0] = time;
            RefreshProcess(time, curNum);
        }


    }

    private void RefreshProcess(float time, int curNum)
    {
        // Finishing sets the stored time to zero, which keeps RefreshProcessTime idle until
        // OnProcessStart adds time.
        if (time <= 0)
        {
            m_WorldUI.OnProcessComplete();
            Data.paramFloat[0] = 0;
            PlayAnimation("Idle", string.Empty,true);
        }
        else
        {
            // Progress is the fractional part of the remaining time, e.g. 1.9 shows 0.9 with 2
            // pending.
            m_WorldUI.SetProgressInfo(time % defaultProcessTime * 1f / defaultProcessTime, curNum);
        }

    }

    private void RefreshChangeItems(bool isInit)
    {
        // Initial build: slot 0 is the recipe from ParseCostParam, slot 1 starts as the same
        // recipe, and slot 2 spends one ad on the reward from ParseAdAddParam. Only the first
        // entry of each parsed array is used.
        if (isInit)
        {
            int[] costIds = null;
            int[] costNums = null;
            int[] resultIds = null;
            int[] resultNums = null;
            ParseCostParam(ref costIds, ref costNums, ref resultIds, ref resultNums, 0);
            ExChangeItem item = new ExChangeItem();

            item.needId = costIds[0];
            item.needNum = costNums[0];
            item.resultId = resultIds[0];
            item.resultNum = resultNums[0];

            m_Items.Add(item);
            // Derived from slot 0 and reused by ProcessItem to convert between input and result
            // amounts.
            m_ExchangePercent = item.resultNum * 1f / item.needNum;
            m_Items.Add(item);

            ParseAdAddParam(ref resultIds,ref resultNums, 0);
            ExChangeItem item2 = new ExChangeItem();
            item2.needId = (int)CurrencyType.Ad;
            item2.needNum = 1;
            item2.resultId = resultIds[0];
            item2.resultNum = resultNums[0];
            m_Items.Add(item2);

        }
        else
        {
            // Refresh: slot 1 becomes an offer of all the player's input stock, and resultNum 0
            // marks it so that ProcessItem computes the yield.
            ExChangeItem item = m_Items[0];
            int num = Singleton<PlayerDataManager>.instance.GetCondition(item.needId);
            ExChangeItem item2 = m_Items[1];
            item2.needId = item.needId;
            item2.needNum = num;
            item2.resultId = item.needId;
            item2.resultNum = 0;
            m_Items[1] = item2;
        }

    }

    /// <summary>
    /// Handles the option index chosen in the exchange UI and starts the matching send or credit.
    /// </summary>
    private void ProcessItem(int index)
    {
        if (Singleton<BuildingManager>.instance.CurBuilding != this)
        {
            return;
        }

        MsgSend.Broadcast(MsgType.UI_OnExchangeResult);
        
        // An out-of-range index only clears the pending exchange.
        if (m_Items != null && m_Items.Count > index)
        {
            m_CurExchangeItem = m_Items[index];
            // The ad option credits the ad reward at once, with no items sent and no processing
            // time added.
            if (m_CurExchangeItem.needId == (int)CurrencyType.Ad)
            {
                int medict = m_Items[2].resultId;

                    Utility.Report.ResourceChange(medict, m_Items[2].resultNum, "资源加工建筑观看广告补充资源");
                    Singleton<PlayerDataManager>.instance.CostCondition(medict, -m_Items[2].resultNum);
                    MsgSend.Broadcast(MsgType.UI_OnMedicamentChange, medict, false);

                UIManager.Instance.ShowRewardTips(Obj.transform, medict, m_Items[2].resultNum);
            }
            else if (m_CurExchangeItem.resultNum == 0)
            {
                // Yield of the all-in option: holding 9 at rate 0.5 gives 4 results, and 4/0.5 = 8
                // inputs are sent, so a leftover that cannot make a whole result stays with the
                // player.
                int resultNum = (int)(m_CurExchangeItem.needNum * m_ExchangePercent);
                m_CurExchangeItem.resultNum = resultNum;
                ShowObjectToTarget(10, m_Items[0].needId,Mathf.FloorToInt( resultNum/m_ExchangePercent), 0.05f, OnExchangeComplete);
                Utility.Report.ShopBuy("资源加工兑换建筑", m_CurExchangeItem.resultId, m_CurExchangeItem.needId, m_CurExchangeItem.needNum);
            }
            else
            {
                
                // The fixed recipe needs its full input amount in stock, and it sends
                // resultNum/rate inputs, e.g. 2/0.5 = 4.
                if (Singleton<PlayerDataManager>.instance.GetCondition(m_CurExchangeItem.needId) >= m_CurExchangeItem.needNum)
                {
                    int needNum = Mathf.FloorToInt(m_CurExchangeItem.resultNum/m_ExchangePercent);
                    ShowObjectToTarget(10, m_Items[0].needId,needNum, 0.05f, OnExchangeComplete);
                    Utility.Report.ShopBuy("资源加工兑换建筑", m_CurExchangeItem.resultId, m_CurExchangeItem.needId, needNum);
                }
                else
                {
                    UIManager.Instance.ShowTips("材料不足");
                    // Clears the pending exchange and sends the result message again after the
                    // tip.
                    m_CurExchangeItem.needId = -1;
                    MsgSend.Broadcast(MsgType.UI_OnExchangeResult);
                }
                
            }
        }
        else
        {
            m_CurExchangeItem.needId = -1;
        }

    }

    /// <summary>
    /// Records each send's returned object count so that OnExchangeComplete can tell which arrival
    /// ends a batch.
    /// </summary>
    public override int ShowObjectToTarget(int objectCount, int medicamentId, int num, float showInterval, System.Action<int, int> callback)
    {
        int count = base.ShowObjectToTarget(objectCount, medicamentId, num, showInterval, callback);
        m_SendCounts.Enqueue(count);

        return count;
    }

    /// <summary>
    /// An id of zero or less is the bookkeeping call that deducts the inputs; positive ids are
    /// visual arrivals counted against the front of m_SendCounts.
    /// </summary>
    private void OnExchangeComplete(int medicamentId, int num)
    {
        if (medicamentId <= 0)
        {
            Singleton<PlayerDataManager>.instance.CostCondition( -medicamentId, num);
            MsgSend.Broadcast(MsgType.UI_OnMedicamentChange, -medicamentId, false);
        }
        else
        {
            // A new batch starts by taking its count from the queue; with nothing queued the
            // arrival is ignored.
            if (m_SendCount == 0)
            {

                if (m_SendCounts.Count <= 0)
                {
                    return;
                }

                m_SendCount = m_SendCounts.Dequeue();
            }

            m_SendCount--;
            // On the last arrival of a batch, the options are refreshed, processing time is added
            // and the UI is notified.
            if (m_SendCount == 0)
            {
                if (m_CurExchangeItem.needId != (int)CurrencyType.Ad)
                {
                    RefreshChangeItems(false);
                    if (Singleton<BuildingManager>.instance.CurBuilding == this)
                    {
                        UIManager.Instance.ShowExchangeUI(m_Items, m_Items[0].resultNum + 1, 1);
                    }
                }

                // When idle, the start animation runs first and adds time in its callback; when
                // already processing, time is added at once.
                if (Data.paramFloat[0] == 0)
                {
                    PlayStartingAudio();
                    m_WorldUI.OnProcessStart(OnProcessStart);
                }
                else
                {
                    OnProcessStart();
                }
                MsgSend.Broadcast(MsgType.UI_OnExchangeResult);
                
            }
        }
    }

    private void OnProcessStart()
    {
        Debug.Log("add time");
        // Adds one time unit per result item, e.g. 4 results add 4 to the remaining time; needId
        // -1 then marks the exchange done.
        Data.paramFloat[0] += m_CurExchangeItem.resultNum * defaultProcessTime;
        m_CurExchangeItem.needId = -1;
    }

    private void PlayStartingAudio()
    {
        // The sound depends on the result id; other ids play no sound but still start the Make
        // animation.
        int medictId = m_Items[0].resultId;
        int audioId = 0;
        if (medictId == 102)
        {
            audioId = 143;
        }
        else if (medictId == 104)
        {
            audioId = 119;
        }

        if (audioId != 0)
        {
            ManagerExtension.PlaySoundOnlyOne(Singleton<SoundManager>.instance, audioId, Obj.transform.position);
        }

        PlayAnimation("Make", string.Empty, true);
    }
}
