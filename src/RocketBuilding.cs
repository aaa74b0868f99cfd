/*
 * Drives a rocket building that is unlocked by one delivery and then built stage by stage, one
 * cost item per stage, until it becomes a portal. Data.param[0..2] hold delivered amounts for the
 * current needs and Data.param[3] counts finished stages; Data.state goes from Locked to Unlocked
 * and then to 2. Parse finds the rocket part objects, and OnShow loads the current needs and shows
 * finished parts. Deliveries flow through ShowObjectToBuilding and UpdateBuilding until
 * ShowUnlockAnimation advances the stage. The abstract classes set the building type after base
 * initialization.
 */
using System.Collections.Generic;
using UnityEngine;

public class NormalRocketBuilding : RocketBuilding
{
    public int State { get { return Data.state; } }

    /// <summary>
    /// Rocket part objects tied to stages, filled by Parse; RefreshUI shows them as stages finish.
    /// </summary>
    Transform[] m_RockItems;
    NormalRocketWorldUI m_WorldUI;

    /// <summary>
    /// Needs for the current step: all unlock needs while locked, and only the current stage's
    /// single cost item once unlocked.
    /// </summary>
    int[] m_NeedIds;
    int[] m_NeedNums;

    /// <summary>
    /// Number of build stages, taken from the building table's ItemCostLength.
    /// </summary>
    int costItemLength;

    public override void OnStateChange(int newState)
    {
    }

    public override void Init(int tileId, BuildingItem data, int childType, GameObject obj)
    {
        base.Init(tileId, data, childType, obj);
        // New saves get four zeroed slots: three delivery counters and the stage index.
        if (data.param.Count == 0)
        {
            data.param = new List<int>();
            data.param.Add(0);
            data.param.Add(0);
            data.param.Add(0);
            data.param.Add(0);
        }

        SetUINums(0, 3);

    }

    public override void InitWorldUI()
    {
        base.InitWorldUI();
        GameObject obj = Resources.Load<GameObject>("Build_Res/UI/3DUI/Building/NormalRocket");
        if (obj == null)
        {
            Debug.LogError("Instant world 3dUI is null");
            return;
        }

        obj = GameObject.Instantiate(obj);

        m_WorldUI = obj.GetComponent<NormalRocketWorldUI>();
        obj.transform.SetParent(Obj.transform);
        obj.transform.Find("Tran").localScale = Vector3.one * 0.5f;
        obj.transform.localScale = Vector3.one ;
        obj.transform.position = Obj.transform.Find("UIPosition").position;
        m_WorldUI.Show();
    }

    public override void Update(float elapsedTime, float realElapsedTime)
    {
        base.Update(elapsedTime, realElapsedTime);

    }

    /// <summary>
    /// Looks up parts Rocket_01 to Rocket_06. Parts beyond the stage count stay visible, while the
    /// first costItemLength are stored and hidden until their stage is done, e.g. with 4 stages, 05
    /// and 06 are always shown.
    /// </summary>
    public override void Parse()
    {
        RefData.Building data = RefData.BuildingTable.BuildingsByKey(Data.id);
        costItemLength = data.ItemCostLength;
        m_RockItems = new Transform[costItemLength];
        int i = 0;
        for(int c = 1; c < 7; c++)
        {
            Transform trans = Obj.transform.Find(string.Format("Rocket_0{0}", c));
            if(c > costItemLength)
            {
                trans.gameObject.SetActive(true);
            }
            else
            {
                m_RockItems[i++] = trans;
                trans.gameObject.SetActive(false);
            }
        }
    }

    public override void OnEnterBuilding(GameObject obj)
    {
        base.OnEnterBuilding(obj);

        if(obj.transform == Singleton<BuildingManager>.instance.player)
        {
            // A finished rocket takes no deliveries.
            if(Data.state != 2)
            {
                ShowObjectToBuilding();
            }
            
        }

        // For any entering object, a finished rocket calls GotoNextPlanet on its PortalMono, if it
        // has one, and hides the world UI.
        if(Data.state == 2)
        {
            PortalMono tPortal = Obj.transform.GetComponent<PortalMono>();
            if(tPortal != null)
            {
                tPortal.GotoNextPlanet();
                m_WorldUI.Hide(null);
            }
        }
    }

    public override void OnExitBuilding(GameObject obj)
    {
        base.OnExitBuilding(obj);

        if (Data.state != 2)
        {
            Singleton<BlockManager>.instance.StopObjectToTarget();
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        // Needs are loaded before ShowBuildingInfo displays them; RefreshUI relies on m_RockItems
        // from Parse.
        InitUnlockInfo();
        RefreshUI();

       

        m_WorldUI.SetState(Data.state);
        ShowBuildingInfo();
    }

    public override void OnHide()
    {
        base.OnHide();
    }

    private void RefreshUI()
    {
        int state = Data.param[3];
        for(int i = 0; i < m_RockItems.Length; ++i)
        {
            // Parts fill from the end: with 4 stages and Data.param[3] = 1, only index 3 shows;
            // with 4 stages done all show, and with 0 none do.
            m_RockItems[i].gameObject.SetActive(i >= costItemLength - state);
        }
    }

    private void ShowObjectToBuilding()
    {
        // Stops sends still in flight before starting new ones.
        Singleton<BlockManager>.instance.StopObjectToTarget();
        for (int i = 0; i < m_NeedIds.Length; ++i)
        {
            if (Data.param[i] < m_NeedNums[i])
            {
                int num = Singleton<PlayerDataManager>.instance.GetCondition(m_NeedIds[i]);
                if (num > 0)
                {
                    int remainNum = m_NeedNums[i] - Data.param[i];
                    num = num <= remainNum ? num : remainNum;
                    ShowObjectToTarget(num, m_NeedIds[i], num, 0.1f, UpdateBuilding);
                }
            }
        }
    }

    /// <summary>
    /// Shows current counts against needs, except once the rocket is finished.
    /// </summary>
    private void ShowBuildingInfo()
    {
        if(Data.state == 2)
        {
            return;
        }
        m_WorldUI.SetUnlockInfo(m_UINums, m_NeedNums);
    }

    private void InitUnlockInfo()
    {
        if(Data.state == BuildingState.Locked)
        {
            ParseUnlockParam(ref m_NeedIds, ref m_NeedNums);
        }
        else
        {
            // After the last stage, the previous needs are kept unchanged.
            if (Data.param[3] >= costItemLength)
            {
                return;
            }

            int[] unusedRewards = new int[0];
            // Both result outputs go into one discarded array, and only the cost entry at the
            // stage index is kept, e.g. stage 1 keeps entry 1.
            ParseCostParam(ref m_NeedIds, ref m_NeedNums, ref unusedRewards, ref unusedRewards, 0);
            m_NeedIds = new int[] { m_NeedIds[Data.param[3]] };
            m_NeedNums = new int[] { m_NeedNums[Data.param[3]] };
        }
        

        m_WorldUI.SetIcons(m_NeedIds);
    }

    /// <summary>
    /// Same protocol as the process building: a negative id deducts from the player and adds to
    /// Data.param, and a positive id advances m_UINums. The step completes only when every need
    /// matches exactly.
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
            m_WorldUI.ObjectHitAnim();
            meet = 0;
            for (int i = 0; i < m_NeedIds.Length; ++i)
            {
                if (m_NeedIds[i] == medicamentId)
                {
                    m_UINums[i] += num;
                    m_WorldUI.SetUnlockItemInfo(i, m_UINums[i], m_NeedNums[i]);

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
        // Runs after the hide animation and resets the counters for the next step. Unlocking
        // starts stage 0, and each stage completion increments Data.param[3]; reaching
        // costItemLength sets state 2, shows all parts and hides Rocket_00, skipping the reload
        // below. With 3 stages, the third completion finishes the rocket.
        m_WorldUI.Hide(()=>
        {
            Data.param[0] = 0;
            Data.param[1] = 0;
            Data.param[2] = 0;
            SetUINums(0,3);
            ChangeCollider();
            if(Data.state == BuildingState.Locked)
            {
                Data.state = BuildingState.Unlocked;
                Data.param[3] = 0;
                m_WorldUI.SetState(Data.state);
            }
            else if(Data.state == BuildingState.Unlocked)
            {
                ManagerExtension.PlaySoundOnlyOne(Singleton<SoundManager>.instance, 93, Obj.transform.position);
                Data.param[3]++;
                if (Data.param[3] >= costItemLength)
                {
                    Data.state = 2;
                    m_WorldUI.SetState(Data.state);
                    RefreshUI();
                    m_WorldUI.Show();
                    

                    Transform trans = Obj.transform.Find("Rocket_00");
                    if(trans != null)
                    {
                        trans.gameObject.SetActive(false);
                    }
                    return;
                }
            }

            // Otherwise loads the next stage's need, and keeps delivering if the player is still
            // inside.
            RefreshUI();
            InitUnlockInfo();
            ShowBuildingInfo();
            m_WorldUI.Show();
            if (Singleton<BuildingManager>.instance.CurBuilding == this && Data.state != 2)
            {
                ShowObjectToBuilding();
            }
        });

    }
}

/// <summary>
/// Sets Type after the base Init has run.
/// </summary>
public abstract class RocketBuilding : BuildingLogicBase
{

    public override void Init(int tileId, BuildingItem data, int childType, GameObject obj)
    {
        base.Init(tileId, data, childType, obj);
        Type = BuildingType.Rocket;
    }
}


/// <summary>
/// Sets Type after the base Init has run.
/// </summary>
public abstract class WeaponBuilding : BuildingLogicBase
{

    public override void Init(int tileId, BuildingItem data, int childType, GameObject obj)
    {
        base.Init(tileId, data, childType, obj);
        Type = BuildingType.Weapon;
    }
}
