using System.Collections;
using System.Linq;
using System.Reflection;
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
        AnimationPlayableManager manager = AnimationPlayableManager.instance;
        manager.Initialize();
        string path = "Build_Res/Buildings/CoinExchange";
        var building = new GameObject("CoinExchange");
        manager.PlayCurAndNext(building, path + "/Start", path + "/Idle", true);
        var items = (IDictionary)Field(manager, "m_AnimationItems");
        var start = (AnimationClipItem)items[path + "/Start"];
        var idle = (AnimationClipItem)items[path + "/Idle"];
        Animator animator = building.GetComponent<Animator>();

        GameStart.Run("wait 0.3");
        Assert.Equal("Start", DrivingClip(animator));
        Assert.Equal(1, start.UseCount);

        GameStart.Run("wait 0.5");
        Assert.Equal("Idle", DrivingClip(animator));
        Assert.Equal(0, start.UseCount);

        GameStart.Run("wait 1.2");
        Assert.Equal("Idle", DrivingClip(animator));
        Assert.Equal(1, idle.UseCount);
    }
}
