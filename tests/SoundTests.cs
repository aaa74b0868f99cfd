/*
 * Runs the game scene through GameStart commands and checks sound, pooled effects and building
 * animations played through Playables. xUnit builds a new instance for each test, so every test
 * gets its own GAME_DATA_PATH folder from the constructor. Dispose quits the game, restores the
 * variable and deletes the folder. Private pools are reached by reflection through Field, and
 * DrivingClip reads the graphs recorded in GraphData.s_Playing to find which clip holds the full
 * weight. The "Game" collection keeps these tests from running in parallel with the other classes
 * that share the one game state.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using RefData;
using UnityEngine;
using UnityEngine.Playables;
using Xunit;

// Job 17: sound and music, effects, building animations through Playables.
[Collection("Game")]
public class SoundTests : IDisposable
{
    /// <summary>
    /// A fresh GUID per instance, so two tests never share a data folder or see each other's saves.
    /// </summary>
    readonly string m_Dir = Path.Combine(Path.GetTempPath(), "sound-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Captured before the constructor overwrites it. It may be null when the variable was unset,
    /// and passing null back in Dispose removes the variable again.
    /// </summary>
    readonly string m_OldDir = Environment.GetEnvironmentVariable("GAME_DATA_PATH");

    public SoundTests() { Environment.SetEnvironmentVariable("GAME_DATA_PATH", m_Dir); }

    public void Dispose()
    {
        // Quitting comes first, while the data path still points at m_Dir; only then is the
        // variable restored and the folder removed.
        GameStart.Run("quit");
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", m_OldDir);
        // The Exists check avoids an exception when the test never wrote anything; the delete is
        // recursive.
        if (Directory.Exists(m_Dir)) Directory.Delete(m_Dir, true);
    }

    /// <summary>
    /// GetField returns null for an unknown name, so a misspelt field fails here with a
    /// NullReferenceException rather than an assertion.
    /// </summary>
    static object Field(object o, string name) =>
        o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

    // The clip at full weight in the graph that drives this animator.
    static string DrivingClip(Animator animator)
    {
        // Single throws unless exactly one output across all playing graphs targets this animator,
        // so a leftover graph from an earlier play fails loudly.
        PlayableOutputNode output = GraphData.s_Playing.SelectMany(g => g.outputs).Single(o => o.target == animator);
        PlayableNode mixer = output.source.inputs[0];
        // The match is exact: with weights [0, 1, 0] this gives 1, while a blend such as [0.5,
        // 0.5] gives -1 and so null.
        int i = mixer.weights.IndexOf(1f);
        return i < 0 || mixer.inputs[i] == null ? null : mixer.inputs[i].clip.name;
    }

    [Fact]
    public void AnUnlockedBuildingPlaysStartThenLoopsIdleAndStartCompletesAfterItsLength()
    {
        GameStart.BuildScene();
        GameStart.Run("wait 0.2");
        Animator animator = PlanetMgr.instance.GetTile(7).GetComponentInChildren<Animator>();
        // Before any unlock, the building on tile 7 idles.
        Assert.Equal("Idle", DrivingClip(animator));

        // As UnlockBoxMono does when it opens the building's tile.
        BuildingManager.instance.ShowBuildingUnlockAnimation(7);
        // Clip items are keyed by the building's resource path plus the clip name, as in path +
        // "/Start".
        string path = BuildingTable.BuildingsByKey(40001).Path;
        var items = (IDictionary)Field(AnimationPlayableManager.instance, "m_AnimationItems");
        var start = (AnimationClipItem)items[path + "/Start"];
        GameStart.Run("wait 0.3");
        // Partway through, Start drives the animator and its pooled item counts one use.
        Assert.Equal(("Start", 1), (DrivingClip(animator), start.UseCount));
        GameStart.Run("wait 0.7");
        // After one second in all, Start has ended, its use count is back to 0 and Idle drives
        // again.
        Assert.Equal(("Idle", 0), (DrivingClip(animator), start.UseCount));
        GameStart.Run("wait 1.0");
        // Still Idle a second later, so Idle keeps looping rather than stopping at its end.
        Assert.Equal("Idle", DrivingClip(animator));
        // The script, the mixer and the one clip playing: recycled clips leave the graph.
        Assert.Equal(3, GraphData.s_Playing.Single(g => g.outputs.Any(o => o.target == animator)).nodes.Count);
    }

    static Animator BootBuilding(out string path)
    {
        GameStart.BuildScene();
        GameStart.Run("wait 0.2");
        path = BuildingTable.BuildingsByKey(40001).Path;
        return PlanetMgr.instance.GetTile(7).GetComponentInChildren<Animator>();
    }

    [Fact]
    public void AClipThatCannotLoadPlaysNothingAndLeavesTheBuildingOnItsAnimation()
    {
        // Shared setup: a booted scene with the building on tile 7, plus that building's clip
        // path.
        Animator animator = BootBuilding(out string path);
        AnimationPlayableManager.instance.PlayAnimation(animator.gameObject, path + "/Missing");
        // A valid current clip paired with a missing next one must not start the current one
        // either.
        AnimationPlayableManager.instance.PlayCurAndNext(animator.gameObject, path + "/Start", path + "/Missing", true);
        var items = (IDictionary)Field(AnimationPlayableManager.instance, "m_AnimationItems");
        Assert.Equal(("Idle", 0), (DrivingClip(animator), ((AnimationClipItem)items[path + "/Start"]).UseCount));
    }

    [Fact]
    public void AClipAddedAfterAnEarlierOneIsRecycledDrivesTheAnimatorFromItsOwnSlot()
    {
        Animator animator = BootBuilding(out string path);
        var graphs = (IDictionary)Field(AnimationPlayableManager.instance, "m_PlayableItems");
        // Graph items are keyed by the GameObject's instance id.
        var item = (PlayableGraphItem)graphs[animator.gameObject.GetInstanceID()];
        // Start takes a slot first, so Make is given a different input; DrivingClip then passes
        // only if the full weight sits on the input that holds Make.
        item.AddAnimationClip(Resources.Load<AnimationClip>(path + "/Start"));
        item.Play(Resources.Load<AnimationClip>(path + "/Make"));
        Assert.Equal("Make", DrivingClip(animator));
    }

    [Fact]
    public void TheGraphOfADestroyedBuildingIsDestroyedAndForgottenAtTheNextSweep()
    {
        Animator animator = BootBuilding(out _);
        int id = animator.gameObject.GetInstanceID();
        // Unity destroys objects at the end of the frame, so the "wait 0" that follows is needed
        // before the object is really gone.
        UnityEngine.Object.Destroy(animator.gameObject);
        GameStart.Run("wait 0");
        // One manager update is driven directly; the assertions expect the sweep to run inside it.
        AnimationPlayableManager.instance.Update(10f, 10f);
        var graphs = (IDictionary)Field(AnimationPlayableManager.instance, "m_PlayableItems");
        Assert.False(graphs.Contains(id));
        // ReferenceEquals compares the C# objects themselves; Unity's == would treat the destroyed
        // animator as null.
        Assert.DoesNotContain(GraphData.s_Playing, g => g.outputs.Any(o => ReferenceEquals(o.target, animator)));
    }

    [Fact]
    public void SfxMgrCreatesTheEffectOfAnSfxRowAndRecyclesItAfterItsLifetime()
    {
        // A fresh SfxMgr, as at a program start: pools from an earlier scene hold destroyed effects.
        typeof(Singleton<SfxMgr>).GetField("_g_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        GameStart.BuildScene();
        GameStart.Run("wait 0");
        SfxMono made = null;
        // The callback hands back the spawned effect; row 1 spawns a Hit clone at the given
        // position.
        SfxMgr.instance.CreateSfx(1, new Vector3(1f, 2f, 3f), Quaternion.identity, s => made = s);
        Assert.Equal("Hit(Clone)", made.name);
        Assert.Equal(new Vector3(1f, 2f, 3f), made.transform.position);

        GameStart.Run("wait 0.5");
        Assert.True(made.gameObject.activeSelf);
        GameStart.Run("wait 1.0");
        // Active at 0.5 s and inactive by 1.5 s, so the row's lifetime ends between the two.
        Assert.False(made.gameObject.activeSelf);

        SfxMono again = null;
        SfxMgr.instance.CreateSfx(1, Vector3.zero, Quaternion.identity, s => again = s);
        // The expired effect comes back from the pool as the same object and is reactivated.
        Assert.Same(made, again);
        Assert.True(again.gameObject.activeSelf);
        SfxMgr.instance.CreateSfx(7, Vector3.zero, Quaternion.identity, s => again = null);
        // The callback for row 7 did not run during the call, so again keeps its earlier value.
        Assert.NotNull(again);
    }

    // A booted scene on a fresh save; GameEntry has started the loop sound 61.
    static Transform Boot()
    {
        GameStart.BuildScene();
        GameStart.Run("wait 0.5");
        return GameObject.Find("Audio Root").transform;
    }

    /// <summary>
    /// Relies on PlaySound's returned id being the child index of its source under Audio Root.
    /// </summary>
    static AudioSource Source(Transform root, int id) => root.GetChild(id).GetComponent<AudioSource>();

    [Fact]
    public void PlaySoundOfAMusicIdPlaysItsRouteOnAPooledSourceFreedAfterTheClipsLengthWhileTheLoopPlaysOn()
    {
        Transform root = Boot();
        // Right after boot the looping sound is the only source that is playing.
        AudioSource loop = root.GetComponentsInChildren<AudioSource>().Single(s => s.isPlaying);
        Assert.Equal(("Sound_61", true), (loop.clip.name, loop.loop));
        int id = SoundManager.instance.PlaySound(97);
        int sources = root.childCount;
        AudioSource src = Source(root, id);
        Assert.Equal(("Sound_97", true), (src.clip.name, src.isPlaying));
        GameStart.Run("wait 0.3");
        Assert.True(src.isPlaying);
        GameStart.Run("wait 0.6");
        // The clip ends between 0.3 s and 0.9 s; the source is stopped and its clip cleared, while
        // the loop goes on.
        Assert.False(src.isPlaying);
        Assert.Null(src.clip);
        Assert.True(loop.isPlaying);

        // The freed source is reused and gets the same id; an unknown id such as 9999 returns 0.
        Assert.Equal(id, SoundManager.instance.PlaySound(97));
        Assert.Equal(0, SoundManager.instance.PlaySound(9999));
        // Neither call created a new child.
        Assert.Equal(sources, root.childCount);
        Assert.Equal(("Sound_97", "Sound_61"), (src.clip.name, loop.clip.name));
    }

    [Fact]
    public void ASoundThatFinishesIsFreedThoughANameThatFailedToLoadIsCached()
    {
        Transform root = Boot();
        SoundManager.instance.PlaySound("Audio/Missing");
        // The earlier failed load of "Audio/Missing" must not keep this later source from being
        // freed once its clip ends.
        AudioSource src = Source(root, SoundManager.instance.PlaySound(97));
        GameStart.Run("wait 0.9");
        Assert.Null(src.clip);
    }

    [Fact]
    public void TriggerCycleAudioStartsOverOnANewShorterListAndPlaysNothingOnAnEmptyOne()
    {
        Transform root = Boot();
        var cycle = new TriggerCycleAudio();
        cycle.Setup(new[] { 131, 132, 133, 134 });
        for (int i = 0; i < 3; i++) cycle.Play(Vector3.zero);
        cycle.Setup(new[] { 131, 132 });
        cycle.Play(Vector3.zero);
        cycle.Setup(new int[0]);
        cycle.Play(Vector3.zero);
        // Three plays on four ids give 131, 132 and 133. The shorter list restarts at 131, and the
        // empty list plays nothing, so the sorted names are 131, 131, 132, 133.
        Assert.Equal(new[] { "Sound_131", "Sound_131", "Sound_132", "Sound_133" }, root.GetComponentsInChildren<AudioSource>()
            .Where(s => s.isPlaying && !s.loop).Select(s => s.clip.name).OrderBy(n => n));
    }

    [Fact]
    public void MuteMusicMutesLoopingSourcesAndMuteSoundTheOthersNowAndLater()
    {
        Transform root = Boot();
        AudioSource loop = root.GetComponentsInChildren<AudioSource>().Single(s => s.isPlaying);
        AudioSource first = Source(root, SoundManager.instance.PlaySound(97));

        SoundManager.instance.MuteMusic(true);
        // MuteMusic reaches only looping sources, so the one-shot stays audible.
        Assert.Equal((true, false), (loop.mute, first.mute));
        SoundManager.instance.MuteSound(true);
        AudioSource second = Source(root, SoundManager.instance.PlaySound(97));
        // first is still playing, so the second sound takes another source.
        Assert.NotSame(first, second);
        // MuteSound mutes both the one-shot already playing and the one started after it.
        Assert.Equal((true, true), (first.mute, second.mute));

        SoundManager.instance.MuteMusic(false);
        PlaySoundParams music = SoundManager.instance.AllocateParams();
        music.Loop = true;
        AudioSource again = Source(root, SoundManager.instance.PlaySound(61, music));
        // With music unmuted, a new looping play is not muted, while the one-shot stays muted
        // until MuteSound(false).
        Assert.Equal((false, false, true), (loop.mute, again.mute, second.mute));
        SoundManager.instance.MuteSound(false);
        Assert.False(second.mute);
    }

    [Fact]
    public void FlyingBlocksPlayTheThrowSoundsOfTheirList()
    {
        Transform root = Boot();
        Transform player = BuildingManager.instance.player;
        BlockManager.instance.ShowObjectToTarget(10, 101, 1, player.position, player.position + Vector3.up, Vector3.up, player, Vector3.zero, 0.05f, (id, n) => { });
        GameStart.Run("wait 0.5");
        // Sources are picked by having a clip rather than by playing, so a throw sound that has
        // already ended still counts until its source is freed.
        Assert.Equal(new[] { "Sound_131", "Sound_132" }, root.GetComponentsInChildren<AudioSource>()
            .Where(s => s.clip != null && !s.loop).Select(s => s.clip.name).OrderBy(n => n));
    }
}
