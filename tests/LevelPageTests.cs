/*
 * Drives the level-select page after a normal launch. OpenLevelPage marks the second tutorial step
 * done before Launch, sets the highest and completed levels in the game state and shows the page;
 * ReopenLevelPage closes and shows it again so a test sees state changes on a fresh page. Tests
 * then check the page's labels, the mode and level held in DynamicData, which pages UIMgr has
 * open, PlayerPrefs flags and the scene Host loads.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zombie3D;

public class LevelPageTests : GameTest
{
    static UIMgr Pages
    {
        get { return Singleton<UIMgr>.Instance; }
    }

    static DynamicData Data
    {
        get { return Singleton<DynamicData>.Instance; }
    }

    // Tutorial done, max level reached; the level page opens as on coming back from a level.
    static UILevel OpenLevelPage(int maxLevel)
    {
        // Set before Launch so the page does not open the tutorial, as it does when this flag is 0
        // in BackKeyGoesToThePageOnTop.
        PlayerPrefs.SetInt("teach_step_2", 1);
        Launch();
        State.LevelNum = maxLevel;
        // Levels below the highest are passed, the highest is unlocked and the next is locked.
        State.completeLevelNum = maxLevel - 1;
        return (UILevel)Pages.ShowUI(UIPage.UILevel, 0, 0);
    }

    // Every way back to the level page opens a new one.
    static UILevel ReopenLevelPage()
    {
        // Callers must drop their old reference and use the page this returns.
        Pages.HideUI(UIPage.UILevel, true);
        return (UILevel)Pages.ShowUI(UIPage.UILevel, 0, 0);
    }

    static void StartAndLoad(UILevel level)
    {
        level.OnStartPressed();
        // One second covers the page's fade and the scene load.
        Host.Run(1);
    }

    [Fact]
    public void StepThroughLevelsShowsNeedRewardWarningAndRecommendedGun()
    {
        UILevel level = OpenLevelPage(13);
        Assert.Equal("13/60", level.levelNum.text);
        Assert.Equal(LevelState.PASSED, State.GetLevelData(12).state);
        Assert.Equal(LevelState.UNLOCK, State.GetLevelData(13).state);
        Assert.Equal(LevelState.LOCKED, State.GetLevelData(14).state);
        // Selection moves by steps: +1 from 13 stays at 13 since 14 is locked, and -12 then lands
        // on level 1.
        level.OnLevelSelected(1);
        Assert.Equal(13, Data.SelectLevel);

        LevelCfg row = State.GetLevelData(13);
        Assert.Equal(row.needFight.ToString(), level.levelNeedFight.text);
        Assert.Equal("+" + row.reward, level.rewardNum.text);
        Assert.Equal(row.recommend, level.recommendName.text);
        // The equipped gun is the weapon that slot 0 of the rect-to-weapon map points at.
        Weapon equipped = State.GetWeapons()[State.GetRectToWeaponMap()[0]];
        // Its fire power is below level 13's need, so the warning shows; at level 1 it is hidden.
        Assert.True(equipped.FirePower < row.needFight);
        Assert.True(level.warning[0].activeSelf);

        level.OnLevelSelected(-12);
        Assert.Equal("1/60", level.levelNum.text);
        Assert.False(level.warning[0].activeSelf);
    }

    [Fact]
    public void RecommendAndUpgradeOpenWeaponPageOnThatGun()
    {
        UILevel level = OpenLevelPage(13);
        // Recommend opens the weapon page on the recommended gun and closes the level page, so
        // Back there goes on to the cover page; opened from the upgrade button, Back returns to
        // the level page.
        level.OnRecommendPressed();
        Host.Run(1);
        UISelectGun weapons = (UISelectGun)Pages.GetUI(UIPage.UISelectGun);
        Assert.Null(Pages.GetUI(UIPage.UILevel));
        Assert.Equal(State.GetLevelData(13).recommend, weapons.gunName.text);
        weapons.OnBackPressed();
        Host.Run(1);
        Assert.NotNull(Pages.GetUI(UIPage.UICover));

        level = (UILevel)Pages.ShowUI(UIPage.UILevel, 0, 0);
        level.OnUpgradePressed(0);
        Host.Run(1);
        weapons = (UISelectGun)Pages.GetUI(UIPage.UISelectGun);
        Assert.Equal(State.GetWeapons()[State.GetRectToWeaponMap()[0]].Name, weapons.gunName.text);
        weapons.OnBackPressed();
        Host.Run(1);
        Assert.NotNull(Pages.GetUI(UIPage.UILevel));
    }

    [Fact]
    public void LockedModeShowsTipAndNewlyUnlockedModeShowsNewAndPopupOnce()
    {
        UILevel level = OpenLevelPage(3);
        // With 3 as the highest level mode 1 is locked: the selection stays NORMAL and the tip
        // names level 4.
        level.OnModeSelect(1);
        Assert.Equal(GameMode.NORMAL, Data.gameMode);
        Assert.True(level.tip.activeSelf);
        Assert.Equal("LEVEL 4 UNLOCK", level.tip.GetComponent<Text>().text);
        Assert.True(level.unlock[0].activeSelf);

        // Passing level 3 unlocks mode 1; the reopened page selects it, marks it new and opens the
        // unlock popup, while the "REWARD" pref is still 0.
        State.PassLevel(3);
        level = ReopenLevelPage();
        Assert.True(level.modeSelect[1].imageNew.activeSelf);
        Assert.NotNull(Pages.GetUI(UIPage.UIUnlockModel));
        Assert.Equal(GameMode.REWARD, Data.gameMode);
        Assert.False(level.unlock[0].activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("REWARD", 0));

        // Once the popup is closed, reopening shows neither the badge nor the popup.
        Pages.HideUI(UIPage.UIUnlockModel, true);
        level = ReopenLevelPage();
        Assert.False(level.modeSelect[1].imageNew.activeSelf);
        Assert.Null(Pages.GetUI(UIPage.UIUnlockModel));
    }

    [Fact]
    public void DefendAndArenaStartPickTheirMapsAndArenaCountsDailyLevel()
    {
        UILevel level = OpenLevelPage(8);
        // Mode 2 is DEFEND, whose start picks a level from 3000 to 3003 and loads "Zombie3D_1_"
        // plus that number.
        level.OnModeSelect(2);
        StartAndLoad(level);
        Assert.Equal(GameMode.DEFEND, Data.gameMode);
        Assert.InRange(Data.SelectLevel, 3000, 3003);
        Assert.Equal("Zombie3D_1_" + Data.SelectLevel, Application.loadedLevelName);

        level = (UILevel)Pages.ShowUI(UIPage.UILevel, 0, 0);
        // Mode 3 is the arena: its page opens first, and the start picks level 2000 or 2001 and
        // counts one toward the daily normal-level task.
        level.OnModeSelect(3);
        level.ShowUIArena();
        Assert.NotNull(Pages.GetUI(UIPage.UIArena));
        StartAndLoad(level);
        Assert.Equal(GameMode.ENDLESS, Data.gameMode);
        Assert.InRange(Data.SelectLevel, 2000, 2001);
        Assert.Equal("Zombie3D_1_" + Data.SelectLevel, Application.loadedLevelName);
        Assert.Equal(1, PlayerPrefs.GetInt("daily_task_NORMAL_LEVEL"));
    }

    [Fact]
    public void ArenaRankIconFollowsBestWave()
    {
        UILevel level = OpenLevelPage(8);
        Sprite[] icons = Singleton<ResourceConfigScript>.Instance.arenaRankIcon;
        // Best wave 0 gives the first rank icon, 25 the third, and 500 the last, so waves past the
        // table clamp to its end; the label shows the wave itself.
        foreach (int[] waveAndRank in new[] { new[] { 0, 0 }, new[] { 25, 2 }, new[] { 500, icons.Length - 1 } })
        {
            State.endlessModeCompleteWave = waveAndRank[0];
            level = ReopenLevelPage();
            level.OnModeSelect(3);
            Assert.True(level.rankIcon.gameObject.activeSelf);
            Assert.Same(icons[waveAndRank[1]], level.rankIcon.sprite);
            Assert.Equal("LEVEL " + waveAndRank[0], level.arenaLevel.text);
        }
    }

    [Fact]
    public void TutorialLeadsFromGunSlotToUpgradeToStartAndEachStepShowsOnce()
    {
        // No tutorial flag is set, so the chain begins once the cover and weapon pages lead on to
        // the level page.
        Launch();
        ((UICover)Pages.GetUI(UIPage.UICover)).OnStartPressed();
        Host.Run(1);
        ((UISelectGun)Pages.GetUI(UIPage.UISelectGun)).OnStartPressed();
        Host.Run(1);
        UITeach teach = (UITeach)Pages.GetUI(UIPage.UITeach);
        Assert.True(teach.step02.activeSelf);
        // Each tutorial step moves the button it points at under its own object, which these
        // parent checks prove.
        Assert.Equal(teach.step02.transform, GameObject.Find("gun1").transform.parent);

        // The gun slot opens the weapon page, which asks for the upgrade step.
        ((UILevel)Pages.GetUI(UIPage.UILevel)).OnUpgradePressed(0);
        Host.Run(1);
        // Pressing the gun slot marks step 2 done and opens the weapon page with the upgrade step.
        Assert.Equal(1, PlayerPrefs.GetInt("teach_step_2"));
        UISelectGun weapons = (UISelectGun)Pages.GetUI(UIPage.UISelectGun);
        teach = (UITeach)Pages.GetUI(UIPage.UITeach);
        Assert.True(teach.step03.activeSelf);
        Assert.Equal(teach.step03.transform, GameObject.Find("upgrade").transform.parent);
        weapons.upgradeItems[0].OnUpgradePressed();
        Assert.True(teach.step04.activeSelf);
        Assert.Equal(teach.step04.transform, GameObject.Find("btnStart").transform.parent);
        weapons.OnStartPressed();
        Host.Run(1);
        // Starting from the weapon page marks step 3 done and opens the level page without the
        // tutorial; pressing the gun slot again shows none.
        Assert.Equal(1, PlayerPrefs.GetInt("teach_step_3"));
        Assert.NotNull(Pages.GetUI(UIPage.UILevel));
        Assert.Null(Pages.GetUI(UIPage.UITeach));
        ((UILevel)Pages.GetUI(UIPage.UILevel)).OnUpgradePressed(0);
        Host.Run(1);
        Assert.Null(Pages.GetUI(UIPage.UITeach));
    }

    [Fact]
    public void BackKeyGoesToThePageOnTop()
    {
        UILevel level = OpenLevelPage(1);
        level.OnDailyTaskPressed();
        // Back closes the daily task page that lies on top of the level page.
        PressBack();
        Assert.Null(Pages.GetUI(UIPage.UIDaily));
        Assert.NotNull(Pages.GetUI(UIPage.UILevel));
        // The level page opens the tutorial as it opens.
        PlayerPrefs.SetInt("teach_step_2", 0);
        ReopenLevelPage();
        // While the tutorial is open Back closes nothing; after it is hidden and a frame passes,
        // Back leaves the level page for the weapon page.
        PressBack();
        Assert.NotNull(Pages.GetUI(UIPage.UITeach));
        Assert.NotNull(Pages.GetUI(UIPage.UILevel));
        Pages.HideUI(UIPage.UITeach, true);
        Host.Frame();
        PressBack();
        Assert.Null(Pages.GetUI(UIPage.UILevel));
        Assert.NotNull(Pages.GetUI(UIPage.UISelectGun));
    }

    [Fact]
    public void ModesUnlockPastLevelsThreeFiveAndSeven()
    {
        UILevel level = OpenLevelPage(1);
        // The index is the mode; mode m unlocks once the highest level is above its entry, so at 5
        // mode 1 is open and mode 2 still locked; entry 0 is not read.
        int[] lastLockedLevel = { 0, 3, 5, 7 };
        for (int maxLevel = 3; maxLevel <= 8; maxLevel++)
        {
            State.LevelNum = maxLevel;
            for (int mode = 1; mode <= 3; mode++)
            {
                level = ReopenLevelPage();
                level.OnModeSelect(mode);
                bool unlocked = maxLevel > lastLockedLevel[mode];
                // A locked mode leaves the selection at NORMAL and shows its lock at index mode -
                // 1.
                Assert.Equal(unlocked ? (GameMode)mode : GameMode.NORMAL, Data.gameMode);
                Assert.Equal(!unlocked, level.unlock[mode - 1].activeSelf);
            }
        }
    }

    [Fact]
    public void NormalStartNeedsOneEquippedGunAtTheLevelsFirePowerThenLoadsTheLevel()
    {
        UILevel level = OpenLevelPage(1);
        LevelCfg row = State.GetLevelData(1);
        int firePower = State.GetWeapons()[State.GetRectToWeaponMap()[0]].FirePower;
        // One above the equipped gun's fire power: start shows the force tip and stays in Main.
        row.needFight = firePower + 1;
        level.OnStartPressed();
        Host.Run(1);
        Assert.NotNull(Pages.GetUI(UIPage.UIForceTip));
        Assert.Equal("Main", Application.loadedLevelName);

        // Equal fire power is enough; the load takes more than one frame, so Main is still loaded
        // after the first.
        row.needFight = firePower;
        level.OnStartPressed();
        Host.Frame();
        Assert.Equal("Main", Application.loadedLevelName);
        Host.Run(1);
        Assert.Equal("Zombie3D_1_1", Data.targetScene);
        Assert.Equal("Zombie3D_1_1", Application.loadedLevelName);
        Assert.NotNull(GameApp.GetInstance().GetGameScene());
    }

    [Fact]
    public void BountyWaitsOutItsCoolDownShowingTheTimeLeftThenStartsABountyMap()
    {
        UILevel level = OpenLevelPage(4);
        // The pref holds the DateTime ticks of the last bounty; 600 s ago leaves about 1200 s of
        // the wait, shown as "19:5…" once the 1.1 s run lets the timer refresh.
        PlayerPrefs.SetString("rewardtimespan", DateTime.Now.AddSeconds(-600).Ticks.ToString());
        Host.Run(1.1f);
        level.OnModeSelect(1);
        Assert.True(level.rewardTime.gameObject.activeSelf);
        Assert.StartsWith("19:5", level.rewardTime.text);
        // Starting during the wait stays in Main and the tip says there is no bounty.
        StartAndLoad(level);
        Assert.Equal("Main", Application.loadedLevelName);
        Assert.StartsWith("No BOUNTY", level.tip.GetComponent<Text>().text);

        // 1801 s ago the wait is over: the timer hides, and start loads a bounty map from 1001 to
        // 1007 and begins a new wait of about 1800 s.
        PlayerPrefs.SetString("rewardtimespan", DateTime.Now.AddSeconds(-1801).Ticks.ToString());
        Host.Run(1.1f);
        Assert.False(level.rewardTime.gameObject.activeSelf);
        StartAndLoad(level);
        Assert.Equal(GameMode.REWARD, Data.gameMode);
        Assert.InRange(Data.SelectLevel, 1001, 1007);
        Assert.Equal("Zombie3D_1_" + Data.SelectLevel, Application.loadedLevelName);
        Assert.True(Singleton<TimeMgr>.Instance.RewardModeColdDown > 1790);
    }
}
