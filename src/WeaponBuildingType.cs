/// <summary>
/// 武器工作台子类型 (Building.ChildType of BuildingType.Weapon)
/// </summary>
public enum WeaponBuildingType
{
    None = 0,
    Upgrade = 1,
}
