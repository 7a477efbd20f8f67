/*
 * Spawns the enemies of one encounter and reports when all of them are dead. DoCreateEnemy starts
 * a coroutine that turns on the start objects, waits, then works through each EnemySpawn group,
 * keeping no more than limit of its own enemies alive. Each enemy is tracked by name both here and
 * in the game scene, and its death callback removes it. Once spawning has finished and none
 * remain, the end objects are turned off, MissionMgr is told this trigger's id, and the optional
 * callback runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using Zombie3D;
using ZombieMath;

public class EnemySpawnTrigger : MonoBehaviour {

    public int id;
    public float delay;
	public Transform relatedGrave;
	public List<Transform> relatedDoors;
    public List<EnemySpawn> enemySpawns;

    public List<GameObject> waveStartTrigger;
    public List<GameObject> waveEndTrigger;


    protected Player player;
    protected GameScene gameScene;
	
	/// <summary>
	/// Round-robin index into relatedDoors. It carries over between groups and between calls.
	/// </summary>
	protected int curDoorIndex = 0;
	/// <summary>
	/// Set only after every group has spawned, so the wave is not declared over while enemys is
	/// briefly empty between spawns.
	/// </summary>
	protected bool allSpawned = false;

    protected NoneParamDelegate enemyAllDie;

    /// <summary>
    /// 每波生成敌人的上限
    /// </summary>
    public int limit = 6;
    
    /// <summary>
    /// Keyed by enemy name, which is built from the scene's next enemy ID.
    /// </summary>
    protected Dictionary<string, Enemy> enemys = new Dictionary<string, Enemy>();

    
    #region 外部方法
    public void DoCreateEnemy(NoneParamDelegate callback = null)
    {

        // This replaces any earlier callback. A null callback means only MissionMgr is told when
        // the wave ends.
        enemyAllDie = callback;


        StartCoroutine(CreateEnemy());
    } 

    IEnumerator CreateEnemy()
    {
        player = GameApp.GetInstance().GetGameScene().GetPlayer();
        gameScene = GameApp.GetInstance().GetGameScene();


        foreach (GameObject g in waveStartTrigger)
        {
            g.SetActive(true);
        }

		yield return new WaitForSeconds(delay);
		// 开始生产敌人
        
		foreach(EnemySpawn es in enemySpawns)
		{
			// Each group waits its own delay after the previous group's last spawn and its 0.3
			// second gap.
			yield return new WaitForSeconds(es.delay);
			for (int i = 0; i < es.count; i++)
            {
                // Pauses while limit are alive, so no more than limit are alive at once.
                while(enemys.Count >= limit)
                {
                    yield return 0;
                }
				// The group size and the position in the group are passed on, so EliteSpawn can
				// pick elites by pattern.
				CreateEnemyPrefab(es.type,es.from,es.count,i);
				yield return new WaitForSeconds(0.3f);
			}
		}
		
		
	    

		allSpawned = true;
		// Enemies that all died during the last wait end the wave here.
		if (enemys.Count == 0)
		{
			OnEnemyDieCallBack(string.Empty);
		}
	}
	
	void CreateEnemyPrefab(EnemyType type,SpawnFromType from,int spawnNum,int index)
	{
		Transform t = relatedGrave;
		if (from == SpawnFromType.DOOR)
		{
			t = relatedDoors[curDoorIndex];
			// With 3 doors the index runs 0, 1, 2, 0 and so on.
			curDoorIndex = (curDoorIndex + 1) % relatedDoors.Count;
		}
		GameObject enemyObj = gameScene.GetEnemyPool(type).CreateObject(t.position, t.rotation);
		enemyObj.name = "E_" + gameScene.GetNextEnemyID();
		enemyObj.layer = (int)Layer.Enemy;

		// A Zombie_1 is created for every type; the type only picks the pool and sets EnemyType.
		Enemy enemy = new Zombie_1();
		enemy.SetTarget(player);
		enemy.EnemyType = type;
		enemy.Init(enemyObj, Enemy.COMEOUT_STATE, 0, 0, 0);
		enemy.Name = enemyObj.name;
		if (EliteSpawn(type, spawnNum, index))
		{
			enemy.SetElite();
		}
		enemy.SetDieCallBack(OnEnemyDieCallBack);
		enemys.Add(enemy.Name, enemy);
		gameScene.GetEnemies().Add(enemy.Name, enemy);
	}

    /// <summary>
    /// 敌人死亡调用
    /// </summary>
    void OnEnemyDieCallBack(string name)
    {
        
        enemys.Remove(name);
        // allSpawned stops deaths that happen during spawning from ending the wave early.
        if ( allSpawned && enemys.Count == 0)
        {
            
            foreach (GameObject g in waveEndTrigger)
            {
                g.SetActive(false);
            }
            Singleton<MissionMgr>.Instance.SetEnemySpawnOver(id);
            if(enemyAllDie != null)
            {
                enemyAllDie();
            }
        }

        

    }
	
	/// <summary>
	/// Decides elite status by type. For zombies and nurses, a large group uses a fixed pattern and
	/// a small group uses a random roll; the other types use a flat roll or a roll gated by level.
	/// Example: a group of 10 zombies makes indexes 4 and 9 elite, while a group of 3 rolls
	/// RandomRate(5) for each zombie. Hunters at level 15 or below and tanks at level 20 or below
	/// are never elite.
	/// </summary>
	public bool EliteSpawn(EnemyType eType,int spawnNum,int index)
	{
		bool isElite = false;
		switch (eType) 
		{
			case EnemyType.E_ZOMBIE:
				
				if (spawnNum < 5)
				{
					isElite = ZombieMath.Math.RandomRate(5);
				}
				else
				{
					if ((index % 5) == 4)
					{
						isElite = true;
					}
					else
					{
						isElite = false;
					}
				}
				
				break;
			case EnemyType.E_NURSE:
				if (spawnNum < 4)
				{
					isElite = ZombieMath.Math.RandomRate(10);
				}
				else
				{
					if ((index % 4) == 3)
					{
						isElite = true;
					}
					else
					{
						isElite = false;
					}
				}
				break;
			case EnemyType.E_BOOMER:
				isElite = ZombieMath.Math.RandomRate(10);
				break;
			case EnemyType.E_SWAT:
				isElite = ZombieMath.Math.RandomRate(15);
				break;
			case EnemyType.E_HUNTER:
				if (GameApp.GetInstance().GetGameState().LevelNum > 15)
				{
					isElite = ZombieMath.Math.RandomRate(30);
				}
				break;
			case EnemyType.E_TANK:
				if (GameApp.GetInstance().GetGameState().LevelNum > 20)
				{
					isElite = ZombieMath.Math.RandomRate(50);
				}
				break;
			default:
				isElite = false;
				break;
		}
		return isElite;
	}



	#endregion

    #region 编辑器专用
	public void OnDrawGizmosSelected()
	{
		if (relatedDoors.Count == 0)
		{
			return;
		}
		foreach (Transform t in relatedDoors) 
		{
			Gizmos.color = Color.magenta;
			Gizmos.DrawSphere(t.position,0.2f);
		}
	}
    #endregion


}

/// <summary>
/// One spawn group: how many enemies of which type, from the grave or the doors, and after what
/// wait.
/// </summary>
[System.Serializable]
public class EnemySpawn
{
	public EnemyType type;
	public SpawnFromType from;
	public int count;
	public float delay;
	
}
