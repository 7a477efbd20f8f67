/// <summary>
/// Every page UIMgr knows. The value is also the ad position of the page, and UISelectGun gets the
/// page to go back to as an int (UILevel passes 0 for the cover and 2 for itself).
/// </summary>
public enum UIPage
{
    UINone = -1,
    UICover = 0,
    UIMainGame = 1,
    UILevel = 2,
    UIInGame,
    UISelectGun,
    UITeach,
    UIAchievementPanel,
    UIShowTip,
    UINeedBuy,
    UIUnlockModel,
    UILottery,
    UIDaily,
    UIForceTip,
    UIPushGift,
    UIArena,
    UISign,
    UIEndlessMode,
    UIEndlessAccount,
}
