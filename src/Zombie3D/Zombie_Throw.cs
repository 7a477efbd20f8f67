/*
 * Uses the base enemy logic with attackRange raised to 10 in the constructor.
 */
namespace Zombie3D
{
    // 投掷刽子手：在射程内远程攻击
    public class Zombie_Throw : Enemy
    {
        public Zombie_Throw()
        {
            attackRange = 10f;
        }
    }
}
