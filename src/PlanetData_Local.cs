/*
 * Tracks one planet's unlocked tile ids and, for each tile id, the amount of each resource
 * recorded against it. The cost helpers read, overwrite or add to entries in a two-level map: tile
 * id to UnlockTileResCostMap, then resource id to amount. Inner maps are created on demand.
 * ParseData and DataToBytes store planetId, then the tile list, then each map entry.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// 星球数据.
/// </summary>
public class PlanetData_Local {
    public int planetId;
    public List<int> unlockTiles;
    public Dictionary<int, UnlockTileResCostMap> unlockTileCostInfoMap;//解锁Tile消耗信息映射

    public PlanetData_Local() {
        unlockTiles = new List<int>();
        unlockTileCostInfoMap = new Dictionary<int, UnlockTileResCostMap>();
    }

    /// <summary>
    /// Read only: returns 0 when either the tile id or the resource id is absent, and creates no
    /// entries.
    /// </summary>
    public int GetCostNum(int id, int resId) {
        UnlockTileResCostMap costMap;
        int costNum;
        if (unlockTileCostInfoMap.TryGetValue(id, out costMap) && costMap.resCostMapData.TryGetValue(resId, out costNum)) {
            return costNum;
        }
        return 0;
    }
    /// <summary>
    /// Overwrites any earlier amount, creating the tile's inner map first if needed.
    /// </summary>
    public void SetCostNum(int id, int resId, int costNum) {
        UnlockTileResCostMap costMap;
        if (!unlockTileCostInfoMap.TryGetValue(id, out costMap)) {
            costMap = new UnlockTileResCostMap();
            unlockTileCostInfoMap.Add(id, costMap);
        }
        if (!costMap.resCostMapData.ContainsKey(resId)) {
            costMap.resCostMapData.Add(resId, costNum);
        }
        else {
            costMap.resCostMapData[resId] = costNum;
        }
    }
    /// <summary>
    /// Adds to the stored amount and returns the new total; for example, stored 3 plus costNum 4
    /// stores and returns 7. A missing entry starts from costNum itself.
    /// </summary>
    public int AddCostNum(int id, int resId, int costNum) {
        UnlockTileResCostMap costMap;
        if (!unlockTileCostInfoMap.TryGetValue(id, out costMap)) {
            costMap = new UnlockTileResCostMap();
            unlockTileCostInfoMap.Add(id, costMap);
        }
        if (!costMap.resCostMapData.ContainsKey(resId)) {
            costMap.resCostMapData.Add(resId, costNum);
        }
        else {
            costMap.resCostMapData[resId] += costNum;
        }
        return costMap.resCostMapData[resId];
    }
    /// <summary>
    /// Unlike GetCostNum, a missing tile id gets a new empty map added, so a plain lookup still
    /// adds an entry that DataToBytes will later write.
    /// </summary>
    public UnlockTileResCostMap GetUnlockTileResCostMap(int id) {
        UnlockTileResCostMap costMap;
        if (!unlockTileCostInfoMap.TryGetValue(id, out costMap)) {
            costMap = new UnlockTileResCostMap();
            unlockTileCostInfoMap.Add(id, costMap);
        }
        return costMap;
    }
    /// <summary>
    /// Read order: planetId, the tile count and tile ids, then the map count and key plus
    /// UnlockTileResCostMap pairs, matching DataToBytes.
    /// </summary>
    public void ParseData(byte[] dataRowBytes, ref int startIndex) {
        planetId = dataRowBytes.ReadInt32Normal(ref startIndex);
        int unlockTilesCount = dataRowBytes.ReadInt32Normal(ref startIndex);
        unlockTiles = new List<int>(unlockTilesCount);
        for (int i = 0; i < unlockTilesCount; i++) {
            int tileId = dataRowBytes.ReadInt32Normal(ref startIndex);
            unlockTiles.Add(tileId);
        }
        int unlockTileCostInfoMapCount = dataRowBytes.ReadInt32Normal(ref startIndex);
        unlockTileCostInfoMap = new Dictionary<int, UnlockTileResCostMap>(unlockTileCostInfoMapCount);
        for (int i = 0; i < unlockTileCostInfoMapCount; i++) {
            int key = dataRowBytes.ReadInt32Normal(ref startIndex);
            var value = new UnlockTileResCostMap();
            value.ParseData(dataRowBytes, ref startIndex);
            unlockTileCostInfoMap.Add(key, value);
        }
    }
    public void DataToBytes(BinaryWriter bw) {
        bw.Write(planetId);

        bw.Write(unlockTiles.Count);
        foreach (var i in unlockTiles) {
            bw.Write(i);
        }
        bw.Write(unlockTileCostInfoMap.Count);
        foreach (var kv in unlockTileCostInfoMap) {
            bw.Write(kv.Key);
            kv.Value.DataToBytes(bw);
        }
    }
}
