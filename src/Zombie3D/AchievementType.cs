/*
 * Achievement kinds; each Config/Achievements key must parse to one, and GetValue maps each to the
 * number it counts.
 */
namespace Zombie3D
{
    public enum AchievementType
    {
        Achievement_GetCoin,
        Achievement_GetDiamond,
        Achievement_KillZombie,
        Achievement_LoginCount,
        Achievement_HighestLevel,
        Achievement_OwnGuns,
        Achievement_UpgradeGunCount,
        Achievement_HeadShotCount
    }
}
