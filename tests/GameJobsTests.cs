/*
 * Runs the game's jobs end to end. Each test gets a fresh save folder, clears MsgSend's static
 * listener table, builds the scene, waits two seconds and taps the start screen, so every test
 * begins at the HUD with the player at the start. Tests steer with GameStart.Run commands (a
 * joystick drag with an x, y offset and a length of time, wait, tap on a path, click at a screen
 * point) and read results from PlayerDataManager, PlanetMgr and Global. Dispose quits the scene,
 * puts back GAME_DATA_PATH and deletes the folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Jobs 3-21 of JOBS.md, each run from the start's scene with its stdin commands.
[Collection("Game")]
public class GameJobsTests : IDisposable
{
    /// <summary>
    /// Field initializers run before the constructor body, so m_OldDir holds the earlier folder
    /// that Dispose puts back.
    /// </summary>
    readonly string m_Dir = Path.Combine(Path.GetTempPath(), "jobs-" + Guid.NewGuid().ToString("N"));
    readonly string m_OldDir = Environment.GetEnvironmentVariable("GAME_DATA_PATH");

    public GameJobsTests()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", m_Dir);
        // Cleared before BuildScene, so only this scene's buildings have listeners when the test
        // starts.
        ClearMessages();
        GameStart.BuildScene();
        // Two seconds let the boot show the start screen before it is tapped.
        GameStart.Run("wait 2");
        GameStart.Run("tap Canvas_Normal/StartTap(Clone)/Tap");
    }

    // Each test is a program start: no listener of an earlier test's buildings stays registered.
    internal static void ClearMessages() =>
        ((System.Collections.IDictionary)typeof(MsgSend).GetField("m_EventTable", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();

    public void Dispose()
    {
        // quit runs while GAME_DATA_PATH still names m_Dir, so whatever it saves is removed along
        // with the folder.
        GameStart.Run("quit");
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", m_OldDir);
        Directory.Delete(m_Dir, true);
    }

    static Transform Player => Global.gameManager.MainPLayer.OwnerModel.transform;
    static PlayerResData Res => PlayerDataManager.instance.PlayerData.resData;

    [Fact]
    public void Job3DragWalksOverTheTilesThenSwimsOnTheSeaWithTheCameraFollowing()
    {
        Transform cam = GameObject.Find("MainCameraParent").transform;
        Vector3 camStart = cam.position;
        // A 0.3 s drag down moves the player more than 0.8 along -z while he stays about 10 from
        // the centre, the boot radius: he is still on land, SwimmingTime stays 0 and the camera
        // parent follows.
        GameStart.Run("drag Canvas_Normal/Joystick 0 -100 0.3");
        Assert.True(Player.position.z < -0.8f);
        Assert.InRange(Player.position.magnitude, 10f, 10.2f);
        Assert.Equal(0f, Global.gameManager.MainPLayer.SwimmingTime);
        Assert.True(cam.position.z < camStart.z - 0.8f);

        // A further 0.5 s reaches the sea: the player sits lower, 9.85 to 9.95 from the centre,
        // and SwimmingTime starts counting.
        GameStart.Run("drag Canvas_Normal/Joystick 0 -100 0.5");
        Assert.True(Global.gameManager.MainPLayer.SwimmingTime > 0f);
        Assert.InRange(Player.position.magnitude, 9.85f, 9.95f);
    }

    [Fact]
    public void Job4TheAxeHarvestsTheTreeIntoTheHudUntilItIsDepletedAndItRegrowsAfterItsCd()
    {
        // Taken before harvesting, because the tree turns its collider off while depleted and back
        // on after its regrow time.
        Collider tree = PlanetMgr.instance.GetTile(2).transform.GetChild(0).GetChild(0).GetComponent<Collider>();
        // Two seconds of dragging up bring the player to the tree on tile 2, and four more seconds
        // give 30 of resource 101, shown by the HUD's first package item.
        GameStart.Run("drag Canvas_Normal/Joystick 0 100 2");
        GameStart.Run("wait 4");
        Assert.Equal(30, Res.GetResCount(101));
        Assert.Equal("30", GameObject.Find("Canvas_Normal/UIMain(Clone)/TopLeft/PackageList/Item(Clone)/Parent/Num").GetComponent<UnityEngine.UI.Text>().text);
        Assert.False(tree.enabled);
        GameStart.Run("wait 4");
        Assert.True(tree.enabled);
    }

    [Fact]
    public void Job4BlocksLeaveAtTheCallersIntervalAndAHalfCutTreeShowsOnlyItsHalfModel()
    {
        var launched = new System.Collections.Generic.List<int>();
        Action<int, int> onBlock = (id, n) => { if (id < 0) launched.Add(id); };
        // Two calls of 3 blocks each at a 0.2 s interval: by 0.3 s each call has launched one
        // block, by 0.8 s all three, so the count goes 2 then 6.
        BlockManager.instance.ShowObjectToTarget(3, 101, 1, Player.position, Player.position + Player.up, Player.up, Player, Vector3.zero, 0.2f, onBlock);
        BlockManager.instance.ShowObjectToRandomPos(3, 101, 1, Player.position, Player.up, Player, Player.up, 0.01f, 0.02f, 0.2f, onBlock);
        GameStart.Run("wait 0.3");
        Assert.Equal(2, launched.Count);
        GameStart.Run("wait 0.5");
        Assert.Equal(6, launched.Count);

        Transform model = PlanetMgr.instance.GetTile(2).transform.GetChild(0).GetChild(0);
        ICollected tree = Global.collectedManager.GetCollect(model.gameObject);
        // Hits with attack ids 1 and 2 bring the tree to half, and of its model's children only
        // the one named Half stays active.
        for (int hit = 1; hit <= 2; hit++)
        {
            Global.gameManager.MainPLayer.RandomAttackID = hit;
            tree.BeingAttacked(Global.gameManager.MainPLayer);
        }
        Assert.Equal(new[] { "Half" }, model.Cast<Transform>().Where(c => c.gameObject.activeSelf).Select(c => c.name));
    }

    [Fact]
    public void Job5TheMonsterChasesThePlayerWhoKillsItForItsDropsAndItRespawns()
    {
        GameObject monster = PlanetMgr.instance.GetTile(4).transform.GetChild(0).gameObject;
        Vector3 spawn = monster.transform.position;
        // A 0.55 s drag left brings the player near the monster, which leaves its spawn to chase
        // him, dies within 1.5 s giving 3 of resource 105, and is active again 3 s later.
        GameStart.Run("drag Canvas_Normal/Joystick -100 0 0.55");
        GameStart.Run("wait 1.5");
        Assert.True(Vector3.Distance(spawn, monster.transform.position) > 0.3f);
        Assert.False(monster.activeSelf);
        Assert.Equal(3, Res.GetResCount(105));
        GameStart.Run("wait 3");
        Assert.True(monster.activeSelf);
    }

    [Fact]
    public void Job5AnObstacleInFrontOfTheMonsterStopsItsChase()
    {
        GameObject monster = PlanetMgr.instance.GetTile(4).transform.GetChild(0).gameObject;
        Vector3 spawn = monster.transform.position;
        // A small obstacle on the monster's way to where the drag below leaves the player.
        var wall = new GameObject("Wall") { layer = LayerMask.NameToLayer("Obstacle") };
        // One unit from the spawn along that line and 2.5 along the monster's up, with a 0.3
        // radius.
        wall.transform.position = spawn + (new Vector3(-2.17f, 9.85f, 0f) - spawn).normalized + monster.transform.up * 2.5f;
        wall.AddComponent<SphereCollider>().radius = 0.3f;
        GameStart.Run("drag Canvas_Normal/Joystick -100 0 0.55");
        GameStart.Run("wait 0.5");
        Assert.Equal(spawn, monster.transform.position);
    }

    [Fact]
    public void Job6ACostEffectEndsOnItsTarget()
    {
        var target = new Vector3(0f, 3f, 4f);
        // The effect for resource 105 flies from the origin toward target; after a second it has
        // stopped within 0.01 of it and hidden itself.
        ResEffectMono effect = ResEffectMonoMgr.instance.CreateEffectMono2Cast(105, Vector3.zero, Quaternion.identity, target);
        GameStart.Run("wait 1");
        Assert.False(effect.gameObject.activeSelf);
        Assert.True(Vector3.Distance(target, effect.transform.position) < 0.01f);
    }

    [Fact]
    public void Job6StandingInTheUnlockBoxPaysItsCostStepByStepThenUnlocksTheTile()
    {
        Res.AddResCount(101, 25);
        // A 0.35 s drag down puts the player in tile 1's box; one second later only part of the 25
        // is paid, 5 to 20, taken exactly from the count, and tile 5 is still locked.
        GameStart.Run("drag Canvas_Normal/Joystick 0 -100 0.35");
        GameStart.Run("wait 1");
        int paid = PlanetDataMgr.instance.GetCostNum(501, 101);
        Assert.InRange(paid, 5, 20);
        Assert.Equal(25 - paid, Res.GetResCount(101));
        Assert.False(PlanetMgr.instance.GetTile(5).gameObject.activeSelf);
        // Two more seconds pay the rest: 25 recorded, tile 5 shown, the unlock saved under planet
        // 101 and the box gone from tile 1.
        GameStart.Run("wait 2");
        Assert.Equal(25, PlanetDataMgr.instance.GetCostNum(501, 101));
        Assert.True(PlanetMgr.instance.GetTile(5).gameObject.activeSelf);
        Assert.Contains(5, PlayerDataManager.instance.PlayerData.planetMap.planetMap[101].unlockTiles);
        Assert.Null(PlanetMgr.instance.GetTile(1).GetComponentInChildren<UnlockBoxMono>());
    }

    [Fact]
    public void Job6APriceThatIsNoMultipleOfItsStepIsPaidExactlyAndUnlocksTheTile()
    {
        // 51 is paid in steps of 2: the last step takes the 1 still owed.
        PlanetDataMgr.instance.GetUnlockBoxCostInfo(501)[0] = new UnlockTileCostInfo { resId = 101, resNum = 51 };
        Res.AddResCount(101, 60);
        GameStart.Run("drag Canvas_Normal/Joystick 0 -100 0.35");
        GameStart.Run("wait 4");
        // 60 - 51 = 9 left, and exactly 51 recorded as paid.
        Assert.Equal((51, 9), (PlanetDataMgr.instance.GetCostNum(501, 101), Res.GetResCount(101)));
        Assert.True(PlanetMgr.instance.GetTile(5).gameObject.activeSelf);
    }

    // A body that is not the player, passing through a building or standing in front of its label.
    internal static GameObject Body(Vector3 position)
    {
        // No gravity, so it stays where it is put; the sphere collider lets building triggers and
        // clicks meet it.
        var body = new GameObject("Body");
        body.AddComponent<Rigidbody>().useGravity = false;
        body.AddComponent<SphereCollider>();
        body.transform.position = position;
        return body;
    }

    [Fact]
    public void Job7AnotherBodyLeavingTheCoinExchangeLeavesThePanelToThePlayerInside()
    {
        Res.AddResCount(101, 10);
        // The player walks into the coin exchange on tile 7 and its panel opens; the body then
        // enters and leaves the same building.
        GameStart.Run("drag Canvas_Normal/Joystick 100 100 0.9");
        GameStart.Run("wait 0.5");
        GameObject body = Body(PlanetMgr.instance.GetTile(7).transform.GetChild(0).position);
        GameStart.Run("wait 0.1");
        // Moving the body to the origin makes it leave; the panel must stay for the player, so the
        // Left tap still trades 10 of 101 for 5 of condition 1.
        body.transform.position = Vector3.zero;
        GameStart.Run("wait 0.1");
        GameStart.Run("tap Canvas_Normal/Exchange(Clone)/Left");
        GameStart.Run("wait 2");
        Assert.Equal((5, 0), (PlayerDataManager.instance.GetCondition(1), Res.GetResCount(101)));
    }

    [Fact]
    public void Job7TheCoinExchangeTradesTheFixedOfferThenEverythingLeftAndSaysWhenMaterialIsShort()
    {
        Res.AddResCount(101, 30);
        GameStart.Run("drag Canvas_Normal/Joystick 100 100 0.9");
        GameStart.Run("wait 0.5");
        Assert.Equal("10", GameObject.Find("Canvas_Normal/Exchange(Clone)/Left/Need").GetComponent<UnityEngine.UI.Text>().text);
        GameStart.Run("tap Canvas_Normal/Exchange(Clone)/Left");
        GameStart.Run("wait 3");
        // 30 - 10 = 20 left, and condition 1 at 5.
        Assert.Equal((5, 20), (PlayerDataManager.instance.GetCondition(1), Res.GetResCount(101)));
        // A trade hides the panel until the player walks in again.
        StepOutAndBackIn();
        GameStart.Run("tap Canvas_Normal/Exchange(Clone)/Right");
        GameStart.Run("wait 3");
        // Right trades all 20 left at the same 2 to 1: condition 1 goes to 5 + 10 = 15 and
        // resource 101 to 0.
        Assert.Equal((15, 0), (PlayerDataManager.instance.GetCondition(1), Res.GetResCount(101)));
        StepOutAndBackIn();
        GameStart.Run("tap Canvas_Normal/Exchange(Clone)/Left");
        // With nothing left, Left shows a tip on Canvas_Top instead of trading.
        Assert.Equal("材料不足", GameObject.Find("Canvas_Top/UITextTip(Clone)/Text").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal(15, PlayerDataManager.instance.GetCondition(1));
    }

    /// <summary>
    /// Drags out of the building and back in, then waits for the panel to open again.
    /// </summary>
    static void StepOutAndBackIn()
    {
        GameStart.Run("drag Canvas_Normal/Joystick -100 -100 0.6");
        GameStart.Run("drag Canvas_Normal/Joystick 100 100 0.6");
        GameStart.Run("wait 0.5");
    }

    [Fact]
    public void Job8TheMaterialExchangeTakesItsNeedsThenItsPickupGivesTheReward()
    {
        Res.AddResCount(101, 7);
        // The building takes 5 of each, recorded in param, leaving 2 of 101 and none of 103; three
        // seconds later it is at state 3 and the player has 10 of 104 without moving.
        Res.AddResCount(103, 5);
        GameStart.Run("drag Canvas_Normal/Joystick -100 100 0.9");
        BuildingItem building = PlayerDataManager.instance.PlayerData.Building.GetBuildingItem(8);
        GameStart.Run("wait 2");
        Assert.Equal(new[] { 5, 5 }, building.param);
        Assert.Equal((2, 0), (Res.GetResCount(101), Res.GetResCount(103)));
        GameStart.Run("wait 3");
        Assert.Equal(3, building.state);
        Assert.Equal(10, Res.GetResCount(104));
    }

    [Fact]
    public void Job9TheWeaponExchangeTakesItsNeedsThenItsPickupRaisesTheWeaponLevel()
    {
        Res.AddResCount(101, 10);
        GameStart.Run("drag Canvas_Normal/Joystick 100 -100 0.9");
        BuildingItem building = PlayerDataManager.instance.PlayerData.Building.GetBuildingItem(9);
        GameStart.Run("wait 4");
        // 5 of 101 taken and state 2, before the pickup; stepping out and back in collects it:
        // state 3 and weapon 2001 at level 1.
        Assert.Equal(5, building.param[0]);
        Assert.Equal(2, building.state);
        GameStart.Run("drag Canvas_Normal/Joystick -100 100 0.6");
        GameStart.Run("drag Canvas_Normal/Joystick 100 -100 0.6");
        GameStart.Run("wait 2");
        Assert.Equal(3, building.state);
        Assert.Equal(1, PlayerDataManager.instance.PlayerData.Weapon.GetWeaponLevel(2001));
        // The HUD names level n as Lv.n+1: level 0 showed Lv.1 at boot, and level 1 shows Lv.2
        // once BottomLeft is expanded.
        GameStart.Run("tap Canvas_Normal/UIMain(Clone)/BottomLeft/Expand");
        Assert.Contains("Lv.2", GameObject.Find("Canvas_Normal/UIMain(Clone)/BottomLeft").GetComponentsInChildren<UnityEngine.UI.Text>().Select(t => t.text));
    }

    [Fact]
    public void Job9APlayerWhoseWeaponIsAboveTheRewardLevelKeepsItsLevel()
    {
        // Level 0 + 2 = 2, above the reward's level 1: the pickup still completes, but the level
        // stays 2.
        PlayerDataManager.instance.PlayerData.Weapon.AddWeaponLevel(2001, 2);
        Res.AddResCount(101, 10);
        GameStart.Run("drag Canvas_Normal/Joystick 100 -100 0.9");
        GameStart.Run("wait 4");
        GameStart.Run("drag Canvas_Normal/Joystick -100 100 0.6");
        GameStart.Run("drag Canvas_Normal/Joystick 100 -100 0.6");
        GameStart.Run("wait 2");
        Assert.Equal(3, PlayerDataManager.instance.PlayerData.Building.GetBuildingItem(9).state);
        Assert.Equal(2, PlayerDataManager.instance.PlayerData.Weapon.GetWeaponLevel(2001));
    }

    [Fact]
    public void Job15TheSettingsPanelPausesMutesTheLoopingMusicAndContinues()
    {
        // Single: exactly one source plays Sound_61 in a loop, and it is kept to check its mute.
        AudioSource loop = UnityEngine.Object.AllLive<AudioSource>().Single(a => a.isPlaying && a.loop && a.clip.name == "Sound_61");
        // Opening settings sets timeScale to 0; the yinyue tap sets IsMusicOn to 0, mutes the loop
        // and disables its Gou image; jixu sets timeScale back to 1 and destroys the panel.
        GameStart.Run("tap Canvas_Normal/UIMain(Clone)/Set");
        Assert.Equal(0f, Time.timeScale);
        GameStart.Run("tap Canvas_Top/SetPanel(Clone)/yinyue");
        Assert.Equal(0, PlayerDataManager.instance.PlayerData.Setting.IsMusicOn);
        Assert.True(loop.mute);
        Assert.False(GameObject.Find("Canvas_Top/SetPanel(Clone)/yinyue/Gou").GetComponent<UnityEngine.UI.Image>().enabled);
        GameStart.Run("tap Canvas_Top/SetPanel(Clone)/jixu");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.Find("Canvas_Top/SetPanel(Clone)"));
    }

    [Fact]
    public void Job14SharksHuntAPlayerWhoSwimsTooLongAndOneKillsHim()
    {
        // A 1 s drag down takes the player into the sea; one second of swimming brings no chase
        // yet, 1.5 s more does, with a shark active.
        GameStart.Run("drag Canvas_Normal/Joystick 0 -100 1");
        GameStart.Run("wait 1");
        Assert.True(Global.gameManager.MainPLayer.SwimmingTime > 0f);
        Assert.False(Global.gameManager.SharkIsTrace);
        GameStart.Run("wait 1.5");
        Assert.True(Global.gameManager.SharkIsTrace);
        Assert.Contains(UnityEngine.Object.AllLive<GameObject>(), g => g.name == "Shark(Clone)" && g.activeSelf);
        // Within 6 s a shark catches him: he is back at the start (0, 10, 0), active and able to
        // move, and the chase is over.
        GameStart.Run("wait 6");
        Assert.True(Vector3.Distance(Player.position, new Vector3(0, 10, 0)) < 0.1f);
        Assert.True(Player.gameObject.activeSelf && Global.gameManager.MainPLayer.MoveEnable);
        Assert.False(Global.gameManager.SharkIsTrace);
    }

    /// <summary>
    /// Invariant formatting writes the coordinates with a dot as decimal point whatever the current
    /// culture.
    /// </summary>
    static void ClickTheLabel(Vector3 point) => GameStart.Run(FormattableString.Invariant($"click {point.x} {point.y}"));

    [Fact]
    public void Job10TheWeaponUpgradeUnlocksByDepositThenAClickOnItsLabelPaysAndMakesTheNextLevel()
    {
        Res.AddResCount(103, 10);
        // Depositing 5 of the 10 of 103 unlocks the building: state 1, 5 left.
        GameStart.Run("drag Canvas_Normal/Joystick -100 -100 0.9");
        BuildingItem building = PlayerDataManager.instance.PlayerData.Building.GetBuildingItem(10);
        GameStart.Run("wait 4");
        Assert.Equal((1, 5), (building.state, Res.GetResCount(103)));
        // After stepping out and back in, the active Bg under State_2 is found and clicked at its
        // screen point.
        GameStart.Run("drag Canvas_Normal/Joystick 100 100 0.6");
        GameStart.Run("drag Canvas_Normal/Joystick -100 -100 0.6");
        GameStart.Run("wait 1");
        Transform bg = UnityEngine.Object.AllLive<Transform>().First(t => t.name == "Bg" && t.gameObject.activeInHierarchy && t.parent.name == "State_2");
        Vector3 point = Camera.main.WorldToScreenPoint(bg.position);
        ClickTheLabel(point);
        GameStart.Run("wait 3");
        // The click pays the other 5: state 2 while making, 0 left; five seconds later the state
        // is 1 again and weapon 2001 is at level 1.
        Assert.Equal((2, 0), (building.state, Res.GetResCount(103)));
        GameStart.Run("wait 5");
        Assert.Equal(1, building.state);
        Assert.Equal(1, PlayerDataManager.instance.PlayerData.Weapon.GetWeaponLevel(2001));
    }

    [Fact]
    public void Job10ThePlayerStayingInAfterTheUnlockClicksTheLabelPastABodyInFrontAndTheNextLevelCostsItsOwnRow()
    {
        // The unlock takes 5 of the 20 and the player stays inside, with no step out before the
        // click.
        Res.AddResCount(103, 20);
        GameStart.Run("drag Canvas_Normal/Joystick -100 -100 0.9");
        BuildingItem building = PlayerDataManager.instance.PlayerData.Building.GetBuildingItem(10);
        GameStart.Run("wait 4");
        Transform bg = UnityEngine.Object.AllLive<Transform>().First(t => t.name == "Bg" && t.gameObject.activeInHierarchy && t.parent.name == "State_2");
        // Placed halfway between the camera and the label, yet the click still reaches the label.
        Body(Vector3.Lerp(Camera.main.transform.position, bg.position, 0.5f));
        Vector3 point = Camera.main.WorldToScreenPoint(bg.position);
        ClickTheLabel(point);
        GameStart.Run("wait 3");
        // 20 - 5 - 5 = 10 left after paying level 0's row.
        Assert.Equal((2, 10), (building.state, Res.GetResCount(103)));
        GameStart.Run("wait 5");
        Assert.Equal((1, 1), (building.state, PlayerDataManager.instance.PlayerData.Weapon.GetWeaponLevel(2001)));
        // Level 1 reads the next cost row: 10 of 103.
        ClickTheLabel(point);
        GameStart.Run("wait 3");
        Assert.Equal((2, 0), (building.state, Res.GetResCount(103)));
    }
}
