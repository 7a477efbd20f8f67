/*
 * Gun selection page. RefreshPage receives the equip slot to open and the page to return to, and
 * SetInfo then shows that slot's weapon: it rebuilds the list of weapons of the same type,
 * highlights the type tab and spawns a preview model. selectWeapons and selectIndex are shared by
 * RefreshDatas, the buy, charge and equip handlers and the upgrade items, so the list has to be
 * rebuilt before selectIndex is used. Buying or charging marks the weapon owned, saves, and equips
 * it through the rect-to-weapon map. Pointer drags on the model feed deltaX, which Update spends
 * over later frames so the model spins with inertia.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Zombie3D;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class UISelectGun : BaseUI, IPointerDownHandler, IDragHandler, IPointerUpHandler, IPointerExitHandler {

	[CNName("购买价格")]
	public Text buyPrice;
	[CNName("购买按钮")]
	public Button btnBuy;
	[CNName("装备按钮")]
	public Button btnEquip;
	[CNName("已装备图片")]
	public Image hasEquiped;
	[CNName("计费按钮")]
	public Button btnCharge;
	[CNName("计费价格")]
	public Text chargePrice;
	[CNName("选中小点")]
	public Sprite selectPoint;
	[CNName("未选中小点")]
	public Sprite unselectPoint;
	[CNName("枪械模型绑定点")]
	public Transform gunModelParent;
    [CNName("最大角速度")]
	public float maxRotateSpeed = 0.5f;
    [CNName("枪械名称")]
    public Text[] equipGunName;
    [CNName("枪械图片")]
    public Image[] gunSprite;

    [CNName("战斗力")]
    public Text firePower;
    [CNName("返回按钮")]
    public GameObject btnBack;

	[CNName("枪械名称")]
	public Text gunName;
	/// <summary>
	/// Per-slot placeholders; only entry 1 is toggled here, shown when slot 1 is empty.
	/// </summary>
	public GameObject[] weaponAdd;
	[CNName("选中效果")]
	public GameObject[] btnEffect;
	/// <summary>
	/// Page dots, one per weapon of the current type, updated by SetGunindex.
	/// </summary>
	public Image[] points;
	public Button[] gunTypeBtns;
    [CNName("枪械价格图标")]
    public Image gunPriceIcon;

	public GunUpgradeItem[] upgradeItems;

	protected Button selectedBtn;
	protected GameObject gunModel;
	/// <summary>
	/// Index into selectWeapons, not into allWeapons.
	/// </summary>
	protected int selectIndex;
	protected GameState gameState;
	/// <summary>
	/// Positions in this list are the values stored in the rect-to-weapon map.
	/// </summary>
	protected List<Weapon> allWeapons;
	protected List<Weapon> selectWeapons = new List<Weapon>();
	/// <summary>
	/// Slot being edited, 0 or 1. It starts at -1, so the first ShowEquipGun call with 0 or 1 never
	/// takes its early return.
	/// </summary>
	protected int selectEquipedWeaponIndex = -1;
	
	
	protected bool isTouchGunModel;
	/// <summary>
	/// Degrees still to spin the model. OnDrag adds to it and Update drains it.
	/// </summary>
	protected float deltaX = 0;
	protected UIPage fromPage;

    [CNName("成就提示小红点")]
    public GameObject achievementRedPoint;
    [CNName("内推ICON")]
    public GameObject gmgIcon;
    protected GameShowData mDisplayPushData;
    /// <summary>
    /// param[0] is the equip slot to open, and param[1] is the page to return to, given as an int
    /// cast of UIPage.
    /// </summary>
    public override void RefreshPage(params int[] param) {
		gameState = GameApp.GetInstance().GetGameState();
		allWeapons = GameApp.GetInstance().GetGameState().GetWeapons();

        Singleton<AchievementInfoManager>.Instance.JudgeAchievement();
        RefreshAchieveRedPoint();

		for(int index = 0;index < upgradeItems.Length;index++)
		{
			// Upgrades call back here so the fire power text follows the weapon's new stats.
			upgradeItems[index].upgradeCallBack = RefreshFirePower;
		}

        SetInfo(param[0],(UIPage)param[1]);

        GameApp.ShowAdAndVideo((int)page,(result,adType,code,cdTime)=>{
        });
        
        // The sign-in page opens 0.5 s later, through Invoke by method name, while the login
        // reward is not yet taken and the login day count is 7 or less.
        if (!SignManager.Instance.bIsLoginRewardGotten && SignManager.Instance.nAlreadyLoginDayNum <= 7)
        {
            Invoke("OnSignPressed", 0.5f);
        }
        DoGMGAD();
        // The new-battle tutorial step is only checked when the player arrives from the level page's gun slot.
        if(param[1] == (int)UIPage.UILevel)
        {
            Singleton<UIMgr>.Instance.checkTeach((int)TeachState.TAKE_PART_IN_NEW_BATTLE);
        }
    }

    /// <summary>
    /// 请求gmg广告
    /// </summary>
    private void DoGMGAD()
    {
        // Requests promotion entries for this page. If any arrive, one is picked at random and its
        // icon is downloaded. Random.Range with ints excludes the upper bound, so with 3 entries
        // the pick is 0, 1 or 2.
        GMGSDK.GetGamePromotionData(false, (int)(page), datas =>
        {
            if (datas == null || datas.Count == 0)
            {
                Debug.LogError("没有获取到原生广告数据");
                return;
            }
            for (int i = 0; i < datas.Count; i++)
            {
                Debug.LogError(datas[i].id + "=>" + datas[i].packageName);
            }
            mDisplayPushData = datas[Random.Range(0, datas.Count)];
            StartCoroutine(DownLoadSprite(mDisplayPushData));
        });
    }

    /// <summary>
    /// 点击了gmg icon
    /// </summary>
    public void OnGMGPressed()
    {
        // Uses the entry chosen in DoGMGAD's callback. The icon that leads here is switched on
        // only after that entry's image has downloaded.
        mDisplayPushData.clickEvt((int)page);
    }

    public void OnClickGiftBag() {
    }

    /// <summary>
    /// 下载gmgicon
    /// </summary>
    /// <param name="mDisplayPushData"></param>
    /// <returns></returns>
    System.Collections.IEnumerator DownLoadSprite(GameShowData mDisplayPushData)
    {
        WWW URL = new WWW(mDisplayPushData.icon);
        // Yielding the WWW object suspends the coroutine until the request has finished.
        yield return URL;
        // A failed download leaves gmgIcon untouched.
        if (URL.isDone && URL.error == null)
        {
            Texture2D m_myPhoto2D = URL.texture;
            // The sprite covers the whole texture, with its pivot at the centre.
            Sprite sprite =
            Sprite.Create(m_myPhoto2D, new Rect(0, 0, m_myPhoto2D.width, m_myPhoto2D.height), new Vector2(0.5f, 0.5f));//根据texture2D创建一个sprite
            Debug.Log("下载完成！");
            gmgIcon.SetActive(true);
            gmgIcon.GetComponent<Image>().sprite = sprite;
        }
        // Disposed after both success and failure.
        URL.Dispose();
    }

    public void OnSignPressed() {
        Singleton<UIMgr>.Instance.ShowUI(UIPage.UISign);
    }

    public void SetInfo(int gunindex,UIPage _fromPage)
    {
		// fromPage is stored first so that OnBackPressed knows where to return. ShowEquipGun may
		// return early, but RefreshEquipGunInfo always redraws both slot labels.
		fromPage = _fromPage;
        ShowEquipGun(gunindex);
        RefreshEquipGunInfo();
    }


    public void OnStartPressed()
    {
		// Input stays off from the start of the fade-in until the fade-out ends, so no press is
		// handled while the pages switch.
		UIMgr.Instance.SetUIEnable(false);
		FadeAnimationScript.GetInstance().FadeInBlack(0.3f, () =>
		{
			UIMgr.Instance.HideUI(page, true);
            // The tutorial overlay is closed too when it is open.
            if (UIMgr.Instance.GetUI(UIPage.UITeach) != null)
            {
                UIMgr.Instance.HideUI(UIPage.UITeach, true);
            }
			UIMgr.Instance.ShowUI(UIPage.UILevel);
            GameApp.SendPageLog(true, UIPage.UISelectGun.ToString(), UIPage.UILevel.ToString());
			FadeAnimationScript.GetInstance().FadeOutBlack(0.3f, () =>
			{
				UIMgr.Instance.SetUIEnable(true);
			});
		});
    }
	
	public void OnGunSelectPressed(Button btn)
	{
		// The chosen tab is marked by making it non-interactable, and the previous tab is made
		// interactable again. Each one is resized to its image's native size after the change.
		btn.interactable = false;
		btn.gameObject.GetComponent<Image>().SetNativeSize();
		if(selectedBtn != null && btn != selectedBtn)
		{
			selectedBtn.interactable = true;
			selectedBtn.gameObject.GetComponent<Image>().SetNativeSize();
		}
		
		selectedBtn = btn;
	}

    public void OnAchivementPressed()
    {
        // The red dot is recomputed when the achievement panel closes.
        UIMgr.Instance.ShowUI(UIPage.UIAchievementPanel).SetOnCloseCallBack(RefreshAchieveRedPoint);
    }

	public void OnGunSelectPressed(int index)
	{
        // The tab index is cast straight to WeaponType, and the weapon with the lowest uiSort is
        // shown first.
        RefreshSelectWeaponList((WeaponType)index);
		selectIndex = 0;
		SetGunindex(selectIndex);
		DoShowGun(selectWeapons[selectIndex]);
	}

    public void RefreshFirePower()
    {
        // Used as the upgrade items' callback, so it reads whichever weapon is currently selected.
        Weapon wp = selectWeapons[selectIndex];
        firePower.text = wp.FirePower.ToString();
    }

	public void OnSwitchGun(int dir)
	{
        // Wraps at both ends. With 3 weapons, stepping forward from index 2 gives 0, and stepping
        // back from 0 gives 2.
        selectIndex = (dir > 0) ? (++selectIndex >= selectWeapons.Count ? 0 : selectIndex) : (--selectIndex < 0 ? selectWeapons.Count - 1 : selectIndex);

		SetGunindex(selectIndex);
        DoShowGun(selectWeapons[selectIndex]);
	}

	public void OnBackPressed()
	{
		// Goes back to the page recorded in SetInfo; a page log is sent only when that page is the
		// cover.
		UIMgr.Instance.SetUIEnable(false);
		FadeAnimationScript.GetInstance().FadeInBlack(0.3f, () =>
		{
			UIMgr.Instance.HideUI(page, true);
			UIMgr.Instance.ShowUI(fromPage);
			if(fromPage == UIPage.UICover)
			{
				GameApp.SendPageLog(true, UIPage.UISelectGun.ToString(), UIPage.UICover.ToString());
			}
			FadeAnimationScript.GetInstance().FadeOutBlack(0.3f, () =>
			{
				UIMgr.Instance.SetUIEnable(true);
			});
		});
	}

	public void OnBuyGunPressed()
	{
		Weapon wp = selectWeapons[selectIndex];
		int price = wp.WConf.price;
		// The sign of the price picks the currency: positive means cash, zero or negative means
		// diamonds. RefreshDatas shows the absolute value as the cost.
		TipType tt = wp.WConf.price > 0 ? TipType.CASH : TipType.DIAMOND;
		// Both Alert calls receive a non-positive amount: cash gets -price, and diamonds get the
		// price as it is.
		bool isEnough =  price > 0 ? 
			GameApp.GetInstance().GetGameState().Alert_cash(- price) :
				GameApp.GetInstance().GetGameState().Alert_diamond(price);
		// On a shortfall only needGot is set. Example: a price of 500 with 300 cash gives 200; a
		// price of -50 with 20 diamonds gives |20 - 50| = 30.
		if(!isEnough)
		{
			if (tt == TipType.CASH)
			{
                if (price > 0)
                {
				    this.gameState.needGot = price - GameApp.GetInstance().GetGameState().Cash;
                }
                else {
                    this.gameState.needGot = Mathf.Abs(GameApp.GetInstance().GetGameState().Cash + price);
                }
			}
			else
			{
                if (price > 0)
                {
				    this.gameState.needGot = price - GameApp.GetInstance().GetGameState().Diamond;
                }else
                {
                    this.gameState.needGot = Mathf.Abs(GameApp.GetInstance().GetGameState().Diamond + price);
                }
			}
			return;
		}
		// Ownership is set and saved before RefreshDatas, so the page switches from the buy button
		// to the equip state.
		wp.Exist = WeaponExistState.Owned;
		GameApp.SendPageLog(false, page.ToString(), page.ToString() + "_btnBuyGun", wp.Name);
		GameApp.GetInstance().Save();
		RefreshDatas();
		foreach(var item in upgradeItems)
		{
			item.SetCurWeapon(wp, this);
		}
		// A newly bought gun is equipped at once.
		OnEquipGunPressed();
        Singleton<DailyTaskMgr>.Instance.AddDailyTaskNum(DailyTask.BUY_GUN, 1, true);
	}

    public void OnChargePressed() {
        Weapon wp = selectWeapons[selectIndex];
        int chargeIndex = 0;
        // Each named weapon maps to its own charge index; any other name keeps 0.
        switch (wp.Name)
        {
            case "DBF":
                chargeIndex = 6;
                break;
            case "CAKRA":
                chargeIndex = 7;
                break;
            case "GHOST":
                chargeIndex = 8;
                break;
            default:
                break;
        }
        // On success this repeats the buy path: owned, logged, saved, refreshed and equipped. On
        // failure it shows tip 6.
        GameApp.DoCharge(chargeIndex, true, chargeIndex, 1, (result) =>
        {
            if (result)
            {
                wp.Exist = WeaponExistState.Owned;
                GameApp.SendPageLog(false, page.ToString(), page.ToString() + "_btnBuyGun", wp.Name);
                GameApp.GetInstance().Save();
                RefreshDatas();
                foreach (var item in upgradeItems)
                {
                    item.SetCurWeapon(wp, this);
                }
                OnEquipGunPressed();
                Singleton<DailyTaskMgr>.Instance.AddDailyTaskNum(DailyTask.BUY_GUN, 1, true);
            }
            else
            {
                UIMgr.Instance.ShowUI(UIPage.UIShowTip, new int[] { (int)TipType.TIPONLY, 6 });
            }
        });
    }

	public void OnEquipGunPressed()
	{
		int[] rectToWeaponMap = gameState.GetRectToWeaponMap();
		//没装备左枪,装备到右边
		Weapon wp = selectWeapons[selectIndex];
		// The map stores positions in allWeapons, so the weapon is looked up there by name.
		int index = allWeapons.FindIndex(a => a.Name == wp.Name);
        // Example: editing slot 0 while slot 1 holds -1 puts the weapon into slot 1 and moves
        // editing to slot 1. Otherwise the weapon replaces the one in the slot being edited.
        if (selectEquipedWeaponIndex == 0 && rectToWeaponMap[1] == -1)
        {
            rectToWeaponMap[1] = index;
            ShowEquipGun(1);
        }
        else {
            rectToWeaponMap[selectEquipedWeaponIndex] = index;
            ShowEquipGun(selectEquipedWeaponIndex);
        }
        wp.IsSelectedForBattle = true;
		GameApp.GetInstance().Save();
		// Both slot labels and the buy or equip buttons are redrawn after saving.
		RefreshEquipGunInfo();
        RefreshDatas();
    }

    public void OnFreeDiamondPressed()
    {
    }

    public void InitPageWithWeapon(Weapon wp)
    {
        WeaponType wtype = wp.GetWeaponType();
        RefreshSelectWeaponList(wtype);
        // selectIndex is found by name in the freshly rebuilt list.
        selectIndex = selectWeapons.FindIndex(a => a.Name == wp.Name);
        string btnName = string.Empty;
        // These strings are the GameObject names of the type tabs in gunTypeBtns; only these three
        // types get a tab highlighted.
        switch (wtype)
        {
            case WeaponType.ShotGun:
                btnName = "shotgun";
                break;
            case WeaponType.AssaultRifle:
                btnName = "rifle";
                break;
            case WeaponType.HandGun:
                btnName = "pistol";
                break;
            default:
                break;
        }
        foreach (var item in gunTypeBtns)
        {
            if (item.gameObject.name == btnName)
            {
                // Calls the Button overload, so the tab is highlighted without rebuilding the
                // list.
                OnGunSelectPressed(item);
            }
        }
        SetGunindex(selectIndex);
        DoShowGun(selectWeapons[selectIndex]);
    }

    //显示当前装备枪械0，右手 1，左手
	public void ShowEquipGun(int index)
	{
        // Selecting the slot already being edited does nothing.
        if (selectEquipedWeaponIndex == index)
        {
            return;
        }
        btnEffect[index].SetActive(true);
        btnEffect[index == 0 ? 1 : 0].SetActive(false);
        selectEquipedWeaponIndex = index;
        // For an empty slot only the highlight and the edited slot change, and the weapon list and
        // model stay as they were.
        if (gameState.GetRectToWeaponMap()[index] == -1)
        {
            //未装备枪械
            return;
        }
        // The slot is recorded in DynamicData only when it holds a weapon.
        Singleton<DynamicData>.Instance.playerEquiGunIndex = index;
        Weapon wp = allWeapons[gameState.GetRectToWeaponMap()[index]];
        InitPageWithWeapon(wp);
    }
	
	private void SetGunindex(int index)
    {
		// Dots past the weapon count are hidden. Example: with 3 weapons, 5 dots and index 1, dots
		// 0 to 2 are shown and dot 1 uses the selected sprite.
		for(int i = 0;i < points.Length;i++)
		{
            points[i].gameObject.SetActive(i < selectWeapons.Count);
			points[i].sprite = i == index ? selectPoint : unselectPoint;
		}
    }
	
	public void RefreshEquipGunInfo()
	{
		int[] rectToWeaponMap = gameState.GetRectToWeaponMap();
        // Slot 0 is read without a -1 check, unlike slot 1 below.
        equipGunName[0].text = allWeapons[rectToWeaponMap[0]].Name;
        gunSprite[0].sprite = allWeapons[rectToWeaponMap[0]].GunSprite;
        // An empty slot 1 hides its name and image and shows the add placeholder instead.
        if (rectToWeaponMap[1] != -1)
        {
            equipGunName[1].gameObject.SetActive(true);
            gunSprite[1].gameObject.SetActive(true);
            weaponAdd[1].SetActive(false);
            equipGunName[1].text = allWeapons[rectToWeaponMap[1]].Name;
            gunSprite[1].sprite = allWeapons[rectToWeaponMap[1]].GunSprite;
        }
        else
        {
            equipGunName[1].gameObject.SetActive(false);
            gunSprite[1].gameObject.SetActive(false);
            weaponAdd[1].SetActive(true);
        }
	}

    private void DoShowGun(Weapon wp)
    {

        if (gunModel != null)
        {
            // DestroyImmediate removes the old model at once, before the new one is created under
            // the same parent.
            DestroyImmediate(gunModel);
            gunModel = null;
        }

        gunModel = WeaponFactory.GetInstance().CreateWeaponModel(wp.Name, Vector3.zero, Quaternion.identity);
        UIGunInfo info = gunModel.GetComponent<UIGunInfo>();
        gunModel.transform.parent = gunModelParent;
        gunModel.transform.localRotation = Quaternion.identity;
        // A model that carries UIGunInfo supplies its own preview offset, scale and rotation;
        // otherwise it sits at the origin unscaled.
        if (info != null)
        {
            gunModel.transform.localPosition = info.uiLocalOffset;
            gunModel.transform.localScale = info.uiLocalScale;
            gunModel.transform.localRotation = Quaternion.Euler(info.uiLocalRotation);
        }
        else
        {
            gunModel.transform.localPosition = Vector3.zero;
            gunModel.transform.localScale = Vector3.one;
            gunModel.transform.localRotation = Quaternion.identity;
        }
        // Resetting the parent's yaw to -90 clears any drag spin left over from the previous gun.
        gunModelParent.rotation = Quaternion.Euler(0, -90, 0);
        RefreshDatas();
        foreach (var item in upgradeItems)
        {
            item.SetCurWeapon(wp, this);
        }
    }
    private void RefreshSelectWeaponList(WeaponType type)
    {
        // Keeps only weapons of the given type, ordered by ascending uiSort. List.Sort is not
        // stable, so weapons with equal uiSort may come in any order.
        selectWeapons.Clear();
        foreach (var wp in allWeapons)
        {
            if (wp.GetWeaponType() == type)
            {
                selectWeapons.Add(wp);
            }
        }
        selectWeapons.Sort((a1, a2) =>
        {
            return a1.WConf.uiSort.CompareTo(a2.WConf.uiSort);
        });
    }

    private void RefreshDatas()
    {
        // Three cases: an owned gun shows either equip or equipped, a charge gun shows the charge
        // button, and any other gun shows the buy button with its currency icon.
        Weapon wp = selectWeapons[selectIndex];
        gunName.text = wp.Name;
        if (wp.Exist == WeaponExistState.Owned)
        {
            btnBuy.gameObject.SetActive(false);
            btnCharge.gameObject.SetActive(false);
            int gunIndex = allWeapons.FindIndex(a => a.Name == wp.Name);
            int[] map = gameState.GetRectToWeaponMap();
            // Equip and equipped are mutually exclusive: the gun is equipped when its allWeapons
            // index is in either slot.
            btnEquip.gameObject.SetActive(gunIndex != map[0] && gunIndex != map[1]);
            hasEquiped.gameObject.SetActive(gunIndex == map[0] || gunIndex == map[1]);
        }
        else if (wp.Name == "DBF_"
            || wp.Name == "CAKRA_"
            || wp.Name == "GHOST_")
        {
            btnEquip.gameObject.SetActive(false);
            hasEquiped.gameObject.SetActive(false);
            btnBuy.gameObject.SetActive(false);
            btnCharge.gameObject.SetActive(true);
            float price = 0f;
            switch (wp.Name)
            {
                case "DBF":
                    price = 4.99f;
                    break;
                case "CAKRA":
                    price = 9.99f;
                    break;
                case "GHOST":
                    price = 19.99f;
                    break;
                default:
                    break;
            }
            chargePrice.text = price.ToString();
        }
        else
        {
            // The absolute price is shown, with the coin icon for a positive price and the diamond
            // icon otherwise.
            btnBuy.gameObject.SetActive(true);
            buyPrice.text = Mathf.Abs(wp.WConf.price).ToString();
            gunPriceIcon.sprite = wp.WConf.price > 0 ? Singleton<ResourceConfigScript>.Instance.coinIcon : Singleton<ResourceConfigScript>.Instance.diamondIcon;
            gunPriceIcon.SetNativeSize();
            btnEquip.gameObject.SetActive(false);
            hasEquiped.gameObject.SetActive(false);
            btnCharge.gameObject.SetActive(false);
        }
        firePower.text = wp.FirePower.ToString();
    }

    private void RefreshAchieveRedPoint()
    {
        //红点
        if (Singleton<AchievementInfoManager>.Instance != null)
        {
            // The red dot mirrors whether any achievement is complete; nothing changes when the
            // manager is null.
            if (Singleton<AchievementInfoManager>.Instance.IsAchievementComplete())
            {
                achievementRedPoint.SetActive(true);
            }
            else {
                achievementRedPoint.SetActive(false);
            }
        }
    }

    public void Update()
    {
        // Inertia: each frame deltaX moves toward 0 by Time.deltaTime * 5 of itself, and the model
        // turns by the amount removed. Example: deltaX 10 at deltaTime 0.02 becomes 9, and the
        // model turns by -1 degree.
        if (deltaX == 0)
        {
            return;
        }

        float temp = deltaX;
        deltaX = Mathf.Lerp(deltaX, 0, Time.deltaTime * 5);

        float deltaDelta = temp - deltaX;
        gunModelParent.Rotate(Vector3.up, -deltaDelta);
        // Once the step per frame falls below 0.01 degrees, the spin stops completely.
        if(Mathf.Abs(deltaDelta) < 0.01)
        {
            deltaX = 0;
        }
    }


	public void OnPointerDown(PointerEventData eventData)
	{
		Vector2 pos = eventData.position;
		// Pixel position is turned into viewport coordinates for UICamera. Any physics hit along
		// the ray counts as touching the model.
		var ray = UICamera.ViewportPointToRay(new Vector2(pos.x / Screen.width, pos.y / Screen.height));
		RaycastHit rh;
		isTouchGunModel = Physics.Raycast(ray, out rh, float.PositiveInfinity);
        // A new press stops any spin that is still running.
        deltaX = 0;
    }
	public void OnDrag(PointerEventData eventData)
	{
		if(!isTouchGunModel)
		{
			return;
		}
        // Each pixel of horizontal drag adds half a degree of spin.
        deltaX += eventData.delta.x * 0.5f;
	}
	public void OnPointerUp(PointerEventData eventData)
	{
		// Releasing the pointer, or leaving with it, ends the drag, so later OnDrag calls are
		// ignored.
		isTouchGunModel = false;
	}
	 public void OnPointerExit(PointerEventData eventData)
	{
		isTouchGunModel = false;
    }

    public override void OnKeyBackPressed()
    {
        // The hardware back key behaves like the back button.
        OnBackPressed();
    }
}
