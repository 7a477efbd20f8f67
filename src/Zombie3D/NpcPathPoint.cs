using UnityEngine;

namespace Zombie3D
{
    /// <summary>
    /// A point of an escort NPC's path. -1 ids mean none; an Idle arriveState is passed through.
    /// </summary>
    public class NpcPathPoint : MonoBehaviour
    {
        public NPCSTATE arriveState;
        public int arriveDialogId = -1;
        public EnemySpawnTrigger enemySpawnTrigger;
        public int leaveDialogId = -1;
        public NPCSTATE leaveState = NPCSTATE.Walk;
        public int relativeMissionID = -1;
    }
}
