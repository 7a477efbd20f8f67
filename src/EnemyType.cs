/// <summary>
/// Enemy kinds. E_NORMAL_1..E_NORMAL_5 must follow E_NORMAL (spawners add Random.Range(1, 6) to it).
/// </summary>
public enum EnemyType
{
    E_NONE,
    E_NORMAL,
    E_NORMAL_1,
    E_NORMAL_2,
    E_NORMAL_3,
    E_NORMAL_4,
    E_NORMAL_5,
    ZOMBIE_1,
    ZOMBIE_2,
    ZOMBIE_3,
    ZOMBIE_4,
    ZOMBIE_5,
    ZOMBIE_6,
    E_NV,
    E_PAPA,
    E_GUNZI,
    E_DOG,
    E_ZIBAO,
    E_THROW,
    ZOMBIE_BOOMER,
    E_ZOMBIE,
    E_NURSE,
    E_BOOMER,
    E_SWAT,
    E_HUNTER,
    E_TANK
}
