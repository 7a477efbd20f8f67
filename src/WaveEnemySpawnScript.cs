/*
 * Spawns one wave of enemies in list order. CreateEnemy applies the wave-start scene changes,
 * registers with the scene and starts a coroutine chain. Each DoCreateEnemy waits its entry's
 * delay, spawns one enemy and starts the next one, unless the entry breaks the chain or spawning
 * is paused. EnemyDieOverCallBack runs for each spawned enemy's death: it drops the enemy, spawns
 * any extras tied to it and restarts a broken chain once the wave is clear. When every entry is
 * spawned and dead, it ends the wave or, with recycleSpawn, starts another lap with more HP.
 */
using UnityEngine;
using System.Collections;
using Zombie3D;
using System.Collections.Generic;

//-------------------------------------------
// 敌怪产生器，产生模式。
//-------------------------------------------
public class WaveEnemySpawnScript : BaseEnemySpawn
{
    public AudioClip startEffect;

    //-------------------------------------------
    //怪物的产生信息。
    //-------------------------------------------
    public List<WaveEnemySpawnInfo> infos = new List<WaveEnemySpawnInfo>();
    //-------------------------------------------
    // 波次开始时敌怪身边的场景物体状态。
    //-------------------------------------------
    public List<SceneObjectState> waveStart = new List<SceneObjectState>();
    //-------------------------------------------
    // 波次结束时敌怪身边的场景物体状态。
    //-------------------------------------------
    public List<SceneObjectState> waveEnd = new List<SceneObjectState>();
    //-------------------------------------------
    //该波次产生的敌怪数组。
    //-------------------------------------------
    protected Dictionary<string, Enemy> enemys = new Dictionary<string, Enemy>();
    // 敌方碰撞触发器及产生敌怪的脚本。
    public EnemySpawnCollider _colliderScript;

    /// <summary>
    /// In loop mode a cleared wave restarts from entry 0 instead of ending. recycleLap counts the
    /// laps and is passed to IncreaseEndlessModeHP.
    /// </summary>
    public bool recycleSpawn;
    private int recycleLap;
    //为额外产生敌怪存储数据结构。
    protected Dictionary<string, List<BaseEnemySpawnInfo>> additionEnemySpawn = new Dictionary<string, List<BaseEnemySpawnInfo>>();

    //-------------------------------------------
    //是否打断下次产生，立刻产生或等会产生。
    //-------------------------------------------
    private bool isBreak = false;

    //-------------------------------------------
    //是否波次已经产生完，波次产生的敌人是否已全部死亡。
    //-------------------------------------------
    private bool allSpawned = false;

    //-------------------------------------------
    // 产生该波次下一个敌怪的索引。
    //-------------------------------------------
    private int spawnIndex = 0;
    //-------------------------------------------
    // 产生敌怪时，是否暂停，（挑战赛失败时，不再产生怪物）
    //-------------------------------------------
    private bool isPause = false;
    // 产怪链是否因暂停停下，恢复时只重启这一条。
    private bool isChainPaused = false;

    protected int endlessModeWaveCount;

    void Awake()
    {
        // _colliderScript must be assigned before Awake runs.
        _colliderScript.SetEnemySpawnScript(this);
    }
    //-------------------------------------------
    // 产生该波次的敌怪。
    //-------------------------------------------
    public void CreateEnemy(int _endlessWaveCount = 0)
    {
        // Stored for every enemy of the wave, including those of later laps.
        endlessModeWaveCount = _endlessWaveCount;
        //播放波次开始时的场景物体状态。
        for (int i = 0; i < waveStart.Count; i++)
        {
            ChangeObject(waveStart[i]);
        }
        Singleton<SoundManager>.Instance.PlayEffect(startEffect);
        GameApp.GetInstance().GetGameScene().RegisterWaveSpawnedScript(this);
        StartCoroutine(DoCreateEnemy());
    }

    IEnumerator DoCreateEnemy()
    {
        // infos must be non-empty, and spawnIndex valid, when this runs. The delay counts from the
        // start of this coroutine: after the previous spawn, a break's clearing or a resume.
        yield return new WaitForSeconds(infos[spawnIndex].delay);

        Enemy enemy;
        // Entries with startAniID 4 use the path-walk overload at pathPoints[0]. All others use
        // the base creation at info.trans in COMEOUT_STATE.
        if(infos[spawnIndex].startAniID == 4)
        {
            enemy = CreateEnemyPrefab(infos[spawnIndex], endlessModeWaveCount);
        }else
        {
            enemy = CreateEnemyPrefab(infos[spawnIndex], Enemy.COMEOUT_STATE, endlessModeWaveCount);
        }

        if (recycleSpawn)
            enemy.IncreaseEndlessModeHP(recycleLap);

        enemy.SetDieCallBack(EnemyDieOverCallBack);

        enemys.Add(enemy.Name, enemy);

        // Copied from the entry just spawned, so a break stops the chain after this enemy.
        isBreak = infos[spawnIndex].isBreak;
        if (infos[spawnIndex].IsSpecial)
        {
            additionEnemySpawn.Add(enemy.Name, infos[spawnIndex].addSpawn);
        }
        // Example: with three entries and no breaks, indices 0, 1 and 2 spawn; spawnIndex then
        // reaches 3, allSpawned turns true and no further coroutine starts.
        spawnIndex++;
        if (spawnIndex == infos.Count)
        {
            allSpawned = true;
        }
        else if (!isBreak && !isPause)
        {
            StartCoroutine(DoCreateEnemy());
        }
        // True only when the pause alone stopped the chain. A pause set during a delay still lets
        // that enemy spawn and then stops here.
        isChainPaused = !allSpawned && !isBreak && isPause;
    }

    public void DoReset()
    {
        // Resets progress only; recycleLap, the tables and the pause flags keep their values.
        isBreak = false;
        allSpawned = false;
        spawnIndex = 0;
    }

    public void DoPause()
    {
        Debug.Log("DoPause");
        isPause = true;
    }

    public void DoResume()
    {
        Debug.Log("DoResume");
        isPause = false;
        // Only a chain that the pause stopped restarts: one still waiting its delay goes on by
        // itself, and one stopped at a break waits for the wave to be cleared.
        if (isChainPaused)
        {
            isChainPaused = false;
            StartCoroutine(DoCreateEnemy());
        }
    }

    /// <summary>
    /// Path-walking version of the base method: it places the enemy at the first path point, hands
    /// over the path with its end animations, speeds and aniStr, and starts in PATHWALK_STATE.
    /// pathPoints needs at least one element.
    /// </summary>
    public Enemy CreateEnemyPrefab(WaveEnemySpawnInfo info, int endlessWaveCount = 0)
    {
        EnemyType type = info.type;
        if (type == EnemyType.E_NORMAL)
        {
            type = type + Random.Range(1, 6);
        }

        GameObject enemyObj = GameApp.GetInstance().GetGameScene().GetEnemyPool(type).CreateObject(info.pathPoints[0].position, info.pathPoints[0].rotation);

        int id = GameApp.GetInstance().GetGameScene().GetNextEnemyID();
        enemyObj.name = "E_" + id;
        enemyObj.layer = (int)Layer.Enemy;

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
        enemy.SetPathPoint(info.pathPoints, new PathEndState(info.endAniName, info.speed), info.aniStr);
        enemy.Init(enemyObj, Enemy.PATHWALK_STATE, info.startAniID, info.angeryBloodPercent, info.angeryProbability);
        enemy.Name = enemyObj.name;

        GameApp.GetInstance().GetGameScene().GetEnemies().Add(enemy.Name, enemy);
        return enemy;
    }

    IEnumerator CreateAdditionEnemy(List<BaseEnemySpawnInfo> infos)
    {
        // In a Unity coroutine, yielding a plain value waits one frame, so the extras appear one
        // per frame after a one-frame wait. They get no death callback and stay out of the wave
        // table, so they do not hold back the wave's end.
        yield return 1;
        //为每一个提前出场的怪物。
        for (int i = 0; i < infos.Count; i++)
        {
            //产生怪物。
            CreateEnemyPrefab(infos[i], Enemy.COMEOUT_STATE, 0);

            yield return 1;
        }
    }
    //判断改波次是否死亡完成，是否产生下一波次。
    public void EnemyDieOverCallBack(string name)
    {
        if (OnEnemyDie != null)
        {
            OnEnemyDie();
        }
        enemys.Remove(name);

        // Extras are created once, on the special enemy's death, and their entry is then removed.
        if (additionEnemySpawn.ContainsKey(name))
        {
            StartCoroutine(CreateAdditionEnemy(additionEnemySpawn[name]));
            additionEnemySpawn.Remove(name);
        }
        // If the wave is clear but not all entries are spawned and there is no break, the chain is
        // still running and later deaths check again.
        if (enemys.Count == 0)
        {
            if (allSpawned)
            {
                if (!recycleSpawn)
                {
                    //播放波次结束时的场景物体状态。
                    for (int i = 0; i < waveEnd.Count; i++)
                    {
                        ChangeObject(waveEnd[i]);
                    }

                    if (allEnemyDie != null)
                    {
                        allEnemyDie(this.gameObject);
                    }
                    GameApp.GetInstance().GetGameScene().RemoveWaveSpawnedScript(this);
                }
                else
                {
                    // Same resets as DoReset, plus one more lap, which raises the HP of the next
                    // lap's enemies.
                    isBreak = false;
                    allSpawned = false;
                    spawnIndex = 0;
                    recycleLap++;
                    StartCoroutine(DoCreateEnemy());
                }
            }
            else if (isBreak)
            {
                isBreak = false;
                StartCoroutine(DoCreateEnemy());
            }
        }
    }

    //-------------------------------------------
    // 改变某物体属性（隐藏或播放动画）。
    //-------------------------------------------
    public void ChangeObject(SceneObjectState state)
    {
        // ShowMode toggles the active state rather than setting it, so applying the same state
        // twice restores it. AnimationMode needs a legacy Animation holding aniName; it plays that
        // clip once, along with state.clip.
        if (state.mode == SetMode.ShowMode)
        {
            state.obj.SetActive(!state.obj.activeSelf);
        }
        else if (state.mode == SetMode.AnimationMode)
        {
            Animation animation = state.obj.GetComponent<Animation>();
            animation[state.aniName].wrapMode = WrapMode.Once;
            animation.Play(state.aniName);
            Singleton<SoundManager>.Instance.PlayEffect(state.clip);
        }
    }
}
