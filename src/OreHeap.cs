/*
 * Ore heap: all hit, drop and respawn behaviour comes from CollectBase.
 */
using UnityEngine;

/// <summary>
/// 矿堆
/// </summary>
public class OreHeap : CollectBase
{
    public OreHeap(RefData.SceneItem ItemFig, GameObject baseModel) : base(ItemFig,baseModel)
    {
     
        
    }
}
