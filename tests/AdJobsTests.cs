/*
 * Drives the game through GameStart.Run commands to check the ad exchange on tile 12: unfilled, a
 * tap changes nothing; filled, the building moves from state 1 to 2 with five of resource 101;
 * walking away removes its panel. GameJobsTests sets up the game, and Dispose ends it.
 */
using System;
using System.IO;
using System.Reflection;
using LGSDKAd;
using UnityEngine;
using Xunit;

// Job 12: the ad exchange on tile 12 rewards only a filled ad.
[Collection("Game")]
public class AdJobsTests : System.IDisposable
{
    readonly GameJobsTests m_Game = new GameJobsTests();

    public void Dispose()
    {
        // Fill is static, so it is cleared here, else the next test would start filled.
        MediationAdService.Fill = false;
        m_Game.Dispose();
    }

    static void StandInTheAdExchange()
    {
        Transform player = Global.gameManager.MainPLayer.OwnerModel.transform;
        player.position = new Vector3(-6.428f, 7.66f, 0);
        player.rotation = new Quaternion(0, 0, 0.342f, 0.9397f);
        GameStart.Run("wait 1");
    }

    static string Screen()
    {
        TextWriter stdout = Console.Out;
        var screen = new StringWriter();
        // The screen command prints to Console.Out, so output goes to a StringWriter; finally
        // restores the console even if the command throws.
        Console.SetOut(screen);
        try { GameStart.Run("screen"); }
        finally { Console.SetOut(stdout); }
        return screen.ToString();
    }

    [Fact]
    public void Job12TheAdButtonWithoutFillGivesNothingAndCanBeRetriedWithAFillItGrantsAndSpendsTheBuilding()
    {
        StandInTheAdExchange();
        BuildingItem building = PlayerDataManager.instance.PlayerData.Building.GetBuildingItem(12);
        PlayerResData res = PlayerDataManager.instance.PlayerData.resData;
        GameStart.Run("tap Canvas_Normal/Exchange(Clone)/Bottom");
        GameStart.Run("wait 1");
        Assert.Equal((1, 0), (building.state, res.GetResCount(101)));
        MediationAdService.Fill = true;
        // As 15 s later: ADManager loads again only after that much real time.
        typeof(ADManager).GetField("_lastLoadTime", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Global.adManager, -1000f);
        // With the fill, the first tap starts a load and the second shows the ad; the building
        // then spends to state 2.
        GameStart.Run("tap Canvas_Normal/Exchange(Clone)/Bottom");
        GameStart.Run("wait 1");
        GameStart.Run("tap Canvas_Normal/Exchange(Clone)/Bottom");
        GameStart.Run("wait 3");
        Assert.Equal((2, 5), (building.state, res.GetResCount(101)));
    }

    // The panel is hidden by shrinking its parts to zero: as on a device, nothing under a zero scale is seen or touched.
    [Fact]
    public void AfterLeavingTheBuildingItsShrunkPanelTakesNoTapAndIsNotOnTheScreen()
    {
        StandInTheAdExchange();
        Assert.Contains("Canvas_Normal/Exchange(Clone)/Bottom: [button]", Screen());
        // Dragging the joystick walks the player off the tile.
        GameStart.Run("drag Canvas_Normal/Joystick -100 0 1.5");
        GameStart.Run("wait 1");
        GameStart.Run("tap Canvas_Normal/Exchange(Clone)/Bottom");
        Assert.DoesNotContain("Canvas_Normal/Exchange(Clone)", Screen());
    }
}
