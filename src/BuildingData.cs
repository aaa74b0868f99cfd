/*
 * Stores per-tile building records keyed by tile id and converts them to and from bytes.
 * BuildingData owns a dictionary of BuildingItem. Each item holds a building table id, a state, a
 * string and two parameter lists. ParseData and DataToBytes walk the dictionary and hand each
 * entry to the item's own ParseData or DataToBytes. The byte layout is therefore a count followed
 * by tile id and item pairs.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// 瓦片建筑物数据
/// </summary>
public sealed class BuildingData {
    public Dictionary<int, BuildingItem> Items;

    public BuildingData() {
        Reset();
    }

    /// <summary>
    /// Replaces the dictionary instead of clearing it, so a reference to Items taken earlier keeps
    /// the old entries.
    /// </summary>
    public void Reset() {
        Items = new Dictionary<int, BuildingItem>();
    }

    public BuildingItem GetBuildingItem(int tileId) {
        BuildingItem item;
        if (Items.TryGetValue(tileId, out item)) {
            return item;
        }
        return null;
    }

    public bool HasBuildingItem(int tileId) {
        return Items.ContainsKey(tileId);
    }

    /// <summary>
    /// A tile holds at most one building: when the tile id is already present, the existing item is
    /// kept, the new one is dropped and an error is logged.
    /// </summary>
    public void AddBuildingItem(int tileId, BuildingItem buildingItem) {
        BuildingItem tempItem;
        if (!Items.TryGetValue(tileId, out tempItem)) {
            Items.Add(tileId, buildingItem);
        }
        else {
            Debug.LogErrorFormat("Tile {0} alread has building", tileId);
        }
    }

    /// <summary>
    /// Same lookup as GetBuildingItem, except that a missing tile also logs an error before
    /// returning null.
    /// </summary>
    public BuildingItem GetBuildingItemByTileId(int tileId) {
        BuildingItem item;
        if (Items.TryGetValue(tileId, out item)) {
            return item;
        }
        else {
            Debug.LogErrorFormat("Tile {0} not has building", tileId);
        }

        return null;
    }

    public void ParseData(byte[] dataRowBytes, ref int startIndex) {
        int count = dataRowBytes.ReadInt32Normal(ref startIndex);
        // Items is rebuilt from scratch, and Dictionary.Add throws if the stream contains the same
        // tile id twice.
        Items = new Dictionary<int, BuildingItem>(count);
        for (int i = 0; i < count; i++) {
            int tileId = dataRowBytes.ReadInt32Normal(ref startIndex);
            var item = new BuildingItem();
            item.ParseData(dataRowBytes, ref startIndex);
            Items.Add(tileId, item);
        }
    }
    public void DataToBytes(BinaryWriter bw) {
        bw.Write(Items.Count);
        foreach (var kv in Items) {
            bw.Write(kv.Key);
            kv.Value.DataToBytes(bw);
        }
    }
}

/// <summary>
/// 瓦片建筑物数据
/// </summary>
public sealed class BuildingItem {
    public int id;//建筑物表id
    public int state;
    public string mapParam;
    public List<int> param;
    public List<float> paramFloat;

    public BuildingItem() {
        // id and state stay at -1 until they are assigned or parsed.
        id = -1;
        state = -1;
        mapParam = string.Empty;
        param = new List<int>();
        paramFloat = new List<float>();
    }

    /// <summary>
    /// Layout: id, state, mapParam, then an int count and that many ints, then an int count and
    /// that many floats. DataToBytes writes the same sequence, so a count of zero yields an empty
    /// list.
    /// </summary>
    public void ParseData(byte[] dataRowBytes, ref int startIndex) {
        id = dataRowBytes.ReadInt32Normal(ref startIndex);
        state = dataRowBytes.ReadInt32Normal(ref startIndex);
        mapParam = dataRowBytes.ReadStringNormal(ref startIndex);

        int tempIntArrayLength = dataRowBytes.ReadInt32Normal(ref startIndex);
        param = new List<int>(tempIntArrayLength);
        for (int i = 0; i < tempIntArrayLength; i++) {
            int tempInt = dataRowBytes.ReadInt32Normal(ref startIndex);
            param.Add(tempInt);
        }

        int tempFloatArrayLength = dataRowBytes.ReadInt32Normal(ref startIndex);
        paramFloat = new List<float>(tempFloatArrayLength);
        for (int i = 0; i < tempFloatArrayLength; i++) {
            float tempFloat = dataRowBytes.ReadSingle(ref startIndex);
            paramFloat.Add(tempFloat);
        }
    }
    public void DataToBytes(BinaryWriter bw) {
        bw.Write(id);
        bw.Write(state);
        bw.WriteString(mapParam);
        bw.Write(param.Count);
        foreach (var i in param) {
            bw.Write(i);
        }
        bw.Write(paramFloat.Count);
        foreach (var i in paramFloat) {
            bw.Write(i);
        }
    }
}
