/*
 * Keeps today's count per DailyTask in PlayerPrefs, stamped with the yyyy-MM-dd date they belong
 * to. LoadDailyTaskRecorder reads the counts, or zeroes and saves them when the stored date is not
 * today. AddDailyTaskNum first reloads when the day has changed, then adds. GetHasReadyBox is true
 * when any count meets its goal. RefreshDayMissionBtn hears that result on load, and again when it
 * turns true.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zombie3D;

/// <summary>
/// Today's count per DailyTask, kept in PlayerPrefs with the day it belongs to; a task's reward box
/// is ready once its count reaches the goal. Counts start again on a new day.
/// </summary>
public class DailyTaskMgr : Singleton<DailyTaskMgr>
{
    public Action<bool> RefreshDayMissionBtn;

    // 每日任务目标, 按 DailyTask 顺序
    readonly int[] goals = new int[] { 1, 3, 3, 2 };

    const string dateKey = "daily_task_date";
    const string countKey = "daily_task_";

    Dictionary<DailyTask, int> counts = new Dictionary<DailyTask, int>();
    string day;

    public void LoadDailyTaskRecorder()
    {
        day = DateTime.Now.ToString("yyyy-MM-dd");
        bool newDay = PlayerPrefs.GetString(dateKey, string.Empty) != day;
        counts.Clear();
        foreach (DailyTask task in Enum.GetValues(typeof(DailyTask)))
        {
            counts[task] = newDay ? 0 : PlayerPrefs.GetInt(countKey + task, 0);
        }
        if (newDay)
        {
            Save();
        }
        if (RefreshDayMissionBtn != null)
        {
            RefreshDayMissionBtn(GetHasReadyBox());
        }
    }

    public void AddDailyTaskNum(DailyTask task, int num, bool save)
    {
        if (day != DateTime.Now.ToString("yyyy-MM-dd"))
        {
            LoadDailyTaskRecorder();
        }
        // Read before the add, so the callback fires only on the change from false to true: with a
        // goal of 3, a count of 2 plus 1 fires it, while 3 plus 1 does not.
        bool wasReady = GetHasReadyBox();
        counts[task] += num;
        if (save)
        {
            Save();
        }
        if (!wasReady && GetHasReadyBox() && RefreshDayMissionBtn != null)
        {
            RefreshDayMissionBtn(true);
        }
    }

    public bool GetHasReadyBox()
    {
        foreach (KeyValuePair<DailyTask, int> kv in counts)
        {
            // The task's enum value indexes goals, so it must lie in 0 to 3.
            if (kv.Value >= goals[(int)kv.Key])
            {
                return true;
            }
        }
        return false;
    }

    void Save()
    {
        PlayerPrefs.SetString(dateKey, day);
        foreach (KeyValuePair<DailyTask, int> kv in counts)
        {
            PlayerPrefs.SetInt(countKey + kv.Key, kv.Value);
        }
        PlayerPrefs.Save();
    }
}
