/// <summary>
/// 指针对应的当前状态
/// </summary>
public enum PointerStatus
{
    /// <summary>
    /// TILE is 0 and is the default status. Values depend on declaration order.
    /// </summary>
    TILE,
    SELECTED,
    BUSY,
    BUILD_OK,
    BUILD_INVALID,
    TARGETED
}
