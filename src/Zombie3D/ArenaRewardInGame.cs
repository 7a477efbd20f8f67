namespace Zombie3D
{
    /// <summary>
    /// Reward of one endless wave: cash, and diamond counts ("a;b;c") picked by cumulative
    /// thresholds of a 0..99 roll ("x;y;z").
    /// </summary>
    public class ArenaRewardInGame
    {
        public int cash;
        public string dia;
        public string probability;
    }
}
