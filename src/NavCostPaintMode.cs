/// <summary>  
/// Defines how NavCostPaint adds height.  
/// 改变TILE地面花费的模式:累加、减小或设置
/// </summary>  
public enum NavCostPaintMode
{
    /// <summary>  
    /// Adds NavWeight to the Tile.  
    /// </summary>  
    Add,

    /// <summary>  
    /// Subtracts NavWeight from the Tile.  
    /// </summary>  
    Subtract,

    /// <summary>  
    /// Set the NavWeight of the Tile.  
    /// </summary>  
    Set
}
