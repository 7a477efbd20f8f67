/*
 * Builds enemies for the spawners. CreateEnemyPrefab takes an object from the type's pool at the
 * spawn transform and names it with the scene's next enemy ID. It then picks the Enemy logic class
 * through GetEnemy, aims it at the defend target or the player, initialises it and registers it in
 * the scene's enemy table under that name. EliteSpawn is a separate roll per type that decides
 * whether one enemy of a group is elite, using random rates, its position in the group and level
 * thresholds.
 */
using System;
using Zombie3D;
using UnityEngine;
/// <summary>
/// 创建敌怪的基类。
/// </summary>
public class BaseEnemySpawn : MonoBehaviour
{
    public const string ResourceConfig = "ResourceConfig";

    /// <summary>
    /// Subclasses raise allEnemyDie with the spawner's object once its enemies are all dead, and
    /// OnEnemyDie on each single death.
    /// </summary>
    public OnAllEnemyDie allEnemyDie;
    public NoneParamDelegate OnEnemyDie;

    public virtual Enemy CreateEnemyPrefab(
        BaseEnemySpawnInfo info,
        EnemyState state,
        int endlessWaveCount = 0
    )
    {
        // Unity's integer Random.Range excludes its upper bound, so E_NORMAL is shifted by 1 to 5
        // enum steps. That shifted type picks both the pool and the Enemy class.
        EnemyType type = info.type;
        if (type == EnemyType.E_NORMAL)
        {
            type = type + UnityEngine.Random.Range(1, 6);
        }

        // The ID is drawn after pooling, so each object gets a new "E_<id>" name. That name keys
        // the scene's enemy dictionary below, where Add throws on a duplicate key.
        GameObject enemyObj = GameApp.GetInstance().GetGameScene().GetEnemyPool(type).CreateObject(info.trans.position, info.trans.rotation);

        int id = GameApp.GetInstance().GetGameScene().GetNextEnemyID();
        enemyObj.name = "E_" + id;
        enemyObj.layer = (int)Layer.Enemy;

        // GetEnemy returns null for any type its switch does not list, and the calls below need a
        // non-null result, so every type passed here must appear there.
        Enemy enemy = GetEnemy(type);
        if (GameApp.GetInstance().GetGameScene().GetLevelCtrl().target == LevelTarget.DEFEND)
        {
            enemy.SetTarget(GameApp.GetInstance().GetGameScene().GetDefendModeEnemyTarget());
        }
        else
        {
            enemy.SetTarget(GameApp.GetInstance().GetGameScene().GetPlayer());
        }
        enemy.EnemyType = type;
        enemy.SetEndlessModeWaveCount(endlessWaveCount);
        // Init gets the pooled object and state, plus the start animation and the anger blood
        // percent and probability from the spawn info. Name is copied from the object only after
        // Init.
        enemy.Init(enemyObj, state, info.startAniID, info.angeryBloodPercent, info.angeryProbability);
        enemy.Name = enemyObj.name;

        GameApp.GetInstance().GetGameScene().GetEnemies().Add(enemy.Name, enemy);
        return enemy;
    }

    /// <summary>
    /// Many walking types share Zombie_1; the object it drives still comes from the pool chosen by
    /// the exact type.
    /// </summary>
    public Enemy GetEnemy(EnemyType type)
    {
        Enemy enemy = null;

        switch (type)
        {
            //怪物走路。
            case EnemyType.ZOMBIE_1:
            case EnemyType.ZOMBIE_4:        //塑料耿刊
            case EnemyType.ZOMBIE_5:        //玻璃耿刊
            case EnemyType.ZOMBIE_6:        //铁门耿刊
            case EnemyType.E_NORMAL_1:      //耿噔佬
            case EnemyType.E_NORMAL_2:      //鬼吹灯
            case EnemyType.E_NORMAL_3:      //悠扬歌声
            case EnemyType.E_NORMAL_4:      //铁布衫
            case EnemyType.E_NORMAL_5:      //杀
            case EnemyType.E_NV:            //小黑
            case EnemyType.E_PAPA:          //大黑
            case EnemyType.E_GUNZI:         //滚子
            case EnemyType.E_DOG:           //狗
                enemy = new Zombie_1();
                break;
            case EnemyType.E_ZIBAO:         //自爆
                enemy = new Zombie_Boomer();
                break;
            case EnemyType.E_THROW:         //投掷刽子手
                enemy = new Zombie_Throw();
                break;
            //肌肉怪冲锋。
            case EnemyType.ZOMBIE_2:
            case EnemyType.ZOMBIE_3:
                enemy = new Zombie_2();
                break;
            //自爆僵尸
            case EnemyType.ZOMBIE_BOOMER:
                enemy = new Boomer();
                break;
        }
        return enemy;
    }

    /// <param name="eType">敌人类型</param>
    /// <param name="spawnNum">怪物总数</param>
    /// <param name="index">怪物下标，必须是整形。</param>
    public bool EliteSpawn(EnemyType eType, int spawnNum, int index)
    {
        // Stays false for types without a case, and for hunters and tanks below their level
        // thresholds.
        bool isSpawn = false;

        switch (eType)
        {
            //工人精英怪。
            case EnemyType.E_ZOMBIE:
                // Groups under five workers roll RandomRate(5.0f). Larger groups make every fifth
                // index elite: with spawnNum 12, indices 4 and 9 are elite and all others are not.
                if (spawnNum < 5)
                    isSpawn = ZombieMath.Math.RandomRate(5.0f);
                else if (index % 5 == 4)
                    isSpawn = true;
                else
                    isSpawn = false;
                break;
            //护士精英怪。
            case EnemyType.E_NURSE:
                // Nurses follow the same rule in steps of four: with spawnNum 10, indices 3 and 7
                // are elite.
                if (spawnNum < 4)
                    isSpawn = ZombieMath.Math.RandomRate(10.0f);
                else if (index % 4 == 3)
                    isSpawn = true;
                else
                    isSpawn = false;
                break;
            //爆破精英怪。
            case EnemyType.E_BOOMER:
                isSpawn = ZombieMath.Math.RandomRate(10.0f);
                break;
            //特工精英怪。
            case EnemyType.E_SWAT:
                isSpawn = ZombieMath.Math.RandomRate(15.0f);
                break;
            //猎手精英怪。
            case EnemyType.E_HUNTER:
                // Hunter elites need LevelNum above 15, and tank elites below need it above 20.
                if (GameApp.GetInstance().GetGameState().LevelNum > 15)
                {
                    isSpawn = ZombieMath.Math.RandomRate(30.0f);
                }
                break;
            //坦克精英怪。
            case EnemyType.E_TANK:
                if (GameApp.GetInstance().GetGameState().LevelNum > 20)
                {
                    isSpawn = ZombieMath.Math.RandomRate(50.0f);
                }
                break;
        }
        return isSpawn;
    }
}
