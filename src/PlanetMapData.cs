using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shape of the Hexsphere_json asset read by JsonUtility. Field names must match the json keys.
/// </summary>
[System.Serializable]
public class PlanetMapData
{
    /// <summary>
    /// 星球id
    /// </summary>
    public int id;
    /// <summary>
    /// 主角出生点
    /// </summary>
    public Vector3 playerBornPos;

    /// <summary>
    /// 相机位置
    /// </summary>
    public Vector3 camPos;
    
    /// <summary>
    /// 相机角度
    /// </summary>
    public Quaternion camRot;
    /// <summary>
    /// key - id表示tile,在planet的下标位置
    /// </summary>
    public List<TileMapData> tiles = new List<TileMapData>();
}

/// <summary>
/// 星球瓷砖
/// </summary>
[System.Serializable]
public class TileMapData
{
    /// <summary>
    /// tile id
    /// </summary>
    public int id;
    /// <summary>
    /// 默认是否解锁
    /// </summary>
    public bool defaultUnlock;
    public float height;
    /// <summary>
    /// 地块中的物体
    /// </summary>
    public List<SceneItemMapData> items = new List<SceneItemMapData>();
    /// <summary>
    /// Each entry's costInfos feed PlanetData's box lookup, keyed by the box id.
    /// </summary>
    public List<UnlockBoxMapData> unlocks = new List<UnlockBoxMapData>();

    /// <summary>
    /// LoadPlanet pairs entry j with items[j] when that item is a rocket.
    /// </summary>
    public List<PortalMapData> portals = new List<PortalMapData>();
}

/// <summary>
/// 场景物体数据
/// </summary>
[System.Serializable]
public class SceneItemMapData
{
    public int itemId;
    public Vector3 pos;
    public Quaternion qua;
    /// <summary>
    /// Multiplies Vector3.one, so one value scales all three axes.
    /// </summary>
    public float scale;
}

[System.Serializable]
public class UnlockBoxMapData
{
    public int id;
    //deprecated value
    public List<int> preUnlockTiles;
    //deprecated value
    public List<int> unlockTiles;
    public List<UnlockTileCostInfo> costInfos;

    public Vector3 pos;
    public Quaternion qua;
    public float scale;
}

[System.Serializable]
public class PortalMapData
{
    public int itemIdx;
    public int nextPlantId;
}
