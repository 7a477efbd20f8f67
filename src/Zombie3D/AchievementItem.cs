namespace Zombie3D
{
    /// <summary>
    /// One tier of an achievement: the value to reach and the cash it pays.
    /// </summary>
    public class AchievementItem
    {
        public int goal;
        public int reward;
    }
}
