/*
 * Sets up the main scene. On the first entry in a session it shows the cover and initialises
 * config, time, daily tasks, sign-in data and achievements in sequence. It then saves, creates the
 * QualityManager object and logs each numbered step. On later entries it goes straight to the
 * level UI.
 */
using UnityEngine;
using Zombie3D;

public class SceneControl : MonoBehaviour
{
    public void Awake()
    {
        // DynamicData.isInit is set at the end of the first pass, so the heavy setup below runs
        // only once while that singleton lives.
        if (Singleton<DynamicData>.Instance.isInit)
        {
            // Returning from play: opens the level screen with the equipped gun index.
            Singleton<UIMgr>.Instance.ShowUI(UIPage.UILevel, Singleton<DynamicData>.Instance.playerEquiGunIndex, 0);
            GameApp.SendPageLog(true, UIPage.UIInGame.ToString(), UIPage.UILevel.ToString());
        }
        else
        {
            GameApp.SendGPLog("StartGame", "Step1", "InitSDK");
            Singleton<UIMgr>.Instance.ShowUI(UIPage.UICover);
            GameApp.SendPageLog(true, "UILoading", UIPage.UICover.ToString());
            GameApp.SendGPLog("StartGame", "Step2", "ShowUI");

            GameApp.GetInstance().InitConfigDataAndGameRecorder();
            GameApp.SendGPLog("StartGame", "Step3", "InitConfigDataAndGameRecorder");

            Singleton<TimeMgr>.Instance.Init();
            GameApp.SendGPLog("StartGame", "Step4", "TimeMgr.Init");
            Singleton<DailyTaskMgr>.Instance.LoadDailyTaskRecorder();
            GameApp.SendGPLog("StartGame", "Step5", "DailyTaskMgr.Init");
            SignManager.Instance.ResetData();

            Singleton<AchievementInfoManager>.Instance.Init();
            GameApp.SendGPLog("StartGame", "Step6", "AchievementInfoManager.Init");
            // Saves only after the recorders, tasks and achievements above are loaded.
            GameApp.GetInstance().Save();
            GameApp.SendGPLog("StartGame", "Step7", "GameApp.Save");

            GameObject logicGO = new GameObject("QualityManager");
            logicGO.AddComponent<QualityManager>();
            GameApp.SendGPLog("StartGame", "Step8", "QualityManager.Init");
            Singleton<DynamicData>.Instance.isInit = true;
        }
    }

    private System.Collections.IEnumerator LoadData()
    {
        GameApp.GetInstance().InitConfigDataAndGameRecorder();
        Singleton<TimeMgr>.Instance.Init();
        Singleton<DailyTaskMgr>.Instance.LoadDailyTaskRecorder();
        Singleton<AchievementInfoManager>.Instance.Init();

        yield return 1;
        GameApp.GetInstance().Save();

        GameObject logicGO = new GameObject("QualityManager");
        logicGO.AddComponent<QualityManager>();
    }
}
