/*
 * Drives the main player's runtime state around a MoveControll component: weapon models under
 * three parent transforms, a health bar filled from accumulated damage, death, respawn and death
 * reports. The constructor registers Update with MsgSend and schedules the camera start position.
 * InitWeaponRoot then supplies the weapon parents, loads the models and finds the health bar.
 * BeingAttacked adds damage to m_injured_hp, which drives the bar; reaching the role's Health runs
 * Resurgence, which ends in ResetPlayer restoring the spawn pose saved by SetCamOrPlayerPos.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Threading.Tasks;
using System.Collections.Generic;

public class Player
{
    public bool IsSetCamSuccess;
    public bool StartChangFollowLerp;
    public bool IsAttacking;
    public float SwimmingTime;

    //攻击动作编号
    private int m_randomAttackID;
    public int RandomAttackID {
        get {
            return m_randomAttackID;
        }
        set {
            m_randomAttackID = value;
        }
    }

    public Vector3 playerBornPos;

    /// <summary>
    /// Supplies Health, the damage threshold that BeingAttacked checks.
    /// </summary>
    public RefData.Role m_role;

    private Transform m_swordParent;
    private Transform m_aexParent;
    private Transform m_hoeParent;
    public Transform ResModelTransform;

    bool m_MoveEnable = true;
    /// <summary>
    /// 是否可以移动
    /// </summary>
    public bool MoveEnable
    {
        get
        {
            return m_MoveEnable;
        }
        set
        {
            m_MoveEnable = value;
        }
    }

    private GameObject m_ownerModel;
    public GameObject OwnerModel
    {
        get
        {
            return m_ownerModel;
        }
        private set
        {
        }
    }
    public MoveControll mc;
    /// <summary>
    /// 查找获取战斗中的怪物
    /// </summary>
    List<Monster> fightingMonster = new List<Monster>();
    /// <summary>
    /// 生命UI的父节点
    /// </summary>
    RectTransform m_Rect;
    Image img;
    /// <summary>
    /// 受伤的总值
    /// </summary>
    protected float m_injured_hp;
    /// <summary>
    /// 脱离战斗时间
    /// </summary>
    private float m_OutFightingTime;

    /// <summary>
    /// Spawn camera pose and player position saved by SetCamOrPlayerPos and restored by
    /// ResetPlayer.
    /// </summary>
    Vector3 camBornatPos;
    Quaternion camBornatRotation;
    Vector3 PlayerBornatPos;
    /// <summary>
    /// Counts deaths from both monsters and sharks, and is sent as the rounds value in every death
    /// report.
    /// </summary>
    int DieCount;

    public Player(GameObject owner)
    {
        m_ownerModel = owner;
        // owner must carry MoveControll, because most later methods use mc directly.
        mc = owner.GetComponent<MoveControll>();
        ReplaceRole();
        m_die = false;
        IsAttacking = false;
        IsSetCamSuccess = false;
        MsgSend.RegisterMsg(MsgType.Update, Update);

        ResetCamPos();
        StartChangFollowLerp = false;
    }

    /// <summary>
    /// Waits three times the current frame's deltaTime, in milliseconds, before asking mc for its
    /// start camera position; for example, a deltaTime of 0.02 s gives a 60 ms delay.
    /// </summary>
    async Task ResetCamPos() {
        await Task.Delay((int)(Time.deltaTime * 3000));
        mc.InitCamStartPos();
    }

    public bool IsCamFollowSuccess() {
        return mc != null && mc.StartGameFollowSuccess();
    }

    public void ReplaceRole()
    {
        //由于出生业态上层未处理好，这里先手动初始化角色
        m_role = RefData.RoleTable.RolesByKey(1001);
    }

    /// <summary>
    /// 初始化武器点
    /// </summary>
    /// <param name="m_swordRoot">剑的父节点</param>
    /// <param name="m_aexRoot">斧头的父节点</param>
    /// <param name="m_hoeRoot">锄头的父节点</param>
    public void InitWeaponRoot(Transform m_swordRoot, Transform m_aexRoot, Transform m_hoeRoot)
    {
        // The parents must be assigned before the RefreshWeaponModel calls; otherwise each call
        // finds a null parent and instantiates nothing.
        m_swordParent = m_swordRoot;
        m_aexParent = m_aexRoot;
        m_hoeParent = m_hoeRoot;
        RefreshWeaponModel(RefData.EnumtoolClass.aex);
        RefreshWeaponModel(RefData.EnumtoolClass.sword);
        RefreshWeaponModel(RefData.EnumtoolClass.hoe);
        // All three models are loaded, then all are hidden and the fighting type is left at None.
        ShowWeaponTypeModel(RefData.EnumtoolClass.None);
        m_Rect=GameManager.GetHpModel();
        // The bar's fill Image is the second child of the health model.
        img = m_Rect.GetChild(1).GetComponent<Image>() ;
        SetHpIsShow(false);
    }
    void Update()
    {
        if (fightingMonster.Count == 0)
        {
            // Once this passes 1.5 s it keeps growing, so every later call repeats the hide and
            // reset until a monster is added.
            m_OutFightingTime += Time.deltaTime;
            if (m_OutFightingTime > 1.5f)
            {
                SetHpIsShow(false);
                m_injured_hp = 0;
                SetHpSlider(1f);
            }
        }
        else
        {
            m_OutFightingTime = 0;
        }
    }

    public void SetCamOrPlayerPos(Vector3 campos, Vector3 playerpos, Quaternion camRotation) {
        // Pointing up away from spherePos keeps the player upright on the sphere's surface.
        OwnerModel.transform.up = playerpos - Global.gameManager.spherePos;
        OwnerModel.transform.position = playerpos;
        mc.SetCamPos(campos, camRotation);
        camBornatPos = campos;
        camBornatRotation = camRotation;
        PlayerBornatPos = playerpos;
    }
    /// <summary>
    /// Plays Death, blocks movement and disables the root collider, then after 2000 ms restores the
    /// spawn pose through ResetPlayer.
    /// </summary>
    async Task Resurgence() {
        mc.AniControll.SetLayerWeight(1, 0f);
        mc.AniControll.Play("Death", 0, 0f);
        MoveEnable = false;
        mc.RootCollider.enabled = false;
        await Task.Delay(2000);
        await ResetPlayer();
    }

    /// <summary>
    /// Restores the pose saved by SetCamOrPlayerPos and clears the death and slashing flags;
    /// movement and attacking are released only after a further 100 ms.
    /// </summary>
    public async Task ResetPlayer() {
        OwnerModel.transform.position = PlayerBornatPos;
        OwnerModel.transform.up = PlayerBornatPos - Global.gameManager.spherePos;
        mc.SetCamPos(camBornatPos, camBornatRotation);
        m_die = false;
        mc.AniControll.SetBool("swimming", false);
        mc.AniControll.Play("Idle", 0, 0f);

        mc.RootCollider.enabled = true;
        mc.m_Isslashing = false;
        await Task.Delay(100);
        MoveEnable = true;
        IsAttacking = false;
    }

    /// <summary>
    /// Unlike a monster death, there is no death animation or delay: the report is sent and the
    /// player is reset at once.
    /// </summary>
    public async Task SharkKillPlayer() {
        DieCount++;
        Dictionary<string, object> ereportParams = new Dictionary<string, object>() { { "level_id", Singleton<PlayerDataManager>.instance.PlayerData.planetMap.curPlanet }, { "rounds", DieCount }, { "sources", "shark" } };
        EReportManager.EReport("level_dead", ereportParams);
        await ResetPlayer();
    }

    public void AddFightingMonster(Monster monster)
    {
        // The Contains check keeps each monster in the list only once.
        if (!fightingMonster.Contains(monster))
        {
            fightingMonster.Add(monster);
        }
    }
    public void RemoveFightingMonster(Monster monster)
    {
        if (fightingMonster.Contains(monster))
        {
            fightingMonster.Remove(monster);
        }
    }

    protected float beAttackId;
    bool m_die;

    /// <summary>
    /// 玩家是否在死亡中
    /// </summary>
    public bool Die
    {
        get
        {
            return m_die;
        }
        set
        {
            m_die = value;
        }
    }
    /// <summary>
    /// 被攻击
    /// </summary>
    /// <param name="monster"></param>
    public void BeingAttacked(Monster monster)
    {
        if (monster == null || m_die)
        { return; }
        // Hits that carry the same AttackId as the last counted hit are ignored, so one attack
        // deals damage once.
        if (beAttackId == monster.AttackId)
        {
            return;
        }
        beAttackId = monster.AttackId;
        // Damage accumulates. For example, with Health 100, hits of 30 and 40 give 70 injured and
        // a fill of 0.3; a total of 100 or more kills.
        m_injured_hp += monster.monsterTable.Attack;
        Debug.Log(monster.monsterTable.MonsterId);
        if (m_injured_hp >= m_role.Health)
        {
            m_die = true;
            SetHpIsShow(false);
            // Resurgence is not awaited, so the report below is sent while the death sequence is
            // still running.
            Resurgence();
            DieCount++;
            Dictionary<string, object> ereportParams = new Dictionary<string, object>() { { "level_id", Singleton<PlayerDataManager>.instance.PlayerData.planetMap.curPlanet }, { "rounds", DieCount }, { "sources", "monster" } };
            EReportManager.EReport("level_dead", ereportParams);
            return;
        }
        if (m_Rect != null)
        {
            m_Rect.gameObject.SetActive(true);
            img.fillAmount = ((m_role.Health - m_injured_hp) / m_role.Health);
        }
    }
    /// <summary>
    /// 设置玩家生命值UI位置与旋转
    /// </summary>
    public void SetRotateAndPos(Vector3 pos, Vector3 upAsix)
    {
        if (m_Rect != null)
        {
            m_Rect.position = pos;
            // Turns the bar to face the camera position, with upAsix as the up direction.
            m_Rect.transform.LookAt(mc.GetCamPos(), upAsix);
        }
    }
    public Quaternion GetHpRoatation()
    {
        if (m_Rect != null)
        {
            return m_Rect.rotation;
        }
        return Quaternion.identity;
    }
    public bool GetHpIsShow()
    {
        return m_Rect != null && m_Rect.gameObject.activeSelf;
    }
    public void SetHpIsShow(bool isShow)
    {
        if (m_Rect != null)
        {
            m_Rect.gameObject.SetActive(isShow);
        }
    }
    public void SetHpSlider(float amount)
    {
        img.fillAmount = amount;
    }
    public RefData.Equipment WeaponDamage(RefData.EnumtoolClass type)
    {
        // Looks up the equipment table row for the id of the player's current weapon of the given
        // type.
        return RefData.EquipmentTable.EquipmentsByKey(Singleton<PlayerDataManager>.instance.PlayerData.Weapon.GetWeaponItem(type).Id);
    }

    RefData.EnumtoolClass m_fightingWeaponType;
    public RefData.EnumtoolClass FightingWeaponType {
        get {
            return m_fightingWeaponType;
        }
    }
    /// <summary>
    /// 刷新武器模型
    /// </summary>
    public void RefreshWeaponModel(RefData.EnumtoolClass type)
    {
        // The fighting type is set to type even when the model fails to load.
        m_fightingWeaponType = type;
        var mItem = Singleton<PlayerDataManager>.instance.PlayerData.Weapon.GetWeaponItem(type);
        var mModel = ResourcesMgr.Load<GameObject>(mItem.Mode);
        if (mModel != null)
        {
            Transform parent = null;
            switch (type)
            {
                case RefData.EnumtoolClass.sword:
                    parent = m_swordParent;
                    break;
                case RefData.EnumtoolClass.aex:
                    parent = m_aexParent;
                    break;
                case RefData.EnumtoolClass.hoe:
                    parent = m_hoeParent;
                    break;
                case RefData.EnumtoolClass.None:
                    break;
                default:
                    break;
            }
            if (parent != null)
            {
                GameObject obj = GameObject.Instantiate(mModel);
                // Unity defers Destroy to the end of the frame, so old children stay in place
                // while this loop counts and indexes them; the new obj is parented only
                // afterwards, so it is not destroyed.
                for (int i = 0; i < parent.childCount; i++)
                {
                    GameObject.Destroy(parent.GetChild(i).gameObject);
                }
                obj.transform.SetParent(parent);
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localRotation = Quaternion.identity;
                obj.transform.localScale = Vector3.one;
                // The weapon's hit collider is taken from the new model's first child and handed
                // to mc for that weapon type.
                switch (type)
                {
                    case RefData.EnumtoolClass.sword:
                        mc.sword_Collider = obj.transform.GetChild(0).GetComponent<Collider>();
                        break;
                    case RefData.EnumtoolClass.aex:
                        mc.aex_Collider = obj.transform.GetChild(0).GetComponent<Collider>();
                        break;
                    case RefData.EnumtoolClass.hoe:
                        mc.hoe_Collider = obj.transform.GetChild(0).GetComponent<Collider>();
                        break;
                    default:
                        break;
                }
            }
        }
        else
        {
            Debug.LogError("武器类型" + type + "加载模型错误");
        }
    }
    int m_AxeDamage;

    /// <summary>
    /// 显示武器类型模型
    /// </summary>
    public void ShowWeaponTypeModel(RefData.EnumtoolClass type)
    {
        // The type is stored before the null check, so it changes even when the parents are not
        // set yet.
        m_fightingWeaponType = type;
        if (m_swordParent==null||m_hoeParent == null || m_aexParent == null)
        {
            return;
        }
        // All three parents are hidden first, so at most one is visible afterwards, and None
        // leaves them all hidden.
        m_swordParent.gameObject.SetActive(false);
        m_hoeParent.gameObject.SetActive(false);
        m_aexParent.gameObject.SetActive(false);
        switch (type)
        {
            case RefData.EnumtoolClass.sword:
                m_swordParent.gameObject.SetActive(true);
                break;
            case RefData.EnumtoolClass.aex:
                m_aexParent.gameObject.SetActive(true);
                break;
            case RefData.EnumtoolClass.hoe:
                m_hoeParent.gameObject.SetActive(true);
                break;
            case RefData.EnumtoolClass.None:
                break;
            default:
                break;
        }
    }
}
