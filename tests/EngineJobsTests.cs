/*
 * Checks two engine pieces in the scene the start builds. Delayed tasks from Singleton<TaskMgr>
 * only run while the TaskController object is active. MsgSend's Update broadcast reaches a
 * registered callback once per frame until it unregisters.
 */
using UnityEngine;
using Xunit;

// What the jobs rest on in the scene the start builds: TaskController ticking TaskMgr, MessageMono's broadcasts.
[Collection("Game")]
public class EngineJobsTests
{
    [Fact]
    public void DelayedTaskRunsThroughTheSceneTaskControllerAfterItsDelay()
    {
        GameStart.BuildScene();
        bool ran = false;
        Singleton<TaskMgr>.instance.ExcuteDelayTask(() => ran = true, 0.5f);
        GameStart.Run("wait 0.3");
        Assert.False(ran);
        GameObject controller = GameObject.Find("TaskController");
        controller.SetActive(false);
        GameStart.Run("wait 0.4");
        Assert.False(ran);
        controller.SetActive(true);
        // The 0.3 + 0.4 = 0.7 s on the clock already passed the 0.5 s delay, so one frame with the
        // controller active runs the task: time spent while it was off still counts, only the
        // ticking stopped.
        GameStart.Run("wait 0");
        Assert.True(ran);
    }

    [Fact]
    public void MessageMonoBroadcastsUpdateEachFrameUntilTheListenerUnregisters()
    {
        GameStart.BuildScene();
        int count = 0;
        Callback onUpdate = () => count++;
        MsgSend.RegisterMsg(MsgType.Update, onUpdate);
        int frame = Time.frameCount;
        GameStart.Run("wait 0.2");
        Assert.NotEqual(0, count);
        // One call per frame: the count equals the number of frames the wait ran.
        Assert.Equal(Time.frameCount - frame, count);
        MsgSend.UnregisterMsg(MsgType.Update, onUpdate);
        int heard = count;
        GameStart.Run("wait 0.1");
        Assert.Equal(heard, count);
    }
}
