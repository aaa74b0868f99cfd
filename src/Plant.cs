/*
 * Plant: uses CollectBase's harvest and regrowth cycle unchanged.
 */
using UnityEngine;

/// <summary>
/// 植物控制类
/// </summary>
public class Plant : CollectBase
{         
    public Plant(RefData.SceneItem ItemFig,GameObject baseModel) : base(ItemFig,baseModel)
    {           
  
    }
   
}
