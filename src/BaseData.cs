/*
 * Holds the player's level, experience, name and gold and converts them to and from bytes;
 * ParseData reads the fields in exactly the order DataToBytes writes them: level, exp, name, gold.
 */
using System.IO;
using UnityEngine;


public class BaseData {
    public int level;
    public int exp;
    public string name;
    public int gold;

    /// <summary>
    /// gold is not set here, so it starts at the int default of zero.
    /// </summary>
    public BaseData() {
        level = 1;
        exp = 0;
        name = string.Empty;
    }

    public void ParseData(byte[] dataRowBytes, ref int startIndex) {
        level = dataRowBytes.ReadInt32Normal(ref startIndex);
        exp = dataRowBytes.ReadInt32Normal(ref startIndex);
        name = dataRowBytes.ReadStringNormal(ref startIndex);
        gold = dataRowBytes.ReadInt32Normal(ref startIndex);
    }
    public void DataToBytes(BinaryWriter bw) {
        bw.Write(level);
        bw.Write(exp);
        bw.WriteString(name);
        bw.Write(gold);
    }
}
