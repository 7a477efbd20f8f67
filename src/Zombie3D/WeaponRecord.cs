namespace Zombie3D
{
    /// <summary>
    /// The saved part of one weapon: whether it is owned and its upgrade levels.
    /// </summary>
    public class WeaponRecord
    {
        public string name;
        public WeaponExistState exist;
        public int damageLevel;
        public int frequencyLevel;
        public int accuracyLevel;
        public int reloadLevel;
        public int chargerLevel;
    }
}
