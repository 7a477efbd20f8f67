/*
 * On death, deals config.damage to the target if its horizontal distance is within explodeRange, 3
 * by default.
 */
namespace Zombie3D
{
    // 死亡时爆炸，伤害范围内的目标
    public class Boomer : Enemy
    {
        protected float explodeRange = 3f;

        protected override void OnDie()
        {
            if (DistanceToTarget() <= explodeRange)
            {
                target.OnHit(config.damage);
            }
        }
    }
}
