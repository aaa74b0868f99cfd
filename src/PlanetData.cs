/*
 * Holds one planet's tile data and unlock progress in memory and keeps the player's save data in
 * step with it. PlanetDataMgr keeps one PlanetData per planet id, rebuilds it from the parsed map
 * data each time that planet is initialized, and sends every public call to whichever planet
 * curPlanet selects. Each PlanetData merges the map's default unlocks with the saved ones and
 * copies the saved per-tile resource amounts into its own dictionaries. Unlock, SetCostNum and
 * AddCostNum change that copy first and then the matching saved entry. Initialize must run for a
 * planet before curPlanet points at it, or the manager's lookups fall back to defaults.
 */
using System.Collections.Generic;
using UnityEngine;


public class PlanetData
{
    /// <summary>
    /// Id of the planet last given to Initialize; every write uses it to find this planet's entry
    /// in the save data.
    /// </summary>
    int m_PlanetId;
    /// <summary>
    /// key - id为选中的tile的id
    /// </summary>
    Dictionary<int, TileMapData> m_TileDataMap = new Dictionary<int, TileMapData>();

    /// <summary>
    /// Unlock box id to its cost list, taken from the map data; when two boxes share an id, the
    /// first one read is kept.
    /// </summary>
    Dictionary<int, List<UnlockTileCostInfo>> m_UnlockBoxMap = new Dictionary<int, List<UnlockTileCostInfo>>();
    /// <summary>
    /// Ids of unlocked tiles: the map's default unlocks plus those in the save data.
    /// </summary>
    HashSet<int> m_UnlockTileMap = new HashSet<int>();
    /// <summary>
    /// Tile id to (resource id to amount), filled from the save data and then by later Set/Add
    /// calls; missing entries read as 0.
    /// </summary>
    Dictionary<int, Dictionary<int, int>> m_UnlockTileCostInfoMap = new Dictionary<int, Dictionary<int, int>>();

    public void Initialize(PlanetMapData jsonPlanetData)
    {

        // All four maps are cleared so that a repeat Initialize of the same instance rebuilds from
        // scratch instead of mixing in stale entries.
        m_TileDataMap.Clear();
        m_UnlockBoxMap.Clear();
        m_UnlockTileMap.Clear();
        m_UnlockTileCostInfoMap.Clear();

        m_PlanetId = jsonPlanetData.id;
        for (int i = 0; i < jsonPlanetData.tiles.Count; i++)
        {
            var data = jsonPlanetData.tiles[i];
            // Dictionary.Add throws on a repeated tile id, so tile ids in the map data must be
            // unique.
            m_TileDataMap.Add(data.id, data);

            if (data.defaultUnlock)
            {
                if (!m_UnlockTileMap.Contains(data.id))
                    m_UnlockTileMap.Add(data.id);
            }

            for (int j = 0; j < data.unlocks.Count; j++)
            {
                var unlockTile = data.unlocks[j];
                if (!m_UnlockBoxMap.ContainsKey(unlockTile.id))
                {
                    m_UnlockBoxMap[unlockTile.id] = unlockTile.costInfos;
                }
            }
        }
        {
            var planetDataMap = Singleton<PlayerDataManager>.instance.PlayerData.planetMap;
            // A planet with no saved entry gets an empty one added to the player data, so Unlock
            // and the cost setters later find an entry to write to.
            if (!planetDataMap.planetMap.ContainsKey(jsonPlanetData.id))
            {
                //添加默认数据
                planetDataMap.planetMap.Add(jsonPlanetData.id, new PlanetData_Local());
            }
            var savedPlanet = planetDataMap.planetMap[jsonPlanetData.id];

            for (int i = 0; i < savedPlanet.unlockTiles.Count; i++)
            {
                var unlock = savedPlanet.unlockTiles[i];
                if (!m_UnlockTileMap.Contains(unlock))
                {
                    m_UnlockTileMap.Add(unlock);
                }
            }
            // Each saved cost table is copied into a new dictionary, so the in-memory amounts
            // reach the save only through the explicit writes in the setters.
            foreach (var kvpTile in savedPlanet.unlockTileCostInfoMap)
            {
                var dic = new Dictionary<int, int>();
                m_UnlockTileCostInfoMap.Add(kvpTile.Key, dic);
                foreach (var kvp in kvpTile.Value.resCostMapData)
                {
                    dic.Add(kvp.Key, kvp.Value);
                }
            }
        }
    }

    public bool IsUnlock(int tileId)
    {
        return m_UnlockTileMap.Contains(tileId);
    }
    public void Unlock(int tileId)
    {
        // A second unlock of the same tile only logs an error; neither the set nor the saved list
        // changes.
        if (m_UnlockTileMap.Contains(tileId))
        {
            Debug.LogErrorFormat("id[{0}]的tile已经解锁,请不要重复解锁", tileId);
            return;
        }
        m_UnlockTileMap.Add(tileId);
        if (Singleton<PlayerDataManager>.instance.PlayerData.planetMap.planetMap.ContainsKey(m_PlanetId))
        {

            Singleton<PlayerDataManager>.instance.PlayerData.planetMap.planetMap[m_PlanetId].unlockTiles.Add(tileId);
        }
    }


    public TileMapData GetTileData(int tileId)
    {
        TileMapData data;
        // TryGetValue leaves data null for an unknown tile id, so callers get null rather than an
        // exception.
        m_TileDataMap.TryGetValue(tileId, out data);
        return data;
    }

    public List<UnlockTileCostInfo> GetUnlockBoxCostInfo(int boxId)
    {
        List<UnlockTileCostInfo> info;
        m_UnlockBoxMap.TryGetValue(boxId, out info);
        return info;
    }


    /// <summary>
    /// 读取当前星球指定地块的,资源消耗数量,若无则为0
    /// </summary>
    /// <param name="id">地块id</param>
    /// <param name="resId">资源id</param>
    /// <returns></returns>
    public int GetCostNum(int id, int resId)
    {
        if (m_UnlockTileCostInfoMap.TryGetValue(id, out var value))
        {
            if (value.TryGetValue(resId, out var num))
            {
                return num;
            }
        }
        return 0;
    }

    /// <summary>
    /// 设置地块解锁时资源消耗信息
    /// 注意这里的解锁时资源消耗信息,应当随着数据量越来越大,而变为离线文件数据.这里为了方便起见,直接存入缓存.
    /// </summary>
    /// <param name="id">地块id</param>
    /// <param name="resId">资源id</param>
    /// <param name="costNum">资源消耗数量</param>
    public void SetCostNum(int id, int resId, int costNum)
    {
        if (!m_UnlockTileCostInfoMap.TryGetValue(id, out var costMap))
        {
            costMap = new Dictionary<int, int>();
            m_UnlockTileCostInfoMap.Add(id, costMap);
        }
        // The amount is replaced, not summed: a stored 3 followed by SetCostNum(..., 5) leaves 5.
        if (!costMap.ContainsKey(resId))
        {
            costMap.Add(resId, costNum);
        }
        else
        {
            costMap[resId] = costNum;
        }
        // The saved entry gets the same value through its own SetCostNum, so the save and the
        // cache stay equal.
        if (Singleton<PlayerDataManager>.instance.PlayerData.planetMap.planetMap.ContainsKey(m_PlanetId))
        {
            Singleton<PlayerDataManager>.instance.PlayerData.planetMap.planetMap[m_PlanetId]
                .SetCostNum(id, resId, costNum);
        }
    }
    /// <summary>
    /// 设置地块解锁时资源消耗信息
    /// </summary>
    /// <param name="id">地块id</param>
    /// <param name="resId">资源id</param>
    /// <param name="costNum">资源消耗数量</param>
    public int AddCostNum(int id, int resId, int costNum)
    {
        if (!m_UnlockTileCostInfoMap.TryGetValue(id, out var costMap))
        {
            costMap = new Dictionary<int, int>();
            m_UnlockTileCostInfoMap.Add(id, costMap);
        }
        // A new resource starts at costNum and an existing one is increased by it, so a stored 3
        // plus costNum 2 gives 5, which is also the return value.
        if (!costMap.ContainsKey(resId))
        {
            costMap.Add(resId, costNum);
        }
        else
        {
            costMap[resId] += costNum;
        }
        // The saved entry receives the delta, not the total, so it matches the cache only if both
        // held the same amount before the call.
        if (Singleton<PlayerDataManager>.instance.PlayerData.planetMap.planetMap.ContainsKey(m_PlanetId))
        {
            Singleton<PlayerDataManager>.instance.PlayerData.planetMap.planetMap[m_PlanetId]
                .AddCostNum(id, resId, costNum);
        }

        return costMap[resId];
    }
}



/// <summary>
/// Per-planet store and facade; curPlanet chooses which planet the wrappers below act on.
/// </summary>
public class PlanetDataMgr : Singleton<PlanetDataMgr>
{
    Dictionary<int, PlanetData> m_PlanetDataMap = new Dictionary<int, PlanetData>();

    public int curPlanet { get; set; }
    public void Initialize(PlanetMapData jsonPlanetData)
    {
        var id = jsonPlanetData.id;
        PlanetData data;
        // An existing PlanetData for the id is reused and reinitialized, so references to it held
        // elsewhere stay valid.
        if (m_PlanetDataMap.ContainsKey(id))
        {
            data = m_PlanetDataMap[id];
        }
        else
        {
            data = new PlanetData();
            m_PlanetDataMap.Add(id, data);
        }
        data.Initialize(jsonPlanetData);
    }

    public PlanetData GetCurrentPlanet()
    {
        // A missing current planet logs an error and returns null, and every wrapper below checks
        // for that null.
        if (!m_PlanetDataMap.TryGetValue(curPlanet, out var result))
        {
            Debug.LogErrorFormat("当前星球[{0}]不存在", curPlanet);
        }
        return result;
    }

    public bool IsUnlock(int tileId)
    {
        var planet = GetCurrentPlanet();
        if (planet == null)
        {
            return false;
        }
        return planet.IsUnlock(tileId);
    }
    public void Unlock(int tileId)
    {
        // With no current planet, the unlock is dropped without touching any data.
        var planet = GetCurrentPlanet();
        planet?.Unlock(tileId);
    }

    public TileMapData GetTileData(int tileId)
    {
        var planet = GetCurrentPlanet();
        if (planet == null)
        {
            return null;
        }
        return planet.GetTileData(tileId);
    }

    public List<UnlockTileCostInfo> GetUnlockBoxCostInfo(int boxId)
    {
        var planet = GetCurrentPlanet();
        if (planet == null)
        {
            return null;
        }
        return planet.GetUnlockBoxCostInfo(boxId);
    }


    /// <summary>
    /// 读取当前星球指定地块的,资源消耗数量,若无则为0
    /// </summary>
    /// <param name="id">地块id</param>
    /// <param name="resId">资源id</param>
    /// <returns></returns>
    public int GetCostNum(int id, int resId)
    {
        var planet = GetCurrentPlanet();
        if (planet == null)
        {
            return 0;
        }
        return planet.GetCostNum(id, resId);
    }

    /// <summary>
    /// 设置地块解锁时资源消耗信息
    /// 注意这里的解锁时资源消耗信息,应当随着数据量越来越大,而变为离线文件数据.这里为了方便起见,直接存入缓存.
    /// </summary>
    /// <param name="id">地块id</param>
    /// <param name="resId">资源id</param>
    /// <param name="costNum">资源消耗数量</param>
    public void SetCostNum(int id, int resId, int costNum)
    {
        var planet = GetCurrentPlanet();
        planet?.SetCostNum(id, resId, costNum);
    }

    /// <summary>
    /// 设置地块解锁时资源消耗信息
    /// </summary>
    /// <param name="id">地块id</param>
    /// <param name="resId">资源id</param>
    /// <param name="costNum">资源消耗数量</param>
    /// <return>最终数量</return>
    public int AddCostNum(int id, int resId, int costNum)
    {
        var planet = GetCurrentPlanet();
        // Without a current planet nothing is stored, and costNum is returned as if the previous
        // amount were 0.
        if (planet == null)
            return costNum;
        return planet.AddCostNum(id, resId, costNum);
    }
}
