namespace Zombie3D
{
    // 普通行走僵尸
    public class Zombie_1 : Enemy
    {
    }
}
