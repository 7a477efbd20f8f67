/*
 * Shows or hides a red dot to match DailyTaskMgr's ready-box state; Awake registers
 * RefreshRedPoint as the manager's callback and seeds it once.
 */
using UnityEngine;

public class DayMissionPointLogic : MonoBehaviour {

    public GameObject redPoint;

	void Awake () 
    {
        Singleton<DailyTaskMgr>.Instance.RefreshDayMissionBtn = RefreshRedPoint;
        RefreshRedPoint(Singleton<DailyTaskMgr>.Instance.GetHasReadyBox());

	}

    private void RefreshRedPoint( bool show )
    {
        redPoint.SetActive( show );
    }

    public void OnDestroy()
    {
        if ( Singleton<DailyTaskMgr>.Instance )
        {
            // Clearing the callback keeps the manager from calling into a destroyed object; the
            // check skips this when the manager is null or already destroyed.
            Singleton<DailyTaskMgr>.Instance.RefreshDayMissionBtn = null;
        }
    }
}
