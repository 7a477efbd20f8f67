/*
 * Sends a dialog to one of two panels and remembers the NPC that started it. The panels later call
 * back here to show that NPC's dialog for the new mission or to activate it. Init must run before
 * any ShowDialog, because it fetches both panels and hides them.
 */
using UnityEngine;

using Zombie3D;

public class DialogMgr : Singleton<DialogMgr> {


    // 对话界面
	protected DialogPanel dialogPanel;
    // 旁白界面
	protected SideTipPanel sideTipPanel;
	// 绑定对话的 NPC 在对话结束后执行动作
	protected NPCBase dialogNpc;
	
	public void Init()
    {
		dialogPanel = GameApp.GetInstance().ShowUI("UIDialog").GetComponent<DialogPanel>();
		sideTipPanel = GameApp.GetInstance().ShowUI("UISideTip").GetComponent<SideTipPanel>();

        dialogPanel.gameObject.SetActive(false);
        sideTipPanel.gameObject.SetActive(false);
    }
	

    public void ShowDialog(Dialog dialog, NPCBase npc)
    {
		// This is stored even for side notes, because ShowNextDialog and ActiveDialogNpc both act
		// on it.
		dialogNpc = npc;
        if (dialog.isAside)
        {
            sideTipPanel.SetTipContent(dialog);
        }
        else
        {
            dialogPanel.SetDiaLogInfo(dialog);
        }
    }


    /// <summary>
    /// 对话结束时调用
    /// </summary>
	public void ShowNextDialog() 
	{
        // Shows the first dialog of the stored NPC that is tied to the mission current at this
        // moment. If no dialog matches, nothing is shown.
        int missionID = Singleton<MissionMgr>.Instance.curMission.id;
	
		foreach (Dialog d in dialogNpc.missionDialogs)
		{
			if (d.relatedMission == missionID)
			{
				ShowDialog (d,dialogNpc);
				break;
			}
		}


	}

    public void ActiveDialogNpc()
    {
        dialogNpc.DoActive();
    }


	
}
