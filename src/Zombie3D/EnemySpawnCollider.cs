using UnityEngine;

namespace Zombie3D
{
    /// <summary>
    /// Trigger box of a wave spawner: the first time the player enters it, the wave starts.
    /// </summary>
    public class EnemySpawnCollider : MonoBehaviour
    {
        protected WaveEnemySpawnScript spawner;
        protected bool triggered;

        public void SetEnemySpawnScript(WaveEnemySpawnScript script)
        {
            spawner = script;
        }

        void OnTriggerEnter(Collider other)
        {
            if (!triggered && other.gameObject.name == "Player")
            {
                triggered = true;
                spawner.CreateEnemy();
            }
        }
    }
}
