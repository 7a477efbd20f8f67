/*
 * Checks the lottery, the seven-day sign-in and the achievement pages, comparing what they pay
 * with State and with what is saved in PlayerPrefs. Pages are opened through the UIMgr singleton,
 * from the level page or from the cover's start button. Relaunch clears DynamicData.isInit so
 * Launch starts up again on the saved prefs, as a new game session would. Rules that depend on
 * time are driven by rewriting saved timestamps and dates in PlayerPrefs instead of waiting.
 */
using System;
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zombie3D;

public class RewardsTests : GameTest
{
    static UIMgr Pages
    {
        get { return Singleton<UIMgr>.Instance; }
    }

    static UILevel OpenLevelPage()
    {
        PlayerPrefs.SetInt("teach_step_2", 1);
        Launch();
        return (UILevel)Pages.ShowUI(UIPage.UILevel, 0, 0);
    }

    static UILottery OpenLottery(UILevel level)
    {
        level.OnBtnLotteryPressed();
        return (UILottery)Pages.GetUI(UIPage.UILottery);
    }

    // Runs until the reel has stopped and paid; gives the item it stopped on.
    static LotteryItemInfo StopReel(UILottery lottery, int reel)
    {
        Host.Run(6);
        // The item in slot 2 of the reel's rewards is treated as the one the reel stopped on.
        return lottery.allLotteryItems[reel].allRewards[2].GetComponent<LotteryItemInfo>();
    }

    static void AssertPaid(LotteryItemInfo info, int cashBefore, int diamondBefore)
    {
        // Cash and diamonds grow only by the item's num when its type matches; a gun item must
        // become owned.
        Assert.Equal(cashBefore + (info.type == LotteryType.CASH ? info.num : 0), State.Cash);
        Assert.Equal(diamondBefore + (info.type == LotteryType.DIAMOND ? info.num : 0), State.Diamond);
        if (info.type == LotteryType.GUN)
        {
            Assert.Equal(WeaponExistState.Owned, State.GetWeaponByName(info.gunName).Exist);
        }
    }

    // The player quits and starts the game again on the same save.
    static void Relaunch()
    {
        // Without clearing isInit, Launch would keep the current in-memory data instead of reading
        // the save again.
        Singleton<DynamicData>.Instance.isInit = false;
        Launch();
    }

    static Button CardButton(BaseUI sign, int day)
    {
        // Each day card is a child named "Day" plus its number, holding a Button.
        return sign.transform.Find("Day" + day + "/Button").GetComponent<Button>();
    }

    static AchievementUIItem[] AchievementRows(UISelectGun weapons)
    {
        weapons.OnAchivementPressed();
        AchievementPanel panel = (AchievementPanel)Pages.GetUI(UIPage.UIAchievementPanel);
        return panel.gridRect.GetComponentsInChildren<AchievementUIItem>();
    }

    static void CloseAchievements()
    {
        ((AchievementPanel)Pages.GetUI(UIPage.UIAchievementPanel)).OnBackClick();
        // One frame so closing the panel takes effect before the next open.
        Host.Frame();
    }

    static UISelectGun OpenWeaponPage()
    {
        ((UICover)Pages.GetUI(UIPage.UICover)).OnStartPressed();
        // One second for the cover to give way to the weapon page.
        Host.Run(1);
        return (UISelectGun)Pages.GetUI(UIPage.UISelectGun);
    }

    [Fact]
    public void FreeDiamondAndVideoSpinsPayTheItemTheReelStopsOn()
    {
        UILottery lottery = OpenLottery(OpenLevelPage());
        int cash = State.Cash, diamond = State.Diamond;
        lottery.OnLotteryItemPressed(0);
        // The back key is held until the reel stops.
        PressBack();
        Assert.True(lottery.gameObject.activeSelf);
        AssertPaid(StopReel(lottery, 0), cash, diamond);

        cash = State.Cash;
        diamond = State.Diamond;
        lottery.OnDiaPressed(0);
        // A diamond spin costs 6 diamonds on top of what it pays.
        AssertPaid(StopReel(lottery, 0), cash, diamond - 6);

        cash = State.Cash;
        diamond = State.Diamond;
        lottery.OnAdPressed(1);
        AssertPaid(StopReel(lottery, 1), cash, diamond);
        // Free, diamond and ad spins each count, so a fresh save has 3 spins.
        Assert.Equal(3, (int)JsonMapper.ToObject(PlayerPrefs.GetString("GameState"))["lotteryTimes"]);
    }

    [Fact]
    public void SpinCoolsDownItsReelAndRefillsWhenTheTimeHasPassed()
    {
        UILevel level = OpenLevelPage();
        LotteryBtn entry = level.transform.Find("btnLottery").GetComponent<LotteryBtn>();
        UILottery lottery = OpenLottery(level);
        for (int reel = 0; reel < 3; reel++)
        {
            lottery.OnLotteryItemPressed(reel);
        }
        Host.Run(6);
        Assert.All(lottery.freeBtn, button => Assert.False(button.activeSelf));
        Assert.False(entry.redPoint.activeSelf);
        // The entry's timer starts with "02:" right after the spins.
        Assert.StartsWith("02:", entry.time.text);

        // Three minutes pass for reel 1.
        PlayerPrefs.SetString("lotterytimespan_1", DateTime.Now.AddSeconds(-180).Ticks.ToString());
        Host.Run(1.1f);
        Assert.True(entry.redPoint.activeSelf);
        Assert.False(entry.time.gameObject.activeSelf);
        PressBack();
        lottery = OpenLottery(level);
        Assert.Equal(new[] { false, true, false }, lottery.freeBtn.Select(button => button.activeSelf));
        // Alert_diamond adds the difference, which brings the balance to 8.
        State.Alert_diamond(8 - State.Diamond);
        lottery.OnDiaPressed(2);
        lottery.OnDiaPressed(0);
        // Reel 2 costs 6 of the 8; the press on reel 0 with 2 left takes nothing.
        Assert.Equal(2, State.Diamond);
        Assert.False(lottery.diaBtn[2].GetComponent<Button>().interactable);
        Assert.True(lottery.diaBtn[0].GetComponent<Button>().interactable);
    }

    [Fact]
    public void FortiethAndEightiethSpinsStopOnTheirFixedGuns()
    {
        UILottery lottery = OpenLottery(OpenLevelPage());
        // 39 spins done, so the next is the 40th.
        State.lotteryTimes = 39;
        lottery.OnLotteryItemPressed(0);
        Assert.Equal("Item10", StopReel(lottery, 0).name);
        Assert.Equal(WeaponExistState.Owned, State.GetWeaponByName("SCAR").Exist);

        State.lotteryTimes = 79;
        lottery.OnDiaPressed(2);
        Assert.Equal("Item9", StopReel(lottery, 2).name);
        Assert.Equal(WeaponExistState.Owned, State.GetWeaponByName("GHOST").Exist);
    }

    [Fact]
    public void SignPageOpensOnWeaponPageAndTodaysCardPaysOnce()
    {
        Launch();
        OpenWeaponPage();
        BaseUI sign = Pages.GetUI(UIPage.UISign);
        Assert.True(CardButton(sign, 1).interactable);
        Assert.False(CardButton(sign, 2).interactable);
        int cash = State.Cash;
        sign.transform.Find("Day1").GetComponent<DayReward>().OnclickReward();
        Host.Frame();
        Assert.Equal(cash + 500, State.Cash);
        // The claim is already in the saved GameState's Cash.
        Assert.Equal(cash + 500, (int)JsonMapper.ToObject(PlayerPrefs.GetString("GameState"))["Cash"]);
        Assert.Null(Pages.GetUI(UIPage.UISign));
        Assert.NotNull(Pages.GetUI(UIPage.UIShowTip));
        // The day count moves from 1 to 2 after claiming.
        Assert.Equal(2, SignManager.Instance.nAlreadyLoginDayNum);
    }

    [Fact]
    public void SignInDayRollsOverOnlyOnANewDay()
    {
        Launch();
        BaseUI sign = Pages.ShowUI(UIPage.UISign);
        sign.transform.Find("Day1").GetComponent<DayReward>().OnclickReward();
        Host.Frame();
        sign = Pages.ShowUI(UIPage.UISign);
        // After claiming, no card can be pressed again the same day.
        Assert.All(Enumerable.Range(1, 7), day => Assert.False(CardButton(sign, day).interactable));
        Pages.HideUI(UIPage.UISign, true);

        Relaunch();
        Assert.True(SignManager.Instance.bIsLoginRewardGotten);
        Assert.Equal(1, SignManager.Instance.LoginDayNum);

        // Yesterday's date makes the next launch count a new login day.
        PlayerPrefs.SetString("seven_day_login_record_date", DateTime.Now.AddDays(-1).ToString());
        Relaunch();
        Assert.Equal(2, SignManager.Instance.LoginDayNum);
        sign = Pages.ShowUI(UIPage.UISign);
        Assert.True(CardButton(sign, 2).interactable);
        Assert.NotEqual(WeaponExistState.Owned, State.GetWeaponByName("AK47").Exist);
        sign.transform.Find("Day2").GetComponent<DayReward>().OnclickReward();
        Assert.Equal(WeaponExistState.Owned, State.GetWeaponByName("AK47").Exist);
        Assert.Equal(3, SignManager.Instance.nAlreadyLoginDayNum);
    }

    [Fact]
    public void ClaimableAchievementComesFirstPaysAndShowsTheNextTier()
    {
        Launch();
        State.totalHeadShotNum = 20;
        UISelectGun weapons = OpenWeaponPage();
        Pages.HideUI(UIPage.UISign, true);
        Assert.True(weapons.achievementRedPoint.activeSelf);
        AchievementUIItem[] rows = AchievementRows(weapons);
        Assert.Equal(8, rows.Length);
        // The claimable row is sorted first, ahead of the rows listed before it.
        Assert.Equal("Make 20 headshots", rows[0].desc.text);
        Assert.Equal("20/20", rows[0].progress.text);
        Assert.True(rows[0].btnGet.interactable);
        Assert.Equal("Own 1000 coins", rows[1].desc.text);
        // Progress shows current cash against the 1000 goal.
        Assert.Equal(State.Cash + "/1000", rows[1].progress.text);
        Assert.False(rows[1].btnGet.interactable);

        int cash = State.Cash;
        rows[0].OnGetPressed();
        Assert.Equal(cash + 300, State.Cash);
        Assert.Equal("Make 100 headshots", rows[0].desc.text);
        Assert.Equal("20/100", rows[0].progress.text);
        Assert.False(rows[0].btnGet.interactable);
        CloseAchievements();
        // With nothing left to claim, the weapon page's red point goes off.
        Assert.False(weapons.achievementRedPoint.activeSelf);
    }

    [Fact]
    public void AchievementTierCompletesAtItsGoalAndPaysOnce()
    {
        Launch();
        UISelectGun weapons = OpenWeaponPage();
        Pages.HideUI(UIPage.UISign, true);
        State.totalKillNum = 49;
        AchievementUIItem row = AchievementRows(weapons).Single(r => r.desc.text == "Kill 50 zombies");
        Assert.False(row.btnGet.interactable);
        CloseAchievements();

        State.totalKillNum = 50;
        row = AchievementRows(weapons)[0];
        Assert.Equal("Kill 50 zombies", row.desc.text);
        int cash = State.Cash;
        row.OnGetPressed();
        // The second press on the same tier pays nothing.
        row.OnGetPressed();
        Assert.Equal(cash + 300, State.Cash);
        Assert.Equal("Kill 200 zombies", row.desc.text);
        Assert.False(row.btnGet.interactable);
        CloseAchievements();

        State.totalKillNum = 5000;
        row = AchievementRows(weapons)[0];
        for (int press = 0; press < 4; press++)
        {
            row.OnGetPressed();
        }
        // 300 from before, then 800, 2000 and 5000 for three more tiers; the fourth press pays
        // nothing.
        Assert.Equal(cash + 300 + 800 + 2000 + 5000, State.Cash);
        CloseAchievements();

        Relaunch();
        weapons = OpenWeaponPage();
        // After a relaunch the finished chain is no longer listed, leaving 7 rows.
        Assert.Equal(7, AchievementRows(weapons).Length);
    }

    [Fact]
    public void ThirdSpinMakesDailyBoxReadyCountsKeptForTheDayClearedNextDay()
    {
        UILottery lottery = OpenLottery(OpenLevelPage());
        lottery.OnLotteryItemPressed(0);
        lottery.OnLotteryItemPressed(1);
        Host.Run(6);
        // Two spins are saved for the day, then the game starts again.
        Relaunch();
        UILevel level = (UILevel)Pages.ShowUI(UIPage.UILevel, 0, 0);
        GameObject dailyPoint = level.transform.Find("btnDaily").GetComponent<DayMissionPointLogic>().redPoint;
        Assert.False(dailyPoint.activeSelf);
        OpenLottery(level).OnLotteryItemPressed(2);
        // The third spin, after the relaunch, makes the daily box ready, so the count was kept.
        Assert.True(dailyPoint.activeSelf);
        Host.Run(6);

        // Yesterday's date in this format makes the next launch clear the day's counts.
        PlayerPrefs.SetString("daily_task_date", DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd"));
        Relaunch();
        level = (UILevel)Pages.ShowUI(UIPage.UILevel, 0, 0);
        Assert.False(level.transform.Find("btnDaily").GetComponent<DayMissionPointLogic>().redPoint.activeSelf);
    }
}
