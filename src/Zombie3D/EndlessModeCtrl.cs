/*
 * Runs endless waves inside GameScene's loop. Start gathers the scene's wave spawners and opens
 * UIEndlessMode. Loop drives the count-down and the wave clock, and the last count step leads to
 * DoStartSpawnEnemy. Spawner callbacks feed the enemy count and the clear check, and ShowAccount
 * stops the wave clock before opening the account page.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zombie3D
{
    /// <summary>
    /// Endless mode: a 3-2-1-START count-down, then a wave on every WaveEnemySpawnScript of the
    /// scene, and a lucky box at one of them. A cleared wave opens the account page, whose Next
    /// starts the next count-down; the player's death opens it as a failure.
    /// </summary>
    public class EndlessModeCtrl : LevelCtrl
    {
        // 倒计时 3、2、1、START，每秒一次
        const int countSteps = 4;
        // 波次提示停留的时间
        const float tipTime = 2f;

        protected UIEndlessMode ui;
        protected List<WaveEnemySpawnScript> waveSpawns = new List<WaveEnemySpawnScript>();
        protected int wave;
        protected int enemyNum;
        protected int countLeft;
        protected float countTimer;
        /// <summary>
        /// False during count-downs and after an account page opens, which freezes the wave clock
        /// and the tip timer.
        /// </summary>
        protected bool waveRunning;
        protected float waveTime;
        protected float tipTimer;

        public EndlessModeCtrl(GameScene gameScene) : base(gameScene)
        {
        }

        public override void Start()
        {
            // Only WaveEnemySpawnScript spawners take part; other spawners of the scene are
            // ignored here.
            foreach (BaseEnemySpawn spawn in gameScene.GetSpawners())
            {
                WaveEnemySpawnScript waveSpawn = spawn as WaveEnemySpawnScript;
                if (waveSpawn != null)
                {
                    waveSpawns.Add(waveSpawn);
                    waveSpawn.OnEnemyDie += OnEnemyDie;
                }
            }
            ui = (UIEndlessMode)Singleton<UIMgr>.Instance.ShowUI(UIPage.UIEndlessMode);
            ui.SetSceneCtrl(this);
            // ui must be set before the count starts, since the next Loop already calls DoCount.
            StartCount();
        }

        protected void StartCount()
        {
            // A countTimer of 0 fires the first step on the next Loop, then one step per second,
            // so DoCount runs at about 0, 1, 2 and 3 seconds.
            countLeft = countSteps;
            countTimer = 0;
        }

        public override void Loop(float deltaTime)
        {
            if (countLeft > 0)
            {
                countTimer -= deltaTime;
                if (countTimer <= 0)
                {
                    countLeft--;
                    countTimer = 1;
                    // 最后一次（START）调用 DoStartSpawnEnemy
                    ui.DoCount();
                }
            }
            // The count-down above runs in any playing state; the wave clock only advances while a
            // wave runs and the scene is GamePlaying.
            if (!waveRunning || gameScene.PlayingState != PlayingState.GamePlaying)
            {
                return;
            }
            waveTime += deltaTime;
            ui.SetCountTime((int)waveTime);
            if (tipTimer > 0)
            {
                tipTimer -= deltaTime;
                if (tipTimer <= 0)
                {
                    ui.DoTipOutAnimation();
                }
            }
        }

        public void DoStartSpawnEnemy()
        {
            // Incremented first, so the first wave is 1 and CreateEnemy gets the new number.
            wave++;
            waveRunning = true;
            waveTime = 0;
            enemyNum = 0;
            // Cleared each wave so that OnAllEnemyDie can count every spawner again.
            clearedSpawners.Clear();
            foreach (WaveEnemySpawnScript spawn in waveSpawns)
            {
                enemyNum += spawn.infos.Count;
                spawn.DoReset();
                spawn.CreateEnemy(wave);
            }
            // 每波在随机一个产生器的位置掉落一个幸运箱，没捡的留在原地
            GameObject box = Object.Instantiate(Resources.Load("Prefabs/LuckyBox")) as GameObject;
            box.transform.position = waveSpawns[Random.Range(0, waveSpawns.Count)].transform.position;
            // Random.Range(0, 2) yields 0 or 1, so each buff is picked half the time.
            box.GetComponent<LuckyBox>().bType = Random.Range(0, 2) == 0 ? BuffType.DAMAGE : BuffType.DEFENCE;
            ui.DoTipLuckyBox();
            ui.DoTipInAnimation(wave);
            tipTimer = tipTime;
            ui.SetEnemyNum(enemyNum);
            ui.SetCountTime(0);
            ui.SetWaveScore(gameScene.WaveScore);
        }

        protected void OnEnemyDie()
        {
            enemyNum--;
            ui.SetEnemyNum(enemyNum);
            ui.SetWaveScore(gameScene.WaveScore);
        }

        // 本波所有产生器的敌怪全部死亡则本波胜利
        public override void OnAllEnemyDie(GameObject spawner)
        {
            // Ignores spawners outside this list and repeated reports from a spawner already
            // counted.
            if (!waveSpawns.Exists(s => s.gameObject == spawner) || clearedSpawners.Contains(spawner))
            {
                return;
            }
            clearedSpawners.Add(spawner);
            if (clearedSpawners.Count == waveSpawns.Count)
            {
                // A win passes 1, and the account page's button then restarts the count-down for
                // the next wave.
                ShowAccount(1).SetAccountResultBtnCallback(StartCount);
            }
        }

        public override void OnPlayerDie()
        {
            // A loss passes 0 and sets no button callback, so no new count-down starts from here.
            ShowAccount(0);
        }

        protected UIEndlessAccount ShowAccount(int win)
        {
            waveRunning = false;
            ui.HideCountTime();
            return (UIEndlessAccount)Singleton<UIMgr>.Instance.ShowUI(UIPage.UIEndlessAccount, win, gameScene.WaveScore, wave);
        }
    }
}
