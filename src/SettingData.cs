/*
 * Holds the music, sound and shake switches as ints that default to 1, plus the IDcertification
 * string. ParseData and DataToBytes both use the order music, sound, shake, IDcertification.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// 游戏设置
/// </summary>
public class SettingData {
    public int IsMusicOn;
    public int IsSoundOn;
    public int IsShakeOn;
    public string IDcertification;
    public SettingData() {
        IsMusicOn = 1;
        IsSoundOn = 1;
        IsShakeOn = 1;
        IDcertification = "";
    }

    public void ParseData(byte[] dataRowBytes, ref int startIndex) {
        IsMusicOn = dataRowBytes.ReadInt32Normal(ref startIndex);
        IsSoundOn = dataRowBytes.ReadInt32Normal(ref startIndex);
        IsShakeOn = dataRowBytes.ReadInt32Normal(ref startIndex);
        IDcertification = dataRowBytes.ReadStringNormal(ref startIndex);
    }
    public void DataToBytes(BinaryWriter bw) {
        bw.Write(IsMusicOn);
        bw.Write(IsSoundOn);
        bw.Write(IsShakeOn);
        bw.WriteString(IDcertification);
    }
}
