/*
 * Base for processing buildings; it only sets Type to Process after the shared initialization.
 */
using UnityEngine;

public abstract class ProcessBuilding : BuildingLogicBase
{
    public override void Init(int tileId, BuildingItem data, int childType, GameObject obj)
    {
        base.Init(tileId, data, childType, obj);
        this.Type = BuildingType.Process;
    }
}
