using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Real-time cool-downs kept in PlayerPrefs as DateTime ticks: the bounty mode and one free spin
/// per lottery reel. Also runs the 1 s tick list the menu timers register to.
/// </summary>
public class TimeMgr : Singleton<TimeMgr>
{
    // 赏金模式冷却(秒)
    const float rewardModeColdDownTime = 1800;
    // 每个转盘免费抽奖冷却(秒)
    const float lotteryColdDownTime = 180;
    const int lotteryReelNum = 3;

    public NoneParamDelegate OnRefreshLotteryTimes;

    const string rewardKey = "rewardtimespan";
    const string lotteryKey = "lotterytimespan_";

    List<NoneParamDelegate> timeTicks = new List<NoneParamDelegate>();
    float tickTime;
    int lastLotteryTimes;

    public void Init()
    {
        lastLotteryTimes = LotteryTimes;
    }

    void Update()
    {
        tickTime += Time.deltaTime;
        if (tickTime < 1)
        {
            return;
        }
        tickTime -= 1;

        int times = LotteryTimes;
        if (times > lastLotteryTimes && OnRefreshLotteryTimes != null)
        {
            OnRefreshLotteryTimes();
        }
        lastLotteryTimes = times;

        // A tick may register or remove ticks.
        foreach (NoneParamDelegate tick in timeTicks.ToArray())
        {
            tick();
        }
    }

    public void RegisterTimeTick(NoneParamDelegate tick)
    {
        timeTicks.Add(tick);
    }

    public void RemoveTimeTick(NoneParamDelegate tick)
    {
        timeTicks.Remove(tick);
    }

    public void SaveTimeRecorder(string key)
    {
        PlayerPrefs.SetString(key, DateTime.Now.Ticks.ToString());
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Seconds left of a cool-down started by SaveTimeRecorder(key); 0 when never started.
    /// </summary>
    float GetColdDown(string key, float coldDownTime)
    {
        string record = PlayerPrefs.GetString(key, string.Empty);
        if (record == string.Empty)
        {
            return 0;
        }
        float passed = (float)(DateTime.Now - new DateTime(long.Parse(record))).TotalSeconds;
        return Mathf.Clamp(coldDownTime - passed, 0, coldDownTime);
    }

    public float RewardModeColdDown
    {
        get { return GetColdDown(rewardKey, rewardModeColdDownTime); }
    }

    /// <summary>
    /// 0 while the reel's free spin is available, 1 while it cools down.
    /// </summary>
    public int GetLotteryState(int reel)
    {
        return GetColdDown(lotteryKey + reel, lotteryColdDownTime) == 0 ? 0 : 1;
    }

    public void DoLottery(int reel)
    {
        SaveTimeRecorder(lotteryKey + reel);
        lastLotteryTimes = LotteryTimes;
    }

    public int LotteryTimes
    {
        get
        {
            int times = 0;
            for (int i = 0; i < lotteryReelNum; i++)
            {
                times += GetLotteryState(i) == 0 ? 1 : 0;
            }
            return times;
        }
    }

    /// <summary>
    /// Seconds until the next reel's free spin comes back; 0 when none is cooling down.
    /// </summary>
    public float LotteryColdDown
    {
        get
        {
            float min = 0;
            for (int i = 0; i < lotteryReelNum; i++)
            {
                float coldDown = GetColdDown(lotteryKey + i, lotteryColdDownTime);
                if (coldDown > 0 && (min == 0 || coldDown < min))
                {
                    min = coldDown;
                }
            }
            return min;
        }
    }
}
