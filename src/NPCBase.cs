/*
 * Drives a mission NPC: it idles, talks to the player on contact, and once activated walks a list
 * of path points. At a point it may stop, play a dialog, wait for an enemy wave and report convoy
 * progress. It registers with NPCMgr in Awake and removes itself when destroyed, and NPCMgr calls
 * InitStateByMission whenever the mission changes to decide whether it is shown and whether it
 * escorts. Update runs either a queued list of one-shot animations or the handler for the current
 * state.
 */
using UnityEngine;
using System.Collections.Generic;

using Zombie3D;

public class NPCBase : MonoBehaviour {

    // ID
	public int npcId;
    // 绑定任务ID
	[CNNameAttribute("绑定任务ID")]public int bindMissionId = -1;

    // 状态
    public NPCSTATE state;

    // 移动
    [CNNameAttribute("移动速度")]
	public float walkSpeed = 0.1f;

    // 对话
    [HideInInspector]
    public List<Dialog> missionDialogs;             // 存储任务对话
    [TooltipAttribute("闲置对话列表")]
    protected List<Dialog> idleDialogs;             // 存储闲置对话
    public List<NpcPathPoint> pathPoints;           //npc移动路径点

    
    // 动作
    protected Animation animation;

    // 路径
    protected int targetPointIndex = 0;
	
	// 控制消失相关
	protected Renderer[] renders;
	/// <summary>
	/// Alpha for the Disappear fade, lowered each frame toward 0.
	/// </summary>
	protected float renderAlpha = 1;

    // 处理一次性动作队列
    protected List<NPCSTATE> stateToExecute;
	/// <summary>
	/// stateIndex points into stateToExecute while isExecuteStateList is true.
	/// </summary>
	protected int stateIndex = 0;
	protected bool isExecuteStateList = false;
    protected string curAnimationName;
    protected float aniStartTime;

    // 标记
    protected int relatedMissionId;                           // 是否为护送型NPC,执行任务的ID,这里的处理不算好
    /// <summary>
    /// While true, the trigger enter and exit handlers return at once.
    /// </summary>
    protected bool isActivated = false;                       // 是否被激活了

    #region 基本方法
    
    void Awake()
    {
        animation = GetComponent<Animation>();
		renders = GetComponentsInChildren<Renderer>();

        // Requires an NPCDialog component on the same object.
        missionDialogs = GetComponent<NPCDialog>().missionDialogs;


        SetState(NPCSTATE.Idle);
        Singleton<NPCMgr>.Instance.RegisterNpc(this);
    }

    public void InitStateByMission(MissionInfo info)
    {
        // 绑定当前任务的为护送NPC; 未绑定任务的NPC常驻, 其余只在领取或交付当前任务时出现
        relatedMissionId = bindMissionId == info.id ? info.id : -1;
        // Activation is kept only while the NPC still escorts the current mission.
        isActivated = isActivated && relatedMissionId != -1;
        // Example: an NPC bound to mission 5 is hidden while mission 4 runs, unless it gives or
        // takes mission 4.
        gameObject.SetActive(bindMissionId == -1 || relatedMissionId != -1 || npcId == info.takeMissionNpc || npcId == info.cplMissionNpc);
    }
    

    public void OnDestroy()
    {
        // app的结束时机。
        if(Singleton<NPCMgr>.Instance != null)
        {
            Singleton<NPCMgr>.Instance.RemoveNpc(this);

        }
    }

    /// <summary>
    /// Reached through the ActiveSelf end action. The NPC starts walking from its current
    /// targetPointIndex.
    /// </summary>
    public void DoActive()
    {
        isActivated = true;
        SetState(NPCSTATE.Walk);
    }

    #endregion
    #region 动作

    public void SetState(NPCSTATE _state,bool loop = true)
    {
        // A repeated state is ignored, so its animation is not restarted. Disappear changes the
        // state but keeps the current animation, and Update handles the fade.
        if(state == _state)
        {
            return;
        }
        state = _state;
        if (state == NPCSTATE.Disappear)
        {
            return;
        }

        animation.Stop();
        switch(state)
        {
            case NPCSTATE.Idle:
                animation.Play("Idle01");
                break;
            case NPCSTATE.Walk:
                animation.Play("Run01");
                break;
        }
    }

    void PlayAnimationOnce(string animationName)
    {
        curAnimationName = animationName;
        
        // ClampForever holds the last frame, so Update can time the clip by its length.
        animation[animationName].wrapMode = WrapMode.ClampForever;
        animation.Stop();
        animation.Play(animationName);
        aniStartTime = Time.time;

    }

    /// <summary>
    /// Plays each state in the list once and settles in the last one as a looping state. For [Walk,
    /// Idle], Run01 plays once, then Idle becomes the state.
    /// </summary>
    void SetState(List<NPCSTATE> _states)
    {
        stateToExecute = _states;
        stateIndex = 0;
        isExecuteStateList = true;
        ExecuteState(stateIndex);
    }

    void ExecuteState(int index)
    {
        // The last entry is not played once: SetState switches to it and list mode ends. A
        // one-item list goes straight there.
        if(index == stateToExecute.Count - 1)
        {
            SetState(stateToExecute[stateToExecute.Count-1]);
            isExecuteStateList = false;
            return;
        }
        
        switch (stateToExecute[index])
        {
            case NPCSTATE.Idle:
                PlayAnimationOnce("Idle01");
                break;
            case NPCSTATE.Walk:
                PlayAnimationOnce("Run01");
                break;
        }

    }

    [ContextMenu("测试")]
    void Test()
    {
        
    }
    #endregion

    #region 更新

    public void Update()
    {
        if(isExecuteStateList)
        {
            // Moves on once the one-shot clip has run its full length.
            if ((Time.time - aniStartTime) >= animation[curAnimationName].clip.length)
            {
				stateIndex++;
                ExecuteState(stateIndex);
				
            }
			// While a list runs, the regular state handlers are skipped.
			return;
        }
        switch (state)
        {
            case NPCSTATE.Idle:
                doIdle();
                break;
            case NPCSTATE.Walk:
                doWalk();
                break;
            case NPCSTATE.Disappear:
                doDisAppear();
                break;
		}
    }
    
    void doIdle()
    {
        
    }
    
    void doWalk()
    {
        // 路径走完(最后一点被经过或以Walk离开)时停下，重新响应玩家
        if (targetPointIndex >= pathPoints.Count)
        {
            isActivated = false;
            SetState(NPCSTATE.Idle);
            return;
        }
        // 向目标点推进
        if ((transform.position - pathPoints[targetPointIndex].transform.position).magnitude < 0.2f)
        {
            ArrivePathPoint();
        }
        else
        {
            Vector3 dir = pathPoints[targetPointIndex].transform.position - transform.position;
            // At 60 fps the factor is 0.5, which halves the remaining turn each frame; at 30 fps
            // or slower it turns fully at once.
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(dir), Time.deltaTime * 30);
            // 移动向目标点
            transform.Translate(Vector3.forward * walkSpeed * Time.deltaTime);
        }
    }
	
	void doDisAppear()
	{
		// At 60 fps each frame removes about 1/30 of the remaining alpha, so it drops below 0.01
		// after about 136 frames, roughly 2.3 seconds.
		renderAlpha = Mathf.Lerp(renderAlpha,0,Time.deltaTime / 0.5f);
		
		for (int i=0;i<renders.Length;i++) 
		{
			// Setting material gives each renderer its own material, tinted white with the faded
			// alpha.
			renders[i].material.color = new Color(1,1,1,renderAlpha);
		}
		
		if (renderAlpha < 0.01f)
        {
            // Switching to Idle stops the fade, and the renderers stay at their faded alpha.
            SetState(NPCSTATE.Idle);
            if(relatedMissionId != -1)
            {
                // 需要应答
                Singleton<MissionMgr>.Instance.SetConvoyNpcOver(relatedMissionId);
                
            }
        }
	
	}

    

    // 到达目标点
    void ArrivePathPoint()
    {
        // 播放动作与对话及事件
        if (pathPoints[targetPointIndex].arriveState == NPCSTATE.Idle)
        {
            // An Idle arrival state means the NPC passes through: the index advances and it keeps
            // walking.
            targetPointIndex++;
        }
        else
        {
            // Any state other than Walk stops doWalk. The point is finished by PathPointOver,
            // either at once or after the spawner's wave is cleared.
            SetState(pathPoints[targetPointIndex].arriveState);


			if (pathPoints[targetPointIndex].arriveDialogId != -1)
			{
				Singleton<DialogMgr>.Instance.ShowDialog(GetDialogById(pathPoints[targetPointIndex].arriveDialogId), this);
				
			}
            // PathPointOver is passed as the wave callback, so the NPC moves on only when every
            // enemy of that trigger is dead.
            if (pathPoints[targetPointIndex].enemySpawnTrigger != null)
            {
                // 处理产生敌人的事件
                pathPoints[targetPointIndex].enemySpawnTrigger.DoCreateEnemy(PathPointOver);
            }
            else
            {
                PathPointOver();
            }
            

            

        }


    }

    void PathPointOver()
    {

        if (pathPoints[targetPointIndex].leaveDialogId != -1)
        {
            Singleton<DialogMgr>.Instance.ShowDialog(GetDialogById(pathPoints[targetPointIndex].leaveDialogId), this);
        }
        // A leaveState other than Walk leaves the NPC stopped at this point.
        SetState(pathPoints[targetPointIndex].leaveState);
       

		// 触发与该检查点有关的任务
        if(pathPoints[targetPointIndex].relativeMissionID != -1)
        {
            Singleton<MissionMgr>.Instance.SetConvoyNpcOver(pathPoints[targetPointIndex].relativeMissionID);
        }

        targetPointIndex++;

        // Once it is past the last point, the NPC responds to the player's trigger again.
        if(targetPointIndex >= pathPoints.Count)
        {
            isActivated = false;
        }

    }

    /// <summary>
    /// Returns the first dialog for the current mission, or null.
    /// </summary>
    Dialog GetDialogByMission()
    {
        int missionID = Singleton<MissionMgr>.Instance.curMission.id;

        foreach (Dialog d in missionDialogs)
        {
            if (d.relatedMission == missionID)
            {
                return d;
            }
        }
        return null;
    }

    Dialog GetDialogById(int id)
    {
        foreach (Dialog d in missionDialogs)
        {
            if (d.dialogId == id)
            {
                return d;
            }
        }
        return null;
    }
    #endregion

    #region 触发器
    public void OnTriggerEnter(Collider other)
    {
        if(isActivated)
        {
            return;
        }
        if (other.gameObject.name == "Player")
        {

            // Only an NPC with a dialog for the current mission responds to the player.
            if (GetDialogByMission() != null)
            {
                Singleton<DialogMgr>.Instance.ShowDialog(GetDialogByMission(), this);
            }


        }
    }

    public void OnTriggerExit(Collider other)
    {
		if(isActivated)
		{
			return;
		}
        if (other.gameObject.name == "Player")
        {

            
        }
    }
    #endregion

    #region 编辑器专用
    public void OnDrawGizmos()
    {
    }
    #endregion
}
