/*
 * Spawns a preset list of scene enemies one at a time in a coroutine and tracks each one by name.
 * It raises allEnemyDie with this GameObject once a death leaves the tracked set empty.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Zombie3D;

public class SceneEnemySpawnScript : BaseEnemySpawn
{
    public System.Collections.Generic.List<SceneEnemySpawnInfo> infos = new System.Collections.Generic.List<SceneEnemySpawnInfo>();

    protected System.Collections.Generic.Dictionary<string, Enemy> enemys = new System.Collections.Generic.Dictionary<string, Enemy>();
    public void CreateEnemy()
    {
        StartCoroutine(CreateEnemySceneEnemy());
    }

    IEnumerator CreateEnemySceneEnemy()
    {
        for (int i = 0; i < infos.Count; i++)
        {
            // Yielding before each creation spreads spawning out to one enemy per frame, so the
            // first enemy appears a frame after CreateEnemy is called.
            yield return 1;
            Enemy enemy = CreateEnemyPrefab(infos[i], Enemy.WAIT_STATE, 0);
            enemy.WakeUpRange = infos[i].wakeupRadius;
            enemy.SetDieCallBack(EnemyDieOverCallBack);
            // Dictionary.Add throws on a duplicate Name, which would end the coroutine and leave
            // the remaining infos unspawned.
            enemys.Add(enemy.Name, enemy);

        }
    }

    private void EnemyDieOverCallBack(string name)
    {
        // Each enemy's death callback removes its own entry; only the death that empties the
        // dictionary notifies the listeners.
        enemys.Remove(name);
        if (enemys.Count != 0)
        {
            return;
        }
        if (allEnemyDie != null)
        {
            allEnemyDie(this.gameObject);
        }
    }
}
