namespace Zombie3D
{
    /// <summary>
    /// Kind of reward or tip. UIShowTip gets it as an int: CASH = 0, DIAMOND = 1.
    /// </summary>
    public enum TipType
    {
        CASH = 0,
        DIAMOND = 1,
        BUYGUN,
        TIPONLY,
    }
}
