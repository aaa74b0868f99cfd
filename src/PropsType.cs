/// <summary>
/// 物品类型
/// </summary>
public enum PropsType
{
    /// <summary>
    /// Values are 0 to 2 by position. Insert new kinds only at the end.
    /// </summary>
    wood,
    stone1,
    stone2
}
