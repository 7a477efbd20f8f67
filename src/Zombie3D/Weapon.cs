/*
 * Combines one gun's static config with its save record and derives every stat, next-level value,
 * max value and upgrade price from the levels in that record. The level properties and Exist read
 * and write the WeaponRecord directly, so a change shows at once in every derived value. Each of
 * the five stats goes through the shared helpers at the end: Up for damage and accuracy, Down for
 * frequency and reload, ChargerAt for the charger, and Price for every cost.
 */
using UnityEngine;

namespace Zombie3D
{
    /// <summary>
    /// One gun: its config and its saved levels. A stat at level L is baseData + L * baseData *
    /// upFactor; frequency (time between shots) and reload go down by that step, the charger goes
    /// up by (int)upFactor. An upgrade costs basePrice * upPriceFactor^L, negative (diamonds) when
    /// the gun's own price is.
    /// </summary>
    public class Weapon
    {
        private WeaponRecord record;

        public Weapon(WeaponConfig config, WeaponRecord record)
        {
            WConf = config;
            this.record = record;
            GunSprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
        }

        public WeaponConfig WConf { get; private set; }
        public Sprite GunSprite { get; private set; }
        /// <summary>
        /// Kept only on this object, not in the WeaponRecord, unlike the levels and Exist.
        /// </summary>
        public bool IsSelectedForBattle { get; set; }

        public string Name
        {
            get { return WConf.name; }
        }

        public WeaponExistState Exist
        {
            get { return record.exist; }
            set { record.exist = value; }
        }

        public WeaponType GetWeaponType()
        {
            return WConf.wType;
        }

        public int FirePower
        {
            // Example: damage 50, accuracy 80 and 0.5 s between shots give 50 × 0.8 / 0.5 = 80; a
            // shorter interval raises the figure.
            get { return Mathf.RoundToInt(Damage * Accuracy / 100f / AttackFrequency); }
        }

        #region levels
        public int DamageLevel
        {
            get { return record.damageLevel; }
            // Setters store any value; the IsMaxLevel checks use >=, so a level above maxLevel
            // still reads as maxed.
            set { record.damageLevel = value; }
        }

        public int FrequencyLevel
        {
            get { return record.frequencyLevel; }
            set { record.frequencyLevel = value; }
        }

        public int AccuracyLevel
        {
            get { return record.accuracyLevel; }
            set { record.accuracyLevel = value; }
        }

        public int ReloadLevel
        {
            get { return record.reloadLevel; }
            set { record.reloadLevel = value; }
        }

        public int ChargerLevel
        {
            get { return record.chargerLevel; }
            set { record.chargerLevel = value; }
        }
        #endregion

        #region damage
        public float Damage
        {
            // Example: baseData 20, upFactor 0.1 and level 3 give 20 + 3 × 2 = 26.
            get { return Up(WConf.damageConf, DamageLevel); }
        }

        public float GetNextLevelDamage()
        {
            // Not capped: at max level this still gives the value one step past the max.
            return Up(WConf.damageConf, DamageLevel + 1);
        }

        public float GetMaxDamage()
        {
            // maxLevel is cast to int here, so a fractional maxLevel is cut down.
            return Up(WConf.damageConf, (int)WConf.damageConf.maxLevel);
        }

        public bool IsMaxLevelDamage()
        {
            return DamageLevel >= WConf.damageConf.maxLevel;
        }

        public int GetDamageUpgradePrice()
        {
            // Cost of the step from the current level to the next; at level 0 it is basePrice.
            return Price(WConf.damageConf, DamageLevel);
        }
        #endregion

        #region frequency
        public float AttackFrequency
        {
            // Example: baseData 0.5 s, upFactor 0.1 and level 2 give 0.5 − 2 × 0.05 = 0.4 s
            // between shots.
            get { return Down(WConf.attackRateConf, FrequencyLevel); }
        }

        public float GetNextLevelFrequency()
        {
            return Down(WConf.attackRateConf, FrequencyLevel + 1);
        }

        public float GetMaxFrequency()
        {
            return Down(WConf.attackRateConf, (int)WConf.attackRateConf.maxLevel);
        }

        /// <summary>
        /// Checks the frequency level, which is the time-between-shots stat.
        /// </summary>
        public bool IsMaxLevelCD()
        {
            return FrequencyLevel >= WConf.attackRateConf.maxLevel;
        }

        public int GetFrequencyUpgradePrice()
        {
            return Price(WConf.attackRateConf, FrequencyLevel);
        }
        #endregion

        #region accuracy
        public float Accuracy
        {
            get { return Up(WConf.accuracyConf, AccuracyLevel); }
        }

        public float GetNextLevelAccuracy()
        {
            return Up(WConf.accuracyConf, AccuracyLevel + 1);
        }

        public float GetMaxAccuracy()
        {
            return Up(WConf.accuracyConf, (int)WConf.accuracyConf.maxLevel);
        }

        public bool IsMaxLevelAccuracy()
        {
            return AccuracyLevel >= WConf.accuracyConf.maxLevel;
        }

        public int GetAccuracyUpgradePrice()
        {
            return Price(WConf.accuracyConf, AccuracyLevel);
        }
        #endregion

        #region reload
        public float Reload
        {
            // Reload time shrinks with level in the same way as the time between shots.
            get { return Down(WConf.reloadConf, ReloadLevel); }
        }

        public float GetNextLevelReload()
        {
            return Down(WConf.reloadConf, ReloadLevel + 1);
        }

        public float GetMaxReload()
        {
            return Down(WConf.reloadConf, (int)WConf.reloadConf.maxLevel);
        }

        public bool IsMaxLevelReload()
        {
            return ReloadLevel >= WConf.reloadConf.maxLevel;
        }

        public int GetReloadUpgradePrice()
        {
            return Price(WConf.reloadConf, ReloadLevel);
        }
        #endregion

        #region charger
        public int Charger
        {
            get { return ChargerAt(ChargerLevel); }
        }

        public int GetNextLevelCharger()
        {
            return ChargerAt(ChargerLevel + 1);
        }

        public int GetMaxCharger()
        {
            return ChargerAt((int)WConf.chargerConf.maxLevel);
        }

        public bool isMaxLevelCharger()
        {
            return ChargerLevel >= WConf.chargerConf.maxLevel;
        }

        public int GetChargerUpgradePrice()
        {
            return Price(WConf.chargerConf, ChargerLevel);
        }
        #endregion

        private static float Up(UpgradeConfig conf, int level)
        {
            return conf.baseData + level * conf.baseData * conf.upFactor;
        }

        private static float Down(UpgradeConfig conf, int level)
        {
            return conf.baseData - level * conf.baseData * conf.upFactor;
        }

        private int ChargerAt(int level)
        {
            // Both config values are cut to int first: baseData 30 and upFactor 5.9 give 30 plus 5
            // per level, so 40 at level 2.
            return (int)WConf.chargerConf.baseData + level * (int)WConf.chargerConf.upFactor;
        }

        private int Price(UpgradeConfig conf, int level)
        {
            // Example: basePrice 100, upPriceFactor 1.5 and level 2 give 100 × 2.25 = 225.
            int price = Mathf.RoundToInt(conf.basePrice * Mathf.Pow(conf.upPriceFactor, level));
            return WConf.price < 0 ? -price : price;
        }
    }
}
