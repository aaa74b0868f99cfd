/// <summary>  
/// Defines how HeightPaintones adds height.  
/// 改变TILE高度的模式:累加或设置
/// </summary>  
public enum HeightPaintMode
{
    /// <summary>  
    /// Random Adds height within a range.  
    /// </summary>  
    Add,

    /// <summary>  
    /// Set the height of the Tile.  
    /// </summary>  
    Set
}
