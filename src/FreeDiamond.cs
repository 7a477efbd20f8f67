/*
 * Grants a fixed 6 diamonds for a rewarded video. The button handler asks GameApp.DoVideo to play
 * the configured video id, and only its success callback adds the diamonds, shows the reward
 * popup, saves and logs against the configured page.
 */
using Zombie3D;
using UnityEngine;

public class FreeDiamond : MonoBehaviour
{
    [CNName("位置参数")]
    public VideoID id;
    [CNName("所在界面")]
    public UIPage page;

    public void OnFreeDiamondPressed()
    {
        GameApp.DoVideo((int)id, () =>
        {
            AdSuccess();
        }, null);
    }

    private void AdSuccess()
    {
        GameApp.GetInstance().GetGameState().Alert_diamond(6);
        Singleton<UIMgr>.Instance.ShowUIGetReward(0, 6, string.Empty, string.Empty);
        GameApp.GetInstance().Save();
        GameApp.SendPageLog(false, page.ToString(), page + "_btnFreeDiamond", string.Empty);
    }
}
