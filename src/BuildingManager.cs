/*
 * Keeps one building logic object per map tile. ShowBuilding first finds or creates the tile's
 * BuildingItem in the player's saved BuildingData, then finds or builds its BuildingLogicBase,
 * choosing the concrete class from the building table's type and child type. Initialize must run
 * before the other public methods, because they use the dictionary it creates. Update then ticks
 * every stored logic each frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BuildingManager : Singleton<BuildingManager>
{
    /// <summary>
    /// Keyed by tile id, so a second ShowBuilding call for the same tile reuses its logic instead
    /// of creating another.
    /// </summary>
    private Dictionary<int, BuildingLogicBase> m_BuildingLogics;
    public Transform player;

    public BuildingLogicBase CurBuilding { get; set; }
    
    public BuildingData BuildingData
    {
        // Reads through to the player data on each access; no copy is held here.
        get { return PlayerDataManager.instance.PlayerData.Building; }
    }
    
    /// <summary>
    /// Clears the saved building data, the logic cache and the current building together, so no
    /// cached logic outlives the data it was built from.
    /// </summary>
    public void ResetBuildingData()
    {
        BuildingData.Reset();
        this.m_BuildingLogics.Clear();
        this.CurBuilding = null;
    }
    
    public void Initialize()
    {
        m_BuildingLogics = new Dictionary<int, BuildingLogicBase>();
    }
    
    public void Update(float elapsedTime, float realElapsedTime)
    {
        if (this.m_BuildingLogics != null && this.m_BuildingLogics.Count > 0)
        {
            foreach (var element in this.m_BuildingLogics)
            {
                // Passes Unity's scaled and unscaled frame deltas to each logic.
                element.Value.Update(Time.deltaTime, Time.unscaledDeltaTime);
            }
        }
    }
    
    public void ShowBuildingUnlockAnimation(int tileId)
    {
        BuildingLogicBase building;
        // A tile with no logic yet is ignored here.
        if (m_BuildingLogics.TryGetValue(tileId, out building))
        {
            building.PlayDefaultAnimator(true);
        }
    }
    
    public BuildingLogicBase ShowBuilding(int tileId, int buildingId, GameObject obj)
    {
        var item = BuildingData.GetBuildingItem(tileId);
        var buildingTab = RefData.BuildingTable.BuildingsByKey(buildingId);
        // A tile that already has a saved item keeps its state and id, and buildingId is then not
        // used, since CreateBuildingLogic reads item.id.
        if (item == null)
        {
            item = this.CreateNewBuildingItem(buildingId);
            BuildingData.AddBuildingItem(tileId, item);
        }
        
        BuildingLogicBase building;
        if (!this.m_BuildingLogics.TryGetValue(tileId, out building))
        {
            building = this.CreateBuildingLogic(tileId, item, obj);
            building.InitWorldUI();
            this.m_BuildingLogics.Add(tileId, building);
        }

        // These steps run on every call, for new and reused logic alike. The unlock animation path
        // passes true instead of false.
        building.Parse();
        building.OnShow();
        building.PlayDefaultAnimator(false);
        return building;
    }

    private BuildingLogicBase CreateBuildingLogic(int tileId, BuildingItem item, GameObject obj)
    {
        var buildingTab = RefData.BuildingTable.BuildingsByKey(item.id);
        var building = this.GetBuildingLogicByType(buildingTab.Type, buildingTab.ChildType);
        if (building == null)
        {
            Debug.LogErrorFormat("Get BuildingType {0} is null", buildingTab.Type);
            return null;
        }
        building.Init(tileId, item, buildingTab.ChildType, obj);
        return building;
    }

    private BuildingItem CreateNewBuildingItem(int buildingId)
    {
        var buildingTab = RefData.BuildingTable.BuildingsByKey(buildingId);
        var item = new BuildingItem();
        item.id = buildingTab.Id;

        // An ItemId of 0 in the first unlock parameter means no unlock item is required, so the
        // building starts Unlocked. Any other id starts it Locked.
        if (buildingTab.UnlockParam(0).Value.ItemId == 0)
        {
            item.state = BuildingState.Unlocked;
        }
        else
        {
            item.state = BuildingState.Locked;
        }
        
        return item;
    }
    
    /// <summary>
    /// For example, Exchange with child type Ad yields AdExchangeBuilding. Any unknown pair returns
    /// null, which CreateBuildingLogic logs as an error.
    /// </summary>
    private BuildingLogicBase GetBuildingLogicByType(int type, int childType)
    {
        switch ((BuildingType)type)
        {
            case BuildingType.Exchange:
                if (childType == (int)ExchangeBuildingType.Coin)
                {
                    return new CoinExchangeBuilding();
                }
                
                if (childType == (int)ExchangeBuildingType.Material)
                {
                    return new MaterialExchangeBuilding();
                }
                
                if (childType == (int)ExchangeBuildingType.Weapon)
                {
                    return new WeaponExchangeBuilding();
                }

                if (childType == (int)ExchangeBuildingType.Ad)
                {
                    return new AdExchangeBuilding();
                }
                
                return null;
                
            case BuildingType.Process:
                if (childType == (int)ProcessBuildingType.Resource)
                {
                    return new ResourceProcessBuilding();
                }
                return null;
                
            case BuildingType.Weapon:
                if (childType == (int)WeaponBuildingType.Upgrade)
                {
                    return new WeaponUpgradeBuilding();
                }

                return null;
                
            case BuildingType.Rocket:
                if (childType == (int) RocketBuildingType.Normal)
                {
                    return new NormalRocketBuilding();
                }

                return null;
                
            default:
                return null;
        }
    }
}
