/*
 * Runs save and rocket-travel jobs end to end, from the start screen to the HUD, using the same
 * stdin-style commands as the game. Each test scopes a TempSaveFolder with using, boots through
 * StartToHud and ends with "quit". The save test quits and boots again inside the same folder,
 * then checks that the second run restores what the first one changed.
 */
using System.IO;
using UnityEngine;
using Xunit;

// Jobs 13 and 16 of JOBS.md, each run from the start's scene with its stdin commands.
[Collection("Game")]
public class TravelAndSaveJobsTests
{
    /// <summary>
    /// A property rather than a cached field, so after a quit and a new boot it reads the new
    /// session's data.
    /// </summary>
    static PlayerData Data => PlayerDataManager.instance.PlayerData;

    static void StartToHud()
    {
        GameJobsTests.ClearMessages();
        GameStart.BuildScene();
        GameStart.Run("wait 2");
        // The tap on the start screen is what brings up the HUD.
        GameStart.Run("tap Canvas_Normal/StartTap(Clone)/Tap");
    }

    [Fact]
    public void Job16PlayIsSavedEveryTenSecondsOnPauseAndOnQuitAndTheNextStartRestoresIt()
    {
        using var save = new TempSaveFolder();
        string file = Path.Combine(save.Dir, "PlayerData");
        StartToHud();
        GameStart.Run("wait 10.5");
        // The first periodic save has happened by 10.5 s.
        Assert.True(File.Exists(file));
        Data.resData.AddResCount(101, 25);
        Data.resData.AddResCount(103, 4);
        Data.Base.gold = 9;
        Data.Weapon.AddWeaponLevel(1001, 1);
        GameStart.Run("drag Canvas_Normal/Joystick 0 -100 0.35");
        GameStart.Run("wait 3");
        GameStart.Run("drag Canvas_Normal/Joystick 0 100 0.35");
        GameStart.Run("tap Canvas_Normal/UIMain(Clone)/Set");
        GameStart.Run("tap Canvas_Top/SetPanel(Clone)/yinyue");
        GameStart.Run("tap Canvas_Top/SetPanel(Clone)/jixu");
        File.Delete(file);
        // The file was deleted just before, so its presence proves that pausing wrote it.
        GameStart.Run("pause");
        Assert.True(File.Exists(file));
        GameStart.Run("quit");

        StartToHud();
        // The 25 of item 101 read as 0 in hand here and as 25 in GetCostNum(501, 101) just below,
        // so they were paid into tile 5 before the save.
        Assert.Equal((9, 0, 4), (Data.Base.gold, Data.resData.GetResCount(101), Data.resData.GetResCount(103)));
        Assert.Equal(1, Data.Weapon.GetWeaponLevel(1001));
        Assert.Equal((101, 25), (Data.planetMap.curPlanet, PlanetDataMgr.instance.GetCostNum(501, 101)));
        Assert.True(PlanetMgr.instance.GetTile(5).gameObject.activeSelf);
        // The tap on yinyue before pausing turned music off, and the saved setting kept it.
        Assert.Equal(0, Data.Setting.IsMusicOn);
        GameStart.Run("quit");
    }

    [Fact]
    public void Job13TheRocketTakesItsStagesThenFliesThePlayerToTheNextPlanet()
    {
        using var save = new TempSaveFolder();
        StartToHud();
        Data.resData.AddResCount(101, 30);
        Data.resData.AddResCount(103, 12);
        GameStart.Run("drag Canvas_Normal/Joystick 0 -100 0.35");
        GameStart.Run("wait 3");
        GameObject rocket = PlanetMgr.instance.GetTile(5).transform.GetChild(0).gameObject;
        Assert.False(rocket.transform.Find("Rocket_02").gameObject.activeSelf);
        GameStart.Run("drag Canvas_Normal/Joystick 0 -100 0.5");
        GameStart.Run("wait 5");
        BuildingItem building = Data.Building.GetBuildingItem(5);
        // Item 103 fell from 12 to 7, so this stage took 5 of it.
        Assert.Equal((2, 2, 7), (building.state, building.param[3], Data.resData.GetResCount(103)));
        Assert.True(rocket.transform.Find("Rocket_02").gameObject.activeSelf);
        // The player is held still while the rocket flies.
        Assert.False(Global.gameManager.MainPLayer.MoveEnable);
        GameStart.Run("wait 3");
        Assert.Equal(102, Data.planetMap.curPlanet);
        // Unity's == reports the destroyed rocket as null.
        Assert.True(rocket == null);
        Assert.NotNull(PlanetMgr.instance.GetTile(1));
        // On the next planet the player lands at (0, 10, 0) and can move again.
        Assert.Equal(new Vector3(0, 10, 0), Global.gameManager.MainPLayer.OwnerModel.transform.position);
        Assert.True(Global.gameManager.MainPLayer.MoveEnable);
        GameStart.Run("quit");
    }

    [Fact]
    public void Job13AnotherBodyEnteringTheFinishedRocketFliesNobody()
    {
        using var save = new TempSaveFolder();
        StartToHud();
        Data.resData.AddResCount(101, 25);
        GameStart.Run("drag Canvas_Normal/Joystick 0 -100 0.35");
        GameStart.Run("wait 3");
        // The rocket is forced to its finished state before another body walks in.
        Data.Building.GetBuildingItem(5).state = 2;
        GameJobsTests.Body(PlanetMgr.instance.GetTile(5).transform.GetChild(0).position);
        GameStart.Run("wait 0.5");
        // The player was never taken away, so the flight did not start for the other body.
        Assert.True(Global.gameManager.MainPLayer.MoveEnable);
        GameStart.Run("quit");
    }
}
