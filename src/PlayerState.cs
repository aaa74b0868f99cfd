/// <summary>
/// 玩家当前状态
/// </summary>
public enum PlayerState
{
    /// <summary>
    /// The default value is idle (0). Reordering remaps any stored state.
    /// </summary>
    idle,
    run,
    fighting,

    swimming,

    die,

}
