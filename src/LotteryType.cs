/// <summary>
/// Prize kind of a lottery reel item.
/// </summary>
public enum LotteryType
{
    CASH,
    DIAMOND,
    GUN
}
