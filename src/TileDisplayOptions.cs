/// <summary>  
/// Display mode for the Tiles.  
/// TILE显示类型：GrupID，NavWeight，Navigable
/// </summary>  
public enum TileDisplayOptions
{
    /// <summary>  
    /// Display no text.  
    /// </summary>  
    None,

    /// <summary>  
    /// Display groupId in Tile testMesh.  
    /// </summary>  
    GroupID,

    /// <summary>  
    /// Display nav weight in Tile testMesh.  
    /// </summary>  
    NavWeight,

    /// <summary>  
    /// Display line of sight boolean in Tile testMesh.  
    /// </summary>  
    Navigable
}
