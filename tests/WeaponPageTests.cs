/*
 * Exercises the weapon page reached from the cover: browsing guns by type button and arrow,
 * turning the preview model by dragging, buying for cash or diamonds, equipping into slots,
 * upgrades, paid guns, free diamonds, a promoted game and the page-open ad. Helpers open the page
 * either through the cover's start button or directly through UIMgr.ShowUI, and read saves back
 * from the GameState pref. The worked numbers rest on the launch defaults these tests show: 500
 * cash and 10 diamonds. Tests that change static hooks such as Billing.Paid or GMGSDK restore them
 * in finally blocks so later tests see the defaults.
 */
using System.IO;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Zombie3D;

public class WeaponPageTests : GameTest
{
    /// <summary>
    /// Launch, then the cover's start button: the page opens on slot 0 (M4), slot 1 holds the Glock.
    /// </summary>
    static UISelectGun OpenWeaponPage()
    {
        Launch();
        ((UICover)Singleton<UIMgr>.Instance.GetUI(UIPage.UICover)).OnStartPressed();
        Host.Run(1);
        return (UISelectGun)Singleton<UIMgr>.Instance.GetUI(UIPage.UISelectGun);
    }

    /// <summary>
    /// Opens (or refreshes) the page on slot 0, coming from the cover.
    /// </summary>
    static UISelectGun ShowWeaponPage()
    {
        return (UISelectGun)Singleton<UIMgr>.Instance.ShowUI(UIPage.UISelectGun, 0, (int)UIPage.UICover);
    }

    static int IndexOf(string gunName)
    {
        // Position in the weapon list, which is what the slot map and weaponRecords store;
        // FindIndex gives -1 when no gun has that name.
        return State.GetWeapons().FindIndex(w => w.Name == gunName);
    }

    static JsonData Saved()
    {
        return JsonMapper.ToObject(PlayerPrefs.GetString("GameState"));
    }

    [Fact]
    public void TypeButtonsAndArrowsBrowseGunsInSortOrderWithTheirModel()
    {
        UISelectGun page = OpenWeaponPage();
        Assert.Equal("M4", page.gunName.text);
        // Both overloads are exercised, one taking a type button and one a WeaponType number.
        page.OnGunSelectPressed(page.gunTypeBtns[0]);
        page.OnGunSelectPressed((int)WeaponType.ShotGun);
        Assert.False(page.gunTypeBtns[0].interactable);
        Assert.Equal("R870", page.gunName.text);
        Assert.Equal("2500", page.buyPrice.text);
        Assert.True(page.btnBuy.gameObject.activeSelf);
        page.OnSwitchGun(1);
        Assert.Equal("SPAS12", page.gunName.text);
        // Two steps back from SPAS12 pass R870 and land on DBF, priced 150 with the diamond icon,
        // so the price icon shows which currency applies.
        page.OnSwitchGun(-1);
        page.OnSwitchGun(-1);
        Assert.Equal("DBF", page.gunName.text);
        Assert.Equal("150", page.buyPrice.text);
        Assert.Same(Singleton<ResourceConfigScript>.Instance.diamondIcon, page.gunPriceIcon.sprite);
        // Switching guns replaces the preview model rather than adding one, so exactly one clone
        // remains.
        Assert.Equal(1, page.gunModelParent.childCount);
        Assert.Equal("DBF(Clone)", page.gunModelParent.GetChild(0).name);
    }

    [Fact]
    public void DraggingTheModelTurnsItAndDraggingElsewhereDoesNot()
    {
        UISelectGun page = OpenWeaponPage();
        float startY = page.gunModelParent.rotation.eulerAngles.y;
        // A press at screen centre counts as on the model; a 100 pixel drag to the right turns it
        // by -50 degrees, half the delta, once three frames have run.
        page.OnPointerDown(new PointerEventData { position = new Vector2(Screen.width / 2, Screen.height / 2) });
        page.OnDrag(new PointerEventData { delta = new Vector2(100, 0) });
        page.OnPointerUp(new PointerEventData());
        Host.Run(3);
        Assert.Equal(startY - 50, page.gunModelParent.rotation.eulerAngles.y, 0.5);
        // A press at the corner is off the model, so the drag that follows leaves the angle
        // unchanged.
        page.OnPointerDown(new PointerEventData { position = Vector2.zero });
        page.OnDrag(new PointerEventData { delta = new Vector2(100, 0) });
        Host.Run(3);
        Assert.Equal(startY - 50, page.gunModelParent.rotation.eulerAngles.y, 0.5);
    }

    [Fact]
    public void BuyingForCashOwnsEquipsSavesAndCountsTheDailyTask()
    {
        UISelectGun page = OpenWeaponPage();
        // 500 starting cash plus 2000 pays exactly the R870's 2500 price, leaving 0.
        State.Alert_cash(2000);
        page.OnGunSelectPressed((int)WeaponType.ShotGun);
        page.OnBuyGunPressed();
        Assert.Equal(0, State.Cash);
        // The bought gun goes into the highlighted slot 0 and shows as equipped.
        Assert.Equal(IndexOf("R870"), State.GetRectToWeaponMap()[0]);
        Assert.Equal("R870", page.equipGunName[0].text);
        Assert.True(page.hasEquiped.gameObject.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("daily_task_BUY_GUN"));
        // Reloading config and records from the save shows that ownership and the slot map were
        // written.
        GameApp.GetInstance().InitConfigDataAndGameRecorder();
        Assert.Equal(WeaponExistState.Owned, State.GetWeaponByName("R870").Exist);
        Assert.Equal(IndexOf("R870"), State.GetRectToWeaponMap()[0]);
    }

    [Fact]
    public void PriceSignPicksCashOrDiamondsAndAShortfallBuysNothing()
    {
        UISelectGun page = OpenWeaponPage();
        page.OnGunSelectPressed((int)WeaponType.AssaultRifle);
        // AK47 costs 4000 cash against 500 held, so needGot records the 3500 shortfall and nothing
        // is bought.
        page.OnSwitchGun(1);
        page.OnBuyGunPressed();
        Assert.Equal(4000 - 500, State.needGot);
        Assert.Equal(WeaponExistState.NotOwned, State.GetWeaponByName("AK47").Exist);
        page.OnGunSelectPressed((int)WeaponType.ShotGun);
        page.OnSwitchGun(-1);
        page.OnBuyGunPressed();
        Assert.Equal(150 - 10, State.needGot);
        // Adding 140 diamonds makes exactly 150, so the buy goes through and cash stays at 500.
        State.Alert_diamond(140);
        page.OnBuyGunPressed();
        Assert.Equal(WeaponExistState.Owned, State.GetWeaponByName("DBF").Exist);
        Assert.Equal(0, State.Diamond);
        Assert.Equal(500, State.Cash);
    }

    [Fact]
    public void EquipGoesIntoTheHighlightedSlot()
    {
        UISelectGun page = OpenWeaponPage();
        State.GetWeaponByName("R870").Exist = WeaponExistState.Owned;
        // Highlighting slot 1 shows its gun, the Glock; the equip then replaces that slot and
        // leaves slot 0 on M4.
        page.ShowEquipGun(1);
        Assert.Equal("Glock", page.gunName.text);
        page.OnGunSelectPressed((int)WeaponType.ShotGun);
        Assert.True(page.btnEquip.gameObject.activeSelf);
        page.OnEquipGunPressed();
        Assert.Equal(new[] { IndexOf("M4"), IndexOf("R870") }, State.GetRectToWeaponMap());
        Assert.Equal("R870", page.equipGunName[1].text);
        Assert.Equal(IndexOf("R870"), (int)Saved()["rectToWeaponMap"][1]);
    }

    [Fact]
    public void SlotZeroHighlightedFillsAnEmptySecondSlotFirst()
    {
        Launch();
        // Slot 1 is emptied, so the page shows its add marker; with slot 0 highlighted, the equip
        // fills empty slot 1 instead of replacing M4.
        State.GetRectToWeaponMap()[1] = -1;
        State.GetWeaponByName("R870").Exist = WeaponExistState.Owned;
        UISelectGun page = ShowWeaponPage();
        Assert.True(page.weaponAdd[1].activeSelf);
        page.OnGunSelectPressed((int)WeaponType.ShotGun);
        page.OnEquipGunPressed();
        Assert.Equal(new[] { IndexOf("M4"), IndexOf("R870") }, State.GetRectToWeaponMap());
        Assert.True(page.btnEffect[1].activeSelf);
        Assert.False(page.weaponAdd[1].activeSelf);
    }

    [Fact]
    public void EachUpgradeRowRaisesItsStatForItsPriceAndTheRedDotFollowsCash()
    {
        UISelectGun page = OpenWeaponPage();
        Weapon m4 = State.GetWeaponByName("M4");
        // With 500 cash each first upgrade, at 100, is affordable, so every red dot shows.
        Assert.All(page.upgradeItems, item => Assert.True(item.redPoint.activeSelf));
        foreach (GunUpgradeItem item in page.upgradeItems)
        {
            // Each press pays 100 and the row then shows the next level's price of 125; five
            // presses spend all 500.
            item.OnUpgradePressed();
            Assert.Equal("125", item.upgradePrice.text);
        }
        Assert.Equal(0, State.Cash);
        Assert.All(page.upgradeItems, item => Assert.False(item.redPoint.activeSelf));
        // One level multiplies damage by 1.1, AttackFrequency by 0.96, accuracy by 1.03 and reload
        // by 0.95.
        Assert.Equal(12 * 1.1f, m4.Damage, 3);
        Assert.Equal(0.12f * 0.96f, m4.AttackFrequency, 4);
        Assert.Equal(70 * 1.03f, m4.Accuracy, 3);
        Assert.Equal(2 * 0.95f, m4.Reload, 4);
        Assert.Equal(33, m4.Charger);
        Assert.Equal(m4.FirePower.ToString(), page.firePower.text);
        Assert.Equal(5, PlayerPrefs.GetInt("daily_task_UPGRADE_GUN"));
        // The save keeps levels per weapon index, here M4's charger level.
        Assert.Equal(1, (int)Saved()["weaponRecords"][IndexOf("M4")]["chargerLevel"]);
    }

    [Fact]
    public void MaxLevelShortCashAndDiamondPricesRuleUpgrades()
    {
        Launch();
        // Level 10 acts as the cap: the button is hidden and a press changes neither level nor
        // cash.
        State.GetWeaponByName("M4").DamageLevel = 10;
        State.Alert_cash(1000);
        UISelectGun page = ShowWeaponPage();
        GunUpgradeItem damage = page.upgradeItems[0], frequency = page.upgradeItems[1];
        Assert.False(damage.btnUpgrade.activeSelf);
        damage.OnUpgradePressed();
        Assert.Equal(10, State.GetWeaponByName("M4").DamageLevel);
        Assert.Equal(1500, State.Cash);
        // Leaving 50 cash against the 100 price makes needGot 50 and keeps the frequency level at
        // 0.
        State.Alert_cash(-1450);
        frequency.OnUpgradePressed();
        Assert.Equal(0, State.GetWeaponByName("M4").FrequencyLevel);
        Assert.Equal(100 - 50, State.needGot);
        State.GetWeaponByName("CAKRA").Exist = WeaponExistState.Owned;
        // One step back from M4 is CAKRA, whose upgrade is paid in diamonds: all 10 are spent and
        // cash stays at 50.
        page.OnSwitchGun(-1);
        damage.OnUpgradePressed();
        Assert.Equal(1, State.GetWeaponByName("CAKRA").DamageLevel);
        Assert.Equal(0, State.Diamond);
        Assert.Equal(50, State.Cash);
    }

    [Fact]
    public void PremiumGunIsRefusedUnpaidAndOwnedOncePaid()
    {
        UISelectGun page = OpenWeaponPage();
        page.OnGunSelectPressed((int)WeaponType.ShotGun);
        page.OnSwitchGun(-1);
        // Unpaid, the charge press only raises a tip; with Billing.Paid set the gun is granted,
        // equipped into slot 0 and saved as owned. The flag is static, so it is reset in finally
        // to keep it out of other tests.
        page.OnChargePressed();
        Assert.NotNull(Singleton<UIMgr>.Instance.GetUI(UIPage.UIShowTip));
        Assert.Equal(WeaponExistState.NotOwned, State.GetWeaponByName("DBF").Exist);
        Billing.Paid = true;
        try
        {
            page.OnChargePressed();
        }
        finally
        {
            Billing.Paid = false;
        }
        Assert.Equal(IndexOf("DBF"), State.GetRectToWeaponMap()[0]);
        Assert.Equal((int)WeaponExistState.Owned, (int)Saved()["weaponRecords"][IndexOf("DBF")]["exist"]);
    }

    [Fact]
    public void FreeDiamondVideoGivesSixSavedDiamonds()
    {
        UISelectGun page = OpenWeaponPage();
        page.transform.Find("btnFreeDiamond").GetComponent<FreeDiamond>().OnFreeDiamondPressed();
        // The video reward adds 6 to the 10 starting diamonds and is saved at once.
        Assert.Equal(16, State.Diamond);
        Assert.Equal(16, (int)Saved()["Diamond"]);
        Assert.NotNull(Singleton<UIMgr>.Instance.GetUI(UIPage.UIShowTip));
    }

    [Fact]
    public void PromotedGameShowsItsIconAndAPressReportsTheClick()
    {
        UISelectGun page = OpenWeaponPage();
        // With no promoted games the icon stays hidden.
        Assert.False(page.gmgIcon.activeSelf);
        string icon = Path.Combine(Application.persistentDataPath, "icon.png");
        // The icon file only has to exist; one byte is enough for the page to show the icon.
        File.WriteAllBytes(icon, new byte[] { 0 });
        GMGSDK.Promoted.Add(new GameShowData { id = 1, packageName = "promoted.game", icon = icon });
        // The reporting hook is kept for restoring; its replacement records the position argument,
        // which the test expects to be the page's UIPage value.
        System.Action<GameShowData, int> report = GMGSDK.PushEvent;
        int clickedAt = -1;
        try
        {
            ShowWeaponPage();
            // The icon shows only after a frame has run.
            Host.Frame();
            Assert.True(page.gmgIcon.activeSelf);
            GMGSDK.PushEvent = (data, position) => clickedAt = position;
            page.OnGMGPressed();
        }
        finally
        {
            GMGSDK.Promoted.Clear();
            GMGSDK.PushEvent = report;
        }
        Assert.Equal((int)UIPage.UISelectGun, clickedAt);
    }

    [Fact]
    public void PageOpenAdAnswersSuccessAndTheSignPageOpens()
    {
        OpenWeaponPage();
        // Opening the page also opens the sign page.
        Assert.NotNull(Singleton<UIMgr>.Instance.GetUI(UIPage.UISign));
        bool shown = false;
        // ShowAdAndVideo answers through its callback; shown is true only if the result is true
        // and the code is AdPlayResultCode.成功.
        GameApp.ShowAdAndVideo((int)UIPage.UISelectGun, (result, type, code, time) => shown = result && code == AdPlayResultCode.成功);
        Assert.True(shown);
    }
}
