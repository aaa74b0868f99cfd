/*
 * Keeps each planet's local data keyed by planet id, the list of unlocked planet ids and the
 * current planet id. These are written as the planet count, then id and PlanetData_Local pairs,
 * then the unlocked count and ids, and curPlanet last. ParseData must consume exactly what
 * DataToBytes wrote, because the shared startIndex it advances is where the next part of the
 * stream is read from.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Linq;

/// <summary>
/// 星球数据.
/// </summary>
public class PlanetDataMap_Local {
    public Dictionary<int, PlanetData_Local> planetMap;//planet id//存的是最新星球地图。
    public List<int> unlockPlanets;//解锁的星球
    public int curPlanet; //当前玩的星球

    public PlanetDataMap_Local() {
        planetMap = new Dictionary<int, PlanetData_Local>();
        unlockPlanets = new List<int>();
        curPlanet = 0;
    }

    public void ParseData(byte[] dataRowBytes, ref int startIndex) {
        int count = dataRowBytes.ReadInt32Normal(ref startIndex);
        // Replaces the whole map; Add throws if a planet id repeats in the stream.
        planetMap = new Dictionary<int, PlanetData_Local>(count);
        for (int i = 0; i < count; i++) {
            int id = dataRowBytes.ReadInt32Normal(ref startIndex);
            var item = new PlanetData_Local();
            item.ParseData(dataRowBytes, ref startIndex);
            planetMap.Add(id, item);
        }

        int unlockPlanetsCount = dataRowBytes.ReadInt32Normal(ref startIndex);
        unlockPlanets = new List<int>(unlockPlanetsCount);
        for (int i = 0; i < unlockPlanetsCount; i++) {
            int planetId = dataRowBytes.ReadInt32Normal(ref startIndex);
            unlockPlanets.Add(planetId);
        }

        // Read last, after both collections, matching its position in DataToBytes.
        curPlanet = dataRowBytes.ReadInt32Normal(ref startIndex);
    }
    public void DataToBytes(BinaryWriter bw) {
        bw.Write(planetMap.Count);
        foreach (var kv in planetMap) {
            bw.Write(kv.Key);
            kv.Value.DataToBytes(bw);
        }
        bw.Write(unlockPlanets.Count);
        foreach (var i in unlockPlanets) {
            bw.Write(i);
        }
        bw.Write(curPlanet);
    }
}
