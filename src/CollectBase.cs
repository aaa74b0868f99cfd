/*
 * Shared behaviour for collectible scene objects that the player harvests by hitting them; plants,
 * ore heaps and monsters derive from it. Each hit first ignores a repeated attack ID and plays
 * feedback. It then checks the equipped tool's level against the item's requirement and converts
 * damage into whole dropped items, carrying the fractional remainder in m_rest. refreshModel shows
 * one child model per damage stage. Once damage reaches Hp, it disables the collider and starts
 * DelayInit, which after the item's cooldown resets the data, restores the collider and model and
 * plays the Init animation. Subclasses override InitData, refreshModel, BeingAttacked or
 * DropPerformance to change this cycle.
 */
using System;
using DG.Tweening;
using UnityEngine;
using MoreMountains.NiceVibrations;

/// <summary>
/// 收集物基础类
/// </summary>
public class CollectBase : ICollected
{
    protected RefData.EnumplantType CollectType;//类型  
    protected readonly int m_id;
    protected int m_level; //等级
    protected int m_dropTotleCount;
    /// <summary>
    /// Part of an item earned by earlier hits but not yet dropped; after a hit that drops items, it
    /// holds value minus its floor, so it lies in [0,1).
    /// </summary>
    private float m_rest = 0; //收割浮点数残留
    /// <summary>
    /// Total damage taken since the last reset; compared with ItemCig.Hp to pick the model stage
    /// and to detect depletion.
    /// </summary>
    protected float m_injured_hp; //受伤值
    protected GameObject m_RootModel;//根据CollectType生成    
    /// <summary>
    /// Transform of the root model; its children are the damage-stage models that refreshModel
    /// toggles.
    /// </summary>
    protected Transform m_BaseTransform;
    protected GameObject DrawingModel;//生成植物Model用于下面的内容。  
    protected RefData.SceneItem m_ItemCig;
    protected Collider m_RootCollider;
    public RefData.SceneItem ItemCig { get => m_ItemCig; set { } }
    public GameObject RootModel { get => m_RootModel; set { } }

    protected Animator m_ani;//动画组件

    /// <summary>
    /// Attack ID of the last hit that counted; a hit carrying the same ID is ignored, so one swing
    /// damages an object only once.
    /// </summary>
    protected int beAttackId;//攻击ID
    /// <summary>
    /// Index of the last hit sound; starting at the audio count makes the first PlaySound wrap to
    /// index 0.
    /// </summary>
    protected int beattackSoundId;

    /// <summary>
    /// Caches the model's components, then runs InitData and refreshModel. Both are virtual, so
    /// subclass overrides run before the subclass constructor body.
    /// </summary>
    public CollectBase(RefData.SceneItem ItemFig,GameObject baseModel)
    {
        m_ItemCig = ItemFig;
        beattackSoundId = ItemCig.HittedAudiosLength;
        m_RootModel = baseModel;
        m_BaseTransform = m_RootModel.transform;
        m_RootCollider = m_RootModel.GetComponent<Collider>();
        m_ani = m_RootModel.GetComponent<Animator>();
       
        InitData();

        refreshModel();
    }

    protected virtual void InitData()
    {
        m_level = 1;
        m_injured_hp = 0;
        m_rest = 0;
    }

    /// <summary>
    /// 被玩家工具击中时调用
    /// </summary>
    /// <param name="player">玩家</param>
    public virtual void BeingAttacked(Player player)
    {       
        if (beAttackId.Equals(player.RandomAttackID))
            return;

        beAttackId = player.RandomAttackID;
        if(m_ani != null)
            m_ani.Play("Hit", -1, 0);

        //攻击击打特效 
        Vector3 effectpos = RootModel.transform.position + RootModel.transform.up;
        Singleton<SfxMgr>.instance.CreateSfx(ItemCig.Sfxid, effectpos, RootModel.transform.rotation);
        Global.Vibrator(HapticTypes.MediumImpact);
       
        // Non-ore items use the aex tool and require ToolLevel minus 2000, and ore uses the hoe
        // and requires ToolLevel minus 3000; for example, ToolLevel 2003 needs an aex of level 3.
        RefData.Equipment equipment = Global.gameManager.MainPLayer.WeaponDamage(RefData.EnumtoolClass.aex);
        int toolLevel = m_ItemCig.ToolLevel - 2000;

        if (ItemCig.PlantType == RefData.EnumplantType.ore)
        {
            equipment = Global.gameManager.MainPLayer.WeaponDamage(RefData.EnumtoolClass.hoe);
            toolLevel = m_ItemCig.ToolLevel - 3000;
        }

        // A tool that is too weak only shows a tip and deals no damage; the hit animation, effect
        // and vibration above have already played.
        if (equipment.ToolLevel < toolLevel)
        {
            UIManager.Instance.ShowRewardTips(RootModel.transform, equipment.Id, 0, "等级不足");
            return;
        }

        float hurt = equipment.Attack - ItemCig.Def;
        m_injured_hp += hurt;        
        //计算受伤值
        float value = hurt + m_rest;
        // Damage beyond Hp is cut from the amount turned into items. For example, with Hp 10,
        // injured 8, hurt 5 and rest 0.4, injured becomes 13 and value becomes 5.4 - 3 = 2.4, so 2
        // items drop and 0.4 carries over.
        if (m_injured_hp > ItemCig.Hp)
        {
            value -= (m_injured_hp - ItemCig.Hp);
        }

        if (value >= 1)
        {
            int Count = (int)Math.Floor(value);
            m_rest = value - Count;
            refreshModel();
            PlaySound();
            // Spawns Count flying items from just above the object toward the player, with
            // OnObjectToRandomComplete as the completion callback.
            Singleton<BlockManager>.instance.ShowObjectToRandomPos(Count, m_ItemCig.ItemID, 1, RootModel.transform.position + RootModel.transform.up.normalized * 0.5f, RootModel.transform.up.normalized * 0.8f, player.OwnerModel.transform, player.OwnerModel.transform.up.normalized, 0.01f, 0.02f, 0.02f, OnObjectToRandomComplete);
            UIManager.Instance.ShowRewardTips(RootModel.transform, m_ItemCig.ItemID, Count, "");
        }
        else
        {
            // Below one whole item, the (clamped) fraction is carried over and the model is only
            // refreshed when this hit depletes the item.
            m_rest = value;
            if (m_injured_hp >= ItemCig.Hp)
                refreshModel();
        }
    }

    #region 公用数值处理方法

    /// <summary>
    /// Cycles through the item's hit sounds in order, wrapping back to the first after the last.
    /// </summary>
    protected void PlaySound()
    {
        beattackSoundId++;
        if (beattackSoundId >= ItemCig.HittedAudiosLength)
        {
            beattackSoundId = 0;
        }
        Singleton<SoundManager>.instance.PlaySoundOnlyOne(ItemCig.HittedAudios(beattackSoundId), RootModel.transform.position);
    }

    /// <summary>
    /// Completion callback for dropped items: a non-positive id does nothing. Otherwise it plays a
    /// pickup sound at the player, adds one unit of this item's resource and broadcasts the change.
    /// </summary>
    protected void OnObjectToRandomComplete(int medicamentId, int num)
    {
        if (medicamentId <= 0)
        {
            return;
        }
        //飞行到目标位置
        Singleton<SoundManager>.instance.PlaySoundOnlyOne(23, Singleton<BuildingManager>.instance.player.position);
        Singleton<PlayerDataManager>.instance.PlayerData.resData.AddResCount(m_ItemCig.ItemID, 1);
        MsgSend.Broadcast<int, bool>(MsgType.UI_OnMedicamentChange, m_ItemCig.ItemID, true);
    }

    /// <summary>
    /// 生成掉落物
    /// </summary>
    protected virtual async System.Threading.Tasks.Task DropPerformance(Player player)
    {
        // If the pool gives null for this path, the effect ends and nothing is credited.
        GameObject DropModel = CollectModelPool.Dequeue(m_ItemCig.DropModelPath);
        if (DropModel == null)
            return;
        DropModel.transform.position = RootModel.transform.position;
        DropModel.transform.localScale = Vector3.one;
        DropModel.SetActive(true);
        Vector3 UpV = RootModel.transform.up * UnityEngine.Random.Range(1f, 2f);
        // The launch point lies 1 to 2 units up plus 0.6 to 1.8 units sideways, in a random
        // direction around the object's up axis.
        Vector3 Horizontal = Quaternion.AngleAxis(UnityEngine.Random.Range(0, 360), RootModel.transform.up) * RootModel.transform.forward * UnityEngine.Random.Range(0.6f, 1.8f);
        Vector3 target = RootModel.transform.position + UpV + Horizontal;

        DropModel.transform.DOMove(target, 0.3f);
        Quaternion q = Quaternion.Euler(UnityEngine.Random.Range(0f, 1080f), UnityEngine.Random.Range(0f, 1080f), UnityEngine.Random.Range(0f, 1080f));
        DropModel.transform.DORotate(q.eulerAngles, 0.15f).SetEase(Ease.OutQuad).SetLoops(2);
        // The delays match the tweens: 350 ms covers the 0.3 s move and the two 0.15 s spins, and
        // 210 ms covers the 0.2 s flight to the player.
        await System.Threading.Tasks.Task.Delay(350);
        Vector3 targetEnd = player.OwnerModel.transform.position + player.OwnerModel.transform.up * 0.6f;
        DropModel.transform.DOMove(targetEnd, 0.2f);
        DropModel.transform.DOScale(new Vector3(0.2f, 0.2f, 0.2f), 0.2f).SetEase(Ease.OutQuad);
        await System.Threading.Tasks.Task.Delay(210);
        DropModel.SetActive(false);
        // Only after the effect ends is the model returned to the pool and one unit credited.
        CollectModelPool.Enqueue(ItemCig.DropModelPath, DropModel);
        Singleton<PlayerDataManager>.instance.PlayerData.resData.AddResCount(m_ItemCig.ItemID, 1);

    }

    /// <summary>
    /// 刷新隐藏部分模型
    /// </summary>
    protected virtual void refreshModel()
    {
        // With no damage, only the first child is shown and all the others are hidden.
        if (m_injured_hp == 0f)
        {
            for (int i = 0; i < m_BaseTransform.childCount; i++)
            {
                if (i > 0)
                {
                    m_BaseTransform.GetChild(i).gameObject.SetActive(false);
                }
                else
                {
                    m_BaseTransform.GetChild(i).gameObject.SetActive(true);
                }
            }
            return;
         }

           // Fraction of Hp lost, for example 0.5 at half damage.
           float damageRatio = m_injured_hp / ItemCig.Hp;

        bool isFind = false;
        for (int i = 0; i < m_BaseTransform.childCount; i++)
        {
            // Child i is hidden once the ratio reaches (i+1)/(childCount-1); the first child not
            // hidden is shown, and later ones are hidden except the last. For example, with 4
            // children and ratio 0.5, the thresholds are 1/3, 2/3, 1 and 4/3, so child 0 hides,
            // child 1 shows, child 2 hides and child 3 keeps its state.
            if ((i + 1) / (float)(m_BaseTransform.childCount - 1) <= damageRatio)
            {
                m_BaseTransform.GetChild(i).gameObject.SetActive(false);
            }
            else
            {
                if (!isFind)
                {
                    m_BaseTransform.GetChild(i).gameObject.SetActive(true);
                    isFind = true;
                }
                else
                {
                    if (i != m_BaseTransform.childCount - 1)
                    {
                        m_BaseTransform.GetChild(i).gameObject.SetActive(false);
                    }
                }
            }
        }
        // When every child met its threshold, the last child is forced on.
        if (!isFind)
        {
            m_BaseTransform.GetChild(m_BaseTransform.childCount - 1).gameObject.SetActive(true);
        }

        // Depletion turns off the collider and starts the respawn timer without awaiting it, so
        // this method returns at once.
        if (m_injured_hp >= m_ItemCig.Hp)
        {
            SetColliderEnable(false);
            DelayInit();
        }
    }

    /// <summary>
    /// 延时植物模型恢复
    /// </summary>
    /// <param name="time">演示BUG时快速刷新</param>
    /// <returns></returns>
    protected virtual async System.Threading.Tasks.Task DelayInit(int time = -1)
    {
        // The default wait is the item's Cd in seconds; an explicit time is in milliseconds.
        if (time == -1)
        {
            await System.Threading.Tasks.Task.Delay(ItemCig.Cd * 1000);
        }
        else
        {
            await System.Threading.Tasks.Task.Delay(time);
        }

        CapsuleCollider capsule = m_RootCollider as CapsuleCollider;

        // If the player stands within the capsule radius of the object, the respawn is retried
        // after one second instead of re-enabling the collider around the player.
        if (capsule != null)
        {
            if(Vector3.Distance(RootModel.transform.position, Global.gameManager.MainPLayer.OwnerModel.transform.position)< capsule.radius)
            {
                DelayInit(1000);
                return;
            }
        }

        SetColliderEnable(true);

        // Clears damage and rest, so the refreshModel that follows shows only the first child.
        InitData();

        refreshModel();
        if (m_ani != null)
            m_ani.Play("Init", -1, 0);

    }
    #endregion

    #region 杂项方法
    protected void SetColliderEnable(bool enable)
    {
        if (m_RootCollider != null)
        {
            m_RootCollider.enabled = enable;
        }
    }
    #endregion
}
