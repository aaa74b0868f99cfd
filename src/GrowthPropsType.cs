/// <summary>
/// 成长了的物品的类型
/// </summary>
public enum GrowthPropsType
{
    /// <summary>
    /// Implicit values 0, 1 and 2. Reordering changes the meaning of any stored value.
    /// </summary>
    Tree,
    Ore_Heap1,
    Ore_Heap2
}
