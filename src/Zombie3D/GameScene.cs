/*
 * Builds and runs one level. Init spawns the player, picks the level controller by game mode, adds
 * a defend target in defend mode, wires each BaseEnemySpawn found in the scene to the controller,
 * and has scene spawners create their enemies at once. Loop always updates the controller, but it
 * moves the player and enemies only while PlayingState is GamePlaying. Enemy objects come from
 * per-type pools made on demand. LevelComplete and LevelFail end the level at most once: they
 * pause wave spawners, idle the enemies and load the loading scene with Main as its target.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zombie3D
{
    /// <summary>
    /// The running level: the player, the enemies and their pools, the spawners of the scene and
    /// the level controller. GameApp.CreateScene makes it and GameApp.Loop runs it.
    /// </summary>
    public class GameScene
    {
        protected Player player;
        protected LevelCtrl levelCtrl;
        protected DefendTarget defendTarget;
        protected Dictionary<string, Enemy> enemies = new Dictionary<string, Enemy>();
        protected Dictionary<EnemyType, EnemyPool> enemyPools = new Dictionary<EnemyType, EnemyPool>();
        protected List<BaseEnemySpawn> spawners = new List<BaseEnemySpawn>();
        protected List<WaveEnemySpawnScript> waveSpawnedScripts = new List<WaveEnemySpawnScript>();
        // 本帧雷达上显示的宝箱（玩家本地坐标 x,z）
        protected List<Vector2> radarBoxes = new List<Vector2>();
        /// <summary>
        /// Time.time is never -1, so the first AddShowBoxInRadar call always clears the list.
        /// </summary>
        protected float radarTime = -1;
        protected int enemyID;
        /// <summary>
        /// Set by EndLevel, so the work in LevelComplete and LevelFail runs at most once per scene.
        /// </summary>
        protected bool levelEnd;

        public PlayingState PlayingState { get; set; }
        public int WaveScore { get; set; }
        public int EndLessTotalScore { get; set; }
        public int EndLessMissionCash { get; set; }
        public int EndLessMissionDiamond { get; set; }

        public GameScene()
        {
        }

        public void Init()
        {
            GameObject playerObject = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Player"));
            // EnemySpawnCollider's trigger compares the entering object's name with this exact
            // string.
            playerObject.name = "Player";
            player = new Player();
            player.Init(playerObject);

            DynamicData dynamicData = Singleton<DynamicData>.Instance;
            dynamicData.ClearLevelData(false);
            GameMode mode = dynamicData.gameMode;
            // Endless mode gets its own controller. Every other mode, defend included, uses
            // LevelCtrl, and defend only changes its target.
            levelCtrl = mode == GameMode.ENDLESS ? new EndlessModeCtrl(this) : new LevelCtrl(this);
            if (mode == GameMode.DEFEND)
            {
                levelCtrl.target = LevelTarget.DEFEND;
                // 守护目标放在玩家身后，血量与玩家相同
                defendTarget = new DefendTarget(player.GetTransform().position - player.GetTransform().forward * 2, GameApp.GetInstance().GetPlayerConfig().hp);
            }

            // FindObjectsOfType returns only active spawners already in the loaded scene, so
            // spawners that appear later are neither listed nor wired.
            spawners.AddRange(Object.FindObjectsOfType<BaseEnemySpawn>());
            foreach (BaseEnemySpawn spawn in spawners)
            {
                spawn.allEnemyDie += levelCtrl.OnAllEnemyDie;
                SceneEnemySpawnScript sceneSpawn = spawn as SceneEnemySpawnScript;
                if (sceneSpawn != null)
                {
                    // Only SceneEnemySpawnScript spawners create enemies here; the others are only
                    // wired to the controller.
                    sceneSpawn.CreateEnemy();
                }
            }

            Singleton<MissionMgr>.Instance.Init();
            Singleton<NPCMgr>.Instance.Init();
            Singleton<DialogMgr>.Instance.Init();

            PlayingState = PlayingState.GamePlaying;
            levelCtrl.Start();
        }

        public void Loop(float deltaTime)
        {
            // The controller is updated even when PlayingState is not GamePlaying; only the player
            // and enemies stop.
            levelCtrl.Loop(deltaTime);
            if (PlayingState != PlayingState.GamePlaying)
            {
                return;
            }
            player.Loop(deltaTime);
            // 敌怪可能在更新中死亡并离开敌怪表
            foreach (Enemy enemy in new List<Enemy>(enemies.Values))
            {
                enemy.Loop(deltaTime);
            }
        }

        public EnemyPool GetEnemyPool(EnemyType type)
        {
            EnemyPool pool;
            if (!enemyPools.TryGetValue(type, out pool))
            {
                // Each type gets one pool per GameScene, and its prefab path is Prefabs/Enemy/
                // followed by the type's name.
                pool = new EnemyPool("Prefabs/Enemy/" + type);
                enemyPools.Add(type, pool);
            }
            return pool;
        }

        public int GetNextEnemyID()
        {
            return enemyID++;
        }

        public LevelCtrl GetLevelCtrl()
        {
            return levelCtrl;
        }

        public DefendTarget GetDefendModeEnemyTarget()
        {
            return defendTarget;
        }

        public Player GetPlayer()
        {
            return player;
        }

        public Dictionary<string, Enemy> GetEnemies()
        {
            return enemies;
        }

        public List<BaseEnemySpawn> GetSpawners()
        {
            return spawners;
        }

        public void RegisterWaveSpawnedScript(WaveEnemySpawnScript script)
        {
            waveSpawnedScripts.Add(script);
        }

        public void RemoveWaveSpawnedScript(WaveEnemySpawnScript script)
        {
            waveSpawnedScripts.Remove(script);
        }

        public void AddShowBoxInRadar(Vector2 playerLocalXZ)
        {
            // Boxes are collected per frame. The first call in a new frame, told apart by
            // Time.time, drops the previous frame's list before adding.
            if (radarTime != Time.time)
            {
                radarBoxes.Clear();
                radarTime = Time.time;
            }
            radarBoxes.Add(playerLocalXZ);
        }

        public void ClearPlayerBuff()
        {
            player.ClearBuff();
        }

        public void EnablePlayer(bool enable)
        {
            player.SetEnable(enable);
        }

        public void ResetWaveScore()
        {
            WaveScore = 0;
        }

        // 离开关卡前停止产怪和所有敌怪
        public void StopAllEnemy()
        {
            // Pauses only wave spawners added through RegisterWaveSpawnedScript, then puts every
            // enemy in the table into IDLE_STATE.
            foreach (WaveEnemySpawnScript script in waveSpawnedScripts)
            {
                script.DoPause();
            }
            foreach (Enemy enemy in enemies.Values)
            {
                enemy.SetState(Enemy.IDLE_STATE);
            }
        }

        // 过关：记录关卡、发放奖励、存档，回到主界面
        public void LevelComplete()
        {
            if (levelEnd)
            {
                return;
            }
            GameState gameState = GameApp.GetInstance().GetGameState();
            int level = Singleton<DynamicData>.Instance.SelectLevel;
            // Runs before the reward lookup, so in reward and defend modes the maximum level read
            // below is the value after this pass.
            gameState.PassLevel(level);
            // 赏金、守护关卡没有关卡表行，付关卡页显示的最高关卡奖励；竞技场没有关卡奖励
            GameMode mode = Singleton<DynamicData>.Instance.gameMode;
            // With GetMaxLevelID() at 6, a reward or defend win pays the reward of row 6, whatever
            // level id was played. An id without a row gives null and no cash.
            LevelCfg levelCfg = gameState.GetLevelData(mode == GameMode.REWARD || mode == GameMode.DEFEND ? gameState.GetMaxLevelID() : level);
            if (levelCfg != null)
            {
                gameState.Alert_cash(levelCfg.reward);
            }
            if (mode == GameMode.NORMAL)
            {
                Singleton<DailyTaskMgr>.Instance.AddDailyTaskNum(DailyTask.NORMAL_LEVEL, 1, true);
            }
            // Saves the pass and the cash reward before EndLevel starts the scene change.
            GameApp.GetInstance().Save();
            EndLevel();
        }

        public void LevelFail()
        {
            if (levelEnd)
            {
                return;
            }
            // A failed level pays nothing and saves nothing here; only the GameFail flag is
            // recorded.
            Singleton<DynamicData>.Instance.GameFail = true;
            EndLevel();
        }

        protected void EndLevel()
        {
            levelEnd = true;
            // GamePause stops player and enemy updates in Loop while the scene change is pending.
            PlayingState = PlayingState.GamePause;
            StopAllEnemy();
            Singleton<DynamicData>.Instance.targetScene = "Main";
            Application.LoadLevel("loading");
        }
    }
}
