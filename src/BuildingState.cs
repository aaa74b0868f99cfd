/// <summary>
/// 建筑物状态 (BuildingItem.state); the building types give the states above 1 their own meaning.
/// </summary>
public static class BuildingState
{
    public const int Locked = 0;
    public const int Unlocked = 1;
}
