/*
 * The five gun stats, matching the five upgradable stats in Weapon.
 */
namespace Zombie3D
{
    public enum GunAttributeType
    {
        Accuracy,
        Damage,
        Frequency,
        Reload,
        Charger,
    }
}
