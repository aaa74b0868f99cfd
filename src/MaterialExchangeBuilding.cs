/*
 * Runs a building that collects set amounts of materials from the player and then releases a
 * reward. While the building is unlocked, entering its trigger sends the player's materials toward
 * it, capped at what each slot still needs. Each departing object deducts from the player and adds
 * to Data.param, which keeps the progress; each arrival adds to m_UINums, which drives the world
 * UI. When every slot's arrivals match its need, state becomes 2, the world UI hides, and
 * MaterialExchangeChecker is enabled. Touching that checker flies the reward to the player; after
 * the last arrival it is credited and state is set to 3.
 */
using UnityEngine;

public class MaterialExchangeBuilding : ExchangeBuilding
{
    private int[] m_NeedIds;
    private int[] m_NeedNums;
    private int m_RewardId;
    private int m_RewardNum;
    private int m_SendCount;
    private int m_ReceiveCount;
    private Transform m_Target;

    private MaterialExchangeWorldUI m_WorldUI;
    private MaterialExchangeChecker m_Checker;

    public int State => Data.state;

    public override void OnStateChange(int newState)
    {
    }

    public override void Init(int tileId, BuildingItem data, int childType, GameObject obj)
    {
        base.Init(tileId, data, childType, obj);
        // Data.param holds the delivered count per material slot, so a new building gets two
        // zeroed slots; slot i matches m_NeedIds[i].
        if (data.param.Count == 0)
        {
            data.param = new System.Collections.Generic.List<int>();
            data.param.Add(0);
            data.param.Add(0);
        }
        SetUINums(0, 2);
        // The checker lives on the child named Parent and stays inactive until the materials are
        // complete.
        m_Checker = obj.transform.Find("Parent").gameObject.AddComponent<MaterialExchangeChecker>();
        m_Checker.SetBuilding(this);
        m_Checker.gameObject.SetActive(data.state == 2);
    }

    public override void Parse()
    {
        // Reward data is needed in state 2 as well, because the checker can still release the
        // reward then.
        if (Data.state == BuildingState.Unlocked || Data.state == 2)
        {
            int[] rewardIds = new int[0];
            int[] rewardNums = new int[0];
            ParseCostParam(ref m_NeedIds, ref m_NeedNums, ref rewardIds, ref rewardNums);
            m_RewardId = rewardIds[0];
            m_RewardNum = rewardNums[0];

            RefData.Item rewardItem = RefData.ItemTable.ItemsByKey(m_RewardId);
            // When its resource exists, the reward's model is placed under Parent as the visible
            // prize; ShowObjectToPlayer hides it.
            GameObject newObj = Resources.Load<GameObject>(rewardItem.Mode);
            if (newObj != null)
            {
                m_Target = GameObject.Instantiate(newObj).transform;
                m_Target.SetParent(Obj.transform.Find("Parent"));
                m_Target.localScale = Vector3.one;
                m_Target.localPosition = Vector3.zero;
                m_Target.localEulerAngles = Vector3.zero;
            }

            // m_WorldUI exists only for unlocked buildings, so icons are set only then.
            if (Data.state == BuildingState.Unlocked)
            {
                m_WorldUI.SetIcons(m_NeedIds);
            }
        }
    }

    public override void InitWorldUI()
    {
        base.InitWorldUI();
        // Buildings in any other state get no world UI; the unlocked-only branches below depend on
        // this.
        if (Data.state != BuildingState.Unlocked)
        {
            return;
        }
        GameObject Item = Resources.Load<GameObject>("Build_Res/UI/3DUI/Building/MaterialExchange");
        if (Item == null)
        {
            Debug.LogError("Instant world 3dUI is null");
            return;
        }
        Item = GameObject.Instantiate(Item);
        m_WorldUI = Item.GetComponent<MaterialExchangeWorldUI>();
        Item.transform.SetParent(Obj.transform);
        Item.transform.Find("Tran").localScale = Vector3.one * 0.25f;
        Item.transform.position = Obj.transform.Find("UIPosition").position;
        m_WorldUI.Show();
    }

    public override void OnEnterBuilding(GameObject obj)
    {
        base.OnEnterBuilding(obj);
        // Only the player starts the delivery.
        if (obj.transform == Singleton<BuildingManager>.instance.player)
        {
            ShowObjectToBuilding();
        }
    }

    public override void OnExitBuilding(GameObject obj)
    {
        base.OnExitBuilding(obj);
        // Leaving calls StopObjectToTarget; amounts already deducted and recorded in Data.param
        // remain.
        Singleton<BlockManager>.instance.StopObjectToTarget();
    }

    public override void OnShow()
    {
        base.OnShow();
        ShowBuildingInfo();
    }

    public override void OnHide()
    {
        base.OnHide();
    }

    private void ShowObjectToBuilding()
    {
        if (Data.state == BuildingState.Unlocked)
        {
            for (int i = 0; i < m_NeedIds.Length; i++)
            {
                // Finished slots are skipped.
                if (Data.param[i] < m_NeedNums[i])
                {
                    int haveCount = Singleton<PlayerDataManager>.instance.GetCondition(m_NeedIds[i]);
                    if (haveCount > 0)
                    {
                        // Send at most what the slot still lacks: needing 10 with 4 delivered and
                        // 8 owned sends 6.
                        var remainCount = m_NeedNums[i] - Data.param[i];
                        haveCount = haveCount <= remainCount ? haveCount : remainCount;
                        ShowObjectToTarget(haveCount, m_NeedIds[i], haveCount, 0.1f, UpdateBuilding);
                    }
                }
            }
        }
    }

    public void ShowObjectToPlayer()
    {
        if (m_Target != null)
        {
            m_Target.gameObject.SetActive(false);
        }

        // m_RewardNum reward objects fly from just above the building to the player.
        m_SendCount = Singleton<BlockManager>.instance.ShowObjectToRandomPos(m_RewardNum, m_RewardId, 1,
            Obj.transform.position + Obj.transform.up.normalized * 0.5f,
            Obj.transform.up.normalized * 0.8f,
            Singleton<BuildingManager>.instance.player.transform, Singleton<BuildingManager>.instance.player.transform.up.normalized,
            0.01f, 0.02f, 0.02f,
            OnObjectToRandomComplete);
        // Reset after the launch call; OnObjectToRandomComplete counts arrivals against
        // m_SendCount.
        m_ReceiveCount = 0;
    }

    private void OnObjectToRandomComplete(int medicamentId, int num)
    {
        if (medicamentId <= 0)
        {
            return;
        }
        m_ReceiveCount++;
        if (m_ReceiveCount == m_SendCount)
        {
            // The reward is credited by passing its count negated.
            Singleton<PlayerDataManager>.instance.CostCondition(m_RewardId, -m_RewardNum);
            MsgSend.Broadcast(MsgType.UI_OnMedicamentChange, m_RewardId, false);
            UIManager.Instance.ShowRewardTips(Obj.transform, m_RewardId, m_RewardNum);
            // State 3 marks the reward as given, so the checker's state-2 test no longer passes.
            Data.state = 3;
        }
    }

    private void ShowBuildingInfo()
    {
        if (Data.state == BuildingState.Unlocked)
        {
            m_WorldUI.SetUnlockInfo(m_UINums, m_NeedNums);
        }
    }

    private void UpdateBuilding(int medicamentId, int num)
    {
        if (medicamentId < 0)
        {
            // Negative ids are departures: the amount leaves the player and is saved into
            // Data.param right away.
            medicamentId = -medicamentId;
            for (int i = 0; i < m_NeedIds.Length; i++)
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
            bool isComplete = false;
            for (int i = 0; i < m_NeedIds.Length; i++)
            {
                if (m_NeedIds[i] == medicamentId)
                {
                    // Arrivals only move the displayed count, so the world UI lags behind
                    // Data.param until the objects land.
                    m_UINums[i] += num;
                    m_WorldUI.SetUnlockItemInfo(i, m_UINums[i], m_NeedNums[i]);
                    // Only an exact match completes a slot.
                    if (m_UINums[i] == m_NeedNums[i])
                    {
                        isComplete = true;
                    }
                    break;
                }
            }
            if (!isComplete)
            {
                return;
            }

            // Every slot must match before the building completes, not just the slot that received
            // an arrival.
            for (int i = 0; i < m_NeedIds.Length; i++)
            {
                if (m_UINums[i] != m_NeedNums[i])
                {
                    return;
                }
            }
            Data.state = 2;
            ShowUnlockAnimation();
        }
    }

    private void ShowUnlockAnimation()
    {
        // The checker is enabled only after the hide animation finishes.
        m_WorldUI.Hide(() =>
        {
            m_Checker.gameObject.SetActive(true);
        });
    }
}
