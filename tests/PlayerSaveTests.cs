using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Points Application.persistentDataPath at a new empty folder for one test.
public sealed class TempSaveFolder : IDisposable
{
    /// <summary>
    /// Taken at construction and restored on Dispose.
    /// </summary>
    readonly string m_Old = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
    /// <summary>
    /// A new folder for each test, so no save carries over.
    /// </summary>
    public readonly string Dir = Path.Combine(Path.GetTempPath(), "planet-save-" + Guid.NewGuid().ToString("N"));

    /// <summary>
    /// Set before any Load, so Initialize reads the empty folder.
    /// </summary>
    public TempSaveFolder() { Environment.SetEnvironmentVariable("GAME_DATA_PATH", Dir); }

    public PlayerData Load()
    {
        // Each call initializes anew and gives a new PlayerData.
        Singleton<PlayerDataManager>.instance.Initialize();
        return Singleton<PlayerDataManager>.instance.PlayerData;
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", m_Old);
        // The folder may never have been made if nothing was saved.
        if (Directory.Exists(Dir)) Directory.Delete(Dir, true);
    }
}

[Collection("Game")]
public class PlayerSaveTests
{
    [Fact]
    public void AnEmptyFolderGivesTheFirstRunData()
    {
        using var save = new TempSaveFolder();
        PlayerData data = save.Load();
        Assert.Equal(new[] { 1001, 2001, 3001 }, data.Weapon.GetAllWeaponOriginalIds().OrderBy(i => i));
        Assert.All(new[] { 1001, 2001, 3001 }, id => Assert.Equal(0, data.Weapon.GetWeaponLevel(id)));
        Assert.Equal((1, 1, 1), (data.Setting.IsMusicOn, data.Setting.IsSoundOn, data.Setting.IsShakeOn));
        Assert.Equal(0, data.Base.gold);
        Assert.Empty(data.resData.Items);
    }

    [Fact]
    public void ChangesSurviveSavingAndANewInitialize()
    {
        using var save = new TempSaveFolder();
        PlayerData data = save.Load();
        data.Base.gold = 120;
        data.resData.AddResCount(101, 7);
        // Level 1 on original id 2001 reads back as excel id 2002.
        data.Weapon.AddWeaponLevel(2001, 1);
        var building = new BuildingItem { id = 40001, state = BuildingState.Unlocked, mapParam = "m" };
        building.param.Add(3);
        building.paramFloat.Add(1.5f);
        data.Building.AddBuildingItem(6, building);
        PlanetDataTests.InitializePlanet101();
        PlanetDataMgr.instance.Unlock(5);
        PlanetDataMgr.instance.AddCostNum(501, 101, 10);
        data.Setting.IsMusicOn = 0;
        data.Setting.IsShakeOn = 0;
        Singleton<PlayerDataManager>.instance.SavePlayerData();

        PlayerData loaded = save.Load();
        Assert.NotSame(data, loaded);
        Assert.Equal(120, loaded.Base.gold);
        Assert.Equal(7, loaded.resData.GetResCount(101));
        Assert.Equal(2002, loaded.Weapon.GetWeaponExcelId(2001));
        BuildingItem b = loaded.Building.GetBuildingItem(6);
        // BuildingState.Unlocked reads back as 1.
        Assert.Equal((40001, 1, "m", 3, 1.5f), (b.id, b.state, b.mapParam, b.param[0], b.paramFloat[0]));
        Assert.Equal(101, loaded.planetMap.curPlanet);
        Assert.Equal(new[] { 5 }, loaded.planetMap.planetMap[101].unlockTiles);
        Assert.Equal(10, loaded.planetMap.planetMap[101].GetCostNum(501, 101));
        Assert.Equal((0, 1, 0), (loaded.Setting.IsMusicOn, loaded.Setting.IsSoundOn, loaded.Setting.IsShakeOn));
    }

    [Fact]
    public void ADamagedSaveFileGivesFreshData()
    {
        using var save = new TempSaveFolder();
        save.Load().Base.gold = 120;
        Singleton<PlayerDataManager>.instance.SavePlayerData();
        string file = Path.Combine(Application.persistentDataPath, "PlayerData");
        // Ten bytes are kept, cutting the saved file short.
        byte[] damaged = File.ReadAllBytes(file).Take(10).ToArray();
        File.WriteAllBytes(file, damaged);

        PlayerData loaded = save.Load();
        Assert.Equal(0, loaded.Base.gold);
        Assert.Equal(1, loaded.Setting.IsMusicOn);
        // The fresh data saved next does not take the damaged file's only copy with it.
        Singleton<PlayerDataManager>.instance.SavePlayerData();
        // The backup holds the damaged bytes, not the fresh ones.
        Assert.Equal(damaged, File.ReadAllBytes(file + ".bak"));
    }
}
