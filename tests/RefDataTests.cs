using System.Linq;
using RefData;
using UnityEngine;
using Xunit;

// The tables as GameEntry loads them: every Register ran in the start's [RuntimeInitializeOnLoadMethod] pass, then Init.
[Collection("Game")]
public class RefDataTests
{
    public RefDataTests()
    {
        GameStart.BuildScene();
        CLRefDataModule.Init();
        CLRefDataModule.Init(null);
    }

    [Fact]
    public void EveryTableFindsItsRowsByKey()
    {
        Assert.Equal("Build_Res/Weapons/Weapon_2002", ItemTable.ItemsByKey(2002).Mode);
        Building coin = BuildingTable.BuildingsByKey(40001);
        Assert.Equal((1, 1, 101, 10), (coin.Type, coin.ChildType, coin.ItemCost(0).Value.ItemId, coin.ItemCost(0).Value.ItemNum));
        Assert.Equal("Audio/Sound_61", MusicTable.MusicsByKey(61).Route);
        Assert.Equal("Build_Res/Sfx/WakeFlame", SFXTable.SFXsByKey(15).Route);
        Assert.Equal(EnumraceType.human, RoleTable.RolesByKey(1001).RaceType);
        Assert.Equal("Build_Res/Planets/Planet_101", MapTable.MapsByKey(101).Asset);
        SceneItem ore = SceneItemTable.SceneItemsByKey(20001);
        Assert.Equal((EnumplantType.ore, 103, 3001, 7, 13), (ore.PlantType, ore.ItemID, ore.ToolLevel, ore.HittedAudiosLength, ore.HittedAudios(6)));
        Assert.Equal(3f, MonsterTable.MonstersByKey(1).AtkRange);
        Assert.Equal(2, EquipmentTable.EquipmentsByKey(3002).ToolLevel);
    }

    [Fact]
    public void AMissingKeyIsNotContainedAndFallsBackToTheFirstRow()
    {
        Assert.False(ItemTable.ContainsKey(7) || BuildingTable.ContainsKey(7) || MusicTable.ContainsKey(0) || SFXTable.ContainsKey(7)
            || RoleTable.ContainsKey(7) || MapTable.ContainsKey(7) || SceneItemTable.ContainsKey(7));
        Assert.Equal(1, ItemTable.ItemsByKey(7).Id);
        Assert.Equal(40001, BuildingTable.BuildingsByKey(7).Id);
        Assert.Equal(1, MusicTable.MusicsByKey(0).ID);
        Assert.Equal(1, SFXTable.SFXsByKey(7).SfxId);
        Assert.Equal(1001, RoleTable.RolesByKey(7).RoleId);
        Assert.Equal(101, MapTable.MapsByKey(7).Id);
        Assert.Equal(10001, SceneItemTable.SceneItemsByKey(7).Id);
        Assert.Equal(1, MonsterTable.MonstersByKey(7).MonsterId);
        Assert.Equal(1001, EquipmentTable.EquipmentsByKey(7).Id);
    }

    // The ids one table or the planet names are rows of the table they point into.
    [Fact]
    public void EveryIdTheDataNamesHasItsRow()
    {
        var planet = JsonUtility.FromJson<PlanetMapData>(Resources.Load<TextAsset>(MapTable.MapsByKey(101).Asset + "/Hexsphere_json").text);
        foreach (var item in planet.tiles.SelectMany(t => t.items))
        {
            Assert.True(SceneItemTable.ContainsKey(item.itemId), "scene item " + item.itemId);
            SceneItem row = SceneItemTable.SceneItemsByKey(item.itemId);
            Assert.True(ItemTable.ContainsKey(row.ItemID), "item " + row.ItemID);
            Assert.True(SFXTable.ContainsKey(row.Sfxid), "sfx " + row.Sfxid);
            for (int j = 0; j < row.HittedAudiosLength; j++)
                Assert.True(MusicTable.ContainsKey(row.HittedAudios(j)), "music " + row.HittedAudios(j));
            if (row.PlantType == EnumplantType.monster)
                Assert.Equal(row.PlantId, MonsterTable.MonstersByKey(row.PlantId).MonsterId);
        }
        foreach (int weapon in new WeaponData().GetAllWeaponOriginalIds())
            for (int level = 0; level < 3; level++)
            {
                Assert.True(ItemTable.ContainsKey(weapon + level), "weapon " + (weapon + level));
                Assert.Equal(weapon + level, EquipmentTable.EquipmentsByKey(weapon + level).Id);
            }
        Assert.True(MusicTable.ContainsKey(SFX_Building.exchange));
    }
}
