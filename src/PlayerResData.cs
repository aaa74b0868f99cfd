/*
 * Stores resource amounts keyed by resource id, with helpers to read, add and spend them, and
 * writes the map as a count followed by id and amount pairs.
 */
using System.Collections.Generic;
using System.IO;

/// <summary>
/// 资源数据
/// </summary>
public class PlayerResData {
    public Dictionary<int, int> Items;

    public PlayerResData() {
        Reset();
    }

    public void Reset() {
        Items = new Dictionary<int, int>();
    }

    /// <summary>
    /// 药剂Ids
    /// </summary>
    /// <returns></returns>
    public List<int> GetMedicamentIds() {
        List<int> ids = new List<int>();
        foreach (int key in Items.Keys) {
            ids.Add(key);
        }
        return ids;
    }

    public int GetResCount(int id) {
        int num;
        if (Items.TryGetValue(id, out num)) {
            return num;
        }
        return 0;
    }
    /// <summary>
    /// No lower bound is checked, so a negative num reduces the amount and can take it below zero.
    /// </summary>
    public void AddResCount(int id, int num) {
        int tempNum;
        if (!Items.TryGetValue(id, out tempNum)) {
            Items.Add(id, 0);
        }
        Items[id] += num;
    }

    /// <summary>
    /// Spends only when enough is held. Holding 5, a cost of 3 leaves 2 and returns true; a cost of
    /// 6 returns false and changes nothing, except that an unknown id gets a zero entry.
    /// </summary>
    public bool TryCostRes(int id, int num) {
        int tempNum;
        if (!Items.TryGetValue(id, out tempNum)) {
            Items.Add(id, 0);
        }
        int curResNum = Items[id];
        if (curResNum >= num) {
            curResNum -= num;
            Items[id] = curResNum;
            return true;
        }
        return false;
    }

    public void ParseData(byte[] dataRowBytes, ref int startIndex) {
        int count = dataRowBytes.ReadInt32Normal(ref startIndex);
        Items = new Dictionary<int, int>(count);
        for (int i = 0; i < count; i++) {
            int id = dataRowBytes.ReadInt32Normal(ref startIndex);
            int num = dataRowBytes.ReadInt32Normal(ref startIndex);
            Items.Add(id, num);
        }
    }
    public void DataToBytes(BinaryWriter bw) {
        bw.Write(Items.Count);
        foreach (var kv in Items) {
            bw.Write(kv.Key);
            bw.Write(kv.Value);
        }
    }
}
