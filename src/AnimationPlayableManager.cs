/*
 * Plays animation clips loaded from Resources on game objects, using one playable graph per object
 * and clip items shared by reference count. A play call looks up or loads a clip item by asset
 * name and raises its use count. It then finds or builds the object's PlayableGraphItem, keyed by
 * instance ID, and passes it the clip. Each graph item is given OnPlayAnimationCompleteReset as
 * its callback, which lowers a clip's count and stamps its last-use time. Update, driven by the
 * owner, runs a periodic pass that destroys graphs whose object is gone and recycles idle clip
 * items into a reuse queue. Initialize must run before any other call, because it creates every
 * collection.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Animations;

public class AnimationPlayableManager : Singleton<AnimationPlayableManager>
{
    /// <summary>
    /// Loaded clip items keyed by asset name; entries leave this map only through the expiry pass.
    /// </summary>
    private Dictionary<string, AnimationClipItem> m_AnimationItems;
    /// <summary>
    /// Graph items keyed by GameObject instance ID, one per object that has played anything.
    /// </summary>
    private Dictionary<int, PlayableGraphItem> m_PlayableItems;
    /// <summary>
    /// Reset clip items waiting to be reused by the next load, so that a new item is not allocated
    /// each time.
    /// </summary>
    private Queue<AnimationClipItem> m_CacheAnimationItems;
    /// <summary>
    /// Sum of elapsedTime since the last expiry pass; it is set back to zero each time the pass
    /// runs.
    /// </summary>
    private float m_CheckExpireTimer = 0f;
    /// <summary>
    /// Seconds of real time that a clip item with a zero count must sit unused before it is
    /// recycled.
    /// </summary>
    private static readonly float s_ExpireTime = 8f;
    /// <summary>
    /// Seconds of accumulated elapsedTime between expiry passes.
    /// </summary>
    private static readonly float s_CheckExpireTime = 10f;
    /// <summary>
    /// Scratch lists reused on each pass, so that dictionary keys can be removed after enumeration
    /// rather than during it.
    /// </summary>
    private List<string> m_CacheAssetNames;
    private List<int> m_CacheObjIDs;

    /// <summary>
    /// 播放单个动画
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="assetName"></param>
    /// <param name="isLoop"></param>
    public void PlayAnimation(GameObject obj, string assetName, bool isLoop = false)
    {
        //1.Load Animation
        if (obj == null)
        {
            Debug.LogError("PlayoAnimation obj is null");
            return;
        }
        // A null result means the name was empty or the clip failed to load; both cases are
        // already logged.
        AnimationClipItem item = AllocateAnimationItem(assetName);
        if (item == null)
        {
            return;
        }
        int objID = obj.GetInstanceID();
        PlayableGraphItem playableItem;
        // The first play on an object builds and stores its graph, and later plays reuse it.
        if (!m_PlayableItems.TryGetValue(objID, out playableItem))
        {
            playableItem = InternalAllocatePlayableItem(obj);
            m_PlayableItems.Add(objID, playableItem);
        }
        playableItem.Play(item.Clip, isLoop);
    }

    /// <summary>
    /// 播放当前和下一个动画
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="curAssetName"></param>
    /// <param name="nextAssetName"></param>
    /// <param name="isLoop"></param>
    public void PlayCurAndNext(GameObject obj, string curAssetName, string nextAssetName, bool isLoop = false)
    {
        //1.Load Animation
        if (obj == null)
        {
            Debug.LogError("PlayoAnimation obj is null");
            return;
        }
        // Each successful allocation raises that clip's count by one; if both names are equal, the
        // same item is raised twice.
        AnimationClipItem curItem = AllocateAnimationItem(curAssetName);
        AnimationClipItem nextItem = AllocateAnimationItem(nextAssetName);
        if (curItem == null || nextItem == null)
        {
            // Nothing plays, so a clip that did load gives its count back.
            OnPlayAnimationCompleteReset(curItem?.Clip);
            OnPlayAnimationCompleteReset(nextItem?.Clip);
            return;
        }
        int objID = obj.GetInstanceID();
        PlayableGraphItem playableItem;
        if (!m_PlayableItems.TryGetValue(objID, out playableItem))
        {
            playableItem = InternalAllocatePlayableItem(obj);
            m_PlayableItems.Add(objID, playableItem);
        }
        // Finds or creates the object's graph exactly as PlayAnimation does, then hands it both
        // clips and the loop flag.
        playableItem.PlayCurAndNext(curItem.Clip, nextItem.Clip, isLoop);
    }

    /// <summary>
    /// Returns the cached item for the name, or loads and registers it on a miss. It raises the
    /// count by one and sets the last-use time to the current real time, which keeps the item out
    /// of the expiry pass until the count drops back to zero.
    /// </summary>
    private AnimationClipItem AllocateAnimationItem(string assetName)
    {
        if (string.IsNullOrEmpty(assetName))
        {
            Debug.LogError("PlayoAnimation assetName is empty");
            return null;
        }
        AnimationClipItem item;
        if (!m_AnimationItems.TryGetValue(assetName, out item))
        {
            item = InternalLoadAnimationAsset(assetName);
            if (item == null)
            {
                return null;
            }
        }
        item.UseCount += 1;
        item.LastUseTime = Time.realtimeSinceStartup;
        return item;
    }

    /// <summary>
    /// Must be called regularly by the owner; elapsedTime drives the expiry timer.
    /// </summary>
    public void Update(float elapsedTime, float realElapsedTime)
    {
        CheckAnimationItemExpire(elapsedTime, realElapsedTime);
    }


    #region Recycle
    /// <summary>
    /// The work runs at most once per s_CheckExpireTime of accumulated time; at 0.016 s per call,
    /// the pass fires about every 625 calls.
    /// </summary>
    private void CheckAnimationItemExpire(float elapsedTime, float realElapsedTime)
    {
        m_CheckExpireTimer += elapsedTime;
        if (m_CheckExpireTimer >= s_CheckExpireTime)
        {
            m_CheckExpireTimer = 0f;
            // The graph of a destroyed object is destroyed, giving back its clip, and dropped.
            m_CacheObjIDs.Clear();
            foreach (KeyValuePair<int, PlayableGraphItem> pair in m_PlayableItems)
            {
                if (pair.Value.Obj == null)
                {
                    pair.Value.Destroy();
                    m_CacheObjIDs.Add(pair.Key);
                }
            }
            // Removal happens after the loop, because a Dictionary cannot be modified while it is
            // being enumerated.
            foreach (int objID in m_CacheObjIDs)
            {
                m_PlayableItems.Remove(objID);
            }
            if (m_AnimationItems.Count > 0)
            {
                m_CacheAssetNames.Clear();
                float curTime = Time.realtimeSinceStartup;
                foreach (KeyValuePair<string, AnimationClipItem> pair in m_AnimationItems)
                {
                    // An item is recycled only when no play holds it and it has been idle for more
                    // than eight seconds; for example, an item last used at 100 s qualifies at the
                    // first pass after 108 s.
                    if (pair.Value.UseCount == 0 && (curTime - pair.Value.LastUseTime) > s_ExpireTime)
                    {
                        m_CacheAssetNames.Add(pair.Key);
                    }
                }
                if (m_CacheAssetNames.Count > 0)
                {
                    foreach (string assetName in m_CacheAssetNames)
                    {
                        AnimationClipItem item = m_AnimationItems[assetName];
                        // The item is reset, queued for reuse by InternalLoadAnimationAsset and
                        // dropped from the name map.
                        item.Reset();
                        m_CacheAnimationItems.Enqueue(item);
                        m_AnimationItems.Remove(assetName);
                    }
                    m_CacheAssetNames.Clear();
                }
            }
        }
    }
    #endregion

    #region Alloc and Free
    /// <summary>
    /// Loads the clip from a Resources path and takes a recycled item from the queue when one
    /// exists, or creates one otherwise. It fills in the clip and name and registers the item;
    /// callers check the map first, because Dictionary.Add throws on a duplicate name.
    /// </summary>
    private AnimationClipItem InternalLoadAnimationAsset(string assetName)
    {
        AnimationClip animClip = Resources.Load<AnimationClip>(assetName);
        if (animClip == null)
        {
            Debug.LogErrorFormat("Load Path {0} is null", assetName);
            return null;
        }
        AnimationClipItem item = null;
        if (m_CacheAnimationItems.Count > 0)
        {
            item = m_CacheAnimationItems.Dequeue();
        }
        else
        {
            item = new AnimationClipItem();
        }
        item.Clip = animClip;
        item.Name = assetName;
        m_AnimationItems.Add(assetName, item);
        return item;
    }
    #endregion

    /// <summary>
    /// Creates every collection; the other methods dereference them, so calling them before this
    /// throws NullReferenceException.
    /// </summary>
    public void Initialize()
    {
        m_AnimationItems = new Dictionary<string, AnimationClipItem>();
        m_PlayableItems = new Dictionary<int, PlayableGraphItem>();
        m_CacheAnimationItems = new Queue<AnimationClipItem>();
        m_CacheAssetNames = new List<string>();
        m_CacheObjIDs = new List<int>();
    }

    /// <summary>
    /// Builds a new playable graph whose script playable carries a PlayableGraphItem behaviour. It
    /// wires the completion callback and the target object into the behaviour, then routes the
    /// graph's output to the object's Animator, adding an Animator if the object has none.
    /// </summary>
    private PlayableGraphItem InternalAllocatePlayableItem(GameObject obj)
    {
        //1.PlayableGraph
        PlayableGraph playableGraph = PlayableGraph.Create("PlayBuilding");
        //2.ScriptPlayable
        ScriptPlayable<PlayableGraphItem> playablePlayer = ScriptPlayable<PlayableGraphItem>.Create(playableGraph);
        PlayableGraphItem playableBehavior = playablePlayer.GetBehaviour();
        playableBehavior.Init(playablePlayer, playableGraph, OnPlayAnimationCompleteReset);
        playableBehavior.Obj = obj;
        //3.Animator
        Animator animator = obj.GetComponent<Animator>();
        if (animator == null)
        {
            animator = obj.AddComponent<Animator>();
        }
        //4.AnimationPlayableOutput
        var playableOutput = AnimationPlayableOutput.Create(playableGraph, "Animation", animator);
        // Connects the script playable as the output's source, so whatever the behaviour plays
        // reaches the Animator.
        playableOutput.SetSourcePlayable(playablePlayer);
        return playableBehavior;
    }

    /// <summary>
    /// Finds the registered item that holds this clip with a linear scan by instance ID, then gives
    /// back one use and restarts its idle time. A null clip, or a clip no longer registered,
    /// changes nothing.
    /// </summary>
    private void OnPlayAnimationCompleteReset(AnimationClip clip)
    {
        if (clip != null)
        {
            int clipID = clip.GetInstanceID();
            foreach (KeyValuePair<string, AnimationClipItem> pair in m_AnimationItems)
            {
                if (pair.Value.Clip.GetInstanceID() == clipID)
                {
                    pair.Value.UseCount--;
                    pair.Value.LastUseTime = Time.realtimeSinceStartup;
                    break;
                }
            }
        }
    }
}
