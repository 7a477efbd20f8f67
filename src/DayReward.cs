/*
 * Shows one day's slot in the daily sign-in reward list. Awake works out the slot's zero-based day
 * from its GameObject name and prepares the reward text, weapon lookup and icon. OnEnable then
 * sets the slot's look from the login day count and claimed flag held by SignManager, so only
 * today's slot is clickable until it is claimed. OnclickReward grants the reward, sets the claimed
 * flag, advances the login day count, saves and closes the sign page.
 */
using Zombie3D;
using UnityEngine;
using UnityEngine.UI;

public class DayReward : MonoBehaviour
{
    [CNName("奖励类型")]
    public TipType type;
    [CNName("奖励内容")]
    public string rewardContent;
    public Text DayNum;
    public Text RewardConut;
    public Image imgReward;
    public Image imgToday;
    public GameObject btnClose;
    public Image Imgbtn;
    public Sprite[] btnArray;
    int loginDayNum;
    int current;
    GameObject button;
    protected Weapon wp;
    // Use this for initialization
    void Awake()
    {
        button = transform.Find("Button").gameObject;
        loginDayNum = SignManager.Instance.nAlreadyLoginDayNum;
        // Parses the name from its fourth character on, so a three-character prefix followed by
        // "3" gives current 2. A name that isn't a three-character prefix plus an integer makes
        // int.Parse throw.
        current = int.Parse(gameObject.name.Substring(3)) - 1;

        if (type != TipType.BUYGUN)
            RewardConut.text = "+" + int.Parse(rewardContent);
        if (type == TipType.BUYGUN)
        {
            var weaponsList = GameApp.GetInstance().GetGameState().GetWeapons();
            // Linear search that keeps the first weapon whose name matches; wp stays null if none
            // does.
            foreach (var item in weaponsList)
            {
                if (item.Name == rewardContent)
                {
                    wp = item;
                    break;
                }
            }
        }

        // Only cash and diamond rewards set a sprite; other types keep whatever imgReward already
        // shows.
        switch (type)
        {
            case TipType.CASH:
                imgReward.sprite = Singleton<ResourceConfigScript>.Instance.coinIcon;
                break;
            case TipType.DIAMOND:
                imgReward.sprite = Singleton<ResourceConfigScript>.Instance.diamondIcon;
                break;
        }
    }
    void OnEnable()
    {

        // The slot's day is current + 1. With loginDayNum 3, days 1 and 2 show as received and day
        // 3 is today. loginDayNum was read once in Awake, so the increment in OnclickReward is not
        // seen here.
        if (loginDayNum > current + 1)
        {
            DayNum.text = "RECEIVED";
            Imgbtn.gameObject.SetActive(false);
        }
        if (loginDayNum != current + 1)
        {
            button.GetComponent<Button>().interactable = false;
            imgToday.gameObject.SetActive(false);
        }
        else
        {
            if (!SignManager.Instance.bIsLoginRewardGotten)
            {
                // btnArray needs at least two sprites: index 1 for claimable and index 0 for
                // claimed.
                Imgbtn.sprite = btnArray[1];
                button.GetComponent<Button>().interactable = true;
            }
            else
            {
                DayNum.text = "RECEIVED";
                Imgbtn.sprite = btnArray[0];
                button.GetComponent<Button>().interactable = false;
                Imgbtn.gameObject.SetActive(false);
            }
            imgToday.gameObject.SetActive(true);
        }

    }

    public void OnclickReward()
    {
        Singleton<SoundManager>.Instance.PlayEffect(Singleton<ResourceConfigScript>.Instance.btnAudio);
        switch (type)
        {
            case TipType.CASH:
                GameApp.GetInstance().GetGameState().Alert_cash(int.Parse(rewardContent));
                Singleton<UIMgr>.Instance.ShowUIGetReward(int.Parse(rewardContent), 0, string.Empty, string.Empty);
                break;
            case TipType.DIAMOND:
                GameApp.GetInstance().GetGameState().Alert_diamond(int.Parse(rewardContent));
                Singleton<UIMgr>.Instance.ShowUIGetReward(0, int.Parse(rewardContent), string.Empty, string.Empty);
                break;
            case TipType.BUYGUN:
                Weapon weapon = GameApp.GetInstance().GetGameState().GetWeaponByName(rewardContent);
                weapon.Exist = WeaponExistState.Owned;
                Singleton<UIMgr>.Instance.ShowUIGetReward(0, 0, rewardContent, string.Empty);
                break;

            default:
                break;
        }
        DayNum.text = "RECEIVED";

        btnClose.SetActive(true);
        button.GetComponent<Button>().interactable = false;
        Imgbtn.sprite = btnArray[0];
        Imgbtn.gameObject.SetActive(false);
        // The flag and day count are set before Save, so the claim is persisted with them.
        SignManager.Instance.bIsLoginRewardGotten = true;
        SignManager.Instance.nAlreadyLoginDayNum++;

        GameApp.GetInstance().Save();
        Singleton<UIMgr>.Instance.HideUI(UIPage.UISign, true);
    }
}
