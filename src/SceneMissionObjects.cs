/*
 * Holds the mission objects placed under one scene object and shows them by index.
 * SetMissionObjectVisible takes a string such as "0_3" and activates children 0 and 3.
 * SortGameObjects, run from the editor context menu, rebuilds the list from the children, renames
 * them and hides them so missions can reveal them.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneMissionObjects : MonoBehaviour
{
    /// <summary>
    /// MissionMgr finds this object by this name.
    /// </summary>
    public static string Name = "SceneMissionObjects";

    public List<GameObject> missionObjects = new List<GameObject>();
    private Dictionary<int, GameObject> dic = new Dictionary<int, GameObject>();

    public void SetMissionObjectVisible(string str)
    {
        if (str.Length == 0)
        {
            return;
        }
        // The ids are list indexes. A part that is not a number makes Parse throw, and an index
        // past the end of the list is logged.
        string[] ids = str.Split('_');
        for (int i = 0; i < ids.Length; i++)
        {
            int key = int.Parse(ids[i]);
            if (key < missionObjects.Count)
            {
                missionObjects[key].SetActive(true);
            }
            else
            {
                Debug.LogError("场景不包含物体" + ids[i]);
            }
        }
    }

    [ContextMenu("整理")]
    public void SortGameObjects()
    {
        missionObjects.Clear();
        dic.Clear();
        gameObject.name = Name;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            // The name mirrors the key used by SetMissionObjectVisible.
            child.gameObject.name = string.Format("missionObj_{0}", i);
            if (child.gameObject.activeSelf)
            {
                // Every child starts hidden.
                child.gameObject.SetActive(false);
            }
            missionObjects.Add(child.gameObject);
            dic.Add(i, child.gameObject);
        }
    }
}
