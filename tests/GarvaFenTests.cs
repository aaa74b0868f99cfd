/*
 * Exercises the GarvaFen framework apart from the game. Test subclasses fill in its abstract
 * scene, window, monitor, resource and ref-set types, and each records its callbacks in a log list
 * shared with the test. The tests step frames through EngineLoop and compare the logs with the
 * expected order. The constructor empties the scene and adds a TestMonoMain, whose fixed version
 * numbers the version-judge checks compare against. The tests cover mono task queues and their
 * timing, process monitoring, UI sorting orders, scene switching, ref-set loading, grid and
 * version widgets, camera moves, protocol dispatch and DOTween wait instructions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ALBasicProtocolPack;
using DG.Tweening;
using GarvaFen;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace GarvaFenTesting
{
    // The framework's abstract parts, handed in as a caller would.
    public class TestMonoMain : _AALMonoMain
    {
        /// <summary>
        /// Fixed version numbers that the version-judge objects in Job 27 are compared with.
        /// </summary>
        public override int curVersionNum => 5;
        public override int curServerVersionNum => 3;
        public override int curHotfixVersionNum => 2;
    }

    public class TestMonitor : _IALProcessMonitor
    {
        public List<string> log = new List<string>();
        public long monitorTimeMS(string _processTag) => 0;
        /// <summary>
        /// Logs the tag, the task index and whether the reported cost reached 500 ms, which the 550
        /// ms sleep in Job 23 ensures.
        /// </summary>
        public void onTimeout(long _costTimeMS, string _processTag, string _taskIdx) => log.Add($"timeout {_processTag} {_taskIdx} {_costTimeMS >= 500}");
        public void onTimeoutDone(long _costTimeMS, string _processTag, string _taskIdx) => log.Add("timeoutDone");
        public void onErr(long _costTimeMS, string _processTag, string _taskIdx, Exception _ex) => log.Add("err " + _ex.Message);
    }

    public class TestSubScene : _AALBasicSubContainerScene
    {
        public List<string> log;
        string m_Name;
        /// <summary>
        /// Takes the caller's log list, so the callbacks of several scenes land in order in one
        /// list.
        /// </summary>
        public TestSubScene(int _id, string _name, List<string> _log) : base(_id) { m_Name = _name; log = _log; }
        // Loading takes a frame, as a real scene's would.
        protected override void _onEnterScene() { log.Add("enter " + m_Name); ALCommonTaskController.CommonActionAddNextFrameTask(_dealInitDone); }
        protected override void _onShowScene() => log.Add("show " + m_Name);
        protected override void _onHideScene() => log.Add("hide " + m_Name);
        protected override void _doQuitScene() => log.Add("quit " + m_Name);
    }

    public class TestDiscardScene : TestSubScene
    {
        public TestDiscardScene(int _id, List<string> _log) : base(_id, "D", _log) { }
        /// <summary>
        /// A scene so marked is quit when switched away from and entered afresh the next time.
        /// </summary>
        public override bool needDiscardOnSwitch => true;
    }

    public class CountTask : _IALBaseMonoTask
    {
        public int count;
        /// <summary>
        /// Adds one for each deal; one instance is queued 1000 times from four threads in one test.
        /// </summary>
        public void deal() => Interlocked.Increment(ref count);
    }

    public class TestAddScene : _AALBasicAddContainerScene
    {
        public List<string> log;
        public TestAddScene(int _id, List<string> _log) : base(_id) { log = _log; }
        /// <summary>
        /// Init completes at once here, while TestSubScene finishes a frame later.
        /// </summary>
        protected override void _onEnterScene() { log.Add("enter add"); _dealInitDone(); }
        protected override void _onShowScene() => log.Add("show add");
        protected override void _onHideScene() => log.Add("hide add");
        protected override void _doQuitScene() => log.Add("quit add");
        protected override void _onSwitchScene(_AALBasicSubContainerScene _tarScene) { }
        protected override void _onSwitchSceneDone(_AALBasicSubContainerScene _tarScene) { }
    }

    public class TestContainer : _AALBasicSceneContainer
    {
        public List<string> log;
        public TestContainer(List<string> _log) : base(1) { log = _log; }
        protected override void _onEnterScene() => _dealInitDone();
        protected override void _dealQuitScene() => log.Add("quit container");
        /// <summary>
        /// Logs the target's type id before and after each switch, bracketing the sub-scenes'
        /// callbacks.
        /// </summary>
        protected override void _onSwitchScene(_AALBasicSubContainerScene _tarScene) => log.Add("switch " + _tarScene.sceneTypeId);
        protected override void _onSwitchSceneDone(_AALBasicSubContainerScene _tarScene) => log.Add("switched " + _tarScene.sceneTypeId);
    }

    public class TestWnd : _AALBasicLoadUIWndBasicClass
    {
        public List<string> log;
        string m_Name;
        public TestWnd(string _name, List<string> _log) { m_Name = _name; log = _log; }
        /// <summary>
        /// Loading finishes a frame after it starts, so the window's show comes at least a frame
        /// later.
        /// </summary>
        protected override void _onLoad() { log.Add("load " + m_Name); ALCommonTaskController.CommonActionAddNextFrameTask(_dealLoadDone); }
        protected override void _onShowWnd() => log.Add("show " + m_Name);
        protected override void _onHideWnd() => log.Add("hide " + m_Name);
        protected override void _onDiscard() => log.Add("discard " + m_Name);
    }

    public class TestRef : _IALBasicRefObj
    {
        public long id;
        public string name;
        public long _refId => id;
    }

    public class TestRefSet : _TALSOBasicRefSet<TestRef> { }

    public class TestResCore : _AALResourceCore
    {
        public Dictionary<string, UnityEngine.Object[]> bundles = new Dictionary<string, UnityEngine.Object[]>();
        /// <summary>
        /// Gives null when nothing is registered for the path, which the late-init case in Job 26
        /// relies on.
        /// </summary>
        protected override ALAssetBundleObj _loadAssetBundle(string _assetPath) =>
            bundles.TryGetValue(_assetPath, out var assets) ? new ALAssetBundleObj(assets) : null;
    }

    public class TestRefCore : _ATALBasicRefSetCore<TestRef>
    {
        public TestResCore res = new TestResCore();
        public string objName = "refs";
        /// <summary>
        /// init loads _assetPath through res and looks in it for the object named _objName; another
        /// name makes init fail.
        /// </summary>
        protected override _AALResourceCore _resCore => res;
        protected override string _assetPath => "ref/test.unity3d";
        protected override string _objName => objName;
    }

    public class TestSubOrder : _IALBasicProtocolSubOrderInterface
    {
        public byte payload;
        /// <summary>
        /// By the time this runs the dealer has taken the sub-order byte, so for {3, 42} it reads
        /// 42.
        /// </summary>
        public void dealProtocol(_IALProtocolDealer _dealer, ALProtocolBuf _msgBuffer) => payload = _msgBuffer.get();
        /// <summary>
        /// Registered under main order 1, sub-order 3.
        /// </summary>
        public byte getMainOrder() => 1;
        public byte getSubOrder() => 3;
    }

    public class TestCoroutineMono : MonoBehaviour { }

    [Collection("Game")]
    public class GarvaFenTests
    {
        public GarvaFenTests()
        {
            // Every test starts from an empty scene with a single Main object carrying
            // TestMonoMain.
            EngineLoop.DestroyScene();
            new GameObject("Main").AddComponent<TestMonoMain>();
        }

        static void Frames(int n)
        {
            for (int i = 0; i < n; i++) EngineLoop.Frame();
        }

        // Job 22
        [Fact]
        public void MonoTasksRunInUpdateLateFixedOrderAndAfterTheirDelays()
        {
            var log = new List<string>();
            // One frame first, so f0 marks a settled frame and tasks added now run in frame f0 +
            // 1.
            EngineLoop.Frame();
            int f0 = Time.frameCount;
            ALCommonStepActionMonoTask.addLaterMonoTask(() => log.Add("late " + (Time.frameCount - f0)), null, null, false);
            ALCommonStepActionMonoTask.addMonoTask(() => log.Add("update " + (Time.frameCount - f0)), null, null, false);
            ALCommonStepActionMonoTask.addFixedMonoTask(() =>
            {
                int f = Time.frameCount;
                // Added in a fixed step, before this frame's Update.
                ALCommonStepActionMonoTask.addMonoTask(() => log.Add("same frame " + (Time.frameCount == f)), null, null, false);
                ALCommonStepActionMonoTask.addNextFrameTask(() => log.Add("next frame " + (Time.frameCount == f + 1)), null);
            }, null, null, false);
            var counter = new ALStepCounter();
            counter.chgTotalStepCount(1);
            counter.regAllDoneDelegate(() => log.Add("counted"));
            // Finishes the counter's only step, firing counted; the last assert puts it between
            // the frame's Update and LateUpdate tasks.
            ALStepCounterAddStepMonoTask.addStep(counter);
            EngineLoop.Frame();
            float t0 = Time.realtimeSinceStartup;
            ALCommonStepActionMonoTask.addMonoTask(() => log.Add("real " + (Time.realtimeSinceStartup - t0 >= 0.2f)), null, null, false, 0.2f);
            // At half speed 0.2 s of scaled time is about 0.4 s of real time.
            Time.timeScale = 0.5f;
            try
            {
                // The 0.33 s check leaves room under the roughly 0.4 s of real time at half speed.
                ALCommonStepActionMonoTask.addScaleTimeDelayMonoTask(() => log.Add("scaled " + (Time.realtimeSinceStartup - t0 >= 0.33f)), null, null, false, 0.2f);
                // 0.6 s covers both delays; the finally puts timeScale back so later tests run at
                // full speed.
                EngineLoop.RunSeconds(0.6);
            }
            finally { Time.timeScale = 1f; }
            // Whether the first fixed step falls before the first Update depends on the clock.
            Assert.Equal(new[] { "counted", "late 1", "next frame True", "real True", "same frame True", "scaled True", "update 1" }, log.OrderBy(x => x, StringComparer.Ordinal));
            // Ordered only where the framework fixes the order: Update tasks, then step counters,
            // then LateUpdate tasks.
            Assert.True(log.IndexOf("update 1") < log.IndexOf("counted") && log.IndexOf("counted") < log.IndexOf("late 1"));
        }

        // Job 23
        [Fact]
        public void ProcessStepTaskReportsItsTimeoutAndErrorsToItsMonitor()
        {
            var monitor = new TestMonitor();
            var log = new List<string>();
            // Sleeps 550 ms and succeeds: the monitor logs a timeout for tag load and index 2,
            // then timeoutDone, and done still runs.
            var slow = new ALProcessStepFuncMonoTask(() => { Thread.Sleep(550); return true; }, "load", 2, () => log.Add("done"), () => log.Add("fail"));
            slow.setMonoTaskMonitor(monitor);
            // Throws: the monitor logs the message, and with the last argument true the fail
            // action is followed by done, giving fail2, done2.
            var broken = new ALProcessStepFuncMonoTask(() => throw new InvalidOperationException("boom"), "parse", 3, () => log.Add("done2"), () => log.Add("fail2"), true);
            broken.setMonoTaskMonitor(monitor);
            ALMonoTaskMgr.instance.addMonoTask(slow);
            ALMonoTaskMgr.instance.addMonoTask(broken);
            EngineLoop.Frame();
            Assert.Equal(new[] { "timeout load 2 True", "timeoutDone", "err boom" }, monitor.log);
            Assert.Equal(new[] { "done", "fail2", "done2" }, log);
        }

        /// <summary>
        /// Each node gets its own Canvas, whose sortingOrder the test reads.
        /// </summary>
        static T Node<T>(string name, Transform parent) where T : Component
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent);
            go.AddComponent<Canvas>();
            return go.AddComponent<T>();
        }

        // Job 24
        [Fact]
        public void UILayerNodesTakeSortingOrdersFromTheMgrAndGiveThemBack()
        {
            var wnd = Node<ALUILayerCanvasNodeMono>("Wnd", null);
            wnd.addOrderInLayer = 5;
            var child = Node<ALUILayerCanvasChildNodeMono>("Child", wnd.transform);
            child.addOrderInLayer = 3;
            var wnd2 = Node<ALUILayerCanvasNodeMono>("Wnd2", null);
            var dyn = Node<ALUILayerCanvasDynamicParentNodeMono>("Dyn", wnd2.transform);
            var item = Node<ALUILayerCanvasDynamicStaticNodeMono>("Item", dyn.transform);
            item.additionLayer = 2;
            // After two frames, windows hold slots 100 apart starting at 100: Wnd 100 + 5 = 105,
            // its child 105 + 3 = 108, Wnd2 200, and the item under Dyn ends 12 above its window
            // at 212.
            Frames(2);
            Assert.Equal(105, wnd.GetComponent<Canvas>().sortingOrder);
            Assert.Equal(108, child.GetComponent<Canvas>().sortingOrder);
            Assert.Equal(200, wnd2.GetComponent<Canvas>().sortingOrder);
            Assert.Equal(212, item.GetComponent<Canvas>().sortingOrder);

            // Destroying Wnd gives its slot back, so Wnd3 gets 100 while Wnd2 keeps 200.
            UnityEngine.Object.Destroy(wnd.gameObject);
            Frames(1);
            var wnd3 = Node<ALUILayerCanvasNodeMono>("Wnd3", null);
            Frames(2);
            Assert.Equal(100, wnd3.GetComponent<Canvas>().sortingOrder);
        }

        // Job 25
        [Fact]
        public void SceneContainerSwitchesSubScenesAndTheirWindows()
        {
            var log = new List<string>();
            var container = new TestContainer(log);
            var a = new TestSubScene(2, "A", log);
            var b = new TestAddScene(3, log);
            var wnd = new TestWnd("W", log);
            var inner = new TestWnd("I", log);
            container.enterScene();
            // A's enter takes a frame, so A done and switched 2 come in the frames that follow.
            container.showMainScene(a, () => log.Add("A done"));
            Frames(2);
            container.showAddWnd(wnd, () => log.Add("W done"));
            Frames(2);
            // Switching hides A and its window W; b's callback starts loading I, whose show comes
            // after switched 3 because loading takes a frame.
            container.showMainScene(b, () => b.showAddWnd(inner, () => log.Add("I done")));
            Frames(2);
            container.showMainScene(a, () => log.Add("A again"));
            // Sub-scenes quit first, and each scene discards its windows just before its own quit:
            // quit A, discard I, quit add, discard W, quit container.
            container.quitScene();
            Assert.Equal(new[] {
                "switch 2", "enter A", "show A", "A done", "switched 2",
                "load W", "show W", "W done",
                "switch 3", "hide A", "hide W", "enter add", "show add", "load I", "switched 3", "show I", "I done",
                "switch 2", "hide I", "hide add", "show A", "A again", "switched 2",
                "quit A", "discard I", "quit add", "discard W", "quit container" }, log);
        }

        [Fact]
        public void DiscardOnSwitchSceneIsQuitAtTheNextSwitchAndEnteredAfresh()
        {
            var log = new List<string>();
            var container = new TestContainer(log);
            var a = new TestSubScene(2, "A", log);
            var d = new TestDiscardScene(4, log);
            container.showMainScene(d, null);
            Frames(1);
            // Leaving D hides it and then quits it before A enters; coming back enters D afresh
            // rather than only showing it.
            container.showMainScene(a, null);
            Frames(1);
            container.showMainScene(d, () => log.Add("D again"));
            Frames(1);
            Assert.Equal(new[] {
                "switch 4", "enter D", "show D", "switched 4",
                "switch 2", "hide D", "quit D", "enter A", "show A", "switched 2",
                "switch 4", "hide A", "enter D", "show D", "D again", "switched 4" }, log);
        }

        [Fact]
        public void AddContainerShowsItsMainSceneAgainAfterItWasHidden()
        {
            var log = new List<string>();
            var add = new TestAddScene(3, log);
            var a = new TestSubScene(2, "A", log);
            // add itself is never entered; after hideScene, showing A again only shows it, and the
            // callback runs at once with no frame in between.
            add.showMainScene(a, null);
            Frames(1);
            add.hideScene(null);
            add.showMainScene(a, () => log.Add("A again"));
            Assert.Equal(new[] { "enter A", "show A", "hide A", "show A", "A again" }, log);
        }

        [Fact]
        public void TasksQueuedFromManyThreadsAllRunAndAFailingTaskStopsNoOther()
        {
            var task = new CountTask();
            var threads = new List<Thread>();
            for (int i = 0; i < 4; i++)
            {
                // 4 threads × 250 adds of one task = 1000 deals in the next frame.
                var th = new Thread(() => { for (int j = 0; j < 250; j++) ALMonoTaskMgr.instance.addMonoTask(task); });
                threads.Add(th);
                th.Start();
            }
            threads.ForEach(th => th.Join());
            var log = new List<string>();
            // With the last argument true, the throwing task logs fail then done, and the
            // following task still runs in the same frame.
            ALCommonStepActionMonoTask.addMonoTask(() => throw new Exception("bad"), () => log.Add("done"), () => log.Add("fail"), true);
            ALCommonStepActionMonoTask.addMonoTask(() => log.Add("next"), null, null, false);
            EngineLoop.Frame();
            Assert.Equal(1000, task.count);
            Assert.Equal(new[] { "fail", "done", "next" }, log);
        }

        // Job 26
        [Fact]
        public void RefSetCoreGivesItsObjectsById()
        {
            // The set's name matches the core's objName, refs, and each TestRef is found by its
            // id.
            var set = new TestRefSet { name = "refs", refList = new List<TestRef> { new TestRef { id = 7, name = "seven" }, new TestRef { id = 9, name = "nine" } } };
            var core = new TestRefCore();
            core.res.bundles["ref/test.unity3d"] = new UnityEngine.Object[] { set };
            bool done = false;
            // init finishes before returning, so done and isInit can be checked right away; an
            // unknown id such as 8 gives null.
            core.init(() => done = true, (t, o) => throw new Exception("failed"));
            Assert.True(done && core.isInit);
            Assert.Equal("nine", core.getRef(9).name);
            Assert.Null(core.getRef(8));

            var missing = new TestRefCore { objName = "other" };
            missing.res.bundles["ref/test.unity3d"] = new UnityEngine.Object[] { set };
            Type failed = null;
            // other is not in the bundle: init reports failure with the element type TestRef and
            // never calls its success action, so done stays true.
            missing.init(() => done = false, (t, o) => failed = t);
            Assert.Equal(typeof(TestRef), failed);
            Assert.True(done);

            // A bundle missing at the first init is loaded by a later one.
            var late = new TestRefCore();
            // Fails while the path has no bundle; the second init, after the bundle is added,
            // loads it, even with null callbacks.
            late.init(null, (t, o) => { });
            late.res.bundles["ref/test.unity3d"] = new UnityEngine.Object[] { set };
            late.init(null, null);
            Assert.Equal("nine", late.getRef(9)?.name);
        }

        // Job 27
        [Fact]
        public void GridWindowVersionJudgeAndExchangeWindowWork()
        {
            var gridGo = new GameObject("Grid", typeof(RectTransform));
            var layout = gridGo.AddComponent<GridLayoutGroup>();
            // Two columns of 100 × 100 cells: 3 items make 2 rows, so after two frames the grid is
            // 2 × 100 = 200 high, with no spacing or padding.
            layout.constraintCount = 2;
            var template = new GameObject("Item", typeof(RectTransform)).AddComponent<ALTestItemMono>();
            template.gameObject.SetActive(false);
            var grid = gridGo.AddComponent<ALTestGridMono>();
            grid.grid = layout;
            grid.itemTemplate = template;
            var items = new List<ALTestItem>();
            for (int i = 0; i < 3; i++) items.Add(new ALTestItem(grid.addItem()));
            Frames(2);
            Assert.Equal(200f, gridGo.GetComponent<RectTransform>().sizeDelta.y);
            // hideWnd deactivates at once; discard removes the item's object a frame later,
            // leaving 2 of the 3 children.
            items[0].hideWnd();
            Assert.False(items[0].getGameObj().activeSelf);
            items[1].discard();
            Frames(1);
            Assert.Equal(2, gridGo.transform.childCount);

            var newer = new GameObject("Newer").AddComponent<ALUGUIVersionJudgeDisableMono>();
            // TestMonoMain reports 5, 3 and 2: needing 6 > 5 hides Newer, needing server 3 = 3
            // keeps Older, and needing hotfix 3 > 2 hides NewerHotfix.
            newer.needMinVersionNum = 6;
            var older = new GameObject("Older").AddComponent<ALUGUIVersionJudgeDisableMono>();
            older.needMinServerVersionNum = 3;
            var newerHotfix = new GameObject("NewerHotfix").AddComponent<ALUGUIVersionJudgeDisableMono>();
            newerHotfix.needMinHotfixVersionNum = 3;
            Frames(1);
            Assert.False(newer.gameObject.activeSelf);
            Assert.True(older.gameObject.activeSelf);
            Assert.False(newerHotfix.gameObject.activeSelf);

            var exchange = new GameObject(GUIMonoExchange.objName);
            exchange.AddComponent<GUIMonoExchange>();
            exchange.AddComponent<ALBasicSubPrefabMono>().showAniTime = 0.5f;
            var res = new TestResCore();
            res.bundles[GUIMonoExchange.assetPath] = new UnityEngine.Object[] { exchange };
            GameObject wndGo = null;
            // loadAsset calls back before returning, so wndGo is set for the asserts that follow;
            // the copy keeps the prefab's showAniTime of 0.5.
            res.loadAsset(GUIMonoExchange.assetPath, (suc, bundle) => wndGo = UnityEngine.Object.Instantiate((GameObject)bundle.load(GUIMonoExchange.objName)), null);
            Assert.NotNull(wndGo.GetComponent<GUIMonoExchange>());
            Assert.Equal(0.5f, wndGo.GetComponent<ALBasicSubPrefabMono>().showAniTime);
        }

        // Job 28
        [Fact]
        public void CameraTransMoveArrivesThenHandsOverToStaticPos()
        {
            var start = new Vector3(0, 0, 0);
            var target = new Vector3(10, -4, 2);
            var move = new ALCameraPosControllerTransMove(3, start, target, Vector3.zero, 0.3f, 0.15f);
            // Still moving, so there is no next controller yet.
            Assert.Null(move.checkUpdate());
            // After 0.15 s, x lies between 2 and 9 and is still rising.
            EngineLoop.RunSeconds(0.15);
            Vector3 mid = move.cameraPos;
            Assert.InRange(mid.x, 2f, 9f);
            Assert.True(move.cameraMoveSpeed.x > 0);
            // By 0.35 s the camera is exactly at target, and checkUpdate hands over a controller
            // that holds that position without moving.
            EngineLoop.RunSeconds(0.2);
            Assert.Equal(target, move.cameraPos);
            _IALCameraPosController next = move.checkUpdate();
            Assert.Equal(target, next.cameraPos);
            Assert.False(next.isMoving);

            // Started one second before now, so its value already lies between 4.5 and 6 of its 0
            // to 10 range without any frame.
            var fade = new ALRealTimeFloatFadeController(0, 10, new ALFloatFadeTimeInfo(0, 2, 1), Time.realtimeSinceStartup - 1);
            Assert.InRange(fade.curValue, 4.5f, 6f);
        }

        // Job 29
        [Fact]
        public void MainOrderDealerDispatchesTheSubOrderByte()
        {
            var dealer = new ALBasicProtocolMainOrderDealer(1, 10);
            var sub = new TestSubOrder();
            dealer.regDealer(sub);
            // {3, 42}: sub-order 3 is registered and reads 42; {4, 1} has no dealer and neither
            // has {200}, so both give false.
            Assert.True(dealer.dispathProtocol(null, new ALProtocolBuf(new byte[] { 3, 42 })));
            Assert.Equal(42, sub.payload);
            Assert.False(dealer.dispathProtocol(null, new ALProtocolBuf(new byte[] { 4, 1 })));
            Assert.False(dealer.dispathProtocol(null, new ALProtocolBuf(new byte[] { 200 })));
        }

        IEnumerator WaitTween(Tween tween, List<string> log)
        {
            // Each wait resumes the coroutine once the tween reaches that point: started, first
            // loop done, completed, killed.
            yield return new DOTweenCYInstruction.WaitForStart(tween);
            log.Add("started");
            yield return new DOTweenCYInstruction.WaitForElapsedLoops(tween, 1);
            log.Add("looped " + tween.CompletedLoops());
            yield return new DOTweenCYInstruction.WaitForCompletion(tween);
            log.Add("complete");
            yield return new DOTweenCYInstruction.WaitForKill(tween);
            log.Add("killed");
        }

        IEnumerator WaitPosition(Tween tween, List<string> log)
        {
            yield return new DOTweenCYInstruction.WaitForPosition(tween, 0.33f);
            log.Add("at loop " + tween.CompletedLoops() + " early " + (tween.position < 0.15f));
        }

        // Job 30
        [Fact]
        public void SmallPartsAndTweenWaitInstructions()
        {
            // next counts up by one on each call.
            int op = ALSerializeOpMgr.next();
            Assert.Equal(op + 1, ALSerializeOpMgr.next());
            var version = new ALHotfixMgr_ILRuntime_Global.HotfixSCVersion();
            // 1, 2, 3, 4 take two decimal digits each: 1·1000000 + 2·10000 + 3·100 + 4 = 1020304.
            version.setVersion(1, 2, 3, 4);
            Assert.Equal(1020304, version.curVersionNum);
            ALGlobalControl.instance.mapItemLayerMask = 1 << 9;
            Assert.Equal(1 << 9, ALGlobalControl.instance.mapItemLayerMask);

            var mono = new GameObject("Tweener").AddComponent<TestCoroutineMono>();
            var log = new List<string>();
            // Two 0.1 s loops; the tween is killed when it completes, which the WaitForKill step
            // needs within the 0.5 s run.
            Tween tween = mono.transform.DOMove(new Vector3(1, 0, 0), 0.1f).SetLoops(2);
            mono.StartCoroutine(WaitTween(tween, log));
            // 0.33 s into a tween of two 0.3 s loops is 0.03 s into the second loop.
            mono.StartCoroutine(WaitPosition(new GameObject("Looping").transform.DOMove(Vector3.one, 0.3f).SetLoops(2), log));
            EngineLoop.RunSeconds(0.5);
            Assert.Equal(new[] { "started", "looped 1", "complete", "killed", "at loop 1 early True" }, log);
        }
    }
}
