using UnityEngine;


/// <summary>
/// 武器碰撞。
/// </summary>
public class WeaponCollision : MonoBehaviour {
    /// <summary>
    /// The collectable is looked up by the hit object's parent first, then by the hit object
    /// itself; objects with no parent are never looked up.
    /// </summary>
    void OnTriggerEnter(Collider other) {
        ICollected monster = null;
        if (other.transform.parent != null) {
            monster = Global.collectedManager.GetCollect(other.transform.parent.gameObject);
            if (monster == null) {
                monster = Global.collectedManager.GetCollect(other.gameObject);
            }
        }
        if (monster != null) {
            monster.BeingAttacked(Global.gameManager.MainPLayer);
        }
    }
}
