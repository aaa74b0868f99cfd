/*
 * Steers one shark around the swimming hero on the sphere and, for id 1, stages the kill.
 * StartTrace places an invisible orbit point out from the hero and registers Move for Update
 * messages. Each Move tightens that point's orbit, drops the shark onto the sea below it and
 * checks whether the trace is over. EndStartTrace unregisters Move and hides the shark.
 */
using System;
using UnityEngine;

public class Shark
{
    public GameObject ownerModel;

    private int m_id;

    private Transform player;

    private Transform cam;

    private Vector3 spherepos;

    private Animator ani;

    private int ignorePlayer;

    private int seaLayer;

    /// <summary>
    /// Starting distance of the orbit point from its centre.
    /// </summary>
    private float MaxDis = 7;

    /// <summary>
    /// Orbit rate in degrees per second around the hero's radius.
    /// </summary>
    private float AngleSpeed = 60f;

    private Vector3 virtualPos;

    private float CurrentTraceTime;

    private float speed = 10f;

    public Shark(GameObject model, int id)
    {
        ownerModel = model;
        m_id = id;
        player = Global.gameManager.MainPLayer.OwnerModel.transform;
        spherepos = Global.gameManager.spherePos;
        seaLayer = LayerMask.NameToLayer("Sea");
        ignorePlayer = ~(1 << LayerMask.NameToLayer("Player"));
        cam = GameObject.Find("MainCameraParent").transform;

        ani = ownerModel.transform.GetChild(0).GetComponent<Animator>();
    }

    private void Move()
    {
        CurrentTraceTime += Time.deltaTime;

        SetvirtualPos();

        SetSharkPos();

        JudgeKill();
    }

    public void StartTrace()
    {
        ownerModel.SetActive(true);
        CurrentTraceTime = 0;
        Vector3 sphere_to_player = player.position - spherepos;
        // The orbit centre sits 2 units above the hero, and each id step turns the start point 120
        // degrees around that radius, so sharks with different ids start spread apart.
        Vector3 virtualCenterNearPlayer = player.position + sphere_to_player.normalized * 2f;
        Quaternion rotate120 = Quaternion.AngleAxis(m_id * 120, sphere_to_player);
        virtualPos = virtualCenterNearPlayer + rotate120 * player.forward * MaxDis;

        SetvirtualPos();
        SetSharkPos();

        MsgSend.RegisterMsg(MsgType.Update, new Callback(Move));
    }

    private void SetvirtualPos()
    {
        Vector3 sphere_to_player = player.position - spherepos;
        // The centre also shifts 0.5 units along the hero's right for each id above 1.
        Vector3 virtualCenterNearPlayer = player.position + sphere_to_player.normalized * 2f + (m_id - 1) * player.right * 0.5f;

        Vector3 center_to_virtual = virtualPos - virtualCenterNearPlayer;
        float current2FinalDis = Vector3.Distance(virtualCenterNearPlayer, virtualPos);
        // Closing speed grows with trace time: at 7 units, 1.5 s in and a 0.02 s frame, it moves 7
        // × 0.5 × 0.02 = 0.07 inward; the distance never drops below 1.3.
        float nextMove = current2FinalDis * (CurrentTraceTime / 3f) * Time.deltaTime;
        float next2FinalDis = current2FinalDis - nextMove;
        if (next2FinalDis < 1.3f)
        {
            next2FinalDis = 1.3f;
        }
        Quaternion rotateAngle = Quaternion.AngleAxis(AngleSpeed * Time.deltaTime, sphere_to_player);
        virtualPos = virtualCenterNearPlayer + rotateAngle * center_to_virtual.normalized * next2FinalDis;
    }

    private void SetSharkPos()
    {
        // Casts a 10-unit ray from the orbit point along the hero's down; over land the shark is
        // hidden, and over sea it sits 1 unit below the hit, toward the centre.
        if (Physics.Raycast(new Ray(virtualPos, -player.up), out var hitInfo, 10f, ignorePlayer))
        {
            Vector3 virtual_to_center = spherepos - hitInfo.point;
            if (hitInfo.collider.gameObject.layer != seaLayer)
            {
                ownerModel.SetActive(false);
            }
            else
            {
                ownerModel.SetActive(true);
                Vector3 nextPos = hitInfo.point + virtual_to_center.normalized * 1f;
                // LookAt runs before the move, so the shark faces its new spot with its up
                // pointing away from the centre.
                ownerModel.transform.LookAt(nextPos, -virtual_to_center);
                ownerModel.transform.position = nextPos;
            }
        }
    }

    private void JudgeKill()
    {
        float dis = Vector3.Distance(ownerModel.transform.position, player.position);
        // The trace ends after 5 s or within 1.7 units; only id 1 then runs the kill, and the
        // others just vanish.
        if (CurrentTraceTime >= 5f || dis <= 1.7f)
        {
            EndStartTrace();
            if (m_id == 1)
            {
                KillPlayer();
            }
        }
    }

    public void EndStartTrace()
    {
        // Stops Move and zeroes the timer, so a later StartTrace begins fresh.
        MsgSend.UnregisterMsg(MsgType.Update, new Callback(Move));
        ownerModel.SetActive(false);
        CurrentTraceTime = 0f;
    }

    public async System.Threading.Tasks.Task KillPlayer()
    {
        ownerModel.SetActive(true);
        // Freezes the hero and places the shark 0.2 below it, then plays Attack. The hero is
        // hidden after 0.5 s and shown again 1 s later, before SharkKillPlayer reports the kill.
        Global.gameManager.MainPLayer.MoveEnable = false;
        Vector3 sphere_to_player = player.position - spherepos;
        ownerModel.transform.position = player.position - sphere_to_player.normalized * 0.2f;
        Vector3 cam_to_player = player.position - cam.position;
        Vector3 shar_to_player = ownerModel.transform.position - player.position;

        ownerModel.transform.right = Vector3.Cross(cam_to_player, shar_to_player);
        ownerModel.transform.forward = sphere_to_player;

        ani.Play("Attack", 0, 0);
        await System.Threading.Tasks.Task.Delay(500);
        Global.gameManager.MainPLayer.OwnerModel.SetActive(false);

        await System.Threading.Tasks.Task.Delay(1000);
        Global.gameManager.MainPLayer.OwnerModel.SetActive(true);
        ownerModel.SetActive(false);
        Global.gameManager.MainPLayer.SharkKillPlayer();
    }
}
