/*
 * Detects the player touching the reward of a completed material building and starts the reward
 * flight once.
 */
using UnityEngine;

public class MaterialExchangeChecker : MonoBehaviour
{
    public Rigidbody[] m_Childs;
    private MaterialExchangeBuilding m_Building;

    private void Start()
    {
        m_Childs = GetComponentsInChildren<Rigidbody>();
    }

    public void SetBuilding(MaterialExchangeBuilding building)
    {
        m_Building = building;
    }

    private void OnTriggerEnter(Collider other)
    {
        // Requires state 2, which UpdateBuilding sets when all materials have arrived.
        if (m_Building != null && m_Building.State == 2 && other.transform == Singleton<BuildingManager>.instance.player)
        {
            GetMaterialAnimation();
        }
    }

    private void GetMaterialAnimation()
    {
        //关闭范围，播放
        GetComponent<BoxCollider>().enabled = false;
        // The box collider was disabled just before, so this runs once per checker.
        m_Building.ShowObjectToPlayer();
    }
}
