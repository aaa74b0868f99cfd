/*
 * Forwards the slashing end, slashing start and attack end to MoveControll when mc is assigned.
 * Otherwise it invokes whichever matching Action is subscribed, and does nothing when neither is
 * set.
 */
using UnityEngine;
using System;
using UnityEngine.AI;

public class PlayerAniEndCallback :MonoBehaviour
{
    public MoveControll mc;
    public Action Act_endSlashing;
    public Action Act_startSlashing;
    public Action Act_EndAttack;
    public BoxCollider weaponCollider;
    public MonsterWeaponCollision monsterWeapon;
    /// <summary>
    /// 收集动作结束
    /// </summary>
    public void EndSlashing() {
        // Unity's bool conversion also treats a destroyed mc as absent, so the Action fallback
        // runs in that case too.
        if (mc) {
            mc.Endslashing();
        }
        else {
            Act_endSlashing?.Invoke();
        }
    }

    /// <summary>
    /// 收集动作开始
    /// </summary>
    public void StartSlashing() {
        if (mc) {
            mc.Startslashing();
        }
        else {
            Act_startSlashing?.Invoke();
        }
    }

    /// <summary>
    /// 攻击结束
    /// </summary>
    public void EndAttack() {
        if (mc) {
            mc.EndAttack();
        }
        else {
            Act_EndAttack?.Invoke();
        }
    }
}
