/// <summary>
/// 交易所子类型 (Building.ChildType of BuildingType.Exchange)
/// </summary>
public enum ExchangeBuildingType
{
    None = 0,
    Coin = 1,
    Material = 2,
    Weapon = 3,
    Ad = 4,
}
