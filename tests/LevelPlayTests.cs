/*
 * Drives whole levels through the game's own loading path and checks spawning, waking, combat,
 * mission counting and how a level ends. Each test calls PlayLevel with a callback that places
 * spawners, triggers and waves in the level scene, then steps time through Host, moves the player
 * with WalkTo and kills enemies with ShootDead. The static properties read the live singletons on
 * every access, so they always see the scene and mission of the latest load. Shot counts in the
 * asserts follow from enemy hp divided by the damage of one shot, rounded up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Zombie3D;

public class LevelPlayTests : GameTest
{
    static GameScene Scene => GameApp.GetInstance().GetGameScene();
    static Player Player => Scene.GetPlayer();
    /// <summary>
    /// Sorted by the number parsed after the first two characters of each name, not by dictionary
    /// order, so an index picks the same enemy from frame to frame; int.Parse throws if a name does
    /// not fit that form.
    /// </summary>
    static List<Enemy> Enemies => Scene.GetEnemies().Values.OrderBy(e => int.Parse(e.Name.Substring(2))).ToList();
    static MissionInfo Mission => Singleton<MissionMgr>.Instance.curMission;
    static DynamicData Data => Singleton<DynamicData>.Instance;

    // Fills the level's scene (GameScript and what fill adds), goes there through loading as the
    // level page does and runs the frame where GameScript builds the GameScene.
    static void PlayLevel(int level, Action fill, GameMode mode = GameMode.NORMAL)
    {
        Launch();
        // The builder is keyed by the same scene name that targetScene gets below, so the loading
        // scene ends up running it; GameScript is added before fill so it exists when the scene's
        // other objects are made.
        Host.Scenes["Zombie3D_1_" + level] = () => { new GameObject("GameScript").AddComponent<GameScript>(); fill(); };
        Data.gameMode = mode;
        Data.SelectLevel = level;
        Data.targetScene = "Zombie3D_1_" + level;
        Application.LoadLevel("loading");
        // Each Host.Frame advances the loading scene until it switches to the level; there is no
        // frame cap here.
        while (Application.loadedLevelName != "Zombie3D_1_" + level)
        {
            Host.Frame();
        }
        Host.Frame();
    }

    /// <summary>
    /// A bare transform at ground height, used for spawn points, doors, the grave, path points and
    /// the trigger box.
    /// </summary>
    static Transform Point(float x, float z)
    {
        Transform t = new GameObject("point").transform;
        t.position = new Vector3(x, 0, z);
        return t;
    }

    /// <summary>
    /// xz holds x, z pairs, one spawn info per pair, all on one SceneSpawner with the same type and
    /// wake radius; for example (-5, 10, 0, 10, 5, 10) gives three enemies at z 10.
    /// </summary>
    static void Dormant(EnemyType type, float radius, params float[] xz)
    {
        SceneEnemySpawnScript spawner = new GameObject("SceneSpawner").AddComponent<SceneEnemySpawnScript>();
        for (int i = 0; i < xz.Length; i += 2)
        {
            spawner.infos.Add(new SceneEnemySpawnInfo { type = type, trans = Point(xz[i], xz[i + 1]), wakeupRadius = radius });
        }
    }

    // The trigger box that the player walks into, at (0, 0, 5).
    static GameObject Box()
    {
        GameObject box = Point(0, 5).gameObject;
        box.AddComponent<BoxCollider>().isTrigger = true;
        return box;
    }

    /// <summary>
    /// Zombies come from the two doors at x -10 and 10 and grave spawns from x 0, which is what the
    /// wave test checks. The one end prop is what the tests expect to be hidden when the wave ends.
    /// The box links walking into (0, 0, 5) to this trigger.
    /// </summary>
    static EnemySpawnTrigger Trigger(params EnemySpawn[] spawns)
    {
        EnemySpawnTrigger trigger = new GameObject("EnemySpawnTrigger").AddComponent<EnemySpawnTrigger>();
        trigger.relatedDoors = new List<Transform> { Point(-10, 20), Point(10, 20) };
        trigger.relatedGrave = Point(0, 30);
        trigger.enemySpawns = spawns.ToList();
        trigger.waveStartTrigger = new List<GameObject>();
        trigger.waveEndTrigger = new List<GameObject> { new GameObject("endProp") };
        Box().AddComponent<EnemyTrigger>().enemySpawn = trigger;
        return trigger;
    }

    static WaveEnemySpawnInfo Entry(float delay, float x, float z)
    {
        // Every entry is an E_NORMAL_2; the tests treat delay as the seconds the entry waits
        // before it spawns.
        return new WaveEnemySpawnInfo(Point(x, z), "", 1, false, 0, 0) { type = EnemyType.E_NORMAL_2, delay = delay };
    }

    // Fields set before Awake, as a scene loads them.
    static WaveEnemySpawnScript Wave(params WaveEnemySpawnInfo[] infos)
    {
        GameObject go = new GameObject("WaveSpawner");
        // Unity runs Awake of a component added to an inactive object only when the object is
        // activated, so the collider and infos below are in place before Awake reads them.
        go.SetActive(false);
        WaveEnemySpawnScript wave = go.AddComponent<WaveEnemySpawnScript>();
        wave._colliderScript = Box().AddComponent<EnemySpawnCollider>();
        wave.infos.AddRange(infos);
        go.SetActive(true);
        return wave;
    }

    static void WalkTo(float x, float z)
    {
        Player.GetTransform().position = new Vector3(x, 0, z);
        // The position is set directly, and one frame lets trigger and wake checks see it.
        Host.Frame();
    }

    static void FireToward(Vector3 direction)
    {
        Player.GetTransform().rotation = Quaternion.LookRotation(direction);
        // One shot along the given direction; no frame passes, so a burst of shots lands within
        // the same frame.
        Player.Fire();
    }

    // Aims at the enemy's body (height 1) or head (1.6) and fires until it dies; gives the shots.
    static int ShootDead(Enemy enemy, float height = 1)
    {
        int shots = 0;
        // Stops once the enemy's name leaves the scene's enemy table, or after 100 shots. The aim
        // adds height - 1 upward to the level line, so 1.6 raises it by 0.6 toward the head.
        for (; shots < 100 && Scene.GetEnemies().ContainsKey(enemy.Name); shots++)
        {
            FireToward(enemy.GetTransform().position - Player.GetTransform().position + Vector3.up * (height - 1));
        }
        return shots;
    }

    static Enemy Of(EnemyType type) => Enemies.First(e => e.EnemyType == type);

    /// <summary>
    /// Reads the private hp field of the object's runtime type by reflection; it must be a float,
    /// and a missing field makes GetField return null and the call throw.
    /// </summary>
    static float Hp(object target) => (float)target.GetType().GetField("hp", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);

    [Fact]
    public void DormantEnemiesAppearOneAFrameWakeWithinTheirRadiusAndDieToBodyShotsAndHeadshots()
    {
        // Three sleepers at x -5, 0 and 5, z 10, wake radius 3; the player starts 10 m away, so
        // none wake on their own.
        PlayLevel(1, () => Dormant(EnemyType.E_NORMAL_1, 3, -5, 10, 0, 10, 5, 10));
        Mission.relatedEnemyType = EnemyType.E_NORMAL_1;
        Mission.relatedNum = 5;
        for (int i = 1; i <= 3; i++)
        {
            Host.Frame();
            Assert.Equal(i, Enemies.Count);
        }
        // After two seconds the first is still on its spawn point, since nothing came within its
        // radius.
        Host.Run(2);
        Assert.Equal(new Vector3(-5, 0, 10), Enemies[0].GetTransform().position);
        // hp 100: nine body shots of 12, or five headshots of 24.
        Assert.Equal(9, ShootDead(Enemies[0]));
        // With the first enemy gone, index 0 is now the one at x 0.
        Assert.Equal(5, ShootDead(Enemies[0], 1.6f));
        Assert.Equal(2, Data.KillNum);
        Assert.Equal(1, Data.HeadShotNum);
        // Both kills were of the mission's related type, so 5 becomes 3.
        Assert.Equal(3, Mission.relatedNum);
        Transform last = Enemies[0].GetTransform();
        // From (5, 0, 7.5) the last sleeper at (5, 0, 10) is 2.5 m away, inside its radius of 3,
        // so it wakes and moves toward the player.
        WalkTo(5, 7.5f);
        Host.Run(1);
        Assert.True(last.position.z < 10);
    }

    [Fact]
    public void TriggerWaveSpawnsAtDoorsAndGraveUnderItsLimitWithElitesThenTellsMission()
    {
        EnemySpawnTrigger trigger = null;
        PlayLevel(1, () => trigger = Trigger(new EnemySpawn { type = EnemyType.E_ZOMBIE, count = 5 }, new EnemySpawn { type = EnemyType.E_DOG, from = SpawnFromType.GRAVE, count = 1 }));
        MissionInfo mission = Mission;
        // The chained assignment gives the trigger and the mission's related trigger the same id,
        // 7.
        mission.relatedTriggerID = trigger.id = 7;
        trigger.limit = 2;
        WalkTo(0, 5);
        List<float> spawnedAt = new List<float>();
        List<int> shots = new List<int>();
        for (int round = 0; round < 3; round++)
        {
            // Each round kills the two alive, which lets the next two spawn; three rounds cover
            // the six enemies.
            Host.Run(1);
            // Spawning waits while limit are alive.
            Assert.Equal(2, Enemies.Count);
            spawnedAt.AddRange(Enemies.Select(e => e.GetTransform().position.x));
            Enemies.ForEach(e => shots.Add(ShootDead(e)));
        }
        // Zombies alternate between the doors at -10 and 10, and the grave dog comes last at x 0.
        Assert.Equal(new[] { -10f, 10f, -10f, 10f, -10f, 0f }, spawnedAt);
        // The fifth zombie is elite (twice the hp); the dog has 80 hp.
        Assert.Equal(new[] { 9, 9, 9, 9, 17, 7 }, shots);
        Assert.False(trigger.waveEndTrigger[0].activeSelf);
        Assert.Equal(MissionState.Completed, mission.Mstate);
    }

    [Fact]
    public void ScriptedWaveStartsOnEntryWalksItsPathAndEndsTheLevel()
    {
        WaveEnemySpawnScript wave = null;
        PlayLevel(1, () =>
        {
            // The walker starts at the origin and must walk to (5, 0, 12), then (5, 0, 10), before
            // its end clip.
            WaveEnemySpawnInfo walker = Entry(0, 0, 0);
            walker.startAniID = 4;
            walker.pathPoints = new List<Transform> { Point(5, 12), Point(5, 10) };
            walker.endAniName.Add("Roar");
            wave = Wave(walker, Entry(0.5f, -5, 20));
            wave.waveEnd.Add(new SceneObjectState { mode = SetMode.ShowMode, obj = new GameObject("endProp") });
        });
        Host.Run(1);
        // The wave waits for its collider box, so nothing has spawned yet.
        Assert.Empty(Enemies);
        WalkTo(0, 5);
        Host.Run(1);
        Transform walkerAt = Enemies[0].GetTransform();
        // One second after entry the walker is already on the path, at x 5.
        Assert.Equal(5, walkerAt.position.x);
        Assert.Equal(new Vector3(-5, 0, 20), Enemies[1].GetTransform().position);
        Host.Run(2);
        // Past the path's end (7.1 m from the player): no "Roar" clip, so it went on to chase.
        Assert.True(Vector3.Distance(walkerAt.position, Player.GetTransform().position) < 6.5f);
        Enemies.ForEach(e => ShootDead(e));
        // The waveEnd object was set to ShowMode, yet the test expects it inactive once all are
        // dead.
        Assert.False(wave.waveEnd[0].obj.activeSelf);
        Host.Run(0.5f);
        Assert.Equal("Main", Application.loadedLevelName);
    }

    [Fact]
    public void WaveBreakWaitsForClearAndSpecialEnemyReleasesExtraSpawns()
    {
        PlayLevel(1, () =>
        {
            WaveEnemySpawnInfo special = Entry(0, -5, 20);
            // A break entry holds back the entries after it; being special, its death releases its
            // addSpawn list.
            special.isBreak = special.IsSpecial = true;
            special.addSpawn = new List<BaseEnemySpawnInfo> { Entry(0, 5, 20), Entry(0, 10, 20) };
            Wave(special, Entry(0, 0, 20));
        });
        WalkTo(0, 5);
        Host.Run(3);
        // Only the special one is up after 3 seconds, because its break holds the x 0 entry until
        // it dies.
        Assert.Single(Enemies);
        ShootDead(Enemies[0]);
        Host.Run(0.5f);
        // After its death the held x 0 entry and the two extra spawns at 5 and 10 all appear.
        Assert.Equal(new[] { 0f, 5f, 10f }, Enemies.Select(e => e.GetTransform().position.x).OrderBy(x => x));
    }

    [Fact]
    public void PauseAndResumeKeepOneSpawnChainAndItsBreak()
    {
        WaveEnemySpawnScript wave = null;
        PlayLevel(1, () =>
        {
            // This entry has a 1 s delay and is a break, so the x 5 entry waits for the first two
            // to die.
            WaveEnemySpawnInfo second = Entry(1, 0, 20);
            second.isBreak = true;
            wave = Wave(Entry(0, -5, 20), second, Entry(0, 5, 20));
        });
        WalkTo(0, 5);
        Host.Run(0.5f);
        // Once while the second entry waits its delay, once while the wave waits at the break.
        for (int i = 0; i < 2; i++)
        {
            wave.DoPause();
            wave.DoResume();
            Host.Run(0.8f);
        }
        Host.Run(1);
        // Pausing and resuming did not add spawns: only the first two entries are up, the third
        // still behind the break.
        Assert.Equal(2, Enemies.Count);
        Enemies.ForEach(e => ShootDead(e));
        Host.Run(0.5f);
        // Single checks that exactly one x 5 enemy came, not one per resumed chain.
        Assert.Equal(5, Enemies.Single().GetTransform().position.x);
    }

    [Fact]
    public void RecycledWaveComesBackWithMoreHpEachLap()
    {
        PlayLevel(1, () => Wave(Entry(0, 0, 20)).recycleSpawn = true);
        WalkTo(0, 5);
        List<int> shots = new List<int>();
        for (int lap = 0; lap < 3; lap++)
        {
            Host.Run(0.5f);
            shots.Add(ShootDead(Enemies.Single()));
        }
        // hp 110, then +20% and +40%: 132 and 154.
        Assert.Equal(new[] { 10, 11, 13 }, shots);
        // A recycled wave does not end the level, so the level scene is still loaded.
        Assert.Equal("Zombie3D_1_1", Application.loadedLevelName);
    }

    [Fact]
    public void EnemyKindsHitThePlayerTheirOwnWayUntilTheLevelFails()
    {
        // Radius 0: each waits until shot.
        PlayLevel(1, () =>
        {
            Dormant(EnemyType.E_THROW, 0, 0, 12);
            Dormant(EnemyType.E_ZIBAO, 0, 0, -4);
            Dormant(EnemyType.ZOMBIE_2, 0, 6, 0);
            Dormant(EnemyType.ZOMBIE_BOOMER, 0, -2, 0);
        });
        Host.Run(1);
        // Only the self-destructing enemy counts toward the mission here, so its death alone takes
        // 5 to 4.
        Mission.relatedEnemyType = EnemyType.E_ZIBAO;
        Mission.relatedNum = 5;
        Enemy thrower = Of(EnemyType.E_THROW), selfDestruct = Of(EnemyType.E_ZIBAO);
        FireToward(Vector3.forward);
        Host.Run(3);
        // The thrower moved in from 12 m and holds its distance at 10 m, to two decimals; its hits
        // took 10 hp.
        Assert.Equal(10, Vector3.Distance(thrower.GetTransform().position, Player.GetTransform().position), 2);
        Assert.Equal(90, Hp(Player));
        ShootDead(thrower);
        FireToward(Vector3.back);
        Host.Run(3);
        // The self-destruct enemy took 30 hp and is gone from the enemy table after blowing up.
        Assert.Equal(60, Hp(Player));
        Assert.DoesNotContain(selfDestruct, Enemies);
        Assert.Equal(4, Mission.relatedNum);
        FireToward(Vector3.right);
        Host.Run(1.5f);
        // The charger's first blow is its rush damage; the boomer blows up as it dies.
        Assert.Equal(40, Hp(Player));
        ShootDead(Of(EnemyType.ZOMBIE_BOOMER));
        // Killing the boomer beside the player costs 25 hp, from 40 to 15.
        Assert.Equal(15, Hp(Player));
        Host.Run(5);
        Assert.True(Data.GameFail);
        Assert.Equal("Main", Application.loadedLevelName);
    }

    [Fact]
    public void DefendLevelEnemiesAttackTheTargetAndClearingItPaysTheRewardTheLevelPageShows()
    {
        // One sleeper with radius 100 at (0, 0, -10); DEFEND mode gives the scene the target it
        // attacks.
        PlayLevel(3000, () => Dormant(EnemyType.E_PAPA, 100, 0, -10), GameMode.DEFEND);
        int cash = State.Cash;
        WalkTo(30, 0);
        // The player stands 30 m off; after 10 seconds only the target has lost hp, the player
        // still has 100.
        Host.Run(10);
        Assert.True(Hp(Scene.GetDefendModeEnemyTarget()) < 100);
        Assert.Equal(100, Hp(Player));
        ShootDead(Enemies[0]);
        Host.Run(0.5f);
        Assert.Equal("Main", Application.loadedLevelName);
        Assert.False(Data.GameFail);
        // The level page shows, for defense and bounty, the reward of the highest level reached.
        Assert.Equal(cash + State.GetLevelData(State.GetMaxLevelID()).reward, State.Cash);
    }

    [Fact]
    public void LevelIsPassedOnlyWhenEverySpawnerIsDoneThenUnlocksModeRewardsAndSaves()
    {
        // LevelNum is set inside fill, before the scene is built, so the game starts this run as
        // level 3.
        PlayLevel(3, () => { State.LevelNum = 3; Dormant(EnemyType.E_NORMAL_1, 3, 0, 10); Wave(Entry(0, 0, 20)); });
        int cash = State.Cash;
        // One frame for the sleeper to appear, as sleepers come one a frame.
        Host.Frame();
        ShootDead(Enemies[0]);
        Host.Run(0.5f);
        // With the wave not yet run, killing the sleeper alone does not pass the level, so
        // LevelNum stays 3.
        Assert.Equal(3, State.LevelNum);
        WalkTo(0, 5);
        Host.Run(0.5f);
        ShootDead(Enemies[0]);
        // Level 4 unlocks the bounty mode; the level page shows it and clears the flag.
        Assert.Equal(1, PlayerPrefs.GetInt("REWARD"));
        Host.Run(0.5f);
        Assert.Equal("Main", Application.loadedLevelName);
        Assert.NotNull(Singleton<UIMgr>.Instance.GetUI(UIPage.UILevel));
        Assert.Equal(4, State.LevelNum);
        // The pay is level 3's own reward, not the highest level's as in defense mode.
        Assert.Equal(cash + State.GetLevelData(3).reward, State.Cash);
        Assert.Equal(1, PlayerPrefs.GetInt("daily_task_NORMAL_LEVEL"));
        // The saved GameState JSON already holds the new level number.
        Assert.Contains("\"LevelNum\":4", PlayerPrefs.GetString("GameState"));
    }
}
