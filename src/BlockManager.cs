/*
 * Launches pooled block objects in timed batches: a Show call queues a delay record, Update sends
 * one block from each record whenever its interval elapses, and each block arcs under physics
 * impulses for one second before sliding onto a target transform. Blocks and records are reused
 * through stacks, and finished ones wait in cache lists so that no list is changed while a loop
 * walks it. The callback runs twice per block, with the negated id at launch and the plain id on
 * arrival. Initialize must run before the other methods.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RefData;
using DG.Tweening;
using System;

public sealed class BlockManager : Singleton<BlockManager>
{
    /// <summary>
    /// Idle blocks ready for reuse; filled with 200 in Initialize and grown by AllocateBlockObject
    /// when empty, never shrunk.
    /// </summary>
    private Stack<BlockObjectItem> m_Items;

    /// <summary>
    /// Blocks in flight, stepped each physics step by FixedUpdate.
    /// </summary>
    private List<BlockObjectItem> m_ActiveItems;

    /// <summary>
    /// Blocks that reached their target this step; they go back to m_Items only after the
    /// FixedUpdate loop ends, because removing from m_ActiveItems inside its foreach would throw.
    /// </summary>
    private List<BlockObjectItem> m_CacheItems;
    private GameObject m_Prefab;

    /// <summary>
    /// Sideways offsets of the arc's force segment, passed as xRangeMin and xRangeMax to every
    /// flight.
    /// </summary>
    private float m_RightMin = -1.5f;
    private float m_RightMax = 1.5f;
    /// <summary>
    /// Counts played launch sounds so the sound array is cycled; set back to 0 by each Show call.
    /// </summary>
    private int audioIndex = 0;

/// <summary>
/// One pooled block with three states in m_State: 0 idle, 1 arcing under physics impulses, 2
/// sliding onto m_DoMoveTarget by interpolation.
/// </summary>
class BlockObjectItem
    {
        private Rigidbody m_Rigid;

        private Action<BlockObjectItem> m_ResetAction;

        private Vector3 m_EndPos;

        private float m_ForcePower = 0.6f;

        private int m_MaxForceRepeat = 2;

        /// <summary>
        /// Counts arc impulses given so far; it is reset only on arrival, so a reused item starts
        /// again from 0.
        /// </summary>
        private int m_CurForceRepeat;

        private int m_State;

        private Action<int, int> m_Callback;

        private Vector3 m_LeftTopPos;

        private Vector3 m_RightTopPos;

        private Vector3 m_Up;

        private Vector3 m_DoMoveTargetOffset;

        private Transform m_Rotate;

        private Transform m_ForceTran;

        private Transform m_DoMoveTarget;

        private int m_MedicamentId;

        private int m_Num;

        private float m_DoMoveTimer;

        private float m_DoMoveTime;

        private Transform m_Tran;

        private MeshRenderer m_MeshRender;

        private MeshFilter m_MeshFilter;
        /// <summary>
        /// Spin tween on the Rotate child, built once per item and restarted on each flight; its
        /// completion ends the arcing phase.
        /// </summary>
        private Tween m_Tw;

        private void SetRendererInfo( Material material, Mesh mesh)
        {
            if (m_MeshRender.sharedMaterial != material)
            {
                m_MeshRender.sharedMaterial = material;
            }

            if (m_MeshFilter.sharedMesh != mesh)
            {
                m_MeshFilter.sharedMesh = mesh;
            }
        }

        /// <summary>
        /// Expects the prefab to have a Rigidbody and children named Rotate (with MeshRenderer and
        /// MeshFilter) and Force; the block starts hidden under the given parent.
        /// </summary>
        public BlockObjectItem(Transform tran, Action<BlockObjectItem> resetAction, Transform parent)
        {
            m_Tran = tran;
            m_Rigid = m_Tran.gameObject.GetComponent<Rigidbody>();
            m_Rotate = m_Tran.Find("Rotate");
            m_ForceTran = m_Tran.Find("Force");
            m_MeshRender = m_Rotate.GetComponent<MeshRenderer>();
            m_MeshFilter = m_Rotate.GetComponent<MeshFilter>();
            m_Tran.localScale = Vector3.one;
            m_Tran.SetParent(parent);
            m_Tran.gameObject.SetActive(false);
            m_ResetAction = resetAction;
        }

        public void MoveRandomPos(Material material, Mesh mesh, int medicamentId, int num, Vector3 startPos, Vector3 up, Transform doMoveTarget, Vector3 doMoveTargetOffset, float minDistance, float maxDistance, float xRangeMin, float xRangeMax, Action<int, int> callback)
        {

            // The random yaw is set as local angles under Block Root, so with an unrotated root
            // the heading stays level until Move tilts it toward up.
            m_Tran.rotation = Quaternion.identity;
            //1.方向 重力方向垂直,绕该方向0到360，设置流程
            m_Tran.localEulerAngles = new Vector3(0, UnityEngine.Random.Range(0, 360), 0);
            //2.随机距离
            Vector3 endPos = startPos + m_Tran.forward * UnityEngine.Random.Range(maxDistance, minDistance);
            
            // endPos lies on the new forward, so Move's first rotation keeps this heading and only
            // the turn toward up changes it.
            Move(material, mesh, medicamentId, num, startPos, endPos, up, doMoveTarget, doMoveTargetOffset, xRangeMin, xRangeMax, callback);
        }


        /// <summary>
        /// Shows the block at startPos, aims it at endPos with its local up turned toward up,
        /// restarts the spin and sets the arc segment that FixedUpdate pushes toward.
        /// </summary>
        public void Move(Material material, Mesh mesh, int medicamentId, int num, Vector3 startPos, Vector3 endPos, Vector3 up, Transform doMoveTarget, Vector3 doMoveTargetOffset, float xRangeMin, float xRangeMax, Action<int, int> callback)
        {
            SetRendererInfo(material, mesh);
            m_DoMoveTarget = doMoveTarget;
            m_DoMoveTargetOffset = doMoveTargetOffset;
            m_MedicamentId = medicamentId;
            m_Num = num;
            m_Tran.position = startPos;

            //1.朝向重力方向
            Quaternion fromTo = Quaternion.FromToRotation(m_Tran.forward, endPos - startPos);
            // Forward is turned first and up second, so the second turn can tilt forward off the
            // start-to-end line when up is not perpendicular to it.
            m_Tran.rotation = fromTo * m_Tran.rotation;
            Quaternion fromTo1 = Quaternion.FromToRotation(m_Tran.up, up);
            m_Tran.rotation = fromTo1 * m_Tran.rotation;

            m_Tran.gameObject.SetActive(true);

            if (m_Tw == null)
            {
                // The spin target is drawn only when the tween is first built, so a pooled block
                // repeats the same spin on every reuse.
                float x = UnityEngine.Random.Range(0, 720);
                float y = UnityEngine.Random.Range(0, 720);
                float z = UnityEngine.Random.Range(0, 720);

                m_Tw = m_Rotate.DOLocalRotate(new Vector3(x, y, z), 1, RotateMode.LocalAxisAdd).SetAutoKill(false).SetEase(Ease.OutSine).OnComplete(DoToTarget);
            }
            // Restarting the kept tween replays its 1 second run, which is how long state 1 lasts
            // before DoToTarget.
            m_Tw.Restart(true);

            //2.取半场换弧型力
            Vector3 centerPos = (startPos + endPos) / 2 + up * 2.5f;
            // Example: start (0,0,0), end (0,0,4), up (0,1,0) and right (1,0,0) give centre
            // (0,2.5,2), so with the default range the segment runs from (-1.5,2.5,2) to
            // (1.5,2.5,2).
            m_LeftTopPos = centerPos + m_Tran.right * xRangeMin;
            m_RightTopPos = centerPos + m_Tran.right * xRangeMax;
            m_EndPos = endPos;
            m_Up = up;


            //3.达距离改状态

            m_State = 1;

            m_Callback = callback;
        }

        /// <summary>
        /// Runs when the spin tween completes: the current position becomes the slide's start,
        /// reusing m_LeftTopPos, and the slide time is the squared distance to the target, capped
        /// at 0.2 seconds.
        /// </summary>
        private void DoToTarget()
        {
            m_State = 2;
            m_DoMoveTimer = 0;
            m_LeftTopPos = m_Tran.position;
            m_DoMoveTime = (m_LeftTopPos - m_DoMoveTarget.position).sqrMagnitude;
            // Example: 0.3 units away gives 0.09 s; 2 units away gives 4, capped to 0.2 s; a block
            // already on the target gets 0 and snaps on its next step.
            m_DoMoveTime = m_DoMoveTime > 0.2f ? 0.2f : m_DoMoveTime;
        }

        /// <summary>
        /// Returns the block to idle: velocity is zeroed so reuse starts without momentum, and the
        /// reset action queues it in the manager's cache before the arrival callback runs.
        /// </summary>
        private void OnDoToTargetComplete()
        {
            m_State = 0;
            m_Rigid.velocity = Vector3.zero;
            m_CurForceRepeat = 0;
            m_Tran.rotation = Quaternion.identity;
            m_Rotate.rotation = Quaternion.identity;
            // This kills tweens whose target is m_Tran; m_Tw targets m_Rotate, so it is kept for
            // the next Restart.
            m_Tran.DOKill();
            m_Tran.gameObject.SetActive(false);
            // Only queues the item; it leaves m_ActiveItems after the manager's FixedUpdate loop
            // has finished.
            m_ResetAction?.Invoke(this);
            // Arrival call with the positive id, matching the negated-id call made at launch.
            m_Callback?.Invoke(m_MedicamentId, m_Num);
        }

        /// <summary>
        /// Adds a sideways arc impulse on at most m_MaxForceRepeat + 1 physics steps (3 with the
        /// default), then a steady pull against up on every step while the block is active.
        /// </summary>
        public void FixedUpdate(float fixedTime)
        {
            if (m_State != 0 && m_CurForceRepeat <= m_MaxForceRepeat)
            {
                // A random point on the arc segment each step spreads the sideways push; the
                // impulse points from the Force child toward that point, scaled by 0.6.
                Vector3 forcePos = Vector3.Lerp(m_LeftTopPos, m_RightTopPos, UnityEngine.Random.Range(0f, 1f));
                m_Rigid.AddForceAtPosition((forcePos - m_ForceTran.position) * m_ForcePower, m_ForceTran.position, ForceMode.Impulse);
                m_CurForceRepeat++;
            }
            if (m_State != 0)
            {
                // up is normalized only by ShowObjectToTarget; ShowObjectToRandomPos passes it as
                // given, so its length scales this pull and the 2.5 arc height.
                m_Rigid.AddForce(-m_Up * 0.15f, ForceMode.Impulse);
            }
            ObjectToTarget();
        }

        /// <summary>
        /// Advances the slide by Time.deltaTime per call; the else branch also covers a zero slide
        /// time, snapping the block at once.
        /// </summary>
        private void ObjectToTarget()
        {
            if (m_State == 2)
            {
                m_DoMoveTimer += Time.deltaTime;
                if (m_DoMoveTimer != 0 && m_DoMoveTimer <= m_DoMoveTime)
                {
                    // Interpolates toward the target plus offset, so it follows a moving target;
                    // the final step below puts the block on the target's own position.
                    m_Tran.position = Vector3.Lerp(m_LeftTopPos, m_DoMoveTarget.position + m_DoMoveTargetOffset, m_DoMoveTimer / m_DoMoveTime);
                }
                else
                {
                    m_DoMoveTimer = 0;
                    m_Tran.position = m_DoMoveTarget.position;
                    OnDoToTargetComplete();
                }
            }
        }
    }

    /// <summary>
    /// Material and mesh shared by all blocks of one medicament id, read once from an instance of
    /// its model.
    /// </summary>
    private class BlockRenderItem
    {
        public int Id { get; private set; }
        public Material Material { get; private set; }

        public Mesh Mesh { get; private set; }

        public BlockRenderItem(int id, Transform tran)
        {
            Id = id;
            Material = tran.GetComponent<MeshRenderer>().sharedMaterial;
            Mesh = tran.GetComponent<MeshFilter>().sharedMesh;
        }
    }

    private Dictionary<int, BlockRenderItem> m_RenderItems;

    /// <summary>
    /// Free delay records for reuse; each is reset before being pushed back.
    /// </summary>
    private Stack<BlockDelay> m_BlockDelays;

    /// <summary>
    /// Batches still sending, walked by Update.
    /// </summary>
    private List<BlockDelay> m_Blocks;

    /// <summary>
    /// Finished batches, removed from m_Blocks after Update's loop for the same reason as
    /// m_CacheItems.
    /// </summary>
    private List<BlockDelay> m_CacheBlocks;

    /// <summary>
    /// One queued batch: it sends allCount blocks, one each time timer passes singleTime; Type 1
    /// sends to a random spot, Type 2 to endPos.
    /// </summary>
    private class BlockDelay
    {
        public float singleTime;
        public int allCount;
        public int sendCount;
        public int Type;
        public float timer;
        public int medicamentId;
        public int perNum;
        public Vector3 startPos;
        public Vector3 endPos;
        public Vector3 up;
        public Transform doMoveTarget;
        public Vector3 doMoveTargetOffset;

        public float minDistance;
        public float maxDistance;

        public Action<int, int> callback;

        public int index;

        public bool playAudio = false;

        public UnityEngine.Material Material;
        public UnityEngine.Mesh Mesh;
        public UnityEngine.Transform m_Tran;

        public void Reset()
        {
            this.singleTime = 0;
            this.allCount = 0;
            this.sendCount = 0;
            this.Type = 1;
            this.timer = 0;
            this.medicamentId = 0;
            this.perNum = 0;
            this.up = this.startPos = this.doMoveTargetOffset = Vector3.zero;
            this.doMoveTarget = null;
            this.minDistance = this.maxDistance = 0;
            this.callback = null;
            this.index = 0;
            this.playAudio = false;
            this.Material = null;
            this.Mesh = null;
        }
    }
    /// <summary>
    /// 方块根节点
    /// </summary>
    public Transform BlockRoot { get; private set; }

    public void Initialize()
    {
        // A loaded copy of the prefab is kept only as a template to clone, and as the fallback
        // model for items without their own model; like the block root, it is kept across scene loads.
        m_Prefab = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load<GameObject>("Build_Res/SceneItems/Cube"));
        GameEntry.instance.RegisterDontDestroyGameobject(m_Prefab);
        BlockRoot = new GameObject().transform;
        BlockRoot.gameObject.name = "Block Root";
        GameEntry.instance.RegisterDontDestroyGameobject(BlockRoot.gameObject);
        m_Items = new Stack<BlockObjectItem>();

        // 200 blocks are made up front, hidden under Block Root; more are made only when all of
        // them are in use.
        for (int i = 0; i < 200; i++)
        {
            BlockObjectItem block = new BlockObjectItem(UnityEngine.Object.Instantiate(m_Prefab).transform, OnResetBlockObject, BlockRoot);
            m_Items.Push(block);
        }
        m_ActiveItems = new List<BlockObjectItem>();
        m_CacheItems = new List<BlockObjectItem>();
        m_BlockDelays = new Stack<BlockDelay>();
        m_Blocks = new List<BlockDelay>();
        m_CacheBlocks = new List<BlockDelay>();
    }


    /// <summary>
    /// Steps every flying block, then returns the blocks that arrived during this step to the pool.
    /// </summary>
    public void FixedUpdate(float fixedTime)
    {
        if (m_ActiveItems.Count > 0)
        {
            foreach (var item in m_ActiveItems)
            {
                item.FixedUpdate(fixedTime);
            }
        }

        if (m_CacheItems.Count > 0)
        {
            foreach (var item in m_CacheItems)
            {
                m_ActiveItems.Remove(item);
                m_Items.Push(item);
            }
            m_CacheItems.Clear();
        }


    }


    /// <summary>
    /// Each batch sends at most one block per call, even if several intervals have passed. Example:
    /// interval 0.1 with 0.25 s frames: the timer goes 0.25, send, 0.15, then 0.4, send, 0.3, so
    /// the backlog grows while one block leaves per frame. A batch that sends its last block is
    /// recycled in the same call.
    /// </summary>
    public void Update(float elapsedTime, float realElapsedTime)
    {
        //处理延期发送

        if (m_Blocks.Count > 0)
        {
            foreach (var item in m_Blocks)
            {
                if (item.allCount > item.sendCount)
                {
                    item.timer += elapsedTime;
                    if (item.timer > item.singleTime)
                    {
                        item.timer -= item.singleTime;
                        item.sendCount++;
                        if (item.Type == 1)
                        {
                            // sendCount is raised before the send, so the launch methods see 1 for
                            // the first block.
                            DelayMoveRandomPos(item);
                        }
                        else if (item.Type == 2)
                        {
                            DelayMoveTarget(item);
                        }
                    }
                }

                if (item.allCount == item.sendCount)
                {
                    m_CacheBlocks.Add(item);
                }
            }
        }

        if (m_CacheBlocks.Count > 0)
        {
            foreach (var item in m_CacheBlocks)
            {
                m_Blocks.Remove(item);
                // Reset runs before reuse so that no callback or target stays held by an idle
                // record.
                item.Reset();
                m_BlockDelays.Push(item);
            }
            m_CacheBlocks.Clear();
        }
    }



    /// <summary>
    /// 停止发送剩余方块
    /// </summary>
    public void StopObjectToTarget()
    {
        if (m_Blocks.Count > 0)
        {
            foreach (var item in m_Blocks)
            {
                // Marking each batch as fully sent makes the next Update recycle it; blocks
                // already flying still finish and call back.
                item.sendCount = item.allCount;
            }
        }
    }

    #region Show Object To Random Pos

    /// <summary>
    /// 开始方块飞出到随机位置
    /// </summary>
    /// <param name="objectCount">飞出数量</param>
    /// <param name="medicamentId">药物Id</param>
    /// <param name="perNum">单个量</param>
    /// <param name="start">出发位置</param>
    /// <param name="up">弹出反方向</param>
    /// <param name="minDistance">最小弹出距离</param>
    /// <param name="maxDistance">最大弹出距离</param>
    /// <param name="showInterval">出现的间隔时间</param>
    /// <param name="callback">格子飞到目标时回调</param>
    public int ShowObjectToRandomPos(int objectCount, int medicamentId, int perNum, Vector3 start, Vector3 up, Transform doMoveTarget, Vector3 doMoveTargetOffset, float minDistance, float maxDistance, float showInterval, Action<int, int> callback,bool showAudio = true)
    {
        // A count of 0 or less queues nothing and returns 0; otherwise the full count is returned
        // at once, before any block is sent.
        if (objectCount <= 0)
        {
            return 0;
        }

        BlockDelay delay = AllocateBlockDelay();
        delay.Type = 1;
        delay.medicamentId = medicamentId;
        delay.perNum = perNum;
        delay.startPos = start;
        delay.up = up;
        delay.doMoveTarget = doMoveTarget;
        delay.doMoveTargetOffset = doMoveTargetOffset;
        delay.minDistance = minDistance;
        delay.maxDistance = maxDistance;
        delay.callback = callback;
        delay.playAudio = showAudio;
        // Render data is looked up once per batch, so a medicament id's model is loaded by its
        // first batch.
        BlockRenderItem renderInfo = GetRenderInfo(medicamentId);
        delay.Material = renderInfo.Material;
        delay.Mesh = renderInfo.Mesh;
        delay.sendCount = 0;
        delay.allCount = objectCount;
        delay.singleTime = showInterval;
        // Resetting audioIndex restarts the sound cycle, also for batches already queued, since
        // the counter is shared.
        this.audioIndex = 0;
        m_Blocks.Add(delay);
        return objectCount;
    }
    #endregion

    #region Move To Target

    /// <summary>
    /// 开始方块飞到指定目标
    /// </summary>
    /// <param name="objectCount">飞出数量</param>
    /// <param name="medicamentId">药物Id</param>
    /// <param name="perNum">单个量</param>
    /// <param name="tran">出发位置</param>
    /// <param name="endPos">指定目标</param>
    /// <param name="up">弹出方向</param>
    /// <param name="showInterval">出现的间隔时间</param>
    /// <param name="callback">格子飞到目标时回调</param>
    public int ShowObjectToTarget(int objectCount, int medicamentId, int perNum, Transform tran, Vector3 offset, Vector3 endPos, Vector3 up, Transform doMoveTarget, Vector3 doMoveTargetOffset, float showInterval, Action<int, int> callback)
    {
        // The start point is read from tran once, when the batch is queued; moving tran later does
        // not move later blocks.
        return ShowObjectToTarget(objectCount, medicamentId, perNum, tran.position + offset, endPos, up, doMoveTarget, doMoveTargetOffset, showInterval, callback);
    }

    /// <summary>
    /// 开始方块飞到指定目标
    /// </summary>
    /// <param name="objectCount">飞出数量</param>
    /// <param name="medicamentId">药物Id</param>
    /// <param name="perNum">单个量</param>
    /// <param name="startPos">出发位置</param>
    /// <param name="endPos">指定目标</param>
    /// <param name="up">弹出方向</param>
    /// <param name="showInterval">出现的间隔时间</param>
    /// <param name="callback">格子飞到目标时回调</param>
    public int ShowObjectToTarget(int objectCount, int medicamentId, int perNum, Vector3 startPos, Vector3 endPos, Vector3 up, Transform doMoveTarget, Vector3 doMoveTargetOffset, float showInterval, Action<int, int> callback)
    {
        if (objectCount <= 0)
        {
            return 0;
        }
        BlockDelay delay = AllocateBlockDelay();
        delay.Type = 2;
        delay.medicamentId = medicamentId;
        delay.perNum = perNum;
        delay.startPos = startPos;
        delay.endPos = endPos;
        // Normalized so the arc height and pull in BlockObjectItem do not depend on the caller's
        // vector length.
        delay.up = up.normalized;
        delay.doMoveTarget = doMoveTarget;
        delay.doMoveTargetOffset = doMoveTargetOffset;
        delay.callback = callback;
        // Target flights always play sound, unlike ShowObjectToRandomPos, where showAudio decides.
        delay.playAudio = true;
        BlockRenderItem renderInfo = GetRenderInfo(medicamentId);
        delay.Material = renderInfo.Material;
        delay.Mesh = renderInfo.Mesh;
        delay.sendCount = 0;
        delay.allCount = objectCount;
        delay.singleTime = showInterval;
        this.audioIndex = 0;
        m_Blocks.Add(delay);
        return objectCount;
    }

    #endregion

    private void DelayMoveTarget(BlockDelay delay)
    {
        if (delay.playAudio)
        {
            //展示药品音效
            PlayAudio(delay.sendCount - 1);
        }
        BlockObjectItem item = AllocateBlockObject();
        // Launch call with the negated id: id 7 and perNum 3 give (-7, 3) now and (7, 3) when the
        // block arrives; it runs before Move, so the callback hears of the launch before the block
        // appears.
        delay.callback(-delay.medicamentId, delay.perNum);
        item.Move(delay.Material, delay.Mesh, delay.medicamentId, delay.perNum, delay.startPos, delay.endPos, delay.up, delay.doMoveTarget, delay.doMoveTargetOffset, m_RightMin, m_RightMax, delay.callback);
    }

    private void DelayMoveRandomPos(BlockDelay delay)
    {
        if (delay.playAudio)
        {
            //展示药品音效
            PlayAudio(delay.sendCount - 1);
        }
        BlockObjectItem item = AllocateBlockObject();
        delay.callback(-delay.medicamentId, delay.perNum);
        // minDistance and maxDistance pass through to MoveRandomPos, which draws the flight length
        // from them.
        item.MoveRandomPos(delay.Material, delay.Mesh, delay.medicamentId, delay.perNum, delay.startPos, delay.up, delay.doMoveTarget, delay.doMoveTargetOffset, delay.minDistance, delay.maxDistance, m_RightMin, m_RightMax, delay.callback);
    }
    private BlockDelay AllocateBlockDelay()
    {
        if (m_BlockDelays.Count > 0)
        {
            return m_BlockDelays.Pop();
        }
        else
        {
            return new BlockDelay();
        }

    }

    private void OnResetBlockObject(BlockObjectItem item)
    {
        m_CacheItems.Add(item);
    }
    /// <summary>
    /// Pops an idle block or builds a new one from the template, and marks it active either way.
    /// </summary>
    private BlockObjectItem AllocateBlockObject()
    {
        BlockObjectItem item = null;
        if (m_Items.Count > 0)
        {
            item = m_Items.Pop();
        }
        else
        {
            item = new BlockObjectItem(UnityEngine.Object.Instantiate(m_Prefab).transform, OnResetBlockObject, BlockRoot);
        }
        m_ActiveItems.Add(item);
        return item;
    }

    /// <summary>
    /// Render data is cached by medicament id; the first request for an id falls through to
    /// AddRenderInfo.
    /// </summary>
    private BlockRenderItem GetRenderInfo(int medicamentId)
    {
        BlockRenderItem value;
        if (m_RenderItems != null)
        {
            if (m_RenderItems.TryGetValue(medicamentId, out value))
            {
                return value;
            }
        }
        return AddRenderInfo(medicamentId);


    }
    private BlockRenderItem AddRenderInfo(int medicamentId)
    {
        //默认方块预制体 作为模型
        if (m_RenderItems == null)
        {
            m_RenderItems = new Dictionary<int, BlockRenderItem>();
        }
        RefData.Item itemInfo = RefData.ItemTable.ItemsByKey(medicamentId);

        // The item table's Mode value is used as a Resources path; if it loads nothing, the
        // template's Rotate child is used as the model.
        UnityEngine.GameObject model = UnityEngine.Resources.Load<GameObject>(itemInfo.Mode);
        if (model == null)
        {
            model = m_Prefab.transform.Find("Rotate").gameObject;
        }
        // The model is instantiated and its shared material and mesh are kept; the instance is not
        // destroyed here.
        UnityEngine.Transform tran = UnityEngine.GameObject.Instantiate(model).transform;
        BlockRenderItem item = new BlockRenderItem(itemInfo.Id, tran);
        // Keyed by medicamentId, although the record stores the table's Id.
        m_RenderItems.Add(medicamentId, item);
        
        
        return item;
    }


    /// <summary>
    /// Plays on every fifth block of a batch (indices 0, 5, 10, ...), stepping through the throw
    /// sound array and wrapping; with 3 sounds, the fourth sound played uses index 0 again.
    /// </summary>
    private void PlayAudio(int i)
    {
        if (i % 5 == 0)
        {
            var index = this.audioIndex % Constant.Text.Audio_ThrowGibsArray.Length;

            // The sound plays at the player's position, not at the block's.
            Singleton<SoundManager>.instance.PlaySound(Constant.Text.Audio_ThrowGibsArray[index], Singleton<BuildingManager>.instance.player.position);

            this.audioIndex += 1;
        }
    }
}
