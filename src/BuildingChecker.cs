/*
 * Forwards the player entering and leaving a building's trigger volume to the building logic set
 * through SetLogic.
 */
using UnityEngine;

public class BuildingChecker : MonoBehaviour
{
    private BuildingLogicBase m_Logic;

    private void Start()
    {
        // Start makes sure a trigger exists, adding a box collider when the object has none, so
        // the trigger callbacks below can fire.
        Collider collider = GetComponent<Collider>();
        if (collider == null)
        {
            collider = gameObject.AddComponent<BoxCollider>();
        }
        collider.isTrigger = true;
    }

    public void SetLogic(BuildingLogicBase logic)
    {
        m_Logic = logic;
    }

    private void OnTriggerEnter(Collider other)
    {
        // Events before SetLogic is called are ignored, and so are those of other colliders.
        if (other.transform == Singleton<BuildingManager>.instance.player)
        {
            m_Logic?.OnEnterBuilding(other.gameObject);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.transform == Singleton<BuildingManager>.instance.player)
        {
            m_Logic?.OnExitBuilding(other.gameObject);
        }
    }
}
