/*
 * Drives the hero across the surface of a sphere from the joystick, and moves two cameras after
 * it. Each Update reads the joystick and picks the run or swim animation and effect. It then moves
 * through Move, CanWalking and RayCastUpdate, which snaps the hero to the ground under a raycast
 * toward the sphere centre and stores the next camera parent position. LateUpdate applies that
 * position and eases the main camera toward a follow point chosen per tile group. The same Update
 * sweeps rays ahead for collectables and starts attacks, which EndAttack closes. InitData must run
 * before Start, since Init measures from the camera parent it finds.
 */
using DG.Tweening;
using System;
using System.Threading.Tasks;
using UnityEngine;

public class MoveControll : MonoBehaviour
{

    /// <summary>
    /// Units per second along the surface; it also sets the per-frame lerp step in RayCastUpdate.
    /// </summary>
    public float speed = 4f;

    private Transform m_cam;

    private Joystick m_joy;

    [SerializeField]
    public CapsuleCollider RootCollider;

    /// <summary>
    /// Set by RayCastUpdate when the hero landed on walkable ground or sea; LateUpdate moves the
    /// camera parent only while it is true.
    /// </summary>
    private bool m_camStartMove;

    private float m_cam_to_sphere_Dis;

    /// <summary>
    /// Camera parent radius minus hero radius from the sphere centre, captured in Init;
    /// SetNextCamPos keeps this gap, so a camera 30 out over a hero 20 out stays 10 higher when the
    /// hero reaches 21.
    /// </summary>
    private float m_sub_cam_con;

    public Animator AniControll;

    /// <summary>
    /// True from an attack's start until ResetAttack's delay ends, and blocks any new Attack in
    /// between.
    /// </summary>
    public bool m_Isslashing;

    /// <summary>
    /// Target for the camera parent, computed during movement and applied in LateUpdate.
    /// </summary>
    private Vector3 m_NextCamPos;

    /// <summary>
    /// Layer masks built in Start: attack rays skip Building, Player and Obstacle, while movement
    /// rays skip Building, Player and ColliderTrigger.
    /// </summary>
    private int ignoreFight;
 
    private int ignoreMove;

    private int otherMask;

    private int seaLayer;

    private int monsterLayer;

    [SerializeField]
    private GameObject run_eff;

    [SerializeField]
    private GameObject swimming_eff;

    [SerializeField]
    private Transform m_swordRoot;

    [SerializeField]
    private Transform m_aexRoot;

    [SerializeField]
    private Transform m_hoeRoot;

    private Transform m_cameraTs;
    /// <summary>
    /// Child of the camera parent that the main camera eases toward; RayCastUpdate swaps it per
    /// tile group.
    /// </summary>
    private Transform follow;
    /// <summary>
    /// Ease rate for the main camera: 5 normally, 2.5 for 1.5 s after a group change, and 1.5
    /// during the intro.
    /// </summary>
    private float followLerp = 5;

    private bool m_IsSwimming;

    private int canWalkLayer;

    /// <summary>
    /// Instance ID of the last collider under the hero, so the tile lookup runs only when the
    /// ground object changes.
    /// </summary>
    private int CurrentTile;

    private int LastGroupid;
    #region 获取数据

    public void InitData(Joystick joy)
    {
        // Finds the camera rig by object name and hands the three weapon roots to the main player;
        // pos1 is the initial follow point.
        m_cam = GameObject.Find("MainCameraParent").transform;
        m_cameraTs = GameObject.Find("Main Camera").transform;
        follow = m_cam.Find("pos1");
        m_joy = joy;
        m_Isslashing = false;
        Global.gameManager.MainPLayer.InitWeaponRoot(m_swordRoot, m_aexRoot,m_hoeRoot);
    }
    #endregion

    #region 生命周期
    private void Start()
    {
        // Layer 1 starts at zero weight; Attack raises it only for attacks made while moving, and
        // EndAttack drops it back.
        AniControll.SetLayerWeight(1, 0);

        Init();

        HideAlleff();

        otherMask = 0 << LayerMask.NameToLayer("Player");
        ignoreFight = ~(1 << LayerMask.NameToLayer("Building") | 1 << LayerMask.NameToLayer("Player") | 1 << LayerMask.NameToLayer("Obstacle"));
        ignoreMove = ~(1 << LayerMask.NameToLayer("Building") | 1 << LayerMask.NameToLayer("Player")|1<<LayerMask.NameToLayer("ColliderTrigger"));
        seaLayer = LayerMask.NameToLayer("Sea");
        monsterLayer = LayerMask.NameToLayer("Monster");
        canWalkLayer = LayerMask.NameToLayer("CanWalkArea");
    }

    private void Init()
    {
        m_cam_to_sphere_Dis = Vector3.Distance(m_cam.position, Global.gameManager.spherePos);
        float player_sphere_dis = Vector3.Distance(transform.position, Global.gameManager.spherePos);
        m_sub_cam_con = m_cam_to_sphere_Dis - player_sphere_dis;
        m_IsSwimming = false;
    }

    public void PlayRunEff()
    {
        run_eff.SetActive(true);
        swimming_eff.SetActive(false);
    }

    public void PlaySwimmingEff()
    {
        run_eff.SetActive(false);
        swimming_eff.SetActive(true);
    }

    public void HideAlleff()
    {
        run_eff.SetActive(false);
        swimming_eff.SetActive(false);
    }

    private void Update()
    {
        if (!Global.gameManager.MainPLayer.MoveEnable)
        {
            return;
        }

        // Skips frames longer than 0.3 s, so a stall cannot turn into one large step along the
        // surface.
        if (Time.deltaTime > 0.3)
        {
            return;
        }

        // Nothing moves or attacks until InitData has supplied a joystick.
        if (!m_joy)
        {
            return;
        }
        if (m_joy.isNeedMove)
        {

            if (!m_IsSwimming)
            {
                AniControll.SetBool("IsRun", true);
                AniControll.SetBool("swimming", false);
                PlayRunEff();
            }
            else
            {
                AniControll.SetBool("IsRun", false);
                AniControll.SetBool("swimming", true);
                PlaySwimmingEff();
            }  

            Move();
        }
        else
        {
            if (!m_IsSwimming)
            {
                AniControll.SetBool("IsRun", false);
            }
            else
            {
                AniControll.SetBool("swimming", true);
            }
               
               
            // Idle frames still run the ground check at the current spot, with CanWalking probing
            // along the facing, which keeps the hero snapped to the surface and the swim state
            // current.
            CanWalking(transform.position);
        }

        CanAttack();
        // Swim time accumulates each frame; past 3 s in the water the sharks start tracing, and
        // any frame out of the water resets the timer and ends the trace.
        if (m_IsSwimming)
        {
            Global.gameManager.MainPLayer.SwimmingTime += Time.deltaTime;
            if (Global.gameManager.MainPLayer.SwimmingTime > 3 && !Global.gameManager.SharkIsTrace)
            {
                Global.gameManager.SharkStartTrace();
            }
        }
        else
        {
            Global.gameManager.MainPLayer.SwimmingTime = 0;
            if (Global.gameManager.SharkIsTrace)
            {
                Global.gameManager.SharkEndTrace();
            }
        }

    }


    #endregion

    #region 实现赛尔达沿海移动算法

    private void Move()
    {
        // Local up is the outward radius, so the hero always stands perpendicular to the sphere.
        Vector3 cur_up = Vector3.Normalize(transform.position - Global.gameManager.spherePos);
        // Stick angle measured from straight up, with the sign flipped so pushing right gives +90,
        // which AngleAxis about up turns toward the camera's right.
        float nex_cur_angle = -Vector2.SignedAngle(new Vector2(0, 1), m_joy.offest);
        transform.up = cur_up;
        // Camera right crossed with up gives the camera's forward laid onto the ground plane, the
        // base direction that the stick angle rotates.
        Vector3 cam_player = Vector3.Cross(m_cam.right, cur_up);
        Vector3 next_dir = Quaternion.AngleAxis(nex_cur_angle, cur_up) * cam_player;
        // Turns the hero about its up axis by the signed gap from its current facing, so it faces
        // the move direction without tilting.
        float _angle = Vector3.SignedAngle(transform.forward, next_dir, cur_up);
        transform.rotation = Quaternion.AngleAxis(_angle, cur_up) * transform.rotation;
        // Candidate step of speed times deltaTime, e.g. 4 × 0.02 = 0.08 units; CanWalking decides
        // whether it is taken.
        Vector3 nex_cur_pos = transform.position + next_dir.normalized * Time.deltaTime * speed;
        CanWalking(nex_cur_pos);
        // Reports a point 2 units above the hero along its up, together with that up, to the main
        // player.
        Vector3 nextDisColliderPos = transform.position + transform.up * 2f;
        Global.gameManager.MainPLayer.SetRotateAndPos(nextDisColliderPos, transform.up);
    }

    private void RayCastUpdate(Vector3 newpos)
    {
        m_NextCamPos = m_cam.position;
        // The ray starts 1.6 units above the candidate point and aims at the sphere centre, so it
        // finds the surface under that point even when the ground rises slightly.
        Vector3 cur_up = (newpos - Global.gameManager.spherePos).normalized;
        Vector3 rayTop = newpos + cur_up * 1.6f;
        Vector3 downDir = Global.gameManager.spherePos - newpos;
        if (Physics.Raycast(new Ray(rayTop, downDir), out RaycastHit hitInfo, 700f, ignoreMove))
        {
            // Sea under the ray switches swimming on; any other hit layer turns it off.
            m_IsSwimming = hitInfo.collider.gameObject.layer == seaLayer;

            if (hitInfo.collider.gameObject.layer == canWalkLayer || m_IsSwimming)
            {
                float player_nex_dis = Vector3.Distance(transform.position, hitInfo.point);
                float _lerpNum = Time.deltaTime * speed;
                // When the ground point is farther than one step, the lerp factor is step/distance
                // with a floor of 0.1. With step 0.08 and distance 0.5 the factor is 0.16, so the
                // hero moves 0.08; at distance 2 the factor 0.04 is raised to 0.1 and it moves
                // 0.2. Closer points are reached in one snap.
                if (player_nex_dis > _lerpNum)
                {
                    float lerp = _lerpNum / player_nex_dis;
                    if (lerp < 0.1f)
                        lerp = 0.1f;
                    var newPos = Vector3.Lerp(transform.position, hitInfo.point, lerp);
                    // The camera target is computed before the position changes, because
                    // SetNextCamPos measures the turn from the current position.
                    SetNextCamPos(newPos);
                    transform.position = newPos;
                }
                else
                {
                    SetNextCamPos(hitInfo.point);
                    transform.position = hitInfo.point;
                }

                m_camStartMove = true;
            }
            else
            {
                // Any other surface leaves the hero in place and freezes the camera parent.
                m_camStartMove = false;
            }

            // When the ground object changes and the main player allows it, the tile's group id
            // picks a child of the camera parent as the follow point; ids at or above the child
            // count are ignored.
            if (hitInfo.collider.gameObject.GetInstanceID() != CurrentTile && Global.gameManager.MainPLayer.StartChangFollowLerp)
            {
                CurrentTile = hitInfo.collider.gameObject.GetInstanceID();
                PlanetTile tile = hitInfo.collider.gameObject.GetComponent<PlanetTile>();
                if (tile != null)
                {
                    int groupId = tile.groupId;
                    if (groupId < m_cam.childCount)
                    {
                        follow = m_cam.GetChild(groupId);
                        if (LastGroupid != groupId)
                        {
                            // A new group slows the camera ease to 2.5 for the 1.5 s that
                            // ChangefollowLerp waits before restoring 5.
                            followLerp = 2.5f;
                            ChangefollowLerp();
                        }
                        LastGroupid = groupId;
                    }
                   
                }
            }
        }
        else
        {
            m_camStartMove = false;
        }
    }

    //设置下一步摄像机位置
    private void SetNextCamPos(Vector3 PlayerNextPos)
    {
        // Rotates the camera parent's offset from the centre by the same angle the hero travels
        // around the centre. It then sets the offset's length to the hero's new radius plus
        // m_sub_cam_con, so the camera keeps its bearing and height gap.
        Vector3 next_from_sphere = PlayerNextPos - Global.gameManager.spherePos;
        Vector3 cur_from_sphere = transform.position - Global.gameManager.spherePos;
        Vector3 axis = Vector3.Cross(cur_from_sphere, next_from_sphere);
        float angle = Vector3.SignedAngle(cur_from_sphere, next_from_sphere, axis);
        Vector3 cam_sphere_dis = m_cam.position - Global.gameManager.spherePos;
        Vector3 cam_next_dir = Quaternion.AngleAxis(angle, axis) * cam_sphere_dis;
        float Player_sphere_dis = Vector3.Distance(PlayerNextPos, Global.gameManager.spherePos);
        m_NextCamPos = Global.gameManager.spherePos + cam_next_dir.normalized * (Player_sphere_dis + m_sub_cam_con);
    }

    //判断是否可以走到指定区域
    private void CanWalking(Vector3 NextPos)
    {
        Vector3 nextdir = NextPos - transform.position;
        // 如果是走到当前一样的位置，那么使用角色的前方射线
        if (Vector3.Distance(NextPos, transform.position) <= 0.01f)
        {
          nextdir = transform.forward;
        }
        // A ray 0.25 long from one unit above the hero toward the target; any hit blocks the step,
        // so position, swim state and camera target stay unchanged this frame.
        if (Physics.Raycast(new Ray(transform.position + transform.up, nextdir), out var nextHitInfo, 0.25f, ignoreMove))
        {

        }
        else
        {
            RayCastUpdate(NextPos);
        }
    }

    #endregion

    #region 攻击

    private void CanAttack(float rightAngle = 90f, float LeftAngle = 90f, int count = 7)//默认绕前方射线左右扫90度，扫7次
    {
        // Rays start one unit above the hero's feet.
        Vector3 top = transform.position + transform.up;
        // Angle step between rays: with defaults, 180 / 6 is 30 degrees, so the 7 rays run from
        // 90 degrees right to 90 degrees left.
        float angleStep = (rightAngle + LeftAngle) / (count - 1);
        // The first ray points rightAngle degrees to the right of the facing, and each pass
        // rotates it back by angleStep.
        Vector3 cur_direction = Quaternion.AngleAxis(rightAngle, transform.up) * transform.forward;
        ICollected target = null;
        for (int i = 0; i < count; i++)
        {
            // Rays reach 1.2 units; the first hit that maps to a collectable is kept and later
            // hits are ignored.
            if (Physics.Raycast(new Ray(top, cur_direction), out var hitInfo, 1.2f, ignoreFight))
            {
                if (target == null)
                {
                    target = Global.collectedManager.GetCollect(hitInfo.collider.gameObject);
                }

            }
            cur_direction = Quaternion.AngleAxis(-angleStep, transform.up) * cur_direction;
        }
        if (target != null)
        {
            Attack(target);
        }
    }

    private void Attack(ICollected collected)
    {
        if (m_Isslashing)
        {
            return;
        }
        if (collected == null)
        {
            return;
        }
        
        // The tool follows the target's plant type: trees and unlisted types show the axe, ore
        // shows the hoe, and monsters show the sword.
        var itemConfig = collected.ItemCig;
        switch (itemConfig.PlantType)
        {
            case RefData.EnumplantType.tree:

                Global.gameManager.MainPLayer.ShowWeaponTypeModel(RefData.EnumtoolClass.aex);
                break;
            case RefData.EnumplantType.ore:
                Global.gameManager.MainPLayer.ShowWeaponTypeModel(RefData.EnumtoolClass.hoe);
                break;
            case RefData.EnumplantType.monster:
                Global.gameManager.MainPLayer.ShowWeaponTypeModel(RefData.EnumtoolClass.sword);
                break;
            default:
                Global.gameManager.MainPLayer.ShowWeaponTypeModel(RefData.EnumtoolClass.aex);
                break;
        }

        // Random.Range with ints excludes the upper bound, so each attack gets an ID from 1 to
        // 99999.
        Global.gameManager.MainPLayer.RandomAttackID = UnityEngine.Random.Range(1, 100000);

        // While moving, Attack1 plays from its start on layer 1 at full weight over the run;
        // standing still uses the fighting trigger instead.
        if (m_joy.isNeedMove)
        {
            AniControll.SetLayerWeight(1, 1);

            AniControll.Play("Attack1", 1, 0);
        }
        else
        {
            AniControll.SetBool("IsRun", false);

            AniControll.SetTrigger("fighting");
        }
        
        m_Isslashing = true;
        Global.gameManager.MainPLayer.IsAttacking = true;
    }
 
    public Collider sword_Collider;

    public Collider aex_Collider;

    public Collider hoe_Collider;

    /// <summary>
    /// All three weapon colliders are turned off together, whichever tool model is visible.
    /// </summary>
    public void Endslashing()
    {
        sword_Collider.enabled = false;
        aex_Collider.enabled = false;
        hoe_Collider.enabled = false;
    }

    /// <summary>
    /// Keeps m_Isslashing set for AtkSpeed seconds after EndAttack, so an AtkSpeed of 0.8 gives an
    /// 800 ms wait before the next attack.
    /// </summary>
    private async Task ResetAttack()
    {
       await Task.Delay((int)(Global.gameManager.MainPLayer.m_role.AtkSpeed * 1000));
        m_Isslashing = false;
    }

    /// <summary>
    /// Clears the attack layer, the tool model and the attacking flag at once, but the next attack
    /// stays blocked until ResetAttack's delay ends.
    /// </summary>
    public void EndAttack()
    {
        AniControll.SetLayerWeight(1, 0);

        Global.gameManager.MainPLayer.ShowWeaponTypeModel(RefData.EnumtoolClass.None);
        Global.gameManager.MainPLayer.IsAttacking = false;

        ResetAttack();
    }

    public void Startslashing()
    {
        // Turns on all three weapon colliders at once; Endslashing turns them back off.
        sword_Collider.enabled = true;
        aex_Collider.enabled = true;
        hoe_Collider.enabled = true;
    }
    #endregion

    public Vector3 GetCamPos()
    {
        // Before InitData has found the camera parent, this returns the zero vector.
        if (m_cam != null)
        {
            return m_cam.position;
        }

        return Vector3.zero;
    }

    public void SetCamPos(Vector3 pos, Quaternion rotation)
    {
        m_NextCamPos = pos;
        m_cam.position = m_NextCamPos;
        m_cam.rotation = rotation;
        // Init runs after placing the camera parent so that m_sub_cam_con is measured again from
        // the new pose.
        Init();

    }

    private async Task ChangefollowLerp()
    {
        await Task.Delay(1500);
        followLerp = 5;
    }

    private void LateUpdate()
    {
        if (!Global.gameManager.MainPLayer.MoveEnable)
        {
            return;
        }
        #region 主界面摄像机跟随移动
        if (m_camStartMove)
        {
            // 设置下一步相机位置
            m_cam.position = m_NextCamPos;

            Vector3 cur_from_sphere = transform.position - Global.gameManager.spherePos;
            Vector3 next_from_sphere = m_cam.position - Global.gameManager.spherePos;
            Vector3 axis = Vector3.Cross(cur_from_sphere, next_from_sphere);
            m_cam.right = -axis;
            Vector3 dir = Vector3.Cross(axis, transform.position - m_cam.position);
            m_cam.LookAt(transform.position, dir);
        }
        #region 平面行走
        
        if (Global.gameManager.camStartFollow)
        {
            // Rotation and position close a deltaTime times followLerp share of the gap each
            // frame; with followLerp 5 and a 0.02 s frame that is 10%.
            Quaternion _rotation = Quaternion.Lerp(m_cameraTs.rotation, follow.rotation, Time.deltaTime*followLerp);
            Vector3 _pos = Vector3.Lerp(m_cameraTs.position, follow.position + transform.forward, Time.deltaTime*followLerp);
            m_cameraTs.rotation = _rotation;
            m_cameraTs.position = _pos;
        }
        #endregion

        #endregion
    }

    public void InitCamStartPos()
    {
        // Runs only before following starts. It swings the stored camera target 30 degrees further
        // about the hero-to-camera axis, scales that point by 2 and aims the main camera at the
        // sphere centre. It sets followLerp to 1.5 so LateUpdate brings the camera in slowly.
        if (!Global.gameManager.camStartFollow)//改变相机的最初位置
        {
            Vector3 nextPos = m_NextCamPos;
            m_cameraTs.position = nextPos;

            Vector3 next_from_sphere = nextPos - Global.gameManager.spherePos;
            Vector3 cur_from_sphere = transform.position - Global.gameManager.spherePos;
            Vector3 axis = Vector3.Cross(cur_from_sphere, next_from_sphere);
            m_cameraTs.right = -axis;
            int angle = 30;
            Vector3 cam_sphere_dis = next_from_sphere;
            Vector3 cam_next_dir = Quaternion.AngleAxis(angle, axis) * cam_sphere_dis;
            m_cameraTs.position = (cam_next_dir + Global.gameManager.spherePos) * 2f;

            Vector3 dir = Vector3.Cross(axis, transform.position - nextPos);
            m_cameraTs.LookAt(Global.gameManager.spherePos, dir);

            followLerp = 1.5f;
        }
    }

    public bool StartGameFollowSuccess()
    {
        // Intro counts as done once the camera is within 1 unit of the point LateUpdate eases it
        // to: one unit ahead of the follow point along the hero's facing.
        return Vector3.Distance(this.m_cameraTs.position, follow.position + transform.forward) < 1;
    }

    #region 判断是否在可视范围内

    /// <summary>
    /// True when the observer is within dis and its direction from this hero lies within angle
    /// degrees of the hero's facing, so an angle of 60 is a 120-degree cone in front; a null
    /// observer gives false.
    /// </summary>
    public bool DetermineScope(Transform observer, float dis, float angle)
    {
        if (observer == null)
        {
            return false;
        }

        if (Vector3.Distance(observer.position, transform.position) > dis)
        {
            return false;
        }
        if (Vector3.Angle(observer.position - transform.position, transform.forward) > angle)
        {
            return false;
        }
        return true;
    }
    #endregion
}
