using System.Collections;
using System.Linq;
using System.Reflection;
using RefData;
using UnityEngine;
using UnityEngine.Playables;
using Xunit;

// Job 17: sound and music, effects, building animations through Playables.
[Collection("Game")]
public class SoundTests
{
    static object Field(object o, string name) =>
        o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

    // The clip at full weight in the graph that drives this animator.
    static string DrivingClip(Animator animator)
    {
        PlayableOutputNode output = GraphData.s_Playing.SelectMany(g => g.outputs).Single(o => o.target == animator);
        PlayableNode mixer = output.source.inputs[0];
        int i = mixer.weights.IndexOf(1f);
        return i < 0 || mixer.inputs[i] == null ? null : mixer.inputs[i].clip.name;
    }

    [Fact]
    public void BuildingPlaysStartThenLoopsIdleAndStartCompletesAfterItsLength()
    {
        GameStart.BuildScene();
        GameStart.Run("wait 0");
        AnimationPlayableManager manager = AnimationPlayableManager.instance;
        string path = BuildingTable.BuildingsByKey(40001).Path;
        var building = new GameObject("CoinExchange");
        manager.PlayCurAndNext(building, path + "/Start", path + "/Idle", true);
        var items = (IDictionary)Field(manager, "m_AnimationItems");
        var start = (AnimationClipItem)items[path + "/Start"];
        var idle = (AnimationClipItem)items[path + "/Idle"];
        Animator animator = building.GetComponent<Animator>();

        GameStart.Run("wait 0.3");
        Assert.Equal("Start", DrivingClip(animator));
        Assert.Equal(1, start.UseCount);

        GameStart.Run("wait 0.7");
        Assert.Equal("Idle", DrivingClip(animator));
        Assert.Equal(0, start.UseCount);

        GameStart.Run("wait 1.0");
        Assert.Equal("Idle", DrivingClip(animator));
        Assert.Equal(1, idle.UseCount);
    }

    [Fact]
    public void SfxMgrCreatesTheEffectOfAnSfxRowAndRecyclesItAfterItsLifetime()
    {
        GameStart.BuildScene();
        GameStart.Run("wait 0");
        SfxMono made = null;
        SfxMgr.instance.CreateSfx(1, new Vector3(1f, 2f, 3f), Quaternion.identity, s => made = s);
        Assert.Equal("Hit(Clone)", made.name);
        Assert.Equal(new Vector3(1f, 2f, 3f), made.transform.position);

        GameStart.Run("wait 0.5");
        Assert.True(made.gameObject.activeSelf);
        GameStart.Run("wait 1.0");
        Assert.False(made.gameObject.activeSelf);

        SfxMono again = null;
        SfxMgr.instance.CreateSfx(1, Vector3.zero, Quaternion.identity, s => again = s);
        Assert.Same(made, again);
        Assert.True(again.gameObject.activeSelf);
        SfxMgr.instance.CreateSfx(7, Vector3.zero, Quaternion.identity, s => again = null);
        Assert.NotNull(again);
    }
}
