namespace Zombie3D
{
    /// <summary>
    /// Lucky-box buffs. The values index UIEndlessMode's icons, names and buffAudio arrays.
    /// </summary>
    public enum BuffType
    {
        NONE,
        // 伤害翻倍
        DAMAGE,
        // 受到伤害减半
        DEFENCE
    }
}
