/*
 * Checks the game's own step counter, its shared object pool and the cost-row item cache. The
 * pool's generic type is reached by reflection from the StepCounter assembly.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The game's own framework pieces that loading and the pooled views rest on.
[Collection("Game")]
public class FrameworkPiecesTests
{
    [Fact]
    public void AStepCounterFiresItsDelegateOnceWhenTheLastStepIsDone()
    {
        var counter = new StepCounter();
        int fired = 0;
        // With a total of 2, the delegate fires on the second step and a third step does not fire
        // it again.
        counter.chgTotalStepCount(2);
        counter.regAllDoneDelegate(() => fired++);
        counter.addDoneStepCount();
        Assert.Equal(0, fired);
        counter.addDoneStepCount();
        Assert.Equal(1, fired);
        counter.addDoneStepCount();
        Assert.Equal(1, fired);
    }

    [Fact]
    public void TheSharedInstancePoolRunsTheActionsSetOnIt()
    {
        var log = new System.Collections.Generic.List<string>();
        // The pool type is found by its generic metadata name and closed over StepCounter; its
        // SetAction, Get and Release are then invoked with no target object.
        System.Type pool = typeof(StepCounter).Assembly.GetType("ObjectPoolInstance`1").MakeGenericType(typeof(StepCounter));
        pool.GetMethod("SetAction").Invoke(null, new object[] { (UnityEngine.Events.UnityAction<StepCounter>)(c => log.Add("get")), (UnityEngine.Events.UnityAction<StepCounter>)(c => log.Add("release")) });
        object counter = pool.GetMethod("Get").Invoke(null, null);
        pool.GetMethod("Release").Invoke(null, new[] { counter });
        Assert.Equal(new[] { "get", "release" }, log);
    }

    [Fact]
    public void TheCostRowCachePopsRecyclesAndPushesBackAllItsItems()
    {
        GameStart.BuildScene();
        var template = new GameObject("CostItem").AddComponent<WGUIResCostItem>();
        var cache = new WGUIResCostItemCache();
        cache.init(template);
        // init hides the template, so it never shows as a row itself.
        Assert.False(template.gameObject.activeSelf);

        var a = cache.popItem();
        var b = cache.popItem();
        var c = cache.popItem();
        Assert.Equal(4, new[] { a, b, c, template }.Distinct().Count());
        cache.pushBackCacheItem(b);
        Assert.Equal(new[] { a, c }, cache.usedItemList);
        Assert.False(b.gameObject.activeSelf);
        // A pushed-back item is handed out again before a new one is made.
        Assert.Same(b, cache.popItem());

        cache.pushBackAll();
        Assert.Empty(cache.usedItemList);
        // After pushBackAll the three earlier items come back and the fourth pop makes a new one:
        // 4 distinct, 3 of them reused.
        var again = Enumerable.Range(0, 4).Select(i => cache.popItem()).ToList();
        Assert.Equal(3, again.Count(i => i == a || i == b || i == c));
        Assert.Equal(4, again.Distinct().Count());
    }
}
