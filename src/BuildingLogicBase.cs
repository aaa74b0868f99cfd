/*
 * Base behaviour for a placed building. It binds a tile id, a table row and a scene object, then
 * offers shared helpers for placement, animation, child renderer visibility, reading unlock, cost,
 * reward and ad rows from RefData.BuildingTable, and sending item objects to a building. Init must
 * run first, since almost every member reads Obj or Data. Subclasses supply OnStateChange and
 * Parse. OnEnterBuilding and OnExitBuilding set and clear BuildingManager.instance.CurBuilding,
 * and ShowObjectToTarget sends to that current building, not necessarily to this one.
 */
using System.Threading.Tasks;
using UnityEngine;

public abstract class BuildingLogicBase
{
    /// <summary>
    /// 本地ID
    /// </summary>
    public int TileId { get; protected set; }

    /// <summary>
    /// 建筑类型
    /// </summary>
    public BuildingType Type { get; protected set; }

    /// <summary>
    /// 子类型
    /// </summary>
    public int ChildType { get; protected set; }

    /// <summary>
    /// 数据
    /// </summary>
    public BuildingItem Data { get; protected set; }

    /// <summary>
    /// 物件
    /// </summary>
    public GameObject Obj { get; protected set; }

    /// <summary>
    /// UI数据
    /// </summary>
    protected int[] m_UINums;

    /// <summary>
    /// 是否在建筑中
    /// </summary>
    protected virtual bool InBuilding { get; set; }

    /// <summary>
    /// 设置碰撞组件
    /// </summary>
    public virtual void SetChecker()
    {
        // Needs Obj to be set; each call adds a fresh BuildingChecker to Obj and passes it this
        // logic.
        Obj.AddComponent<BuildingChecker>().SetLogic(this);
    }

    /// <summary>
    /// 初始化世界UI
    /// </summary>
    public virtual void InitWorldUI()
    {

    }

    /// <summary>
    /// 初始化
    /// </summary>
    public virtual void Init(int tileId, BuildingItem data, int childType, GameObject obj)
    {
        this.TileId = tileId;
        this.ChildType = childType;
        this.Data = data;
        this.Obj = obj;
        // SetChecker runs last because it reads Obj, which is assigned just above; Type is left
        // for subclasses to set.
        SetChecker();
    }

    /// <summary>
    /// 当前状态改变
    /// </summary>
    public abstract void OnStateChange(int newState);

    /// <summary>
    /// 解析
    /// </summary>
    public abstract void Parse();

    /// <summary>
    /// 更新
    /// </summary>
    public virtual void Update(float elapsedTime, float realElapsedTime)
    {

    }

    /// <summary>
    /// 设置物体位置
    /// </summary>
    /// <param name="pos"></param>
    public virtual void SetPosition(Vector3 pos)
    {
        Obj.transform.position = pos;
    }

    /// <summary>
    /// 设置物体朝向
    /// </summary>
    /// <param name="rotation"></param>
    public virtual void SetRotation(Quaternion rotation)
    {
        Obj.transform.rotation = rotation;
    }

    /// <summary>
    /// 设置物件缩放
    /// </summary>
    /// <param name="scale"></param>
    public virtual void SetScale(Vector3 scale)
    {
        Obj.transform.localScale = scale;
    }

    /// <summary>
    /// 进入建筑碰撞器
    /// </summary>
    public virtual void OnEnterBuilding(GameObject obj)
    {
        // Whichever building's enter runs last becomes current; the obj argument is not consulted.
        BuildingManager.instance.CurBuilding = this;
    }

    /// <summary>
    /// 退出建筑碰撞器
    /// </summary>
    public virtual void OnExitBuilding(GameObject obj)
    {
        // Leaving this building after entering another one keeps the other as the current one.
        if (BuildingManager.instance.CurBuilding == this)
        {
            BuildingManager.instance.CurBuilding = null;
        }
    }

    /// <summary>
    /// 当被显示
    /// </summary>
    public virtual void OnShow()
    {

    }


    /// <summary>
    /// 当被隐藏
    /// </summary>
    public virtual void OnHide()
    {

    }

    /// <summary>
    /// 显示物件至目标
    /// </summary>
    /// <param name="objectCount">一组物件数量</param>
    /// <param name="medicamentId">物件表id</param>
    /// <param name="num">物件数量，可大于objectCount</param>
    /// <param name="callback">物件飞到目标时的回调（sourceIndex, medicamentId）</param>
    public virtual int ShowObjectToTarget(int objectCount, int medicamentId, int num, float showInterval, System.Action<int, int> callback)
    {
        // The target is the building the player is in now, even when that is a different building
        // from this one; with no current building nothing is sent and 0 is returned.
        BuildingLogicBase curLogic = BuildingManager.instance.CurBuilding;
        if (curLogic != null)
        {
            Transform sourceSpawn = BuildingManager.instance.player;
            Vector3 sourceSpawnUp = BuildingManager.instance.player.up.normalized;
        
            Vector3 buildingPos = curLogic.Obj.transform.position;
            // The building's up direction is scaled to length 1.2, while the player's stays at
            // unit length; both go to BlockManager as they are.
            Vector3 buildingUp = curLogic.Obj.transform.up.normalized * 1.2f;

            // The group is capped so it spans under 5 seconds: with interval 0.5 and 12 objects, 6
            // * 0.5 < 5... the count becomes floor(5 / 0.5) = 10; an interval above 5 still sends
            // one object.
            if (objectCount * showInterval >= 5f)
            {
                objectCount = Mathf.Max(Mathf.FloorToInt(5 / showInterval), 1);
            }
            // No objects show nothing.
            if (objectCount <= 0)
            {
                return 0;
            }

            // num is spread over the objects as evenly as possible: for num 10 and objectCount 3,
            // remainder is 1 and perObject is 3, so one object carries 4 and two carry 3,
            // totalling 10.
            int remainder = num % objectCount;
            int perObject = num / objectCount;

            if (remainder == 0)
            {
                // With an exact split, one call sends every object carrying perObject.
                return BlockManager.instance.ShowObjectToTarget(objectCount, medicamentId, perObject, sourceSpawn, sourceSpawnUp, buildingPos, buildingUp, curLogic.Obj.transform, Vector3.zero, showInterval, callback);
            }
            else
            {
                // The two results are added: first the remainder objects that carry one extra,
                // then the rest. For num 2 over 5 objects, two carry 1 and three carry 0.
                return BlockManager.instance.ShowObjectToTarget(remainder, medicamentId, perObject + 1, sourceSpawn, sourceSpawnUp, buildingPos, buildingUp, curLogic.Obj.transform, Vector3.zero, showInterval, callback)
                + BlockManager.instance.ShowObjectToTarget(objectCount - remainder, medicamentId, perObject, sourceSpawn, sourceSpawnUp, buildingPos, buildingUp, curLogic.Obj.transform, Vector3.zero, showInterval, callback);

            }
        }
        return 0;
    }

    /// <summary>
    /// 设置UI参数
    /// </summary>
    /// <param name="start"></param>
    /// <param name="end"></param>
    public virtual void SetUINums(int start, int end)
    {
        // The array is sized only on the first call, by end - start. Later calls keep that length
        // and copy that many entries of Data.param from start, so end no longer matters. Example:
        // a first call (2,5) gives length 3 and copies param[2..4]; a later (0,10) copies only
        // param[0..2].
        if (m_UINums == null)
        {
            m_UINums = new int[end - start];
        }
        for (int i = 0; i < m_UINums.Length; i++)
        {
            m_UINums[i] = Data.param[start + i];
        }
    }

    /// <summary>
    /// 设置子物件显隐
    /// </summary>
    /// <param name="show"></param>
    public virtual void SetChildState(bool show)
    {
        // The result includes renderers on Obj itself but skips those on inactive children, since
        // includeInactive defaults to false.
        SkinnedMeshRenderer[] childs = Obj.GetComponentsInChildren<SkinnedMeshRenderer>();
        if (childs.Length == 0) return;
        for (int i = 0; i < childs.Length; i++)
        {
            SkinnedMeshRenderer child = childs[i];
            // Only renderers whose state differs are changed.
            if (child.enabled != show)
            {
                child.enabled = show;
            }
        }
    }

    /// <summary>
    /// 播放动画
    /// </summary>
    /// <param name="curName">当前动画</param>
    /// <param name="nextName">紧接着的动画</param>
    /// <param name="isLoop">是否循环</param>
    public virtual void PlayAnimation(string curName, string nextName = "", bool isLoop = false)
    {
        // The building row for Data.id supplies the folder that animation names are resolved in;
        // an empty Path makes the call do nothing.
        RefData.Building buildingTab = RefData.BuildingTable.BuildingsByKey(Data.id);
        if (string.IsNullOrEmpty(buildingTab.Path))
        {
            return;
        }
        // Each name is joined onto that folder with System.IO.Path.Combine, then passed through
        // Utility.Path.GetRegularPath.
        string animationName = Utility.Path.GetRegularPath(System.IO.Path.Combine(buildingTab.Path, curName));
        if (string.IsNullOrEmpty(nextName))
        {
            // Without a follow-up name only this animation plays, looping when isLoop is set.
            AnimationPlayableManager.instance.PlayAnimation(Obj, animationName, isLoop);
            return;
        }
        string nextAnimationName = Utility.Path.GetRegularPath(System.IO.Path.Combine(buildingTab.Path, nextName));
        // With a follow-up name, both resolved names go to PlayCurAndNext together with isLoop.
        AnimationPlayableManager.instance.PlayCurAndNext(Obj, animationName, nextAnimationName, isLoop);
    }

    /// <summary>
    /// 播放默认动画
    /// </summary>
    public virtual void PlayDefaultAnimator(bool isFirst)
    {
        // Nothing plays while Obj is inactive in the hierarchy. On the first play Start is
        // followed by a looping Idle; afterwards Idle alone loops.
        if (Obj.gameObject.activeInHierarchy)
        {
            if (isFirst)
            {
                PlayAnimation("Start", "Idle", true);
            }
            else
            {
                PlayAnimation("Idle", string.Empty, true);
            }
        }
    }

    /// <summary>
    /// 解析解锁参数
    /// </summary>
    /// <param name="unlockNeedIds"></param>
    /// <param name="unlockNeedNums"></param>
    protected void ParseUnlockParam(ref int[] unlockNeedIds, ref int[] unlockNeedNums)
    {
        RefData.Building dataCode = RefData.BuildingTable.BuildingsByKey(Data.id);
        // Both arrays are replaced by new ones of UnlockParamLength, so entry i of ids and nums
        // describes the same item; a length of 0 gives empty arrays.
        unlockNeedIds = new int[dataCode.UnlockParamLength];
        unlockNeedNums = new int[dataCode.UnlockParamLength];
        for (int i = 0; i < dataCode.UnlockParamLength; i++)
        {
            unlockNeedIds[i] = dataCode.UnlockParam(i).Value.ItemId;
            unlockNeedNums[i] = dataCode.UnlockParam(i).Value.ItemNum;
        }
    }

    /// <summary>
    /// 解析消耗参数
    /// </summary>
    /// <param name="costNeedIds"></param>
    /// <param name="costNeedNums"></param>
    /// <param name="rewardIds"></param>
    /// <param name="rewardNums"></param>
    protected void ParseCostParam(ref int[] costNeedIds, ref int[] costNeedNums, ref int[] rewardIds, ref int[] rewardNums, int dataId = 0)
    {
        // A dataId of 0 stands for this building's own Data.id, so id 0 itself cannot be
        // requested.
        dataId = dataId != 0 ? dataId : Data.id;
        RefData.Building dataCode = RefData.BuildingTable.BuildingsByKey(dataId);
        // Costs and rewards fill two separate pairs of parallel arrays, each sized by its own
        // table length.
        costNeedIds = new int[dataCode.ItemCostLength];
        costNeedNums = new int[dataCode.ItemCostLength];
        for (int i = 0; i < dataCode.ItemCostLength; i++)
        {
            costNeedIds[i] = dataCode.ItemCost(i).Value.ItemId;
            costNeedNums[i] = dataCode.ItemCost(i).Value.ItemNum;
        }
        rewardIds = new int[dataCode.RewardsLength];
        rewardNums = new int[dataCode.RewardsLength];
        for (int i = 0; i < dataCode.RewardsLength; i++)
        {
            rewardIds[i] = dataCode.Rewards(i).Value.ItemId;
            rewardNums[i] = dataCode.Rewards(i).Value.ItemNum;
        }
    }


    /// <summary>
    /// 解析广告代币数量，广告播放后数量作用在 cost 上
    /// </summary>
    /// <param name="addIds"></param>
    /// <param name="addNums"></param>
    protected void ParseAdAddParam(ref int[] addIds, ref int[] addNums, int dataId = 0)
    {
        // Uses the same id fallback as ParseCostParam.
        dataId = dataId != 0 ? dataId : Data.id;
        RefData.Building dataCode = RefData.BuildingTable.BuildingsByKey(dataId);
        addIds = new int[dataCode.AdCostLength];
        addNums = new int[dataCode.AdCostLength];
        for (int i = 0; i < dataCode.AdCostLength; i++)
        {
            addIds[i] = dataCode.AdCost(i).Value.ItemId;
            addNums[i] = dataCode.AdCost(i).Value.ItemNum;
        }
    }

    /// <summary>
    /// 更换碰撞盒
    /// </summary>
    /// <returns></returns>
    protected virtual async Task ChangeCollider()
    {
        Collider col = Obj.GetComponent<Collider>();
        if(col == null)
        {
            // Obj gets a BoxCollider when it has no Collider at all.
            col = Obj.AddComponent<BoxCollider>();
        }
        col.enabled = false;
        // The collider is off for about one frame's duration in milliseconds, e.g. deltaTime 0.016
        // gives a 16 ms delay; an awaiting caller resumes only after it is on again.
        await Task.Delay((int)(Time.deltaTime * 1000));
        col.enabled = true;
    }


}
