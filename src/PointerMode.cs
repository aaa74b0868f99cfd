/// <summary>
/// 指针当前模式
/// </summary>
public enum PointerMode
{
    /// <summary>
    /// NORMAL is 0, so it is the default for an unset field.
    /// </summary>
    NORMAL,
    TARGETING,
    BUILDING
}
