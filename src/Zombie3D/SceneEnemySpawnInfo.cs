/*
 * Base spawn info plus a wake-up radius, serializable for Unity's Inspector.
 */
namespace Zombie3D
{
    // 场景中等待玩家靠近的敌怪
    [System.Serializable]
    public class SceneEnemySpawnInfo : BaseEnemySpawnInfo
    {
        public float wakeupRadius;
    }
}
