/*
 * Kinds of daily task, four values numbered 0 to 3.
 */
namespace Zombie3D
{
    public enum DailyTask
    {
        BUY_GUN,
        UPGRADE_GUN,
        LOTTERY,
        NORMAL_LEVEL
    }
}
