namespace Zombie3D
{
    /// <summary>
    /// The values are the ints on the weapon page's type buttons.
    /// </summary>
    public enum WeaponType
    {
        ShotGun,
        AssaultRifle,
        HandGun,
    }
}
