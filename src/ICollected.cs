/*
 * Gives a scene item's settable config and model, plus a player-attack hook.
 */
using UnityEngine;

/// <summary>
/// 被玩家拿起
/// </summary>
public interface ICollected
{
    RefData.SceneItem ItemCig { get; set; }

    GameObject RootModel { get; set; }

    void BeingAttacked(Player player);
}
