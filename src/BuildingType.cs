/// <summary>
/// 建筑物类型
/// </summary>
public enum BuildingType :byte
{
    /// <summary>
    /// Backed by byte. None is 0, so a default-initialized value means no building.
    /// </summary>
    None = 0,
    Exchange,  //交易所
    Process,    //药剂工作台
    Weapon,     //武器工作台
    Rocket,     //游戏结束点
}
