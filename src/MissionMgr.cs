/*
 * Tracks the current mission and moves on to the next one. Init loads the mission table from a
 * resource prefab only once and resumes at the id saved in PlayerPrefs (1 by default); every call,
 * including later ones, shows the current mission's scene objects. Game events (a spawn trigger
 * finished, an enemy killed, an item picked up, a convoy point reached) complete the mission when
 * they match it. DoChangeMission hands out rewards, moves to the next mission, reapplies it to the
 * NPCs and saves progress.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

using Zombie3D;

public class MissionMgr : Singleton<MissionMgr> {


    // 场景中所有任务信息
    private Dictionary<int, MissionInfo> allMissions;
    // 当前正在执行的任务
    public MissionInfo curMission;


    private int curMissionId = 1;
    private bool hasInit = false;
    // 任务记录Key
    private const string recorderKey = "missionRecorderKey";

    void Awake()
    {


    }

    public void Init()
    {
        if(hasInit)
        {
            InitSceneGameObject();
            return;
        }
        // The saved id must exist in the table, or the lookup below throws.
        curMissionId = PlayerPrefs.GetInt(recorderKey, curMissionId);

        allMissions = Resources.Load<GameObject>("MissionInfos").GetComponent<MissionInfos>().GetAllMissions();
        curMission = allMissions[curMissionId];
        hasInit = true; 
        InitSceneGameObject();
    }

    void InitSceneGameObject()
    {
        // Objects are shown only when the loaded scene is the mission's relatedScene.
        SceneMissionObjects obj = GameObject.Find(SceneMissionObjects.Name)?.GetComponent<SceneMissionObjects>();
        if(obj && curMission.relatedScene == Application.loadedLevelName)
        {
            if(curMission.sceneObjects != string.Empty)
            {
                obj.SetMissionObjectVisible(curMission.sceneObjects);
            }
        }
    }

    #region 对外接口
    // 跳转到制定场景
    public void ChangeSceneToMission()
    {
        Zombie3D.GameApp.GetInstance().DoChangeScene(curMission.relatedScene);

    }

    public void DoChangeSceneBack()
    {
        StartCoroutine(ChangeBack(curMission.backScene));
    }

    IEnumerator ChangeBack(string s)
    {
        // The back scene loads 3 seconds after the mission completes.
        yield return new WaitForSeconds(3);
        GameApp.GetInstance().DoChangeScene(s);
    }
    // 跳转至下一个任务

	// 开始下一个任务
    public void DoChangeMission() 
    {
        DoSubmitMission();
    }
    
    // 设置敌人产生完成
    public void SetEnemySpawnOver(int id)
    {
        // -1 marks a mission with no spawn trigger, so no trigger id matches it.
        if (curMission.relatedTriggerID != -1 && curMission.relatedTriggerID == id)
        {
            curMission.DoComplete();
        }
    }

    public void SetEnemyDie(EnemyType type)
    {
        if (curMission.relatedEnemyType != EnemyType.E_NONE && curMission.relatedEnemyType == type)
        {
            // Only exactly 0 completes the mission. With relatedNum 3, the third matching kill
            // completes it, and further kills take it below 0 without completing it again.
            curMission.relatedNum--;
            if (curMission.relatedNum == 0)
            {
                curMission.DoComplete();
            }
        }
    }

    public void SetGetItem(int id)
    {
        if (curMission.relatedItemId != -1 && curMission.relatedItemId == id)
        {
            curMission.relatedNum--;
            if (curMission.relatedNum == 0)
            {
                curMission.DoComplete();
            }

            
        }
    }


    public void SetConvoyNpcOver(int id)
    {
        // Path points and escorted NPCs pass their related mission id, which is matched against
        // the current one.
        if (curMission.id == id)
        {
            curMission.DoComplete();
        }
    }
    #endregion


    #region 内部方法
    // 交付任务
    void DoSubmitMission()
    {
		// 发放奖励
        curMission.SubmitMission();

        // 指向新的任务，并通知对应的NPC。
        if (curMission.nextMission != -1)
        {
            // nextMission must exist in the table, or this lookup throws.
            curMission = allMissions[curMission.nextMission];
        }
        // curMission already points at nextMission here (the last mission, whose nextMission is -1,
        // stays current), so NPCs are given the new mission.
        Singleton<NPCMgr>.Instance.ChangeNpcMission(curMission);

        // 记录任务
        PlayerPrefs.SetInt(recorderKey, curMission.id);
        // Save writes the preferences at once instead of waiting for the application to quit.
        PlayerPrefs.Save();

	}

	

    #endregion


}
