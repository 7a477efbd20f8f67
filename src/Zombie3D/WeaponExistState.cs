/*
 * Ownership flag stored in WeaponRecord.exist and exposed as Weapon.Exist.
 */
namespace Zombie3D
{
    public enum WeaponExistState
    {
        NotOwned,
        Owned,
    }
}
