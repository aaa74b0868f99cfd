/// <summary>
/// 建筑音效 (Music table ids)
/// </summary>
public static class SFX_Building
{
    public const int exchange = 95;
}
