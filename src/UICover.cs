using Zombie3D;

/// <summary>
/// Cover page shown at first launch; start leads to the weapon page, which comes back here.
/// </summary>
public class UICover : BaseUI
{
    public void OnStartPressed()
    {
        Singleton<UIMgr>.Instance.SetUIEnable(false);
        FadeAnimationScript.GetInstance().FadeInBlack(0.3f, () =>
        {
            Singleton<UIMgr>.Instance.HideUI(page, true);
            Singleton<UIMgr>.Instance.ShowUI(UIPage.UISelectGun, Singleton<DynamicData>.Instance.playerEquiGunIndex, (int)UIPage.UICover);
            GameApp.SendPageLog(true, UIPage.UICover.ToString(), UIPage.UISelectGun.ToString());
            FadeAnimationScript.GetInstance().FadeOutBlack(0.3f, () =>
            {
                Singleton<UIMgr>.Instance.SetUIEnable(true);
            });
        });
    }

    /// <summary>
    /// Empty: the cover is the first page, so the back key leaves it open.
    /// </summary>
    public override void OnKeyBackPressed()
    {
    }
}
