/*
 * Rolls a uniform float from 0 to 100; RandomRate(30) passes about three times in ten.
 */
namespace ZombieMath
{
    public static class Math
    {
        // percent 为 0 到 100 的概率
        public static bool RandomRate(float percent)
        {
            return UnityEngine.Random.Range(0f, 100f) < percent;
        }
    }
}
