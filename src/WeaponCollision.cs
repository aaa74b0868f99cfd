/*
 * When a weapon trigger touches a collider, finds the collectable registered for the collider's
 * parent or, failing that, for the collider itself, and reports a hit by the main player.
 */
using UnityEngine;


/// <summary>
/// 武器碰撞。
/// </summary>
public class WeaponCollision : MonoBehaviour {
    void OnTriggerEnter(Collider other) {
        ICollected collected = null;
        // Colliders with no parent are ignored, because the lookup on the collider's own object
        // also runs only inside this check.
        if (other.transform.parent != null) {
            collected = Global.collectedManager.GetCollect(other.transform.parent.gameObject);
            if (collected == null) {
                collected = Global.collectedManager.GetCollect(other.gameObject);
            }
        }
        if (collected != null) {
            collected.BeingAttacked(Global.gameManager.MainPLayer);
        }
    }
}
