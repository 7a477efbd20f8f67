/*
 * Defines mission data and dialog line data, and turns the inspector's mission list into a
 * dictionary keyed by mission id. A MissionInfo holds its goal (a count against an item or enemy
 * type, a spawn trigger id, or a convoy), its scene, the NPCs that give and take it, and its
 * rewards. DoStart and DoComplete move its state to OnGoing and Completed, and completion can send
 * the player back to a scene or advance the mission.
 */
using UnityEngine;
using System.Collections.Generic;

using Zombie3D;

[System.Serializable]
public class MissionInfo
{

    public int id;
    public string title;
    public string desc;
    
    /// <summary>
    /// The remaining count for item and enemy goals. MissionMgr decrements it and completes the
    /// mission only when it reaches exactly 0.
    /// </summary>
    public int relatedNum;
    public int relatedItemId = -1;
    public int relatedTriggerID = -1;
    public string relatedScene;
	public EnemyType relatedEnemyType = EnemyType.E_NONE;
    
    public bool isMain = true;
    public int nextMission = -1;
    public float limitTime = -1;

    /// <summary>
    /// Format: itemId_count entries separated by commas, such as "3_2,7_1".
    /// </summary>
    public string rewards;  // 任务奖励 item_itemCount
    public bool autoFinish;
	

	public int takeMissionNpc = -1;
    public int cplMissionNpc = -1;
	

    public string backScene;
    public string sceneObjects;

    // 任务状态
    protected MissionState mState;
    public MissionState Mstate
    {
        get
        {
            return mState;
        }
    }

    public void DoStart()
    {
        mState = MissionState.OnGoing;
    }

    public void DoComplete()
    {
        mState = MissionState.Completed;

        // Only an empty backScene skips the return trip. MissionMgr loads the back scene 3 seconds
        // later.
        if(backScene != string.Empty)
        {
            Singleton<MissionMgr>.Instance.DoChangeSceneBack();
        }

        // With autoFinish set, completion at once hands out rewards and moves to the next mission.
        if (autoFinish)
        {
            Singleton<MissionMgr>.Instance.DoChangeMission();
        }
    }

    public void SubmitMission()
    {
        if (rewards == string.Empty)
        {
            Debug.LogError("任务" + id + "没有配置奖励数据");
            return;
        }

        // For "3_2,7_1" the tip lists ID 3 with count 2 and ID 7 with count 1, and the trailing
        // separator is trimmed.
        string[] rds = rewards.Split(',');
        string text = "获得物品:";
        foreach (string s in rds)
        {
            string[] infos = s.Split('_');
            // item_count
            text += "ID=" + infos[0] + ",数量=" + infos[1] + ";";

        }
        

        GameApp.GetInstance().ShowTip(text.TrimEnd(';'));
    }

    



    /// <summary>
    /// 以Dic的形式返回Reward
    /// </summary>
    /// <returns></returns>
    public Dictionary<int, int> GetRewards()
    {
        Dictionary<int, int> dic = new Dictionary<int, int>();
        if(rewards == string.Empty)
        {
            return dic;
        }
        string[] rds = rewards.Split(',');
        foreach (string s in rds)
        {
            string[] infos = s.Split('_');
            // A repeated item id makes Add throw, and a part that is not a number makes Parse
            // throw.
            dic.Add(int.Parse(infos[0]), int.Parse(infos[1]));
        }

        return dic;

    }
}

[System.Serializable]
public class DiaLogInfo
{
    [CNNameAttribute("角色")]
    public bool isRole;
    public string content;

    [CNNameAttribute("在这里获取奖励")]
    public bool getPrize;


}

public class MissionInfos : MonoBehaviour
{
    public List<MissionInfo> allMissions = new List<MissionInfo>();

    public Dictionary<int, MissionInfo> GetAllMissions()
    {
        // Returns null, not an empty dictionary, when the list is empty. A repeated mission id
        // makes Add throw.
        if (allMissions.Count == 0)
        {
            return null;
        }
        Dictionary<int, MissionInfo> dic = new Dictionary<int, MissionInfo>();
        foreach (MissionInfo info in allMissions)
        {
            dic.Add(info.id, info);
        }
        return dic;
    }
}
