/*
 * Checks that a planet's hexsphere JSON parses into PlanetMapData and that PlanetDataMgr derives
 * each tile's lock state and unlock-box payments from that JSON together with the save.
 * InitializePlanet101 builds the scene and initialises the tables. It reads planet 101's JSON
 * through the map table's asset path, points both the player save and PlanetDataMgr at planet 101,
 * and only then calls Initialize. The lock-state test calls it twice so that anything written to
 * the save between the calls is read back. The other test feeds planet 102 a patched JSON and
 * restores the asset bytes afterwards.
 */
using RefData;
using UnityEngine;
using Xunit;

// Planet 101's Hexsphere_json as PlanetMgr.LoadPlanet reads it, and the lock state PlanetDataMgr gives each tile.
[Collection("Game")]
public class PlanetDataTests
{
    /// <summary>
    /// Both curPlanet assignments come before Initialize receives the parsed data. Returning that
    /// data lets callers assert on the raw JSON fields as well as on the manager.
    /// </summary>
    public static PlanetMapData InitializePlanet101()
    {
        GameStart.BuildScene();
        CLRefDataModule.Init();
        string json = ResourcesMgr.Load<TextAsset>(MapTable.MapsByKey(101).Asset + "/Hexsphere_json").text;
        var planetData = JsonUtility.FromJson<PlanetMapData>(json);
        Singleton<PlayerDataManager>.instance.PlayerData.planetMap.curPlanet = 101;
        PlanetDataMgr.instance.curPlanet = 101;
        PlanetDataMgr.instance.Initialize(planetData);
        return planetData;
    }

    [Fact]
    public void AnItemMissingFromTheTableIsSkippedAndTheRestOfThePlanetLoads()
    {
        using var save = new TempSaveFolder();
        GameJobsTests.ClearMessages();
        GameStart.BuildScene();
        GameStart.Run("wait 2");
        TextAsset json = Resources.Load<TextAsset>(MapTable.MapsByKey(102).Asset + "/Hexsphere_json");
        byte[] old = json.m_Bytes;
        const string item = "{\"itemId\": ID, \"qua\": {\"w\": 1}, \"scale\": 1}";
        // Replace swaps every empty items array in the JSON, not only the first, for two entries:
        // 99999, which the test name says the table lacks, and 10001.
        json.m_Bytes = System.Text.Encoding.UTF8.GetBytes(json.text.Replace("\"items\": []", "\"items\": [" + item.Replace("ID", "99999") + ", " + item.Replace("ID", "10001") + "]"));
        bool loaded = false;
        // The finally restores the original bytes even if LoadPlanet throws, so later readers of
        // planet 102 get the unpatched asset.
        try { PlanetMgr.instance.LoadPlanet(102, (planet, born, cam, rot) => loaded = true); }
        finally { json.m_Bytes = old; }
        Assert.True(loaded);
        // One child on tile 2 means the item 99999 was skipped while 10001 was still placed.
        Assert.Equal(1, PlanetMgr.instance.GetTile(2).transform.childCount);
        GameStart.Run("quit");
    }

    [Fact]
    public void InitializeGivesEachTileItsLockStateFromTheJsonAndTheSave()
    {
        using var save = new TempSaveFolder();
        save.Load();
        PlanetMapData planet = InitializePlanet101();
        Assert.Equal(new Vector3(0f, 10f, 0f), planet.playerBornPos);
        Assert.Equal(Quaternion.identity, planet.camRot);
        UnlockBoxMapData box = planet.tiles[0].unlocks[0];
        Assert.Equal(-0.0872f, box.qua.x);
        Assert.Equal(new[] { 5 }, box.unlockTiles);
        Assert.Equal(20001, planet.tiles[2].items[0].itemId);

        // Tile 5 is the tile that box 0 on tile 0 lists in unlockTiles, and it stays locked until
        // Unlock is called. An id such as 99 also reads as locked.
        foreach (int tile in new[] { 1, 2, 3, 4, 6 })
            Assert.True(PlanetDataMgr.instance.IsUnlock(tile));
        Assert.False(PlanetDataMgr.instance.IsUnlock(5));
        Assert.False(PlanetDataMgr.instance.IsUnlock(99));
        // Box 501's first cost is 25, and nothing has been paid toward it for 101 yet.
        Assert.Equal(25, PlanetDataMgr.instance.GetUnlockBoxCostInfo(501)[0].resNum);
        Assert.Equal(0, PlanetDataMgr.instance.GetCostNum(501, 101));

        // Unlock and AddCostNum change the manager's state, and the second InitializePlanet101
        // rebuilds it from the same JSON. Tile 5 being open and the count being 4 afterwards show
        // that Initialize takes both back from the save instead of resetting them.
        PlanetDataMgr.instance.Unlock(5);
        PlanetDataMgr.instance.AddCostNum(501, 101, 4);
        InitializePlanet101();
        Assert.True(PlanetDataMgr.instance.IsUnlock(5));
        Assert.Equal(4, PlanetDataMgr.instance.GetCostNum(501, 101));
    }
}
