/// <summary>  
/// Defines how the tileSelector should behave when selecting tiles.  
/// 使用TileEditor工具的模式：PaintHeight, PaintNavWeight, PaintGroupID, PaintObject, PaintMaterial, Select
/// </summary>  
public enum ToolMode
{
    /// <summary>       
    /// Paint Height mode.  
    /// </summary>   
    PaintHeight,
    /// <summary>    
    /// Paint Nav Weight mode.  
    /// </summary>  
    PaintNavWeight,

    /// <summary>  
    /// Paint GroupID mode.  
    /// </summary>  
    PaintGroupID,

    /// <summary>  
    /// Object creation mode (world, npc, building).  
    /// </summary>  
    PaintObject,

    /// <summary>  
    /// Material painter mode.  
    /// </summary>  
    PaintMaterial,

    /// <summary>  
    /// Select Tile and Query Info mode.  
    /// </summary>  
    Select
};
