/// <summary>
/// 药剂工作台子类型 (Building.ChildType of BuildingType.Process)
/// </summary>
public enum ProcessBuildingType
{
    None = 0,
    Resource = 1,
}
