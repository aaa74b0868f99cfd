/*
 * Reports hits from a monster's weapon trigger: any collider on the Player layer entering it makes
 * the main player take an attack from the monster set by InitMonster.
 */
using UnityEngine;

public class MonsterWeaponCollision : MonoBehaviour
{
    private int m_playerlayer;

    private Monster m_monster;

    private void Awake()
    {
        m_playerlayer = LayerMask.NameToLayer("Player");
    }

    public void InitMonster(Monster monster)
    {
        m_monster = monster;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == m_playerlayer)
        {
            Global.gameManager.MainPLayer.BeingAttacked(m_monster);
        }
    }
}
