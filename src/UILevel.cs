/*
 * Runs the level-select page: it unlocks and animates game-mode entries based on the highest level
 * ID, shows level, gun and reward info for the chosen mode, and launches that mode's scene.
 * RefreshPage must run first, because it sets gameState, which most other methods read, and starts
 * selectLevel at the highest level. Mode buttons go through OnModeSelect, which blocks locked
 * modes with a tip. OnStartPressed then dispatches on DynamicData.gameMode to a per-mode launcher
 * that picks the level and hands a scene suffix to ChangeScene. SetPageShow toggles widgets per
 * mode and, for NORMAL, refills level details through OnLevelPressed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using Zombie3D;

public class UILevel : BaseUI {
    /// <summary>
    /// Mode entries indexed by GameMode value, since OnModeSelect and SetPageShow index this array
    /// with the mode's number; entries 1 to 3 pair with unlock and modelText at one index lower.
    /// </summary>
    public ModeSelect[] modeSelect;

    public Text levelNeedFight;

    public Image[] gunSprite;
    public Text[]  gunFight;
    public Text  levelDesciption;

    public GameObject[]  warning;

    public Image rewardSprite;
    public Text rewardNum;
    public Image rankIcon;

    [CNName( "关卡显示" )]
    public Text levelNum;

    [CNName( "关卡名称" )]
    public Text levelName;

    [CNName("ARENA界面入口红点")]
    public GameObject redPoint_1;

    [CNName("无尽按钮的红点")]
    public GameObject redPoint_2;

    [CNName("ARENA入口文字")]
    public Text arenaLevel;

    [CNName("推荐枪械的按钮")]
    public Image btnRecommend;

    [CNName("推荐枪械的名称")]
    public Text recommendName;

    [CNName("奖励关时间未到的提示")]
    public GameObject tip;

    public GameObject btnArena;

    [CNName("关卡具体信息")]
    public Transform levelInfo;

    [CNName( "模式锁" )]
    public GameObject[] unlock;
    [CNName("模式名")]
    public Text[] modelText;
    [CNName("模式按钮")]
    public Button[] modelbutton;

    [CNName( "成就提示小红点" )]
    public GameObject achievementRedPoint;

    [CNName("奖励模式倒计时")]
    public Text rewardTime;

    /// <summary>
    /// Set at the start of RefreshPage; the handlers that read it expect the page to have been
    /// refreshed already.
    /// </summary>
    protected GameState gameState;
    /// <summary>
    /// Level shown in NORMAL mode; RefreshPage resets it to the highest level ID, and
    /// OnLevelPressed changes it only for unlocked levels.
    /// </summary>
    protected int selectLevel = 0;
    /// <summary>
    /// Set true by SetRewardTimeOnTick when the reward cooldown reads zero; OnRewardModePressed
    /// refuses to start the mode while it is false.
    /// </summary>
    protected bool isRewardModeReady;

    //推荐枪信息
    protected Weapon recommendWeapon = null;
    /// <summary>
    /// Mode labels that ModelUnlockCheck writes into modelText at the same index once that mode is
    /// unlocked.
    /// </summary>
    public string[] modelName = new string[3]
    {
        "BOUNTY TASK",
        "DEFENSE",
        "UNDEAD ARENA"
    };

    public override void RefreshPage(params int[] param)
    {   
        gameState = GameApp.GetInstance().GetGameState();
        // The highest level ID drives every threshold below: modes 1 to 3 animate in and lose
        // their lock only once it passes 3, 5 and 7, the same limits that OnModeSelect checks.
        int maxLevel = gameState.GetMaxLevelID();
        // Achievements are judged before RefreshAchieveRedPoint reads whether they are complete.
        Singleton<AchievementInfoManager>.Instance.JudgeAchievement();
        selectLevel = maxLevel;

        RefreshAchieveRedPoint();
        RefreshEndlessEntryPoint();
        // TimeMgr calls SetRewardTimeOnTick on each tick from now until OnDestroy removes it.
        Singleton<TimeMgr>.Instance.RegisterTimeTick( SetRewardTimeOnTick );

        // For example, a highest ID of 6 animates entries 0 to 2 and hides locks 0 and 1, while
        // the check further down keeps lock 2 shown and deselects entry 3.
        List<GameObject> modeEntryList = new List<GameObject>();

        if (maxLevel > 0)
        {
            modeEntryList.Add(modeSelect[0].gameObject);
        }
        if (maxLevel > 3)
        {
            ModelUnlockCheck(0, 3, false);
            modeEntryList.Add(modeSelect[1].gameObject);
        }
        if (maxLevel > 5)
        {
            ModelUnlockCheck(1, 5, false);
            modeEntryList.Add(modeSelect[2].gameObject);
        }
        if (maxLevel > 7)
        {
            ModelUnlockCheck(2, 7, false);
            modeEntryList.Add(modeSelect[3].gameObject);
        }
        DoModeEntryAnimation(modeEntryList);

        // 加载广告
        GameApp.ShowAdAndVideo( ( int )page , ( result, adType, code, cdTime ) =>
        {

        } );

        bool hasNewUnlockMode = false;

        // Every entry is initialised with this page, and any entry flagged as just unlocked is
        // selected.
        for (int i = 0; i < modeSelect.Length; i++)
        {
            modeSelect[i].Init(this);
            if (modeSelect[i].isJustUnlock)
            {
                hasNewUnlockMode = true;
                modeSelect[i].DoSelect(true);               
            }
        }

        // These lock checks run after the Init loop, so a locked mode ends up deselected whatever
        // was selected above.
        if ( maxLevel <= 3 )
        {
	        ModelUnlockCheck(0, 3, true);
        }

        if ( maxLevel <= 5 )
        {
	        ModelUnlockCheck(1, 5, true);
        }

        if ( maxLevel <= 7 )
        {
	        ModelUnlockCheck(2, 7, true);
        }


        // Entry 0 is selected only when no mode was just unlocked; otherwise it is deselected and
        // the newly unlocked mode keeps the selection.
        modeSelect[0].DoSelect(!hasNewUnlockMode);
        arenaLevel.text = "LEVEL " + this.gameState.endlessModeCompleteWave;

        // NORMAL is applied first so OnLevelPressed fills the level fields for selectLevel; the
        // second call then sets the layout for the stored mode, repeating the same work when that
        // mode is NORMAL.
        SetPageShow(GameMode.NORMAL);
        SetPageShow(Singleton<DynamicData>.Instance.gameMode);
    }

    /// <summary>
    /// Shows or hides lock index. When locked, it deselects modeSelect[index + 1]; when unlocked,
    /// it writes the mode's label. For example, index 1 unlocked sets modelText[1] to "DEFENSE".
    /// </summary>
    public void ModelUnlockCheck ( int index, int Level, bool islock )
    {
        unlock[index].SetActive(islock);
        if ( islock ) { modeSelect[index + 1].DoSelect( false ); }
        else { modelText[index].text = modelName[index]; }
    }

    public void OnEnable()
    {
        base.OnEnable();
        Singleton<UIMgr>.Instance.checkTeach((int)TeachState.SELECT_GUN);
    }

    /// <summary>
    /// Returns true when the fail flag is set, on a 3-in-10 roll (Range with ints yields 0 to 9),
    /// or when the highest level ID is exactly 2, provided giftPush is above zero. It then spends
    /// one push and clears the fail flag; with no pushes left, the flag stays set.
    /// </summary>
    public bool checkPush()
    {
        if (
            Singleton<DynamicData>.Instance.GameFail
            || UnityEngine.Random.Range(0, 10) < 3
            || GameApp.GetInstance().GetGameState().GetMaxLevelID() == 2
            ) //第3关结束再弹
        {
            if (GameApp.GetInstance().GetGameState().giftPush > 0)
            {
                Singleton<DynamicData>.Instance.GameFail = false;
                GameApp.GetInstance().GetGameState().giftPush--;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Each listed entry must carry a DOTweenAnimation; DORestart(false) replays it from the start.
    /// </summary>
    private void DoModeEntryAnimation( List<GameObject> list )
    {
        for ( int i = 0; i < list.Count; i++ )
        {
            list[ i ].GetComponent<DOTweenAnimation>().DORestart( false );
        }
    }

    public void ShowModelUnlock( int index )
    {
        Singleton<UIMgr>.Instance.ShowUI( UIPage.UIUnlockModel , index );
    }

    /// <summary>
    /// Shows the reward-mode cooldown as mm:ss; for example, 125.7 seconds truncates to 125 and
    /// gives "02:05". Only an exact 0 hides the label and marks the mode ready, so 0.4 still shows
    /// "00:00".
    /// </summary>
    private void SetRewardTimeOnTick()
    {
        float coldDown = Singleton<TimeMgr>.Instance.RewardModeColdDown;
        if ( coldDown == 0f )
        {
            rewardTime.gameObject.SetActive( false );
            isRewardModeReady = true;
            return;
        }

        rewardTime.gameObject.SetActive( true );
        string timeText = string.Empty;
        int minutes = ( int )coldDown / 60;
        int seconds = ( int )coldDown % 60;
        timeText += string.Format( "{0:D2}" , minutes );
        timeText = timeText + ":" + string.Format( "{0:D2}" , seconds );
        rewardTime.text = timeText;
    }
		
    public bool GetIsRewardModeReady()
    {
        return isRewardModeReady;
    }

    /// <summary>
    /// Unregisters the tick so TimeMgr stops calling into a destroyed page; the check skips this
    /// when TimeMgr is null or already destroyed.
    /// </summary>
    public void OnDestroy()
    {
        if ( Singleton<TimeMgr>.Instance )
        {
            Singleton<TimeMgr>.Instance.RemoveTimeTick( SetRewardTimeOnTick );
        }

        base.OnDestroy();
    }

    public void OnAchivementPressed()
    {
        // The panel's close callback refreshes the achievement dot, so it reflects whatever
        // changed while the panel was open.
        Singleton<UIMgr>.Instance.ShowUI(UIPage.UIAchievementPanel).SetOnCloseCallBack(RefreshAchieveRedPoint);
    }

    public void OnBtnBuyVipPressed()
    {
    }
	
	public void OnBtnLotteryPressed()
	{
		Singleton<UIMgr>.Instance.ShowUI(UIPage.UILottery);
	}

    public void OnDailyTaskPressed()
    {
        Singleton<UIMgr>.Instance.ShowUI( UIPage.UIDaily );
        GameApp.SendPageLog( false , page.ToString() , page.ToString() + "_btnDaily" , string.Empty );
    }

    /// <summary>
    /// index is a GameMode value. A locked mode shows its unlock level in the tip and stops here,
    /// and picking the already-selected entry does nothing. Otherwise levelInfo slides out to x 900
    /// and back to 450, the entry for the current DynamicData.gameMode is deselected, and the new
    /// one is selected.
    /// </summary>
    public void OnModeSelect( int index )
    {
        switch ( index )
        {
            case (int)GameMode.REWARD:
                if ( gameState.GetMaxLevelID() <= 3 )
                {
                    tip.GetComponent<Text>().text = "LEVEL " + 4 + " UNLOCK";
                    OnTipModePressed();
                    return;
                }
                break;
            case (int)GameMode.DEFEND:
                if ( gameState.GetMaxLevelID() <= 5 )
                {
                    tip.GetComponent<Text>().text = "LEVEL " + 6 + " UNLOCK";
                    OnTipModePressed();
                    return;
                }
                break;
            case (int)GameMode.ENDLESS:
                if ( gameState.GetMaxLevelID() <= 7 )
                {
                    tip.GetComponent<Text>().text = "LEVEL " + 8 + " UNLOCK";
                    OnTipModePressed();
                    return;
                }
                break;
        }

        if ( modeSelect[index].IsSelect )
        {
            return;
        }

        Singleton<SoundManager>.Instance.PlayEffect( clip );
        levelInfo.DOLocalMoveX( 900, 0.2f ).SetEase( Ease.OutQuad ).OnComplete( ( ) =>
        {
            levelInfo.DOLocalMoveX( 450, 0.5f ).SetEase( Ease.InQuad );
        } );
        modeSelect[ ( int )Singleton<DynamicData>.Instance.gameMode ].DoSelect( false );
        modeSelect[ index ].DoSelect( true );
    }

    public void OnStartPressed()
    {
        // Dispatches to the launcher for the mode stored in DynamicData; a mode outside these four
        // cases does nothing.
        switch ( Singleton<DynamicData>.Instance.gameMode )
        {
            case GameMode.NORMAL:
                OnLevelModePressed();
                break;
            case GameMode.REWARD:
                OnRewardModePressed();
                break;
            case GameMode.DEFEND:
                OnDefendModePressed();
                break;
            case GameMode.ENDLESS:
                OnEndlessModePressed();
                break;
        }
    }

    public void OnLevelModePressed()
    {
        Singleton<DynamicData>.Instance.gameMode = GameMode.NORMAL;

        // Slot 0 of the rect-to-weapon map must hold a weapon, while slot 1 may be -1 and then
        // counts as 0 firepower.
        int[] rectToWeaponMap = gameState.GetRectToWeaponMap();
        Weapon equipGun = GameApp.GetInstance().GetGameState().GetWeapons()[rectToWeaponMap[0]];
        int gun1Fight = equipGun.FirePower;
        int gun2Fight = rectToWeaponMap[1] == -1 ? 0 : this.gameState.GetWeapons()[rectToWeaponMap[1]].FirePower;

        LevelCfg levelData = gameState.GetLevelData(Singleton<DynamicData>.Instance.SelectLevel);
        // The level starts if either gun meets needFight; for example, a need of 500 with guns at
        // 450 and 520 starts. The level number is DynamicData.SelectLevel, which OnLevelPressed
        // set.
        if (gun1Fight < levelData.needFight && gun2Fight < levelData.needFight)
        {
            //装备枪火力不够
            Singleton<UIMgr>.Instance.ShowUI(UIPage.UIForceTip);
            return;
        }
        ChangeScene(levelData.sceneSuffix.ToString());
    }

    public void OnTipModePressed()
    {
        tip.gameObject.SetActive( true );
        DOTweenAnimation[] anims = tip.gameObject.GetComponents<DOTweenAnimation>();
        // Rewinding before restarting replays the tip's tweens from the beginning on every press.
        foreach (DOTweenAnimation anim in anims)
        {
            anim.DORewind();
            anim.DORestart( false );
        }
    }

    public void OnRewardModePressed()
    {
        // Start is refused with a tip until SetRewardTimeOnTick has marked the mode ready.
        if (!isRewardModeReady)
        {   
            tip.gameObject.SetActive(true);
            tip.GetComponent<Text>().text = "No BOUNTY TASKS available,please wait a little later.";
            DOTweenAnimation[] anims = tip.gameObject.GetComponents<DOTweenAnimation>();
            foreach (DOTweenAnimation anim in anims)
            {
                anim.DORewind();
                anim.DORestart(false);
            }
            return;
        }

        Singleton<DynamicData>.Instance.gameMode = GameMode.REWARD;
        Singleton<TimeMgr>.Instance.SaveTimeRecorder("rewardtimespan");
        // Picks one of levels 1001 to 1007, because the int upper bound 1008 is exclusive; the
        // time recorder is saved just before.
        Singleton<DynamicData>.Instance.SelectLevel = UnityEngine.Random.Range(1001, 1008);
        ChangeScene(Singleton<DynamicData>.Instance.SelectLevel.ToString());
    }

    /// <summary>
    /// Input is off during the 0.3 s fade. Then the push-gift page, if open, and this page are
    /// hidden, and the gun page opens on recommendWeapon, which SetPageShow(LevelCfg) set.
    /// </summary>
    public void OnRecommendPressed()
    {
        Singleton<UIMgr>.Instance.SetUIEnable( false );
        FadeAnimationScript.GetInstance().FadeInBlack( 0.3f , ( ) =>
        {
            if (null != Singleton<UIMgr>.Instance.GetUI( UIPage.UIPushGift ))
            {
                Singleton<UIMgr>.Instance.HideUI( UIPage.UIPushGift , true );
            }

            Singleton<UIMgr>.Instance.HideUI( page , true );
            UISelectGun selectGun =
                ( UISelectGun ) Singleton<UIMgr>.Instance.ShowUI( UIPage.UISelectGun , Singleton<DynamicData>.Instance.playerEquiGunIndex , 0 );
            GameApp.SendPageLog( true , UIPage.UILevel.ToString() , UIPage.UISelectGun.ToString() , "Recommend" );
            selectGun.InitPageWithWeapon( recommendWeapon );

            FadeAnimationScript.GetInstance().FadeOutBlack( 0.3f , ( ) =>
            {
                Singleton<UIMgr>.Instance.SetUIEnable( true );
            } );
        } );
    }

    public void OnEndlessModePressed()
    {
        // Picks level 2000 or 2001 and counts one daily-task step; gameMode keeps its stored
        // value, which is ENDLESS when reached through OnStartPressed.
        Singleton<DynamicData>.Instance.SelectLevel = UnityEngine.Random.Range( 2000 , 2002 );
        Singleton<DailyTaskMgr>.Instance.AddDailyTaskNum( DailyTask.NORMAL_LEVEL , 1 , true );

        ChangeScene( Singleton<DynamicData>.Instance.SelectLevel.ToString() );
    }

    public void OnDefendModePressed()
    {
        Singleton<DynamicData>.Instance.gameMode = GameMode.DEFEND;
        // Picks one of levels 3000 to 3003.
        Singleton<DynamicData>.Instance.SelectLevel = UnityEngine.Random.Range(3000, 3004);
        ChangeScene( Singleton<DynamicData>.Instance.SelectLevel.ToString() );
    }

    public void ShowUIArena()
    {
        Singleton<DynamicData>.Instance.gameMode = GameMode.ENDLESS;
        Singleton<UIMgr>.Instance.ShowUI(UIPage.UIArena);
    }

    /// <summary>
    /// Turns input off, and in the fade callback stores the target scene and loads the loading
    /// scene; for example, suffix "3002" gives "Zombie3D_1_3002". The start time and logs are
    /// recorded in the same callback.
    /// </summary>
    private void ChangeScene( string _sceneSuffix )
    {
        Singleton<UIMgr>.Instance.SetUIEnable( false );
        FadeAnimationScript.GetInstance().FadeInBlack( ( ) =>
        {
            Singleton<DynamicData>.Instance.targetScene = "Zombie3D_1_" + _sceneSuffix;
            Application.LoadLevel( "loading" );

            Singleton<DynamicData>.Instance.levelStartTime = Time.time;
            GameApp.SendStartGameLog();
            GameApp.SendPageLog( false , UIPage.UILevel.ToString() , UIPage.UILevel.ToString() + "_btnStart" , Singleton<DynamicData>.Instance.gameMode.ToString() );
        } );
    }

    /// <summary>
    /// Uses the same fade, hide and show sequence as OnRecommendPressed, returning to the gun page
    /// with the equipped gun index and 0; OnKeyBackPressed routes here.
    /// </summary>
    public void OnBackPressed()
    {
        Singleton<UIMgr>.Instance.SetUIEnable(false);
        FadeAnimationScript.GetInstance().FadeInBlack(0.3f, () =>
        {
            if (null != Singleton<UIMgr>.Instance.GetUI(UIPage.UIPushGift))
            {
                Singleton<UIMgr>.Instance.HideUI(UIPage.UIPushGift, true);
            }

            Singleton<UIMgr>.Instance.HideUI(page, true);
            Singleton<UIMgr>.Instance.ShowUI(UIPage.UISelectGun, Singleton<DynamicData>.Instance.playerEquiGunIndex, 0);
            GameApp.SendPageLog(true, UIPage.UILevel.ToString(), UIPage.UISelectGun.ToString(), "Back");

            FadeAnimationScript.GetInstance().FadeOutBlack(0.3f, () =>
            {
                Singleton<UIMgr>.Instance.SetUIEnable(true);
            });
        });
    }

    private void RefreshAchieveRedPoint()
    {
        // Leaves the dot unchanged when the achievement manager is absent.
        if (Singleton<AchievementInfoManager>.Instance != null)
        {
            if (Singleton<AchievementInfoManager>.Instance.IsAchievementComplete())
            {
                achievementRedPoint.SetActive(true);
            }
            else
            {
                achievementRedPoint.SetActive(false);
            }
        }
    }

    /// <summary>
    /// dir is a step. The result is clamped to 1 to 60, the same total shown in levelNum; a locked
    /// level leaves the selection where it was.
    /// </summary>
    public void OnLevelSelected( int dir )
    {
        OnLevelPressed( Mathf.Clamp( selectLevel + dir , 1 , 60 ) );
    }

    /// <summary>
    /// Locked levels are ignored, leaving selectLevel unchanged. Otherwise the level is stored both
    /// here and in DynamicData.SelectLevel, which OnLevelModePressed reads, and shown as, for
    /// example, "7/60".
    /// </summary>
    public void OnLevelPressed( int levelIndex )
    {
        LevelCfg levelData = gameState.GetLevelData( levelIndex );
        if (levelData.state == LevelState.LOCKED )
        {
            return;
        }

        selectLevel = levelIndex;

        SetPageShow( levelData );

        Singleton<DynamicData>.Instance.SelectLevel = levelIndex;

        levelNum.text = levelIndex.ToString() + "/" + 60.ToString();
    }

    /// <summary>
    /// Works like OnBackPressed but also hides the teaching page, and opens the gun page on the
    /// given index with 2 as the second argument.
    /// </summary>
    public void OnUpgradePressed( int index )
    {
        Singleton<UIMgr>.Instance.SetUIEnable( false );

        FadeAnimationScript.GetInstance().FadeInBlack( 0.3f , ( ) =>
        {
            if ( null != Singleton<UIMgr>.Instance.GetUI( UIPage.UIPushGift ) )
            {
                Singleton<UIMgr>.Instance.HideUI( UIPage.UIPushGift , true );
            }
			
			if ( null != Singleton<UIMgr>.Instance.GetUI( UIPage.UITeach ) )
            {
                Singleton<UIMgr>.Instance.HideUI( UIPage.UITeach , true );
            }
				
            Singleton<UIMgr>.Instance.HideUI( page , true );
            Singleton<UIMgr>.Instance.ShowUI( UIPage.UISelectGun , index , 2 );
            GameApp.SendPageLog( true , UIPage.UILevel.ToString() , UIPage.UISelectGun.ToString() , "Upgrade" );
            FadeAnimationScript.GetInstance().FadeOutBlack( 0.3f , ( ) =>
            {
                Singleton<UIMgr>.Instance.SetUIEnable( true );
            } );
        } );
    }

    /// <summary>
    /// Fills the NORMAL-mode panel, showing the reward as an absolute value, so -30 becomes "+30".
    /// GetWeaponByName must find data.recommend, because its sprite and name are read directly.
    /// </summary>
    private void SetPageShow( LevelCfg data )
    {
        levelNeedFight.text = data.needFight.ToString();

        levelDesciption.text = data.desc;

        SetGunInfo( data );
        //推荐枪
        rewardNum.text = "+" + Mathf.Abs( data.reward ).ToString();
        recommendWeapon = gameState.GetWeaponByName(data.recommend);
        btnRecommend.sprite = recommendWeapon.GunSprite;
        //推荐枪名字
        recommendName.text = recommendWeapon.Name;
    }

    /// <summary>
    /// NORMAL shows the level number, the required-fight panel and the recommend button. ENDLESS
    /// shows the rank icon and arena button in place of the reward sprite. The description appears
    /// only for modes other than NORMAL and ENDLESS, and levelName for every mode except NORMAL.
    /// </summary>
    public void SetPageShow( GameMode _mode )
    {
        rewardSprite.gameObject.SetActive( _mode != GameMode.ENDLESS );
        rankIcon.gameObject.SetActive( _mode == GameMode.ENDLESS );
        btnArena.SetActive( _mode == GameMode.ENDLESS );
        levelDesciption.gameObject.SetActive(_mode != GameMode.ENDLESS && _mode != GameMode.NORMAL);
        levelNum.gameObject.SetActive(_mode == GameMode.NORMAL);
        this.levelNeedFight.transform.parent.gameObject.SetActive(_mode == GameMode.NORMAL);
        levelName.gameObject.SetActive(_mode != GameMode.NORMAL);
        btnRecommend.gameObject.SetActive(_mode == GameMode.NORMAL);
        
        switch (_mode)
        {
            case GameMode.NORMAL:
                OnLevelPressed(selectLevel);
                break;
            case GameMode.REWARD:
            case GameMode.DEFEND:
                // REWARD and DEFEND show the reward of the highest level reached.
                int maxLevelID = gameState.GetMaxLevelID();
                LevelCfg data = gameState.GetLevelData(maxLevelID);
                rewardNum.text = "+" + Mathf.Abs(data.reward).ToString();
                levelName.text = modeSelect[(int)_mode].modeDisplayName;
                break;
            case GameMode.ENDLESS:
                RefreshAchieveRedPoint();
                // The rank steps every 10 waves: wave 25 gives 24 / 10 = 2, and wave 0 gives -1 /
                // 10, which truncates to 0. The clamp keeps the index inside arenaRankIcon.
                int rankIndex = ( gameState.endlessModeCompleteWave - 1 ) / 10;
                rankIndex = Mathf.Clamp( rankIndex , 0 , Singleton<ResourceConfigScript>.Instance.arenaRankIcon.Length - 1 );
                rankIcon.sprite = Singleton<ResourceConfigScript>.Instance.arenaRankIcon[ rankIndex ];
                rankIcon.SetNativeSize();
                levelName.text = modeSelect[(int)_mode].modeDisplayName;
                break;
        }
    }

    public void RefreshEndlessEntryPoint()
    {
        // Both red dots show whenever endlessModeCompleteWave differs from endlessModeGotWave.
        redPoint_1.SetActive( gameState.endlessModeCompleteWave != gameState.endlessModeGotWave );
        redPoint_2.SetActive( gameState.endlessModeCompleteWave != gameState.endlessModeGotWave );
    }

    /// <summary>
    /// For both gun slots, -1 hides the slot's sprite, firepower and warning. With level data, a
    /// gun below needFight shows its warning and red firepower, for example 250 against 300;
    /// without data, the warning is off and the text stays white.
    /// </summary>
    private void SetGunInfo( LevelCfg data = null )
    {
        int[] rectToWeaponMap = gameState.GetRectToWeaponMap();
        for ( int i = 0; i < 2; i++ )
        {
            gunSprite[ i ].gameObject.SetActive( rectToWeaponMap[ i ] != -1 );
            gunFight[ i ].gameObject.SetActive( rectToWeaponMap[ i ] != -1 );
            warning[ i ].gameObject.SetActive( rectToWeaponMap[ i ] != -1 );
            if ( rectToWeaponMap[ i ] != -1 )
            {
                Weapon weapon = GameApp.GetInstance().GetGameState().GetWeapons()[ rectToWeaponMap[ i ] ];
                gunFight[ i ].text = weapon.FirePower.ToString();
                warning[ i ].SetActive( data == null ? false : weapon.FirePower < data.needFight );
                gunFight[ i ].color = data == null ? Color.white : ( weapon.FirePower < data.needFight ? Color.red : Color.white );
                gunSprite[ i ].sprite = weapon.GunSprite;
            }
        }
    }

    public override void OnKeyBackPressed()
    {
        OnBackPressed();
    }
}
