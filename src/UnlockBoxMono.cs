/*
 * A pooled trigger box that charges the player's resources in chunks while something stays inside
 * it, and unlocks its target tiles once every cost is paid. Payment progress lives in
 * PlanetDataMgr under gameInstanceId, so it outlasts recycling. A world-space cost GUI taken from
 * WGUIResCostInfoMgr shows that progress and is handed back in OnRecycle. Init must run before
 * OnTriggerStay because it creates the cycling audio.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnlockBoxMono : MonoBehaviour
{
    [Label]
    [SerializeField] public int gameInstanceId;

    [Header("前置解锁地块id")]
    public List<int> preUnlockTiles;

    [Header("后置解锁地块id")]
    public List<int> unlockTiles;

    [Header("解锁地块所需资源信息")]
    public List<UnlockTileCostInfo> unlockTileCostInfos;

    public Dictionary<int, int> unlockTileCostInfoMap = new Dictionary<int, int>();
    
    /// <summary>
    /// Seconds gathered toward the next charge; entering or leaving the trigger resets it.
    /// </summary>
    private float m_Timer;

    private WGUIResCostInfo m_GUI;

    [SerializeField] private Vector3 m_GUIOffset;

    [SerializeField] private int[] m_CostAfxIds = new int[] { 131, 132, 133, 134 };


    public void Init()
    {
        m_CycleAudio = new TriggerCycleAudio();
        m_CycleAudio.Setup(m_CostAfxIds);
    }

    private void OnTriggerEnter(Collider other)
    {
        // A box whose costs are all paid already, or that has no cost list, recycles itself
        // without charging.
        if (IsResEngough())
        {
            Singleton<UnlockItemMgr>.instance.Recycle(this);
            return;
        }

        m_Timer = 0;
    }

    TriggerCycleAudio m_CycleAudio;
    
    private void OnTriggerStay(Collider other)
    {
        var resData = Singleton<PlayerDataManager>.instance.PlayerData.resData;
        m_Timer += Time.deltaTime;
        var displayParam = GameDisplayParams.instance.resCostParams;
        // Writes a 0.05-second floor back into the shared params, which keeps the loop count per
        // frame bounded.
        displayParam.interval = Mathf.Max(displayParam.interval, 0.05f);
        // For example, with an interval of 0.1 and a 0.25-second frame, the loop charges twice and
        // leaves 0.05 on the timer.
        while (m_Timer > displayParam.interval)  // 为了播放得特效更连贯自然
        {
            m_Timer -= displayParam.interval;
            // 判断资源是否凑够了
            var unlock = true;
            for (int i = 0; i < unlockTileCostInfos.Count; i++)
            {
                var costInfo = unlockTileCostInfos[i];

                // Integer division: a resNum of 100 gives chunks of 4, 60 gives 2, and 10 gives 0,
                // which is raised to 1.
                var correctNum = costInfo.resNum / 25;
                correctNum = Mathf.Max(correctNum, 1);
                var curNum     = Singleton<PlanetDataMgr>.instance.GetCostNum(gameInstanceId, costInfo.resId);
                // The last chunk is cut to what is still owed, so the paid sum reaches resNum.
                correctNum = Mathf.Min(correctNum, costInfo.resNum - curNum);
                var isPaid     = curNum == costInfo.resNum;
                if (!isPaid)
                {
                    // A failed charge marks the box as not unlocked but moves on, so the other
                    // resources can still be paid this tick.
                    if (!resData.TryCostRes(costInfo.resId, correctNum))
                    {
                        unlock = false;
                        continue;
                    }

                    // AddCostNum returns the new running total, and isPaid is checked again
                    // against it.
                    curNum = Singleton<PlanetDataMgr>.instance.AddCostNum(gameInstanceId, costInfo.resId, correctNum);
                    isPaid = curNum == costInfo.resNum;
                    
                    RefreshCostInfo(costInfo.resId, curNum, costInfo.resNum);
                    MsgSend.Broadcast<int, bool>(MsgType.UI_OnMedicamentChange, costInfo.resId, true);
                    DisplayCostRes(costInfo.resId);
                    m_CycleAudio.Play(this.transform.position);
                }

                unlock &= isPaid;
            }

            // The box is back in the pool after recycling, so the loop must stop.
            if (unlock)
            {
                UnlockTiles();
                Singleton<UnlockItemMgr>.instance.Recycle(this);
                break;
            }
        }
    }


    void DisplayCostRes(int resId)
    {
        var castter = Global.gameManager.MainPLayer.OwnerModel.transform;

        if (unlockTiles.Count > 0)
        {
            // The effect flies from the player model to the first target tile only; a box without
            // target tiles shows no effect.
            var unlockTileId = unlockTiles[0];

            var tile = Singleton<PlanetMgr>.instance.GetTile(unlockTileId);

            Singleton<ResEffectMonoMgr>.instance.CreateEffectMono2Cast(resId, castter.position, this.transform.rotation,
                tile.transform.position);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        m_Timer = 0;
    }

    bool IsResEngough()
    {
        if (unlockTileCostInfos == null)
        {
            return true;
        }

        var res = true;
        for (int i = 0; i < unlockTileCostInfos.Count; i++)
        {
            var costInfo = unlockTileCostInfos[i];
            // Compares for exact equality, which relies on the capped chunks landing exactly on
            // resNum.
            var isPaid   = Singleton<PlanetDataMgr>.instance.GetCostNum(gameInstanceId, costInfo.resId) == costInfo.resNum;
            res &= isPaid;
        }

        return res;
    }

    void UnlockTiles()
    {
        for (int i = 0; i < unlockTiles.Count; i++)
        {
            var id = unlockTiles[i];
            Singleton<PlanetDataMgr>.instance.Unlock(id);
            var tile = Singleton<PlanetMgr>.instance.GetTile(id);
            // A missing tile is skipped; later ids are still unlocked and refreshed.
            if (tile == null)
                continue;

            tile.Refresh();
            tile.DisplayUnlock();
            Singleton<BuildingManager>.instance.ShowBuildingUnlockAnimation(id);
            
            var infoDict = new Dictionary<string, object>
            {
                {"level_id", Singleton<PlayerDataManager>.instance.PlayerData.planetMap.curPlanet},
                {"rounds", id},
            };
            EReportManager.EReport("level_land", infoDict);
        }
    }

    public void ShowCostInfo()
    {
        if (m_GUI == null)
        {
            m_GUI = Singleton<WGUIResCostInfoMgr>.instance.Create();
            // TransformVector turns the offset by the box's rotation and scale before adding it.
            m_GUI.transform.position = this.transform.position + this.transform.TransformVector(m_GUIOffset);
            m_GUI.Show(gameInstanceId);
        }
    }

    public void RefreshCostInfo(int resId, int curNum, int resNum)
    {
        if (m_GUI == null)
        {
            ShowCostInfo();
        }

        m_GUI.Refresh(resId, curNum, resNum);
    }

    public void OnRecycle()
    {
        if (m_GUI != null)
        {
            // The GUI goes back to its pool and the field is cleared, so a later ShowCostInfo
            // creates a fresh one.
            Singleton<WGUIResCostInfoMgr>.instance.Pushback(m_GUI);
            m_GUI = null;
        }
    }
}
