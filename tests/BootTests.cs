/*
 * Checks one full boot and a restart that reads back the save. A module initializer points
 * GAME_DATA_PATH at a per-process temp folder before any test runs, and the boot test swaps in a
 * fresh folder of its own, so its first boot starts without a save. The test drives the scene with
 * GameStart.BuildScene and GameStart.Run commands and reads it back through GameObject.Find paths
 * and the PlanetMgr, Global and PlayerDataManager instances. A resource count set before quit must
 * come back after the second BuildScene.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Every test scene that boots GameEntry saves; keep those saves out of the user's game folder.
static class TestSaveFolder
{
    /// <summary>
    /// Runs when the test assembly loads, before any test, so tests that never set the variable
    /// still save under the temp folder; the process id keeps separate runs apart.
    /// </summary>
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void Init() =>
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId));
}

// Jobs 1 and 2: the start boots GameEntry on planet 101; the tap on the start screen gives the HUD.
[Collection("Game")]
public class BootTests
{
    /// <summary>
    /// Only texts on objects active in the hierarchy count, so a hidden HUD entry adds nothing.
    /// </summary>
    static string[] ActiveTexts(string root) =>
        GameObject.Find(root).GetComponentsInChildren<Text>().Where(t => t.gameObject.activeInHierarchy).Select(t => t.text).ToArray();

    [Fact]
    public void BootShowsPlanetPlayerSharksSoundAndStartScreenThenTapGivesHudAndTheNextBootLoadsTheSave()
    {
        string dir = Path.Combine(Path.GetTempPath(), "boot-" + Guid.NewGuid().ToString("N"));
        string old = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dir);
        try
        {
            GameStart.BuildScene();
            GameStart.Run("wait 3");

            // GetTile takes 1-based numbers: tiles[0] is tile 1, which holds unlock box 501, and
            // tiles[4] is tile 5, still locked at boot.
            PlanetTile[] tiles = Enumerable.Range(1, 6).Select(i => PlanetMgr.instance.GetTile(i)).ToArray();
            Assert.All(tiles, t => Assert.NotNull(t));
            Assert.False(tiles[4].gameObject.activeSelf);
            Assert.True(tiles[0].gameObject.activeSelf);
            UnlockBoxMono box = tiles[0].GetComponentInChildren<UnlockBoxMono>();
            Assert.Equal(501, box.gameInstanceId);
            Assert.Equal(RefData.EnumplantType.tree, Global.collectedManager.GetCollect(tiles[1].transform.GetChild(0).GetChild(0).gameObject).ItemCig.PlantType);
            Assert.Equal(RefData.EnumplantType.ore, Global.collectedManager.GetCollect(tiles[2].transform.GetChild(0).GetChild(0).gameObject).ItemCig.PlantType);
            Assert.IsType<Monster>(Global.collectedManager.GetCollect(tiles[3].transform.GetChild(0).gameObject));

            GameObject player = Global.gameManager.MainPLayer.OwnerModel;
            Assert.True(player.activeInHierarchy);
            Assert.True(Vector3.Distance(player.transform.position, new Vector3(0, 10, 0)) < 0.5f);
            // Three shark clones exist from boot but stay inactive.
            Assert.Equal(3, UnityEngine.Object.AllLive<GameObject>().Count(g => g.name == "Shark(Clone)" && !g.activeSelf));
            Assert.Contains(UnityEngine.Object.AllLive<AudioSource>(), s => s.isPlaying && s.loop && s.clip.name == "Sound_61");
            Assert.True(GameObject.Find("Canvas_Normal/StartTap(Clone)").activeInHierarchy);

            GameStart.Run("tap Canvas_Normal/StartTap(Clone)/Tap");
            GameStart.Run("wait 1");
            Assert.Null(GameObject.Find("Canvas_Normal/StartTap(Clone)"));
            Assert.True(Global.gameManager.camStartFollow);
            Assert.Contains("Lv.1", ActiveTexts("Canvas_Normal/UIMain(Clone)/BottomLeft"));
            Assert.Empty(ActiveTexts("Canvas_Normal/UIMain(Clone)/TopLeft"));

            // Added straight into the save data; the second boot reads back 7, so quit has to
            // write it into dir.
            PlayerDataManager.instance.PlayerData.resData.AddResCount(101, 7);
            GameStart.Run("quit");

            GameStart.BuildScene();
            GameStart.Run("wait 3");
            Assert.Equal(7, PlayerDataManager.instance.PlayerData.resData.GetResCount(101));
            GameStart.Run("tap Canvas_Normal/StartTap(Clone)/Tap");
            GameStart.Run("wait 1");
            Assert.Equal(new[] { "7" }, ActiveTexts("Canvas_Normal/UIMain(Clone)/TopLeft"));
            GameStart.Run("quit");
        }
        finally
        {
            // Restored before the delete, so later tests save under the module initializer's
            // folder again.
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", old);
            Directory.Delete(dir, true);
        }
    }
}
