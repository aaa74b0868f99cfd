/*
 * Gathers the player's saved sections (base, buildings, resources, planets, weapons and settings)
 * and converts them as one stream, with every section reading from and advancing the same
 * startIndex. ParseData and DataToBytes must keep the same section order, because no section
 * stores its own length and a mismatch shifts every later read.
 */
using System.IO;

public sealed class PlayerData {

    #region 基础

    public BaseData Base { get; private set; }
    /// <summary>
    /// 建筑数据
    /// </summary>
    public BuildingData Building {
        get; private set;
    }
    /// <summary>
    /// 资源数据
    /// </summary>
    public PlayerResData resData { get; private set; }
    /// <summary>
    /// 星球数据.
    /// </summary>
    public PlanetDataMap_Local planetMap { get; private set; }
    /// <summary>
    /// 武器数据
    /// </summary>
    public WeaponData Weapon {
        get; private set;
    }

    /// <summary>
    /// 游戏设置
    /// </summary>
    public SettingData Setting {
        get; private set;
    }

    /// <summary>
    /// Every section exists from construction, so DataToBytes works before any load.
    /// </summary>
    public PlayerData() {
        Base = new BaseData();
        Building = new BuildingData();
        resData = new PlayerResData();
        planetMap = new PlanetDataMap_Local();
        Weapon = new WeaponData();
        Setting = new SettingData();
    }

    /// <summary>
    /// Each section is replaced by a new object, so references held to the old sections do not see
    /// the loaded data.
    /// </summary>
    public void ParseData(byte[] dataRowBytes, ref int startIndex) {
        Base = new BaseData();
        Base.ParseData(dataRowBytes, ref startIndex);
        Building = new BuildingData();
        Building.ParseData(dataRowBytes, ref startIndex);
        resData = new PlayerResData();
        resData.ParseData(dataRowBytes, ref startIndex);
        planetMap = new PlanetDataMap_Local();
        planetMap.ParseData(dataRowBytes, ref startIndex);
        Weapon = new WeaponData();
        Weapon.ParseData(dataRowBytes, ref startIndex);
        Setting = new SettingData();
        Setting.ParseData(dataRowBytes, ref startIndex);
    }
    public void DataToBytes(BinaryWriter bw) {
        Base.DataToBytes(bw);
        Building.DataToBytes(bw);
        resData.DataToBytes(bw);
        planetMap.DataToBytes(bw);
        Weapon.DataToBytes(bw);
        Setting.DataToBytes(bw);
    }
    #endregion

}
