/// <summary>
/// 放入tile上面对象的碰撞体类型
/// </summary>
public enum TileColliderType
{
    /// <summary>
    /// Mesh is 0 and therefore the default collider type.
    /// </summary>
    Mesh,
    Sphere,
    Box
}
