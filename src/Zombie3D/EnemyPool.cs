/*
 * Keeps inactive copies of one prefab on a stack so they can be reused. CreateObject pops a copy,
 * or instantiates the prefab when the stack is empty, then places and activates it. ReturnObject
 * deactivates a copy and pushes it back.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zombie3D
{
    /// <summary>
    /// Pool of one enemy kind: reuses returned objects, else instantiates the kind's prefab.
    /// </summary>
    public class EnemyPool
    {
        private GameObject prefab;
        private Stack<GameObject> freeObjects = new Stack<GameObject>();

        public EnemyPool(string prefabPath)
        {
            prefab = Resources.Load<GameObject>(prefabPath);
        }

        public GameObject CreateObject(Vector3 pos, Quaternion rot)
        {
            // Copies come back last-in first-out. Only an empty stack costs a new instance.
            GameObject obj = freeObjects.Count > 0 ? freeObjects.Pop() : Object.Instantiate(prefab);
            obj.transform.position = pos;
            obj.transform.rotation = rot;
            obj.SetActive(true);
            return obj;
        }

        public void ReturnObject(GameObject obj)
        {
            obj.SetActive(false);
            freeObjects.Push(obj);
        }
    }
}
