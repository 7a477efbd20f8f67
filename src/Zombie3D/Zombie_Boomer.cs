/*
 * Deals the config damage to its target once, then calls Die.
 */
namespace Zombie3D
{
    // 自爆僵尸：走到目标身边爆炸
    public class Zombie_Boomer : Enemy
    {
        protected override void Attack()
        {
            target.OnHit(config.damage);
            Die();
        }
    }
}
