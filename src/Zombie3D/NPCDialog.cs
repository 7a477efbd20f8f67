using UnityEngine;
using System.Collections.Generic;

namespace Zombie3D
{
    /// <summary>
    /// An NPC's mission dialogs, set in the Inspector; NPCBase takes the list in Awake.
    /// </summary>
    public class NPCDialog : MonoBehaviour
    {
        public List<Dialog> missionDialogs = new List<Dialog>();
    }
}
