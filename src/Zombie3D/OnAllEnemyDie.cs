using UnityEngine;

namespace Zombie3D
{
    // 产生器的敌怪全部死亡
    public delegate void OnAllEnemyDie(GameObject spawner);
}
