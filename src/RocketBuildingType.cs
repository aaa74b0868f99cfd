/// <summary>
/// 火箭子类型 (Building.ChildType of BuildingType.Rocket)
/// </summary>
public enum RocketBuildingType
{
    None = 0,
    Normal = 1,
}
