/*
 * Defines a resource id and amount pair, and a per-tile map from resource id to amount, each with
 * byte conversion; the map is written as a count followed by id and amount pairs.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;


//解锁瓦片花费资源
[System.Serializable]
public struct UnlockTileCostInfo {
    public int resId;
    public int resNum;
    /// <summary>
    /// Because this is a struct, calling ParseData on a copy, such as a value read from a list
    /// indexer, leaves the stored element unchanged.
    /// </summary>
    public void ParseData(byte[] dataRowBytes, ref int startIndex) {
        resId = dataRowBytes.ReadInt32Normal(ref startIndex);
        resNum = dataRowBytes.ReadInt32Normal(ref startIndex);
    }
    public void DataToBytes(BinaryWriter bw) {
        bw.Write(resId);
        bw.Write(resNum);
    }
}

public class UnlockTileResCostMap {
    public Dictionary<int, int> resCostMapData; //resid-cost num

    public UnlockTileResCostMap() {
        resCostMapData = new Dictionary<int, int>();
    }
    public void ParseData(byte[] dataRowBytes, ref int startIndex) {
        int count = dataRowBytes.ReadInt32Normal(ref startIndex);
        // Add throws if a resource id repeats in the stream.
        resCostMapData = new Dictionary<int, int>(count);
        for (int i = 0; i < count; i++) {
            int resid = dataRowBytes.ReadInt32Normal(ref startIndex);
            int costNum = dataRowBytes.ReadInt32Normal(ref startIndex);
            resCostMapData.Add(resid, costNum);
        }
    }
    public void DataToBytes(BinaryWriter bw) {
        bw.Write(resCostMapData.Count);
        foreach (var kv in resCostMapData) {
            bw.Write(kv.Key);
            bw.Write(kv.Value);
        }
    }
}
