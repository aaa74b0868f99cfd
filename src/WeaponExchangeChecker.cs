/*
 * Plays the weapon pickup when the player touches a completed weapon building and then reports
 * back to it. The trigger fires only in state 2 and disables its own box collider so it runs once.
 * The child rigidbody is kicked upward at its Force point while the Mesh turns 270 degrees about
 * local X over one second, and during that time Update pushes the body back down each frame. Then
 * the body stops, the mesh moves to the building in half a second and hides, and
 * OnGetWeaponAnimationComplete applies the reward.
 */
using DG.Tweening;
using UnityEngine;

public class WeaponExchangeChecker : MonoBehaviour
{
    public Rigidbody m_Child;
    private WeaponExchangeBuilding m_Building;
    private bool m_IsAddForece;

    private void Start()
    {
        m_Child = GetComponentInChildren<Rigidbody>();
    }

    public void SetBuilding(WeaponExchangeBuilding building)
    {
        m_Building = building;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (m_Building != null && m_Building.State == 2 && other.transform == Singleton<BuildingManager>.instance.player)
        {
            GetMaterialAnimation();
        }
    }

    private void GetMaterialAnimation()
    {
        //关闭范围，播放
        GetComponent<BoxCollider>().enabled = false;
        Transform tran = m_Child.transform.Find("Force");
        m_Child.AddForceAtPosition(transform.up.normalized * 300f, tran.position);
        Transform mesh = m_Child.transform.Find("Mesh");
        m_IsAddForece = true;
        mesh.DOLocalRotate(new Vector3(270f, 0f, 0f), 1f, RotateMode.LocalAxisAdd).OnComplete(() =>
        {
            m_IsAddForece = false;
            m_Child.velocity = Vector3.zero;
            mesh.DOMove(m_Building.Obj.transform.position, 0.5f, false).OnComplete(() =>
            {
                mesh.gameObject.SetActive(false);
                m_Building.OnGetWeaponAnimationComplete();
            });
        });
    }

    private void Update()
    {
        if (m_IsAddForece && m_Child != null)
        {
            // A small downward impulse each frame while the rotation runs pulls the kicked body
            // back.
            m_Child.AddForce(-transform.up.normalized * 0.06f, ForceMode.Impulse);
        }
    }
}
