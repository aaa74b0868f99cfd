/*
 * Abstract contract for loading, saving and releasing player data at a file path.
 */
using UnityEngine;
using Utility;

/// <summary>
/// 玩家数据类helperbase
/// </summary>
public abstract class PlayerDataHelperBase {

    public abstract PlayerData Load(string path);

    public abstract void Save(PlayerData data, string path);

    public abstract void OnDestory();
}
