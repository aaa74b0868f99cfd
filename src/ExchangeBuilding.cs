/*
 * Base for exchange buildings; it only sets Type to Exchange after the shared initialization.
 */
using UnityEngine;

public abstract class ExchangeBuilding : BuildingLogicBase
{
    public override void Init(int tileId, BuildingItem data, int childType, GameObject obj)
    {
        base.Init(tileId, data, childType, obj);
        this.Type = BuildingType.Exchange;
    }
}
