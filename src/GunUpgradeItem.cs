/*
 * Drives one upgrade row for a single weapon attribute chosen by bindType. SetCurWeapon binds the
 * weapon and owning page, then RefreshDatas fills in the price, the current, next and max values,
 * and two slider bars. OnCashChanged toggles the red point and is subscribed to GameState cash
 * changes while the row is enabled. OnUpgradePressed pays through GameState.UpgradeWeapon. On
 * success it runs upgradeCallBack, refreshes the row, counts a daily task, logs and saves. On
 * failure it records the shortfall in needGot.
 */
using UnityEngine;
using UnityEngine.UI;
using Zombie3D;

public class GunUpgradeItem : MonoBehaviour
{
    public Zombie3D.GunAttributeType bindType;
    public GameObject btnUpgrade;
    public GameObject redPoint;
    public Text upgradePrice;
    public Slider curSlider;
    public Slider nextSlider;
    public Text disPlayValue;
    public Button btn;

    protected Weapon wp;
    /// <summary>
    /// Cached by RefreshDatas. Its sign picks the currency: positive is cash and negative is
    /// diamonds. OnCashChanged and the failed-upgrade branch both read this cached value.
    /// </summary>
    protected int price;
    protected bool isMax;

    protected int curlevel;
    protected float curValue;
    protected float nextValue;
    protected float maxValue;

    /// <summary>
    /// Optional; invoked only after UpgradeWeapon succeeds, before the row refreshes.
    /// </summary>
    public NoneParamDelegate upgradeCallBack;

    protected UISelectGun mainPage;

    public void SetCurWeapon(Weapon weapon,UISelectGun mainpage)
    {
        mainPage = mainpage;
        wp = weapon;
        btn.interactable = wp.Exist == WeaponExistState.Owned;
        // RefreshDatas runs first because OnCashChanged reads the price it sets.
        RefreshDatas();
        OnCashChanged();
    }

    void OnEnable()
    {
        // Registered while the row is enabled, so a row disabled and enabled again is still
        // notified of cash changes.
        GameApp.GetInstance().GetGameState().RegisterCashNum(OnCashChanged);
    }

    public void OnDisable()
    {
        GameApp.GetInstance().GetGameState().RemoveCashNum(OnCashChanged);
    }

    public void OnUpgradePressed()
    {
        // An unowned weapon can't be upgraded, so the press does nothing.
        if (wp.Exist != WeaponExistState.Owned)
        {
            return;
        }
        bool result = false;
        GameState state = GameApp.GetInstance().GetGameState();
        // Runs before the upgrade attempt, whether or not the attempt succeeds.
        CheckTeachPass();
        switch (bindType)
        {
            case GunAttributeType.Accuracy:
                // The step added is baseData * upFactor, so baseData 10 with upFactor 0.1 raises
                // the attribute by 1. UpgradeWeapon takes the damage, frequency, accuracy, reload
                // and charger steps in that order, then the price.
                result = state.UpgradeWeapon(wp, 0, 0, wp.WConf.accuracyConf.baseData * wp.WConf.accuracyConf.upFactor, 0, 0, wp.GetAccuracyUpgradePrice());
                break;
            case GunAttributeType.Damage:
                result = state.UpgradeWeapon(wp, wp.WConf.damageConf.baseData * wp.WConf.damageConf.upFactor, 0, 0, 0, 0, wp.GetDamageUpgradePrice());
                break;
            case GunAttributeType.Frequency:
                result = state.UpgradeWeapon(wp, 0, wp.WConf.attackRateConf.baseData * wp.WConf.attackRateConf.upFactor, 0, 0, 0, wp.GetFrequencyUpgradePrice());
                break;
            case GunAttributeType.Reload:
                result = state.UpgradeWeapon(wp, 0, 0, 0, wp.WConf.reloadConf.baseData*wp.WConf.reloadConf.upFactor, 0, wp.GetReloadUpgradePrice());
                break;
            case GunAttributeType.Charger:
                // The charger step is upFactor truncated to int, so 2.7 adds 2.
                result = state.UpgradeWeapon(wp, 0, 0, 0, 0, (int)wp.WConf.chargerConf.upFactor, wp.GetChargerUpgradePrice());
                break;
        }

        // result also stays false when bindType matches no case. The shortfall uses the cached
        // price: a cash price of 500 with 320 cash gives needGot 180, and a diamond price of -30
        // with 12 diamonds gives |12 - 30| = 18.
        if (!result)
        {
            if (price > 0)
            {
                GameApp.GetInstance().GetGameState().needGot = price - GameApp.GetInstance().GetGameState().Cash;
            }
            else
            {
                GameApp.GetInstance().GetGameState().needGot = Mathf.Abs(GameApp.GetInstance().GetGameState().Diamond + price);
            }
            return;
        }
        if (upgradeCallBack != null)
        {
            upgradeCallBack();
        }
        RefreshDatas();
        Singleton<DailyTaskMgr>.Instance.AddDailyTaskNum(DailyTask.UPGRADE_GUN, 1, true);
        GameApp.SendPageLog(false, UIPage.UISelectGun.ToString(), UIPage.UISelectGun.ToString() + "_" + bindType.ToString(), wp.Name);
        GameApp.GetInstance().Save();
    }

    /// <summary>
    /// If the tutorial page is open, advances it by calling its step-three handler.
    /// </summary>
    public void CheckTeachPass()
    {
        if (null != Singleton<UIMgr>.Instance.GetUI(UIPage.UITeach))
        {
            var teachPage = (UITeach)Singleton<UIMgr>.Instance.GetUI(UIPage.UITeach);
            teachPage.OnclickStep03();
        }
    }

    private void OnCashChanged()
    {
        // Strictly greater than price in its currency (a negative price is in diamonds), so money
        // exactly equal to the price shows no red point.
        GameState state = GameApp.GetInstance().GetGameState();
        redPoint.SetActive((price > 0 ? state.Cash > price : state.Diamond > -price) && wp.Exist == WeaponExistState.Owned);
    }

    private void RefreshDatas()
    {
        switch (bindType)
        {
            case GunAttributeType.Accuracy:
                curlevel = wp.AccuracyLevel;

                price = wp.GetAccuracyUpgradePrice();
                isMax = wp.IsMaxLevelAccuracy();

                curValue = Mathf.CeilToInt(wp.Accuracy);
                nextValue = isMax ? 0 : wp.GetNextLevelAccuracy();
                maxValue = Mathf.CeilToInt(wp.GetMaxAccuracy());

                // Bar fill is progress from base to max, so base 10, current 14 and max 30 give
                // 0.2. curValue and maxValue are rounded up here, but nextValue is not.
                curSlider.value = (curValue - wp.WConf.accuracyConf.baseData) / (maxValue - wp.WConf.accuracyConf.baseData);
                nextSlider.value = (nextValue - wp.WConf.accuracyConf.baseData) / (maxValue - wp.WConf.accuracyConf.baseData);
                break;
            case GunAttributeType.Damage:
                curlevel = wp.DamageLevel;

                isMax = wp.IsMaxLevelDamage();
                price = wp.GetDamageUpgradePrice();

                curValue = Mathf.CeilToInt(wp.Damage);
                nextValue = isMax ? 0 : wp.GetNextLevelDamage();
                maxValue = Mathf.CeilToInt(wp.GetMaxDamage());

                curSlider.value = (curValue - wp.WConf.damageConf.baseData) / (maxValue - wp.WConf.damageConf.baseData);
                nextSlider.value = (nextValue - wp.WConf.damageConf.baseData) / (maxValue - wp.WConf.damageConf.baseData);
                break;
            case GunAttributeType.Frequency:
                curlevel = wp.FrequencyLevel;
                isMax = wp.IsMaxLevelCD();
                price = wp.GetFrequencyUpgradePrice();

                curValue = wp.AttackFrequency;
                nextValue = isMax ? 0 : wp.GetNextLevelFrequency();
                maxValue = wp.GetMaxFrequency();

                // The difference runs the other way here, so a value moving down from base toward
                // a lower max fills the bar. Base 1.0, current 0.8 and max 0.5 give 0.4.
                curSlider.value = (wp.WConf.attackRateConf.baseData - curValue) / (wp.WConf.attackRateConf.baseData - maxValue);
                nextSlider.value = (wp.WConf.attackRateConf.baseData - nextValue) / (wp.WConf.attackRateConf.baseData - maxValue);
                break;
            case GunAttributeType.Reload:
                curlevel = wp.ReloadLevel;
                isMax = wp.IsMaxLevelReload();
                price = wp.GetReloadUpgradePrice();

                curValue = wp.Reload;
                nextValue = isMax ? 0 : wp.GetNextLevelReload();
                maxValue = wp.GetMaxReload();

                curSlider.value = (wp.WConf.reloadConf.baseData - curValue) / (wp.WConf.reloadConf.baseData - maxValue);
                nextSlider.value = (wp.WConf.reloadConf.baseData - nextValue) / (wp.WConf.reloadConf.baseData - maxValue);
                break;
            case GunAttributeType.Charger:
                curlevel = wp.ChargerLevel;
                isMax = wp.isMaxLevelCharger();
                price = wp.GetChargerUpgradePrice();
                curValue = wp.Charger;
                nextValue = isMax ? 0 : wp.GetNextLevelCharger();
                maxValue = wp.GetMaxCharger();

                curSlider.value = (curValue - wp.WConf.chargerConf.baseData) / (maxValue - wp.WConf.chargerConf.baseData);
                nextSlider.value = (nextValue - wp.WConf.chargerConf.baseData) / (maxValue - wp.WConf.chargerConf.baseData);
                break;
        }
        // Only the upgrade button is hidden at max; the price text is still written.
        btnUpgrade.SetActive(!isMax);
        upgradePrice.text = price.ToString();
        if (isMax)
        {
            // At max, nextValue was set to 0, which the formulas above turn into an out-of-range
            // fraction, so the next bar is cleared.
            nextSlider.value = 0;
        }
        disPlayValue.text = curValue + "/" + maxValue;
    }

    /// <summary>
    /// Buys the weapon at its configured price. Alert_cash(-price) spends cash for a positive
    /// price, and Alert_diamond(price) spends diamonds for a negative one; their bool results
    /// decide success. Because &amp;&amp; binds before ||, only the call matching the price's sign
    /// runs.
    /// </summary>
    void BuyWeapon()
    {
        var price = wp.WConf.price;
        if (price > 0 && GameApp.GetInstance().GetGameState().Alert_cash(-price) ||
            price < 0 && GameApp.GetInstance().GetGameState().Alert_diamond(price))//购买新枪
        {
            wp.Exist = WeaponExistState.Owned;
            mainPage.RefreshEquipGunInfo();
            return;
        }
        else
        {
            if (price > 0)
            {
                GameApp.GetInstance().GetGameState().needGot = price - GameApp.GetInstance().GetGameState().Cash;
            }
            else
            {
                GameApp.GetInstance().GetGameState().needGot = Mathf.Abs(GameApp.GetInstance().GetGameState().Diamond + price);
            }
            // Opens the top-up page with 0 for a cash shortfall and 1 for diamonds.
            Singleton<UIMgr>.Instance.ShowUI(UIPage.UINeedBuy, new int[] { price > 0 ? 0 : 1 });
        }
    }


}
