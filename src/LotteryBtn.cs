/*
 * Lottery button that keeps a countdown text and a red dot in step with the shared TimeMgr. Awake
 * subscribes a per-tick update and a refresh event, and OnDestroy removes both. On each tick the
 * red dot shows while draws remain and the countdown is hidden; otherwise the cooldown is shown as
 * minutes and seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class LotteryBtn : MonoBehaviour
{
    public Text time;
    public GameObject redPoint;

    void Awake()
    {
        Singleton<TimeMgr>.Instance.RegisterTimeTick(SetLotteryTimeOnTick);
        Singleton<TimeMgr>.Instance.OnRefreshLotteryTimes += new NoneParamDelegate(RefreshPoint);
    }

    public void RefreshPoint()
    {
        redPoint.SetActive(Singleton<TimeMgr>.Instance.LotteryTimes > 0);
    }

    private void SetLotteryTimeOnTick()
    {
        float count = Singleton<TimeMgr>.Instance.LotteryColdDown;

        // Worked example: a cooldown of 200.7 becomes 20.7, and the code below turns it into
        // "00:20"; a cooldown of 125 stays 125 and gives "02:05".
        count %= 180;

        redPoint.SetActive(Singleton<TimeMgr>.Instance.LotteryTimes > 0);
        // The red dot and the timer are never shown together, because this early return skips the
        // timer while any draw is available.
        if (Singleton<TimeMgr>.Instance.LotteryTimes > 0)
        {
            time.gameObject.SetActive(false);
            return;
        }

        time.gameObject.SetActive(true);

        string str = string.Empty;
        int minute = (int)(count) / 60;
        int seconds = (int)(count) % 60;
        str += string.Format("{0:D2}", minute);
        str += ":" + string.Format("{0:D2}", seconds);

        time.text = str;
    }

    /// <summary>
    /// The index argument is ignored, and DoLottery is always called with 0.
    /// </summary>
    public void TestBtn(int index) {
        Singleton<TimeMgr>.Instance.DoLottery(0);
    }

    [ContextMenu("test0")]
    private void test0() {
        Singleton<TimeMgr>.Instance.DoLottery(0);
    }
    
    [ContextMenu("test1")]
    private void test1() {
        Singleton<TimeMgr>.Instance.DoLottery(1);
    }
    
    [ContextMenu("test2")]
    private void test2() {
        Singleton<TimeMgr>.Instance.DoLottery(2);
    }

    public void OnDestroy()
    {
        // Unsubscribing only happens while the TimeMgr instance still exists.
        if (Singleton<TimeMgr>.Instance)
        {
            Singleton<TimeMgr>.Instance.RemoveTimeTick(SetLotteryTimeOnTick);
            Singleton<TimeMgr>.Instance.OnRefreshLotteryTimes -= new NoneParamDelegate(RefreshPoint);
        }
    }

}
