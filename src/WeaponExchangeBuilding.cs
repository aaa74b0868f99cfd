/*
 * Runs a building that takes materials from the player and then raises a weapon to a set level.
 * Delivery works as in the material building, but Data.param is both the saved progress and the
 * displayed count, updated as each object leaves the player. When every slot is full, the world UI
 * hides and its callback sets state 2, which lets WeaponExchangeChecker react to the player. The
 * checker's animation then calls OnGetWeaponAnimationComplete, which applies the upgrade and sets
 * state 3.
 */
using UnityEngine;

public class WeaponExchangeBuilding : ExchangeBuilding
{
    private int[] m_NeedIds;
    private int[] m_NeedNums;
    private int m_RewardId;
    private int m_RewardNum;
    private WeaponExchangeWorldUI m_WorldUI;
    private WeaponExchangeChecker m_Checker;
    public int State => Data.state;

    public override void OnStateChange(int newState)
    {
    }

    public override void Parse()
    {
        // Costs are parsed in every state, so m_RewardId is ready when the checker finishes.
        int[] rewardIds = new int[0];
        int[] rewardNums = new int[0];
        ParseCostParam(ref m_NeedIds, ref m_NeedNums, ref rewardIds, ref rewardNums);
        m_RewardId = rewardIds[0];
        m_RewardNum = rewardNums[0];
        if (Data.state == BuildingState.Unlocked)
        {
            // m_WorldUI may be null outside the unlocked state, so icons are set only then.
            m_WorldUI.SetIcons(m_NeedIds);
        }
    }

    public override void Init(int tileId, BuildingItem data, int childType, GameObject obj)
    {
        base.Init(tileId, data, childType, obj);
        // Two zeroed progress slots for a fresh building; slot i counts the delivered amount of
        // m_NeedIds[i].
        if (data.param.Count == 0)
        {
            data.param = new System.Collections.Generic.List<int>();
            data.param.Add(0);
            data.param.Add(0);
        }
        // The checker is left active here; its trigger waits on State == 2 instead.
        m_Checker = obj.transform.Find("Parent").gameObject.AddComponent<WeaponExchangeChecker>();
        m_Checker.SetBuilding(this);
    }

    public override void InitWorldUI()
    {
        base.InitWorldUI();
        // Once the state is 2 or 3, the Parent child, which carries the checker, is hidden and no
        // world UI is made.
        if (Data.state == 2 || Data.state == 3)
        {
            Obj.transform.Find("Parent").gameObject.SetActive(false);
            return;
        }

        GameObject obj = Resources.Load<GameObject>("Build_Res/UI/3DUI/Building/WeaponExchange");
        if (obj == null)
        {
            Debug.LogError("Instant world 3dUI is null");
            return;
        }
        obj = GameObject.Instantiate(obj);
        m_WorldUI = obj.GetComponent<WeaponExchangeWorldUI>();
        obj.transform.SetParent(Obj.transform);
        obj.transform.Find("Tran").localScale = Vector3.one * 0.25f;
        obj.transform.position = Obj.transform.Find("UIPosition").position;
        m_WorldUI.Show();
    }

    public override void OnEnterBuilding(GameObject obj)
    {
        base.OnEnterBuilding(obj);
        if (obj.transform == Singleton<BuildingManager>.instance.player && Data.state == BuildingState.Unlocked)
        {
            ShowObjectToBuilding();
        }
    }

    public override void OnExitBuilding(GameObject obj)
    {
        base.OnExitBuilding(obj);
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
                if (Data.param[i] < m_NeedNums[i])
                {
                    int haveCount = Singleton<PlayerDataManager>.instance.GetCondition(m_NeedIds[i]);
                    if (haveCount > 0)
                    {
                        var remainCount = m_NeedNums[i] - Data.param[i];
                        // Capped at the slot's shortfall: need 10, delivered 4 and owned 8 sends
                        // 6.
                        haveCount = haveCount <= remainCount ? haveCount : remainCount;
                        ShowObjectToTarget(haveCount, m_NeedIds[i], haveCount, 0.1f, UpdateBuilding);
                    }
                }
            }
        }
    }

    public void OnGetWeaponAnimationComplete()
    {
        
        var hasWeaponLevel = Singleton<PlayerDataManager>.instance.PlayerData.Weapon.GetWeaponLevel(m_RewardId);
        // m_RewardNum is a target level, not an amount. Only the difference is added, so owning
        // level 2 with a target of 5 adds 3. A higher owned level adds nothing.
        var addLevel = Mathf.Max(m_RewardNum - hasWeaponLevel, 0);
        Singleton<PlayerDataManager>.instance.PlayerData.Weapon.AddWeaponLevel(m_RewardId, addLevel);
        MsgSend.Broadcast(MsgType.UI_OnWeaponChange);
        UIManager.Instance.ShowRewardTips(Obj.transform, m_RewardId, m_RewardNum);

        // State 3 stops the checker from firing again and makes InitWorldUI hide Parent on later
        // loads.
        Data.state = 3;
    }

    private void ShowBuildingInfo()
    {
        if (Data.state == BuildingState.Unlocked)
        {
            // Passes a copy of the saved progress as the shown counts.
            m_WorldUI.SetUnlockInfo(Data.param.ToArray(), m_NeedNums);
        }
    }

    private void UpdateBuilding(int medicamentId, int num)
    {
        if (medicamentId < 0)
        {
            // Departures deduct from the player and add to Data.param; only the first matching
            // slot is credited.
            medicamentId = -medicamentId;
            for (int i = 0; i < m_NeedIds.Length; i++)
            {
                if (m_NeedIds[i] == medicamentId)
                {
                    Singleton<PlayerDataManager>.instance.CostCondition(medicamentId, num);
                    MsgSend.Broadcast(MsgType.UI_OnMedicamentChange, medicamentId, false);
                    Data.param[i] += num;
                    return;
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
                    // Arrivals only refresh the display; completion is tested against Data.param,
                    // which departures raise before the objects land.
                    m_WorldUI.SetUnlockItemInfo(i, Data.param[i], m_NeedNums[i]);
                    if (Data.param[i] == m_NeedNums[i])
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

            for (int i = 0; i < m_NeedIds.Length; i++)
            {
                if (Data.param[i] != m_NeedNums[i])
                {
                    return;
                }
            }
            ShowUnlockAnimation();
        }
    }

    private void ShowUnlockAnimation()
    {
        m_WorldUI.Hide(() =>
        {
            // State 2 is set only after the hide animation, so the checker ignores the player
            // until then.
            Data.state = 2;
        });
    }
}
