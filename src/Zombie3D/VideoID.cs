namespace Zombie3D
{
    /// <summary>
    /// Rewarded-video positions; they are negative, page positions are not.
    /// </summary>
    public enum VideoID
    {
        FreeDiamond = -6,
    }
}
