/*
 * Lists achievement groups as a scrollable grid of items that each show the player's current
 * progress. RefreshPage reloads the groups from the achievement manager, and ResortGrid puts
 * groups that are complete but not yet received ahead of the rest. Refresh then instantiates one
 * item per group that still has a next item and sizes the grid to fit its children. The back
 * button destroys the items before hiding the page.
 */
using UnityEngine;
using Zombie3D;
using System.Collections.Generic;
using UnityEngine.UI;

public class AchievementPanel : BaseUI
{
    public GridLayoutGroup grid;
    public RectTransform gridRect;

    protected GameScene gameScene;

    protected int killNum;
    protected int headShotNum;

    protected int loginTimes;

    readonly string prefabPath = "Prefabs/UIPrefabs/AchieveItem";
    Dictionary<AchievementType, AchievementGroup> achieveDic = new Dictionary<AchievementType, AchievementGroup>();
    /// <summary>
    /// Scratch buckets used only inside ResortGrid to split the groups before they are merged back
    /// into achieveDic.
    /// </summary>
    Dictionary<AchievementType, AchievementGroup> tempAchieveDict = new Dictionary<AchievementType, AchievementGroup>();
    Dictionary<AchievementType, AchievementGroup> tempAchieveDictBack = new Dictionary<AchievementType, AchievementGroup>();

    #region Unit Method
    public ScrollRect scroll;
    private GameState gameState;
    void Awake()
    {
        gameState = GameApp.GetInstance().GetGameState();
    }

    #region BaseUI impletation
    public override void OnKeyBackPressed()
    {
        OnBackClick();
    }
    #endregion

    public override void RefreshPage(params int[] param)
    {
        Init();
        gameScene = GameApp.GetInstance().GetGameScene();
        ResortGrid();
        // The callback is empty, so the result of the ad request is not acted on here.
        GameApp.ShowAdAndVideo((int)page, (bool result, PushType adType, AdPlayResultCode code, int cdTime) => { });
        // A vertical normalized position of 1 is the top, so the list opens scrolled to its first
        // items.
        scroll.verticalNormalizedPosition = 1;
    }

    #endregion

    #region Selfe Method

    void Init()
    {
        achieveDic = Singleton<AchievementInfoManager>.Instance.GetAchieveGatherDic();
    }

    void DeleteChild()
    {
        if (gridRect.transform.childCount > 0)
        {
            // Walks from the last index down so each index still refers to a child while the loop
            // runs.
            for (int i = gridRect.transform.childCount - 1; i >= 0; i--)
            {
                Destroy(gridRect.transform.GetChild(i).gameObject);
            }
        }
    }
    public void Refresh()
    {

        Transform itemTran;
        foreach (var i in achieveDic)
        {
            // Groups with no next item get no row, so fully finished chains disappear from the
            // list.
            if (i.Value.nextItem != null)
            {
                itemTran = (Instantiate(Resources.Load(prefabPath)) as GameObject).transform;
                itemTran.parent = gridRect.transform;
                itemTran.localScale = Vector3.one;
                itemTran.localPosition = new Vector3(itemTran.localPosition.x, itemTran.localPosition.y, 0);
                // The item receives its group and the live progress value that it is compared
                // against.
                itemTran.GetComponent<AchievementUIItem>().Init(i.Value, GetNumByAchieveType(i.Key));
            }
        }
        ResetLength();
    }

    int GetNumByAchieveType(AchievementType _type)
    {
        // Accumulates in a double and truncates to int on return; any type not matched below
        // yields 0.
        double _num = 0;
        switch (_type)
        {
            case AchievementType.Achievement_GetCoin:
                _num = gameState.Cash;
                break;
            case AchievementType.Achievement_GetDiamond:
                _num = gameState.Diamond;
                break;
            case AchievementType.Achievement_KillZombie:
                _num = Singleton<DynamicData>.Instance.totalKillNum;
                break;
            case AchievementType.Achievement_LoginCount:
                _num = SignManager.Instance.LoginDayNum;
                break;
            case AchievementType.Achievement_HighestLevel:
                _num = gameState.GetCompleteLevelNum();
                break;
            case AchievementType.Achievement_OwnGuns:
                foreach (Weapon weapon in gameState.GetWeapons())
                {
                    // Counts only weapons whose state is Owned.
                    _num += weapon.Exist == WeaponExistState.Owned ? 1 : 0;
                }
                break;
            case AchievementType.Achievement_UpgradeGunCount:
                foreach (Weapon weapon in gameState.GetWeapons())
                {
                    // Sums all four upgrade levels over every weapon; levels 2, 1, 0 and 3 on one
                    // weapon add 6.
                    _num += weapon.AccuracyLevel;
                    _num += weapon.DamageLevel;
                    _num += weapon.ReloadLevel;
                    _num += weapon.ChargerLevel;
                }

                break;
            case AchievementType.Achievement_HeadShotCount:
                _num = Singleton<DynamicData>.Instance.totalHeadShotNum;
                break;
        }
        return (int)_num;
    }

    public void ResortGrid()
    {
        tempAchieveDict = new Dictionary<AchievementType, AchievementGroup>();
        tempAchieveDictBack = new Dictionary<AchievementType, AchievementGroup>();
        foreach (var achieve in achieveDic)
        {
            if (achieve.Value.isComplete && !achieve.Value.isReceive)
            {
                tempAchieveDict.Add(achieve.Key, achieve.Value);
            }
            else
            {
                tempAchieveDictBack.Add(achieve.Key, achieve.Value);
            }
        }
        // Rebuilt by adding the claimable groups first and the rest after, so Refresh shows
        // claimable achievements at the top.
        achieveDic = new Dictionary<AchievementType, AchievementGroup>();
        foreach (var item in tempAchieveDict)
        {
            achieveDic.Add(item.Key, item.Value);
        }
        foreach (var item in tempAchieveDictBack)
        {
            achieveDic.Add(item.Key, item.Value);
        }

        Refresh();
    }

    public void ResetLength()
    {
        // Height is cell height times child count plus spacing between rows; with 100 cell, 10
        // spacing and 5 children it is 100*5 + 10*4 = 540.
        gridRect.sizeDelta = new Vector2(gridRect.sizeDelta.x, grid.cellSize.y * gridRect.transform.childCount + grid.spacing.y * (gridRect.transform.childCount - 1));
    }

    public void OnBackClick()
    {
        // Items are removed here rather than in RefreshPage, so the grid is cleared each time the
        // page closes.
        DeleteChild();
        Singleton<SoundManager>.Instance.PlayEffect(Singleton<ResourceConfigScript>.Instance.btnAudio);
        Singleton<UIMgr>.Instance.HideUI(page, true);
    }

    #endregion
}
