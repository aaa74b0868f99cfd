/// <summary>
/// One trade entry: an amount of a needed item against a resulting item amount.
/// </summary>
public struct ExChangeItem
{
    //用户输入的武器或者药剂
    public int needId;
    public int needNum;
    //通货，目前为gold
    public int resultId;
    public int resultNum;
}
