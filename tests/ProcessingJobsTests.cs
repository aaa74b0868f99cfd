/*
 * Drives the processing building on tile 11 through the start's command interpreter. Joystick
 * drags move the player to it, waits advance game time, and taps press the exchange panel's Right
 * button. xUnit creates a new instance per test, so each test gets its own GameJobsTests, which
 * Dispose passes on. Res is a shortcut to the player's resource counts, which the tests seed
 * before moving and read after waiting.
 */
using System;
using System.Linq;
using UnityEngine.Playables;
using UnityEngine;
using Xunit;

// Jobs 11 and 21 of JOBS.md: the resource processing building on tile 11, from the start's commands.
[Collection("Game")]
public class ProcessingJobsTests : IDisposable
{
    readonly GameJobsTests m_Game = new GameJobsTests();

    public void Dispose() => m_Game.Dispose();

    static PlayerResData Res => PlayerDataManager.instance.PlayerData.resData;

    [Fact]
    public void Job11TheProcessingUnlocksByDepositThenThePanelPaysAndGrantsOneResultPerSecond()
    {
        // Five of 103 is what the deposit takes: after the walk and four seconds the building is
        // in state 1 and no 103 is left.
        Res.AddResCount(103, 5);
        Res.AddResCount(101, 5);
        GameStart.Run("drag Canvas_Normal/Joystick 92 38 1.5");
        BuildingItem building = PlayerDataManager.instance.PlayerData.Building.GetBuildingItem(11);
        GameStart.Run("wait 4");
        Assert.Equal((1, 0), (building.state, Res.GetResCount(103)));
        // The tap starts the exchange: one second later 101 has fallen from 5 to 1 with no 102
        // yet, and three more seconds bring 102 to 2.
        GameStart.Run("tap Canvas_Normal/Exchange(Clone)/Right");
        GameStart.Run("wait 1");
        Assert.Equal((1, 0), (Res.GetResCount(101), Res.GetResCount(102)));
        GameStart.Run("wait 3");
        Assert.Equal(2, Res.GetResCount(102));
    }

    [Fact]
    public void Job11AnUnlockPaidInTwoVisitsLeavesTheExchangeItsOwnCount()
    {
        // The 5 of 103 arrives over two visits, 2 then 3. Dragging back the opposite way ends the
        // first visit before the rest is granted.
        Res.AddResCount(103, 2);
        Res.AddResCount(101, 4);
        GameStart.Run("drag Canvas_Normal/Joystick 92 38 1.5");
        GameStart.Run("wait 1");
        GameStart.Run("drag Canvas_Normal/Joystick -92 -38 0.6");
        Res.AddResCount(103, 3);
        GameStart.Run("drag Canvas_Normal/Joystick 92 38 0.6");
        GameStart.Run("wait 4");
        Assert.Equal(1, PlayerDataManager.instance.PlayerData.Building.GetBuildingItem(11).state);
        // The exchange still spends the 4 of 101 it holds, turning them into 2 of 102 within five
        // seconds.
        GameStart.Run("tap Canvas_Normal/Exchange(Clone)/Right");
        GameStart.Run("wait 5");
        Assert.Equal((0, 2), (Res.GetResCount(101), Res.GetResCount(102)));
    }

    [Fact]
    public void Job11AProcessRunningAtQuitShowsItsCountAtTheNextStart()
    {
        BuildingItem building = PlayerDataManager.instance.PlayerData.Building.GetBuildingItem(11);
        // Setting state 1 and paramFloat[0] directly puts a running process into the player data
        // before quit. The rebuilt scene must then show the State_1 progress text under tile 11.
        building.state = 1;
        building.paramFloat[0] = 5;
        GameStart.Run("quit");
        GameJobsTests.ClearMessages();
        GameStart.BuildScene();
        GameStart.Run("wait 1");
        Assert.NotNull(GameObject.Find("Hexsphere(Clone)/Tile_11/ResourceProcess(Clone)/ResourceProcess(Clone)/Tran/State_1/Progress/Text"));
    }

    [Fact]
    public void Job21KeyPPlaysStartOnTheResourceBuilding()
    {
        Animator animator = PlanetMgr.instance.GetTile(11).GetComponentInChildren<Animator>();
        GameStart.Run("key P");
        GameStart.Run("wait 0.2");
        // The playing graphs are searched for the single output that drives this animator. Input 0
        // of its source is taken as the mixer, and the clip at the input whose weight is exactly 1
        // is the one playing.
        PlayableNode mixer = GraphData.s_Playing.SelectMany(g => g.outputs).Single(o => o.target == animator).source.inputs[0];
        Assert.Equal("Start", mixer.inputs[mixer.weights.IndexOf(1f)].clip.name);
    }
}
