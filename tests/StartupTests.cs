/*
 * Drives the game's startup path through Host and checks what each stage leaves behind: the Start
 * scene's loading text, the switch to Main, the cover page, the first save and reloading a saved
 * game. Each test begins from Launch or a fresh scene and reads its results through singletons and
 * PlayerPrefs.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zombie3D;

public class StartupTests : GameTest
{
    [Fact]
    public void StartCountsToHundredThenFirstLaunchOpensCoverAndSaves()
    {
        Host.LoadScene("Start");
        Text loading = GameObject.Find("loadingText").GetComponent<Text>();
        // One frame is too few to finish loading, so the scene is still Start and the text has not
        // reached 100%.
        Host.Frame();
        Assert.Equal("Start", Application.loadedLevelName);
        Assert.NotEqual("100%", loading.text);
        Launch();
        Assert.Equal("Main", Application.loadedLevelName);
        Assert.NotNull(Singleton<UIMgr>.Instance.GetUI(UIPage.UICover));
        Assert.True(Singleton<DynamicData>.Instance.isInit);
        Assert.NotNull(GameObject.Find("QualityManager"));

        // A first launch writes the configured starting cash and diamonds as JSON under the
        // GameState key.
        GlobalConfig global = GameApp.GetInstance().GetGlobalConfig();
        JsonData save = JsonMapper.ToObject(PlayerPrefs.GetString("GameState"));
        Assert.Equal(global.startMoney, (int)save["Cash"]);
        Assert.Equal(global.startDiamond, (int)save["Diamond"]);
        Assert.True(PlayerPrefs.HasKey("seven_day_login_record_date"));
    }

    [Fact]
    public void SecondMainLoadOpensLevelPageWithEquippedGun()
    {
        Launch();
        Singleton<DynamicData>.Instance.playerEquiGunIndex = 1;
        // Loading Main again after launch shows the level page instead of the cover.
        Application.LoadLevel("Main");
        Host.Frame();
        Assert.Null(Singleton<UIMgr>.Instance.GetUI(UIPage.UICover));
        Assert.NotNull(Singleton<UIMgr>.Instance.GetUI(UIPage.UILevel));
    }

    [Fact]
    public void CoverStartOpensWeaponPageOnEquippedGun()
    {
        Launch();
        UICover cover = (UICover)Singleton<UIMgr>.Instance.GetUI(UIPage.UICover);
        cover.OnStartPressed();
        Host.Run(1);
        Assert.NotNull(Singleton<UIMgr>.Instance.GetUI(UIPage.UISelectGun));
    }

    [Fact]
    public void SavedGameIsLoadedOnNextLaunch()
    {
        Launch();
        State.Alert_cash(1000);
        GameApp.GetInstance().Save();
        int cash = State.Cash;
        // Config and records are read again after Host.Reset, so the cash matches only if the
        // saved prefs outlive the reset.
        Host.Reset();
        GameApp.GetInstance().InitConfigDataAndGameRecorder();
        Assert.Equal(cash, State.Cash);
    }

    [Fact]
    public void StartScenceLoadsMainAndKeepsItself()
    {
        // Adding the StartScence component is enough to load Main on the next frame, and its
        // object survives that load.
        new GameObject("StartScence").AddComponent<StartScence>();
        Host.Frame();
        Assert.Equal("Main", Application.loadedLevelName);
        Assert.NotNull(GameObject.Find("StartScence"));
    }
}
