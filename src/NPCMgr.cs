/*
 * Keeps every NPC in the scene by npcId and applies the current mission to them. NPCs register
 * themselves in Awake. Those registered before Init are set up when Init runs, later ones as they
 * register, and ChangeNpcMission reapplies a new mission to all of them.
 */
using UnityEngine;

using System.Collections.Generic;


public class NPCMgr : Singleton<NPCMgr> {
	
	// 场景内物体

    private bool hasInit = false;

    // 场景中所有NPC
    public Dictionary<int, NPCBase> allNPC = new Dictionary<int, NPCBase>();
    
    public void Init()
    {
        if(hasInit)
        {
            return;
        }
        // After this, later calls to Init do nothing.
        hasInit = true;
        foreach (KeyValuePair<int, NPCBase> kv in allNPC)
        {
            kv.Value.InitStateByMission(Singleton<MissionMgr>.Instance.curMission);
        }
    }
    // 更换任务
    public void ChangeNpcMission(MissionInfo info)
    {
        foreach (KeyValuePair<int, NPCBase> kv in allNPC)
        {
            kv.Value.InitStateByMission(info);
        }
    }
    
    // 需重构中直接添加
    public void RegisterNpc(NPCBase npc)
    {
        // Two NPCs with the same npcId make Add throw.
        allNPC.Add(npc.npcId, npc);
        if(hasInit)
        {
            npc.InitStateByMission(Singleton<MissionMgr>.Instance.curMission);
        }
    }
    
    public void RemoveNpc(NPCBase npc)
    {
        if(allNPC.ContainsKey(npc.npcId))
        {
            allNPC.Remove(npc.npcId);
        }
        else
        {
            Debug.LogError(npc.npcId + "不在NPC列表中");
        }
    }

    /// <summary>
    /// Logs an error and returns null for an unknown id.
    /// </summary>
    public NPCBase GetNpc(int id)
    {
        if (!allNPC.ContainsKey(id))
        {
            Debug.LogError("不包含id为" + id + "的NPC");
            return null;
        }

        return allNPC[id];
    }

}
