/// <summary>  
/// How ObjectPaint adds or removes object.  
/// 改变TILE物体放置的模式:增加、移除
/// </summary>  
public enum ObjectPaintMode
{
    /// <summary>  
    /// Adds world object to tile.  
    /// </summary>  
    Add,

    /// <summary>  
    /// Removes world object from tile.  
    /// </summary>  
    Remove
}
