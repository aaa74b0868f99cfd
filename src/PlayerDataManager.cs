/*
 * Holds the current PlayerData, reads and writes it through a helper chosen by type name, and
 * answers currency and resource queries on it. Initialize must run first: it sets the file path,
 * creates the helper and loads the data, and every other member assumes PlayerData is set. Update
 * feeds elapsed time into an interval timer that saves periodically.
 */
using Utility;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 玩家数据类
/// 负责数据读取和存储
/// </summary>
public sealed class PlayerDataManager : Singleton<PlayerDataManager>
{
    public PlayerData PlayerData { get; private set; }

    [SerializeField]
    private PlayerDataHelperBase m_CustomPlayerDataHelper = null;

    //默认PlayerData路径
    private string m_PlayerDataPath;

    [SerializeField]
    private string m_PlayerDataHelperTypeName = "DefaultPlayerDataHelper";

    [SerializeField]
    private float m_SaveDataInterval = 10f;  //本地数据存储间隔
    private float m_SaveDataTimer = 0f;
    /// <summary>
    /// 消耗资源
    /// </summary>
    /// <param name="type"></param>
    /// <param name="param"></param>
    /// <param name="needCheck"></param>
    public void CostCondition(int type, int param, bool needCheck=false)
    {
        // With needCheck an unmet condition cancels the cost silently; without it the cost is
        // applied unchecked, so gold can drop below zero.
        if(needCheck&&!CheckCondition(type, param))
        {
            return;
        }

        // Types below 100 are CurrencyType values, and only Gold is handled here, so any other
        // currency is left unchanged. Types 100 and up are resource ids.
        if (type < 100)
        {
            CurrencyType curtype = (CurrencyType)type;
            switch (curtype)
            {
                case CurrencyType.Gold:
                    this.PlayerData.Base.gold -= param;
                    break;
            }
        }
        else
        {
            this.PlayerData.resData.AddResCount(type, -param);
        }
    }
    /// <summary>
    /// 检查条件是否满足
    /// </summary>
    /// <param name="type"></param>
    /// <param name="param"></param>
    /// <returns></returns>
    public bool CheckCondition(int type, int param)
    {
        if (type < 100)
        {
            CurrencyType curtype = (CurrencyType)type;
            switch (curtype)
            {
                case CurrencyType.Gold:
                    return this.PlayerData.Base.gold >= param;
                default:
                    // Unknown currency types never satisfy a condition.
                    return false;
            }
        }
        else
        {
            return this.PlayerData.resData.GetResCount(type) >= param;
        }
    }

    public int GetCondition(int type)
    {
        if (type < 100)
        {
            CurrencyType curtype = (CurrencyType)type;
            switch (curtype)
            {
                case CurrencyType.Gold:
                    return this.PlayerData.Base.gold;
                default:
                    return 0;
            }
        }
        else
        {
            return this.PlayerData.resData.GetResCount(type);
        }
    }
    /// <summary>
    /// 获取玩家所有解锁药水
    /// </summary>
    /// <returns></returns>
    public List<int> GetAllMedicamentIds()
    {
        return this.PlayerData.resData.GetMedicamentIds();
    }

    public void Initialize()
    {
        m_PlayerDataPath = System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, "PlayerData");
        CreatePlayerDataHelper();
        this.PlayerData = LoadData();
        m_SaveDataTimer = 0;
    }

    public void CreatePlayerDataHelper()
    {
        // The helper is built from m_PlayerDataHelperTypeName, with the serialized custom helper
        // also passed in; on failure the previous helper is kept, and LoadData works only if one
        // was already set.
        PlayerDataHelperBase playerDataHelper = Utility.Types.CreateHelperOnlyScript<PlayerDataHelperBase>(m_PlayerDataHelperTypeName, m_CustomPlayerDataHelper);
        if (playerDataHelper == null)
        {
            Debug.LogError("Can not create player data helper");
            return;
        }

        m_CustomPlayerDataHelper = playerDataHelper;
    }

    public void Update(float elapsedTime, float realElapsedTime)
    {
        SaveData(elapsedTime);
    }
    // 载入数据
    public PlayerData LoadData()
    {
        if (m_CustomPlayerDataHelper == null)
        {
            Debug.LogError("PlayerDataHelper is empty");
            return null;
        }
        return m_CustomPlayerDataHelper.Load(m_PlayerDataPath);
    }

    private void SaveData(float elapsedTime)
    {
        m_SaveDataTimer += elapsedTime;
        // SavePlayerData resets the timer; e.g. with the 10 s default and 0.016 s frames, a save
        // happens on the first frame where the sum reaches 10.
        if (m_SaveDataTimer >= m_SaveDataInterval)
        {
            SavePlayerData();
        }
    }

    // 对当前数据进行保存
    public void SavePlayerData()
    {
        // The timer is reset even without a helper, so manual saves also restart the periodic
        // interval.
        m_SaveDataTimer = 0;
        if (m_CustomPlayerDataHelper != null)
        {
            m_CustomPlayerDataHelper.Save(PlayerData, m_PlayerDataPath);
        }
    }

    private void OnDestroy()
    {
        if (m_CustomPlayerDataHelper != null)
        {
            m_CustomPlayerDataHelper.OnDestory();
        }
    }
}
