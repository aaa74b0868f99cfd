/// <summary>
/// 货币类型
/// </summary>
public enum CurrencyType :byte
{
    /// <summary>
    /// Backed by byte. None is 0, so an unset field means no currency.
    /// </summary>
    None = 0,
    Gold,
    Ad,
}
