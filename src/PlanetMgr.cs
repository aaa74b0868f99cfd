/*
 * Builds the current planet scene. It destroys the previous planet object, records the chosen
 * planet id in both the save data and PlanetDataMgr, instantiates the planet prefab and parses its
 * JSON map data from the same asset folder, then fills every PlanetTile child with its scene
 * items. Trees, ores and monsters are handed to the global collected manager as they are created,
 * and buildings and rockets to BuildingManager. A StepCounter counts one step per tile and per
 * item. When it reaches the total, all tiles are refreshed and the caller's callback gets the
 * planet object, player spawn position and camera pose.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlanetMgr : Singleton<PlanetMgr>
{
    /// <summary>
    /// Tile id to the PlanetTile component of the loaded planet; emptied on discard and before each
    /// load.
    /// </summary>
    Dictionary<int, PlanetTile> m_CurPlanetTileMap = new Dictionary<int, PlanetTile>();

    GameObject m_CurPlanetGo;
    public void LoadPlanet(Action<GameObject, Vector3, Vector3, Quaternion> onLoaded = null)
    {
        // Loads whichever planet id the save data last recorded as current.
        int curPlanet = Singleton<PlayerDataManager>.instance.PlayerData.planetMap.curPlanet;
        LoadPlanet(curPlanet, onLoaded);
    }
    public void LoadPlanet(int planetId, Action<GameObject, Vector3,Vector3,Quaternion> onLoaded = null)
    {
        DiscardCurrent();
        int curPlanet = planetId;
        // Id 0 means no planet has been chosen yet, so the default planet id from
        // GameDisplayParams is used.
        if (curPlanet == 0)
        {
            curPlanet = GameDisplayParams.instance.defaultPlanetId;
        }
        // Both the save data and PlanetDataMgr get the id before Initialize runs, so
        // PlanetDataMgr's current-planet lookups resolve to the data built next.
        Singleton<PlayerDataManager>.instance.PlayerData.planetMap.curPlanet = curPlanet;
        PlanetDataMgr.instance.curPlanet = curPlanet;

        // An id missing from the map table loads nothing, and the onLoaded callback never runs.
        if (RefData.MapTable.ContainsKey(curPlanet))
        {
            var refMapData = RefData.MapTable.MapsByKey(curPlanet);
            var template = ResourcesMgr.Load<GameObject>(refMapData.Asset + "/Hexsphere");
            GameObject planetGo = GameObject.Instantiate(template);
            m_CurPlanetGo = planetGo;
            var json = ResourcesMgr.Load<TextAsset>(refMapData.Asset + "/Hexsphere_json").text;
            var planetData = JsonUtility.FromJson<PlanetMapData>(json);
            PlanetDataMgr.instance.Initialize(planetData);

            var tileDataMap = new Dictionary<int, TileMapData>();
            // The total is all tiles plus all items: a planet with 10 tiles holding 4 items in all
            // needs 14 steps before the done callback fires.
            int totalStepCount = 0;
            for (int i = 0; i < planetData.tiles.Count; i++)
            {
                var tile = planetData.tiles[i];
                tileDataMap.Add(tile.id, tile);
                totalStepCount += tile.items.Count;
            }
            //所有的tile数量
            totalStepCount += planetData.tiles.Count;
            var sc = new StepCounter();
            sc.chgTotalStepCount(totalStepCount);
            sc.regAllDoneDelegate(() =>
            {
                RefreshPlanetTile();
                onLoaded?.Invoke(planetGo, planetData.playerBornPos, planetData.camPos, planetData.camRot);
            });
            m_CurPlanetTileMap.Clear();
            // The done callback needs the scene's PlanetTile children to match the data's tiles
            // one for one, because steps are counted from the scene while the total comes from the
            // data.
            for (int i = 0; i < planetGo.transform.childCount; i++)
            {
                var tile = planetGo.transform.GetChild(i).GetComponent<PlanetTile>();
                if (tile)
                {
                    tile.Initialize();
                    // Add throws if two tile children share an id.
                    m_CurPlanetTileMap.Add(tile.id, tile);
                    sc.addDoneStepCount();
                    if (!tileDataMap.ContainsKey(tile.id))
                    {
                        Debug.LogErrorFormat("数据与场景不对称,场景是由id[{0}]的tile,但是数据里没有", tile.id);
                    }
                    else
                    {
                        var tileData = tileDataMap[tile.id];
                        for (int j = 0; j < tileData.items.Count; j++)
                        {
                            var item = tileData.items[j];
                            // The step is counted before the checks below, so an item skipped for
                            // a missing table entry or asset still completes its step.
                            sc.addDoneStepCount();

                            var itemId = item.itemId;
                            var parent = tile.transform;
                            var tileId = tile.id;
                            if (!RefData.SceneItemTable.ContainsKey(itemId))
                            {
                                Debug.LogErrorFormat("SceneItemTable不存在id[{0}]的数据", itemId);
                                continue;
                            }
                            var refItem = RefData.SceneItemTable.SceneItemsByKey(itemId);
                            var raw = Resources.Load<GameObject>(refItem.Asset);
                            if (raw == null)
                            {
                                Debug.LogErrorFormat("itemId[{0}]的资源路径[{1}]无法找到", itemId, refItem.Asset);
                                continue;
                            }
                            var itemGo = GameObject.Instantiate(raw);
                            // Parenting with worldPositionStays false makes the saved position,
                            // rotation and scale relative to the tile; the scale is applied
                            // uniformly on all axes.
                            itemGo.transform.SetParent(parent, false);
                            itemGo.transform.localPosition = item.pos;
                            itemGo.transform.localRotation = item.qua;
                            itemGo.transform.localScale = Vector3.one * item.scale;
                            var collectedId = 0;
                            switch (refItem.PlantType)
                            {
                                case RefData.EnumplantType.None:
                                    break;
                                case RefData.EnumplantType.tree:
                                    // Trees and ores wrap the item's first child and register
                                    // under that child's instance id, so these item prefabs need
                                    // at least one child.
                                    ICollected plant = new Plant(refItem, itemGo.transform.GetChild(0).gameObject);
                                    collectedId = itemGo.transform.GetChild(0).gameObject.GetInstanceID();
                                    Global.collectedManager.AddICollect(collectedId, plant);
                                    break;
                                case RefData.EnumplantType.ore:
                                    ICollected ore = new OreHeap(refItem, itemGo.transform.GetChild(0).gameObject);
                                    collectedId = itemGo.transform.GetChild(0).gameObject.GetInstanceID();
                                    Global.collectedManager.AddICollect(collectedId, ore);
                                    break;
                                case RefData.EnumplantType.monster:
                                    var monster = new Monster(refItem , itemGo);
                                    // Monsters register under the instance id of the item root
                                    // instead.
                                    collectedId = itemGo.GetInstanceID();
                                    Global.collectedManager.AddICollect(collectedId, monster);
                                    break;
                                case RefData.EnumplantType.building:
                                    Singleton<BuildingManager>.instance.ShowBuilding(tileId, itemId, itemGo);
                                    break;
                                case RefData.EnumplantType.rocket:
                                    var portalMono = itemGo.GetComponent<PortalMono>();
                                    if(!portalMono)
                                    {
                                        portalMono = itemGo.AddComponent<PortalMono>();
                                    }
                                    // Portals are read at the item's own index, so portals[j]
                                    // belongs to items[j]: the item at index 2 takes
                                    // portals[2].nextPlantId, and an index past the portal list
                                    // leaves nextPlanetId unchanged.
                                    if(j>-1 && j < tileData.portals.Count)
                                    {
                                        portalMono.nextPlanetId = tileData.portals[j].nextPlantId;
                                    }
                                    Singleton<BuildingManager>.instance.ShowBuilding(tileId, itemId, itemGo);
                                    break;
                                default:
                                    break;
                            }
                        }

                    }
                }
            }
        }
    }
    void RefreshPlanetTile()
    {
        foreach (var tile in m_CurPlanetTileMap.Values)
        {
            tile.Refresh();
        }
    }

    void GenItem(int tileId, int itemId, Transform parent, int idx, Action<GameObject> onCreated = null)
    {
    }

    public void DiscardCurrent()
    {
        // Destroying the planet object also removes every tile and item parented beneath it.
        if (m_CurPlanetGo != null)
        {
            GameObject.Destroy(m_CurPlanetGo);
            m_CurPlanetGo = null;
        }
        m_CurPlanetTileMap.Clear();
    }

    /// <summary>
    /// Returns null for an id that is not in the loaded planet.
    /// </summary>
    public PlanetTile GetTile(int tileId)
    {
        if (!m_CurPlanetTileMap.TryGetValue(tileId, out var tile))
        {
            return null;
        }
        return tile;
    }
}
