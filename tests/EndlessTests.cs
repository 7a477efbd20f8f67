/*
 * Plays the arena level through the Host loop. StartArena launches to Main, installs a builder for
 * the arena scene, selects endless mode and level 2000, loads the scene and returns the HUD page
 * after one frame. Tests then advance game time with Host.Run or Host.Frame and check HUD labels,
 * the scene's enemy list, the wave result page and the GameState JSON kept in PlayerPrefs. Every
 * test calls StartArena first. Cash and diamonds are read just before the step that should pay
 * them, so each expected sum is a difference.
 */
using System.Collections.Generic;
using System.Reflection;
using LitJson;
using UnityEngine;
using Xunit;
using Zombie3D;

/// <summary>
/// Arena (endless) level: count-down, waves, HUD, lucky box and the wave result page.
/// </summary>
public class EndlessTests : GameTest
{
    /// <summary>
    /// Looked up on each use, since a retry builds a new GameScene, as RetryReloadsTheArenaLevel
    /// checks, and a held reference would be the old one.
    /// </summary>
    static GameScene Scene
    {
        get { return GameApp.GetInstance().GetGameScene(); }
    }

    /// <summary>
    /// Null while the result page is not open, which the waiting loop in DieInWaveOne and several
    /// asserts rely on.
    /// </summary>
    static UIEndlessAccount Account
    {
        get { return (UIEndlessAccount)Singleton<UIMgr>.Instance.GetUI(UIPage.UIEndlessAccount); }
    }

    // The arena scene as the level holds it: the GameScript and a wave spawner, to the player's
    // right, of two walkers in front of the player.
    static void BuildArenaScene()
    {
        new GameObject("GameScript").AddComponent<GameScript>();
        GameObject spawnObject = new GameObject("WaveSpawn");
        // The lucky box the wave drops appears here, at x = 5, which the radar check reads back.
        spawnObject.transform.position = new Vector3(5, 0, 0);
        // The spawner stays inactive while its script, collider and spawn infos are set, and is
        // switched on only once both infos are in the list.
        spawnObject.SetActive(false);
        WaveEnemySpawnScript spawn = spawnObject.AddComponent<WaveEnemySpawnScript>();
        spawn._colliderScript = spawnObject.AddComponent<EnemySpawnCollider>();
        for (int i = 0; i < 2; i++)
        {
            Transform point = new GameObject("SpawnPoint").transform;
            // Points at z 5 and z 6; the two infos make the wave's enemy count of 2 that the HUD
            // shows.
            point.position = new Vector3(0, 0, 5 + i);
            spawn.infos.Add(new WaveEnemySpawnInfo(point, "walker", 0, false, 50, 0) { type = EnemyType.ZOMBIE_1, delay = 0.5f });
        }
        spawnObject.SetActive(true);
    }

    static UIEndlessMode StartArena()
    {
        Launch();
        // The arena scene is named "Zombie3D_1_" plus the level number; this entry replaces
        // whatever builder the scenes table held for that name.
        Host.Scenes["Zombie3D_1_2000"] = BuildArenaScene;
        Singleton<DynamicData>.Instance.gameMode = GameMode.ENDLESS;
        Singleton<DynamicData>.Instance.SelectLevel = 2000;
        Host.LoadScene("Zombie3D_1_2000");
        // One frame lets the loaded scene's scripts run so that the HUD page is open before it is
        // fetched.
        Host.Frame();
        return (UIEndlessMode)Singleton<UIMgr>.Instance.GetUI(UIPage.UIEndlessMode);
    }

    // Count-down, then the player shoots until that many enemies are left.
    static void PlayWaveOneDownTo(int enemiesLeft)
    {
        // Four seconds cover the count-down "3", "2", "1" and "START" at one-second steps.
        Host.Run(4);
        // Stops once the count is at or below the target, which is true at once if no enemy is
        // present yet, and after at most 100 shots in any case.
        for (int i = 0; i < 100 && Scene.GetEnemies().Count > enemiesLeft; i++)
        {
            Scene.GetPlayer().Fire();
            Host.Frame();
        }
    }

    static void DieInWaveOne()
    {
        // Nothing fires here, so the loop waits in 0.1 s frames, up to 100 s of game time, for the
        // walkers to kill the player and the result page to open.
        Host.Run(4);
        for (int i = 0; i < 1000 && Account == null; i++)
        {
            Host.Frame(0.1f);
        }
    }

    static int Saved(string key)
    {
        // The whole save is one JSON string under "GameState"; the value at the key is cast to
        // int.
        return (int)JsonMapper.ToObject(PlayerPrefs.GetString("GameState"))[key];
    }

    [Fact]
    public void ArenaLevelOpensHudCountsDownAndStartsWaveOne()
    {
        UIEndlessMode hud = StartArena();
        // Right after loading the count-down shows "3"; at 3.5 s it shows "START" with the wave
        // tip, and the two walkers exist by 4.5 s.
        Assert.Equal("3", hud.countLabel.text);
        Host.Run(3.5f);
        Assert.Equal("START", hud.countLabel.text);
        Assert.Equal("WAVE 1 START", hud.desc.text);
        Host.Run(1);
        Assert.Equal(2, Scene.GetEnemies().Count);
    }

    [Fact]
    public void HudShowsWaveTipEnemiesLeftWaveTimeAndScore()
    {
        UIEndlessMode hud = StartArena();
        Host.Run(4.5f);
        // At 4.5 s the tip's group is fully shown; by 6 s the tip text's own alpha has reached 0.
        Assert.Equal(1f, hud.desc.transform.parent.GetComponent<CanvasGroup>().alpha);
        Assert.Equal("1", hud.timeLabel.text);
        Assert.Equal("2", hud.enemyNum.text);
        Host.Run(1.5f);
        Assert.Equal(0f, hud.desc.color.a);
        PlayWaveOneDownTo(1);
        Assert.Equal("1", hud.enemyNum.text);
        // One kill gives "10", so each walker is worth 10 points, which matches the "+20" for
        // clearing both in the next test.
        Assert.Equal("10", hud.scoreLabel.text);
    }

    [Fact]
    public void WaveDropsLuckyBoxThatShowsOnRadarAndGivesBuffWithThirtySecondBar()
    {
        UIEndlessMode hud = StartArena();
        Host.Run(4);
        // The box lies at the wave spawner, to the player's right.
        LuckyBox box = GameObject.Find("LuckyBox(Clone)").GetComponent<LuckyBox>();
        // radarBoxes is private, so reflection reads it; its first entry's x of 5 is the spawner's
        // x.
        List<Vector2> radar = (List<Vector2>)typeof(GameScene).GetField("radarBoxes", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Scene);
        Assert.Equal(5f, radar[0].x, 3);
        // Standing on the box for one frame picks it up: the clone is gone and the buff bar opens
        // with the icon for the box's bType.
        Scene.GetPlayer().GetTransform().position = new Vector3(5, 0, 0);
        Host.Frame();
        Assert.Null(GameObject.Find("LuckyBox(Clone)"));
        Assert.True(hud.buffRoot.activeSelf);
        Assert.Same(hud.icons[(int)box.bType], hud.buffIcon.sprite);
        // 15 of the buff's 30 seconds leave the slider near 0.5, checked to one decimal.
        Host.Run(15);
        Assert.Equal(0.5f, hud.buffSlider.value, 1);
    }

    [Fact]
    public void ClearedWaveOpensAccountThatCountsTheScoreIn()
    {
        StartArena();
        PlayWaveOneDownTo(0);
        UIEndlessAccount account = Account;
        // A cleared wave shows Next and hides Retry; over three seconds the score label counts up
        // to 20, and the best score and wave are saved.
        Assert.True(account.btnNext.activeSelf);
        Assert.False(account.btnRetry.activeSelf);
        Assert.Equal("+20", account.addScoreLabel.text);
        Host.Run(3);
        Assert.Equal("20", account.scoreLabel.text);
        Assert.Equal(20, Saved("endlessModeScore"));
        Assert.Equal(1, Saved("endlessModeCompleteWave"));
    }

    [Fact]
    public void PlayerDeathOpensAccountAsFailureAndPaysTheWave()
    {
        StartArena();
        PlayWaveOneDownTo(1);
        // Taken after the kill, yet the expected 51 includes that kill's cash, so kill cash is
        // paid with the result page, not at the kill.
        int cash = State.Cash, diamond = State.Diamond;
        DieInWaveOne();
        UIEndlessAccount account = Account;
        Assert.True(account.btnRetry.activeSelf);
        Assert.False(account.btnNext.activeSelf);
        Assert.Equal("+10", account.addScoreLabel.text);
        // one kill + wave 1 cash 50
        Assert.Equal(cash + 51, State.Cash);
        // The diamond total the page shows is exactly what the state gains.
        Assert.Equal(diamond + int.Parse(account.totalDia.text), State.Diamond);
    }

    [Fact]
    public void LossAfterWonWavesPaysEveryWaveTheTotalsShow()
    {
        StartArena();
        PlayWaveOneDownTo(0);
        // Taken after both wave 1 kills, yet the 127 includes them: a won wave pays nothing until
        // the run ends.
        int cash = State.Cash, diamond = State.Diamond;
        // Next closes the page; the frame lets wave 2's count-down begin before DieInWaveOne waits
        // it out.
        Account.OnNextPressed();
        Host.Frame();
        DieInWaveOne();
        // two kills + wave 1 cash 50 + wave 2 cash 75
        Assert.Equal(cash + 127, State.Cash);
        Assert.Equal("127", Account.totalCash.text);
        Assert.Equal(diamond + int.Parse(Account.totalDia.text), State.Diamond);
    }

    [Fact]
    public void NextStartsTheNextCountDownAndWaveTwo()
    {
        UIEndlessMode hud = StartArena();
        PlayWaveOneDownTo(0);
        Account.OnNextPressed();
        Host.Frame();
        Assert.Null(Account);
        // The count-down restarts at "3" and the HUD score shows "0" again for wave 2.
        Assert.Equal("3", hud.countLabel.text);
        Host.Run(4);
        Assert.Equal("WAVE 2 START", hud.desc.text);
        Assert.Equal(2, Scene.GetEnemies().Count);
        Assert.Equal("0", hud.scoreLabel.text);
    }

    [Fact]
    public void RetryReloadsTheArenaLevel()
    {
        StartArena();
        GameScene first = Scene;
        DieInWaveOne();
        Account.OnRestartPressed();
        // Two seconds cover the fade and the reload; the new scene holds a new GameScene and HUD,
        // and no result page.
        Host.Run(2);
        Assert.Equal("Zombie3D_1_2000", Application.loadedLevelName);
        Assert.NotSame(first, Scene);
        Assert.Null(Account);
        Assert.NotNull(Singleton<UIMgr>.Instance.GetUI(UIPage.UIEndlessMode));
    }

    [Fact]
    public void BackPaysTheWonWaveAndGoesToMain()
    {
        StartArena();
        PlayWaveOneDownTo(0);
        int cash = State.Cash, diamond = State.Diamond;
        int dia = int.Parse(Account.totalDia.text);
        // Back from a won wave pays the two kills and wave 1's cash, plus the diamonds the page
        // showed, then loads Main.
        Account.OnBackPressed();
        Host.Run(2);
        Assert.Equal("Main", Application.loadedLevelName);
        // two kills + wave 1 cash 50
        Assert.Equal(cash + 52, State.Cash);
        Assert.Equal(diamond + dia, State.Diamond);
    }

    [Fact]
    public void DoubleVideoPaysOnceMoreThenTheButtonIsOff()
    {
        StartArena();
        DieInWaveOne();
        UIEndlessAccount account = Account;
        int cash = State.Cash, diamond = State.Diamond;
        int dia = int.Parse(account.totalDia.text);
        // The player died without a kill, so the doubled payment is wave 1's 50 cash and the shown
        // diamonds once more; afterwards the button can't be pressed.
        account.OnDoublePressed();
        Host.Run(1);
        Assert.Equal(cash + 50, State.Cash);
        Assert.Equal(diamond + dia, State.Diamond);
        Assert.False(account.btnDouble.interactable);
    }

    [Fact]
    public void CountDownStepsOncePerSecondAndOnlyStartSpawns()
    {
        UIEndlessMode hud = StartArena();
        // Half a second in, each check falls mid-step: "3" at 0.5 s, "2" at 1.5 s, "1" at 2.5 s,
        // "START" at 3.5 s, with no enemy before it.
        Host.Run(0.5f);
        foreach (string step in new[] { "3", "2", "1" })
        {
            Assert.Equal(step, hud.countLabel.text);
            Assert.Empty(Scene.GetEnemies());
            Host.Run(1);
        }
        Assert.Equal("START", hud.countLabel.text);
        // At "START" the HUD already shows the wave's 2 enemies though none has spawned; by 5.5 s
        // the count label is hidden.
        Assert.Equal("2", hud.enemyNum.text);
        Host.Run(2);
        Assert.False(hud.countLabel.gameObject.activeSelf);
    }

    // A seed whose first Random.Range(0, 100) gives that roll.
    static int SeedRolling(int roll)
    {
        for (int seed = 0; ; seed++)
        {
            // Each seed is tried from a fresh state; the caller seeds again with the result
            // because this search used up the draw.
            Random.InitState(seed);
            if (Random.Range(0, 100) == roll)
            {
                return seed;
            }
        }
    }

    [Fact]
    public void ArenaRewardPicksDiamondsByRollThresholdsAndLastRowPastTheEnd()
    {
        StartArena();
        // Wave 10: cash 275, diamonds "1;2;3" at rolls up to "59;89;99".
        foreach (int[] rollDiamonds in new[] { new[] { 59, 1 }, new[] { 60, 2 }, new[] { 99, 3 } })
        {
            // Each loss ends its own run, which starts with no mission rewards.
            Scene.EndLessMissionCash = Scene.EndLessMissionDiamond = 0;
            int cash = State.Cash, diamond = State.Diamond;
            // The seed makes the page's first 0 to 99 draw equal the chosen roll: 59 is the last
            // roll for 1 diamond, 60 the first for 2, and 99 gives 3.
            Random.InitState(SeedRolling(rollDiamonds[0]));
            // The last argument is the wave; showing the page with it pays at once.
            Singleton<UIMgr>.Instance.ShowUI(UIPage.UIEndlessAccount, 0, 0, 10);
            Assert.Equal(cash + 275, State.Cash);
            Assert.Equal(diamond + rollDiamonds[1], State.Diamond);
        }
        int before = State.Cash;
        Scene.EndLessMissionCash = Scene.EndLessMissionDiamond = 0;
        // Wave 40 lies past the table's end, so the last row's 775 cash is paid.
        Singleton<UIMgr>.Instance.ShowUI(UIPage.UIEndlessAccount, 0, 0, 40);
        Assert.Equal(before + 775, State.Cash);
    }

    [Fact]
    public void BestScoreAndWaveAreSavedOnlyWhenBeaten()
    {
        StartArena();
        State.endlessModeScore = 100;
        State.endlessModeCompleteWave = 5;
        // Wave 3 and a score of 30 beat neither stored best, so both saved values stay.
        Singleton<UIMgr>.Instance.ShowUI(UIPage.UIEndlessAccount, 1, 30, 3);
        Assert.Equal(100, Saved("endlessModeScore"));
        Assert.Equal(5, Saved("endlessModeCompleteWave"));
        // Wave 6 beats 5; the saved 110 equals 30 plus 80, which beats the stored 100.
        Singleton<UIMgr>.Instance.ShowUI(UIPage.UIEndlessAccount, 1, 80, 6);
        Assert.Equal(110, Saved("endlessModeScore"));
        Assert.Equal(6, Saved("endlessModeCompleteWave"));
    }
}
