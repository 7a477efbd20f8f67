/*
 * Steps through a dialog's lines, one per pointer press, then hides itself and runs the dialog's
 * end action. dialogIndex counts the lines already shown and goes back to 0 when a dialog ends, so
 * the next dialog starts at its first line.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DialogPanel : MonoBehaviour,IPointerDownHandler {
	
	public Image roleAvatar;
	public Text content;
	
	protected Dialog dialogInfo;
	protected int dialogIndex = 0;
	
	
	
	public void SetDiaLogInfo(Dialog info)
	{
		dialogInfo = info;
		gameObject.SetActive(true);
		ShowText();
	}
	
	void ShowText()
	{
		if (dialogIndex == dialogInfo.infos.Count)
		{
			gameObject.SetActive(false);
			// The index is reset before DoDialogOver, because ChangeMission can open the next
			// dialog on this same panel.
			dialogIndex = 0;
			DoDialogOver();
            return;
        }
        // The mission changes as soon as a line flagged for a prize is reached, before that line's
        // text is shown.
        if (dialogInfo.infos[dialogIndex].getPrize)
        {
            // 触发Mission改变
            Singleton<MissionMgr>.Instance.DoChangeMission();
        }

		content.text = dialogInfo.infos[dialogIndex].content;
        dialogIndex++;


	}
	
	void DoDialogOver()
	{
		switch (dialogInfo.endAction)
		{
		    case DialogEndAction.ChangeScene:
                Singleton<MissionMgr>.Instance.ChangeSceneToMission();
                break;
            case DialogEndAction.ChangeMission:
                Singleton<MissionMgr>.Instance.DoChangeMission();
                // DoChangeMission moves curMission first, so ShowNextDialog finds the dialog for
                // the new mission.
                Singleton<DialogMgr>.Instance.ShowNextDialog();
                break;
            case DialogEndAction.ActiveSelf:
                Singleton<DialogMgr>.Instance.ActiveDialogNpc();
                break;
            case DialogEndAction.None:
                break;
        }
        
	}
	
	
	
	#region IPointerDownHandler implementation
	
	public void OnPointerDown (PointerEventData eventData)
	{
		ShowText();
	}
	
	#endregion
}
