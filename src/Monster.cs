/*
 * A monster is a collectible that is harvested by killing it: it walks over a sphere world, chases
 * and attacks the player and respawns at its birth point. It registers Move on the Update message.
 * Each frame, Move chooses between chasing and returning home from the table's AtkRange and
 * LockRange, steers along the sphere surface, checks the path with a capsule cast and snaps to the
 * ground with a ray toward the sphere centre. Each hit adds weapon damage and updates a floating
 * health bar; at full Health, SetDie drops items, hides the model after a delay and later revives
 * it. Animation events from PlayerAniEndCallback switch the weapon collider on and off around each
 * attack.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.NiceVibrations;

/// <summary>
/// 怪物控制类
/// </summary>
public class Monster : CollectBase
{
    /// <summary>
    /// Centre of the planet sphere, read from the game manager at construction; all up and steering
    /// directions are measured from it.
    /// </summary>
    private Vector3 spherePos;
    /// <summary>
    /// Spawn position; the monster walks back here when not chasing and is revived here.
    /// </summary>
    private Vector3 Bornat;
    public readonly RefData.Monster monsterTable;
    private bool IsMove = false;
    private bool IsAttacking = false;
    /// <summary>
    /// Layer mask of every layer except Building and Player, used by the path and ground casts.
    /// </summary>
    int ignoreMove;
    private BoxCollider weaponCollider;
    private CapsuleCollider m_collider;
    /// <summary>
    /// Animation event receiver on the model; when it is missing, no weapon collider is toggled.
    /// </summary>
    PlayerAniEndCallback m_PlayerCallback;

    /// <summary>
    /// Floating health bar taken from GameManager; it stays hidden until the monster is hit.
    /// </summary>
    RectTransform m_Rect;
    /// <summary>
    /// Fill image on the bar's second child; its fillAmount is remaining health divided by Health.
    /// </summary>
    Image img;

    Transform m_cam;
    Transform SelfModel;

    /// <summary>
    /// True while the player is within AtkRange of the monster and within LockRange of the spawn
    /// point.
    /// </summary>
    bool m_Ischase = false;

    private Transform Player
    {
        get
        {
            if (Global.gameManager.MainPLayer == null)
            {
                return null;
            }
            return Global.gameManager.MainPLayer.OwnerModel.transform;
        }
    }

  

    float speed = 4;
    bool IsDie = false;
    int Layer_sea;
    int Layer_CanWalk;
    int Layer_Monster;
    /// <summary>
    /// Set by the last ground ray when it hit the Sea layer; a swimming monster moves but does not
    /// attack.
    /// </summary>
    bool m_IsSwimming = false;

    /// <summary>
    /// 默认的攻击动画ID
    /// </summary>
    public float AttackId = 0;
    /// <summary>
    /// The base constructor runs first, with the empty refreshModel override, and then the monster
    /// caches its spawn point, layers, collider, animator, callbacks and health bar.
    /// </summary>
    public Monster(RefData.SceneItem ItemFig,GameObject baseModel) : base(ItemFig,baseModel)
    {
        Bornat = m_RootModel.transform.position;

        spherePos = Global.gameManager.spherePos;

        SelfModel = m_RootModel.transform;
        m_RootModel.layer = LayerMask.NameToLayer("Monster");

        m_collider = m_RootModel.GetComponent<CapsuleCollider>();

        // Move runs on every Update broadcast until the root model is destroyed, at which point it
        // unregisters itself.
        MsgSend.RegisterMsg(MsgType.Update, new Callback(Move));

        m_ani = RootModel.transform.GetComponent<Animator>();

        // Starts with animator layer 1 at zero weight; EndAttack also sets it back to zero.
        m_ani.SetLayerWeight(1, 0);

        // Inverts the Building and Player bits, so the casts hit every other layer.
        ignoreMove = ~(
                1 << LayerMask.NameToLayer("Building") |
                1 << LayerMask.NameToLayer("Player")
                );


        m_PlayerCallback = RootModel.GetComponent<PlayerAniEndCallback>();
        if (m_PlayerCallback != null)
        {
            weaponCollider = m_PlayerCallback.weaponCollider;
            // Animation events call these to turn the weapon collider on and off and to end the
            // attack.
            m_PlayerCallback.Act_endSlashing = Endslashing;
            m_PlayerCallback.Act_EndAttack = EndAttack;
            m_PlayerCallback.Act_startSlashing = Startslashing;     
        }

        // Ranges, health, attack speed and refresh time come from this table entry, keyed by the
        // item's PlantId.
        monsterTable = RefData.MonsterTable.MonstersByKey(ItemFig.PlantId);

        Layer_sea = LayerMask.NameToLayer("Sea");
        Layer_CanWalk = LayerMask.NameToLayer("CanWalkArea");
        Layer_Monster = LayerMask.NameToLayer("Monster");

        m_Rect = GameManager.GetHpModel();
        m_Rect.gameObject.SetActive(false);
        img = m_Rect.GetChild(1).GetComponent<Image>();

        m_cam = GameObject.Find("MainCameraParent").transform;

    }


    public void Endslashing()
    {
        if(weaponCollider!= null)
        weaponCollider.enabled = false;

    }

    public void EndAttack()
    {
        m_ani.SetLayerWeight(1, 0);
    }
    public void Startslashing()
    {
        if (weaponCollider != null)
            weaponCollider.enabled = true;
    }

    private void Move()
    {
        
         if(m_RootModel == null)
         {
             MsgSend.UnregisterMsg(MsgType.Update, new Callback(Move));
             return;
         }

         if (IsDie)
             return;
        if (Player == null || (!m_RootModel.activeInHierarchy))
        {
            return;
        }
      

        // Within AtkRange of a living player the monster chases. Outside it, it keeps moving home
        // until it is within 0.5 of Bornat, where it stops.
        float distance = Vector3.Distance(Player.position, SelfModel.position);
        if ((distance < monsterTable.AtkRange) && !Global.gameManager.MainPLayer.Die)
        {
          
            m_Ischase = true;
            IsMove = true;

        }
        else
        {
     
            m_Ischase = false;
            if (Vector3.Distance(Bornat, SelfModel.position) < 0.5f)
            {
                IsMove = false;
                m_ani.SetBool("IsRun", false);
            }
        }

        // Chasing ends if the player is farther than LockRange from the spawn point, even when the
        // player is within AtkRange.
        if (Vector3.Distance(Player.position, Bornat) > monsterTable.LockRange || Global.gameManager.MainPLayer.Die)
        {
            m_Ischase = false;
        }

        if (IsMove)
        {
            // Local up is the direction from the sphere centre. Crossing it with the target
            // direction gives an axis, and turning up 90 degrees around that axis yields a heading
            // tangent to the surface, in the plane of up and the target.
            Vector3 direction = SelfModel.position - spherePos;
   
            Vector3 target = Player.position - SelfModel.position;
            if(!m_Ischase)
            {
                target = Bornat - SelfModel.position;
            }

            Vector3 axis = Vector3.Cross(direction, target);
          
            Vector3 heading = Quaternion.AngleAxis(90, axis) * direction;
       
            // Using the surface normal as LookAt's up keeps the model upright on the sphere.
            Vector3 lookTarget = SelfModel.position + heading * distance;
            //目标向量指向的方向（角色自身坐标系）  
            SelfModel.LookAt(lookTarget, direction);

            // Candidate step of speed times deltaTime along the new forward, for example 4 × 0.02
            // = 0.08 units.
            Vector3 NextPos = SelfModel.position + SelfModel.forward * Time.deltaTime * speed;


            // When the path is blocked, running stops, and the swim pose stays if the last ground
            // ray hit the sea.
            if (CanWalking(NextPos))
            {
                RayCastUpdate(NextPos);//目标世界平面是否可走
            }
            else
            {
                if (!m_IsSwimming)
                {
                    m_ani.SetBool("IsRun", false);
                    m_ani.SetBool("swimming", false);
                }
                else
                {
                    m_ani.SetBool("IsRun", false);
                    m_ani.SetBool("swimming", true);
                }
           
            }

        }

   
        // The health bar floats 2 units above the monster along the sphere normal and copies the
        // player's bar rotation.
        if (m_Rect.gameObject.activeSelf)
        {
            Vector3 newPosDir = SelfModel.position - spherePos;
            Vector3 newPos = SelfModel.position + newPosDir.normalized * 2f ;
            m_Rect.transform.position = newPos;
            m_Rect.rotation = Global.gameManager.MainPLayer.GetHpRoatation();
        }
        // Each frame the monster adds or removes itself from the player's list of fighting
        // monsters, and it hides its bar when not chasing.
        if (m_Ischase)
        {
            //将此怪物监控
            Global.gameManager.MainPLayer.AddFightingMonster(this);
        }
        else
        {
            m_Rect.gameObject.SetActive(false);
            Global.gameManager.MainPLayer.RemoveFightingMonster(this);
        }
    }

      
    /// <summary>
    /// 判断世界平面是否可走
    /// </summary>
    /// <param name="NextPos"></param>
    private bool CanWalking(Vector3 NextPos)
    {
        // The capsule starts above the model: p1 sits half the collider height above centre, p2 a
        // full height higher, and the cast reaches 0.8 units forward.
        Vector3 p1 = SelfModel.position + m_collider.center + SelfModel.up * (m_collider.height * 0.5f);
        Vector3 p2 = p1 + SelfModel.up * m_collider.height;
        if (Physics.CapsuleCast(p1, p2, m_collider.radius, SelfModel.forward, out RaycastHit hitInfo, 0.8f, ignoreMove))
        {
            // A hit on sea or walkable ground is passable unless collectedManager.IsCollected
            // reports that object; any other hit blocks, and no hit means the way is free.
            if(hitInfo.collider.gameObject.layer == Layer_sea|| hitInfo.collider.gameObject.layer == Layer_CanWalk)
            {
                return !Global.collectedManager.IsCollected(hitInfo.collider.gameObject);              
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// 直接线性拉过去
    /// </summary>
    /// <param name="NextPos"></param>
    private void RayCastUpdate(Vector3 NextPos)
    {
        // Casts from 1.6 units above the next position straight toward the sphere centre to find
        // the ground point under it.
        Vector3 point = NextPos + (NextPos - Global.gameManager.spherePos).normalized * 1.6f;


        Vector3 inward = Global.gameManager.spherePos - NextPos;
        Ray ray = new Ray(point, inward);


        if (Physics.Raycast(ray, out RaycastHit info, 700, ignoreMove))
        {
            // Sea or walkable ground becomes the new position; any other layer, or no hit, leaves
            // the monster where it is.
            m_IsSwimming = info.collider.gameObject.layer == Layer_sea;

            if (info.collider.gameObject.layer == Layer_CanWalk || m_IsSwimming)
            {
                float dis = Vector3.Distance(SelfModel.position, info.point);
                float moveSpeed = Time.deltaTime * speed;
                if (dis > moveSpeed)
                {
                    // Moves a fraction of the way to the ground point, never less than 10 percent;
                    // for example, a step of 0.08 over a distance of 0.4 gives r = 0.2.
                    float r = moveSpeed / dis;
                    if (r < 0.1f) r = 0.1f;
                    Vector3 moveTo = Vector3.Lerp(SelfModel.position, info.point, r);
                    SetModelPos(moveTo);
                }
                else
                {
                    SetModelPos(info.point);
                }
            }
       
        }
    }

    /// <summary>
    /// 如果距离还远就走，否则攻击
    /// </summary>
    /// <param name="pos"></param>
    private void SetModelPos(Vector3 pos)
    {
        // The monster moves only when the new spot is more than 1 unit from the player; when
        // closer, it stops and attacks on land, or holds the swim pose in water.
        if (Vector3.Distance(pos,Player.position)>1)
        {
            SelfModel.position = pos;
            if (!m_IsSwimming)
            {
                m_ani.SetBool("IsRun", true);
                m_ani.SetBool("swimming", false);
            }
            else
            {
                m_ani.SetBool("IsRun", false);
                m_ani.SetBool("swimming", true);
            }
        }
        else
        {
            if (!m_IsSwimming)
            {
                m_ani.SetBool("IsRun", false);
                m_ani.SetBool("swimming", false);
                Attack();
            }
            else//游动时无法进攻
            {
                m_ani.SetBool("IsRun", false);
                m_ani.SetBool("swimming", true);
            }          
        }


    }

    public void Attack()
    {
        // IsAttacking stays true for AtkSpeed seconds and is cleared by ResetAttacking, which runs
        // without being awaited.
        if(!IsAttacking)
        {
            AttackId = UnityEngine.Random.Range(1f, 100f);

            m_ani.SetTrigger("fighting");
          
            if (m_PlayerCallback != null)
            {
                // Gives the monster's weapon a reference to this monster before the swing.
                m_PlayerCallback.monsterWeapon.InitMonster(this);
            }
            IsAttacking = true;
            ResetAttacking();
        }

    }
    #region 死亡系统
    /// <summary>
    /// Death and revival are both guarded by IsDie, so each runs only once per change of state.
    /// </summary>
    private void SetDie(bool isdie)
    {
        if (isdie)
        {

            if (IsDie) return;

            IsDie = isdie;
            m_collider.enabled = false;
            m_Rect.gameObject.SetActive(false);
            m_ani.Play("Death", 0, 0);
            Global.gameManager.MainPLayer.RemoveFightingMonster(this);
            // Starts the hide-and-revive timer without awaiting it.
            ResetModelPos();
        }
        else
        {
            if (!IsDie) return;
            // Revival clears damage and the attack lock, restores the collider and model, and
            // places the model at the spawn point, upright on the sphere.
            m_injured_hp = 0;
            IsAttacking = false;
            m_collider.enabled = true;
            RootModel.gameObject.SetActive(true);
            m_ani.Play("Idle", 0, 0);
            RootModel.gameObject.transform.position = Bornat;
            RootModel.gameObject.transform.up = Bornat - spherePos;
            IsDie = isdie;
        }
      
    }
    #endregion
    /// <summary>
    /// 被攻击
    /// </summary> 
    public override void BeingAttacked(Player player)
    {

        if (beAttackId == player.RandomAttackID)
            return;

        Global.Vibrator(HapticTypes.HeavyImpact);

        beAttackId = player.RandomAttackID;

        // Damage is the full aex weapon Attack, without the tool-level check or Def that the base
        // class uses.
        m_injured_hp += player.WeaponDamage(RefData.EnumtoolClass.aex).Attack;

        // At Health the monster dies and, when ItemID is set, drops Health items; for example,
        // Health 5 drops 5.
        if (m_injured_hp >= monsterTable.Health)
        {
            SetDie(true);
            if (m_ItemCig.ItemID >= 1)
            {
                int Count =monsterTable.Health;
                Singleton<BlockManager>.instance.ShowObjectToRandomPos(Count, m_ItemCig.ItemID, 1, RootModel.transform.position + RootModel.transform.up.normalized * 0.5f, RootModel.transform.up.normalized * 0.8f, player.OwnerModel.transform, player.OwnerModel.transform.up.normalized, 0.01f, 0.02f, 0.02f, OnObjectToRandomComplete);
                UIManager.Instance.ShowRewardTips(RootModel.transform, m_ItemCig.ItemID, Count, "");
            }
        }
        else
        {

            if (m_Rect != null)
            {
                m_Rect.gameObject.SetActive(true);
                // Fill is remaining health over total health; for example, Health 10 and damage 4
                // give 0.6.
                img.fillAmount = (monsterTable.Health - m_injured_hp) / monsterTable.Health;
            }
          
            // The hurt animation is skipped while Attack1 plays, so a hit does not cancel a swing.
            if (m_ani.GetCurrentAnimatorClipInfo(0)[0].clip.name != "Attack1")
                m_ani.Play("Hurt", 0, 0);
          
            m_Rect.gameObject.SetActive(true);
            PlaySound();
        }
    }
    


    /// <summary>
    /// One second after death the model is hidden. The monster then waits 5 s when the item's Cd is
    /// 0, or RefreshCd seconds otherwise, and revives.
    /// </summary>
    private async System.Threading.Tasks.Task ResetModelPos() 
    {
        await System.Threading.Tasks.Task.Delay(1000);
        RootModel.gameObject.SetActive(false);
        if(ItemCig.Cd == 0)
        {
            await System.Threading.Tasks.Task.Delay(5000);
        }
        else
        {
            await System.Threading.Tasks.Task.Delay(monsterTable.RefreshCd * 1000);
        }
       
        SetDie(false);
    }
    private async System.Threading.Tasks.Task ResetAttacking() 
    {
        // AtkSpeed is in seconds and sets the minimum time between attacks.
        await System.Threading.Tasks.Task.Delay(monsterTable.AtkSpeed* 1000);             
        IsAttacking = false;
    }
    #region 复写方法

    /// <summary>
    /// 不需要关闭模型
    /// </summary>
    protected override void refreshModel()
    {
    }


    #endregion
}
