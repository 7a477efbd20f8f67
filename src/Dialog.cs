/*
 * Serializable data for one conversation: its lines, the mission it belongs to (-1 by default),
 * whether it shows on the side-note panel, and the action run when it ends.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using LitJson;

[Serializable]
public class Dialog
{
    public int dialogId;
    public int relatedMission = -1;
    [CNNameAttribute("是否为旁白")]
    public bool isAside;
    public List<DiaLogInfo> infos = new List<DiaLogInfo>();

    public DialogEndAction endAction;
   

    
 
}
