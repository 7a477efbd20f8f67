/*
 * Plain data holders for game tuning values, with public fields and no logic: player and monster
 * stats, loot settings keyed by wave, weapon settings with a nested upgrade record per upgradable
 * stat, equipment, avatar price and per-role attribute sets. Other code fills and reads these
 * objects; nothing here validates or computes a value.
 */
using System;
using Zombie3D;

#region Player & Enemy
public class PlayerConfig
{
    public float hp;
    public float walkSpeed;
    public int upgradeArmorPrice;
    public float upPriceFactor;
    public int maxArmorLevel;
}

public class MonsterConfig
{
    public float damage;
    public float attackRate;
    public float walkSpeed;
    public float hp;
    public float rushInterval;
    public float rushDamage;
    public float rushSpeed;
    public float rushAttackDamage;
    public int score;
    public int lootCash;
}
public class LootConfig
{
    public int giveAtWave;
    public int fromWave;
    public int toWave;
    public float rate;
    public float increaseRate;
}
#endregion
#region weapon
public class WeaponConfig
{
    public string name;
    public WeaponType wType;
    public int uiSort;

    public float moveSpeedDrag;
    public float range;
    public int price;
    public int bulletPrice;
    public int initBullet;
    public int bullet;
    public float flySpeed;
    public WeaponExistState startEquip;
    /// <summary>
    /// Each upgradable stat gets its own UpgradeConfig instance, so damage, attack rate, accuracy,
    /// reload and charger can be tuned independently of one another.
    /// </summary>
    public UpgradeConfig damageConf;
    public UpgradeConfig attackRateConf;
    public UpgradeConfig accuracyConf;
    public UpgradeConfig reloadConf;
    public UpgradeConfig chargerConf;
    /// <summary>
    /// The same LootConfig type is reused by EquipConfig, so weapons and equipment share one loot
    /// layout.
    /// </summary>
    public LootConfig lootConf;
    public string gunName;
    public string gunDesc;

}

public class UpgradeConfig
{
    public float baseData;
    public float upFactor;
    public float basePrice;
    public float upPriceFactor;
    /// <summary>
    /// Stored as a float, unlike PlayerConfig.maxArmorLevel, which is an int; code comparing it
    /// with an integer level needs a conversion.
    /// </summary>
    public float maxLevel;
}
#endregion

#region equip
public class EquipConfig
{
    public float effectValue;
    public LootConfig lootConf;
}
#endregion


#region role & others
public class AvatarConfig
{
    public int price;
}
#endregion

#region role attribute

/// <summary>
/// Serializable makes this class eligible for Unity and .NET serialization; no other config class
/// here carries the attribute.
/// </summary>
[Serializable]
public class RoleAttributes
{
    public AvatarType RoleName;
    /// <summary>
    /// The four attribute groups share one layout of value, _add, _max and _price, so a fifth
    /// attribute would need all four fields copied.
    /// </summary>
    public float attribute_1;
    public float attribute_1_add;
    public float attribute_1_max;
    public int attribute_1_price;


    public float attribute_2;
    public float attribute_2_add;
    public float attribute_2_max;
    public int attribute_2_price;


    public float attribute_3;
    public float attribute_3_add;
    public float attribute_3_max;
    public int attribute_3_price;

    public float attribute_4;
    public float attribute_4_add;
    public float attribute_4_max;
    public int attribute_4_price;

    public string skill_desc;
    public int price;
}
#endregion
