/*
 * Lottery screen with three reels. Each can be started free, for 6 diamonds, or through a video.
 * Every start increments the saved lotteryTimes before passing it to LotteryItem.DoStart, so the
 * overall 40th and 80th draws land on a gun. RefreshPage reads each box's state from TimeMgr and
 * shows its free or diamond button. SetBtnEnable counts spinning reels and holds the back button
 * and back key until every reel has stopped. A light chain blinks alternate lamps every half
 * second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zombie3D;

public class UILottery : BaseUI
{

    public Sprite on;
    public Sprite off;

    public LotteryItem[] allLotteryItems;
    public GameObject[] freeBtn;
    public GameObject[] diaBtn;
    public GameObject[] adBtn;
    public Button btnBack;

    public List<Image> allLights;
    /// <summary>
    /// Per-box state from TimeMgr; 0 means a free draw is available.
    /// </summary>
    protected int[] lotteryState = new int[3];
    protected int lightCount;

    /// <summary>
    /// Number of reels currently spinning; LotteryItem raises it when a spin starts and lowers it
    /// when the payout begins.
    /// </summary>
    protected int LotteryNum;

    public void OnLotteryItemPressed(int index)
    {
        // Only the free path informs TimeMgr and refreshes the buttons.
        Singleton<TimeMgr>.Instance.DoLottery(index);
        LotteryItem curLottery = allLotteryItems[index];
        GameState gameState = GameApp.GetInstance().GetGameState();

        curLottery.DoStart(++gameState.lotteryTimes,index);
        
        RefreshPage();

        GameApp.SendPageLog(false, UIPage.UILottery.ToString(), UIPage.UILottery.ToString() + "_btnFree");
    }

    public void OnDiaPressed(int index)
    {
        GameState gameState = GameApp.GetInstance().GetGameState();
        // The reel starts only if Alert_diamond(-6) returns true.
        if (gameState.Alert_diamond(-6))
        {
            LotteryItem curLottery = allLotteryItems[index];
            curLottery.DoStart(++gameState.lotteryTimes,index);

            GameApp.SendPageLog(false, UIPage.UILottery.ToString(), UIPage.UILottery.ToString() + "_btnDiamond");
        }
    }

    public void OnAdPressed(int index)
    {
        // The reel starts inside the callback handed to GameApp.DoVideo.
        GameApp.DoVideo(-7, delegate
        {
            LotteryItem curLottery = allLotteryItems[index];
            GameState gameState = GameApp.GetInstance().GetGameState();

            curLottery.DoStart(++gameState.lotteryTimes,index);

            GameApp.SendPageLog(false, UIPage.UILottery.ToString(), UIPage.UILottery.ToString() + "_btnAD");
        });
    }

    public override void RefreshPage(params int[] param)
    {
        // One chain of lights: the one an earlier refresh started is stopped first.
        StopAllCoroutines();
        StartCoroutine(DoLights());
        for (int i = 0; i < lotteryState.Length; i++)
        {
            lotteryState[i] = Singleton<TimeMgr>.Instance.GetLotteryState(i);
            // State 0 shows only the free button for that box; any other state shows only the
            // diamond button.
            freeBtn[i].SetActive(lotteryState[i] == 0);
            diaBtn[i].SetActive(lotteryState[i] != 0);
        }
        GameApp.ShowAdAndVideo((int) page, (result, adType, code, cdTime) => { });
    }

    public void SetBtnEnable(int index, bool isEnable)
    {
        freeBtn[index].GetComponent<Button>().interactable = isEnable;
        diaBtn[index].GetComponent<Button>().interactable = isEnable;
        adBtn[index].GetComponent<Button>().interactable = isEnable;

        // Disabling locks the back button and counts one reel; enabling reopens it only when the
        // count returns to 0.
        if (!isEnable)
        {
            btnBack.interactable = false;
            LotteryNum++;
        }
        else
        {
            LotteryNum--;
            if (LotteryNum == 0)
            {
                btnBack.interactable = true;
            }
        }
    }

    IEnumerator DoLights()
    {
        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < allLights.Count; i++)
        {
            // Lamps whose index parity matches lightCount are lit: with lightCount 0 the even
            // lamps are on, and with 1 the odd ones.
            if ((i%2) == (lightCount%2))
            {
                allLights[i].sprite = on;
            }
            else
            {
                allLights[i].sprite = off;
            }
        }
        lightCount++;
        // Each pass starts the next pass as a new coroutine, so the blinking never ends until
        // StopAllCoroutines.
        StartCoroutine(DoLights());
    }

    public override void OnKeyBackPressed()
    {
        // Held, as the back button is, until every reel has stopped.
        if (btnBack.interactable)
        {
            Singleton<SoundManager>.Instance.PlayEffect(Singleton<ResourceConfigScript>.Instance.btnAudio);
            Singleton<UIMgr>.Instance.HideUI(page);
        }
    }

}
