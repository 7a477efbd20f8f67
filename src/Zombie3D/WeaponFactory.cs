/*
 * Keeps one lazily made instance, created on the first GetInstance call, that spawns gun models
 * and places them. For a missing prefab, Resources.Load gives null, and Instantiate then throws
 * instead of returning a model.
 */
using UnityEngine;

namespace Zombie3D
{
    public class WeaponFactory
    {
        private static WeaponFactory instance;

        public static WeaponFactory GetInstance()
        {
            if (instance == null)
            {
                instance = new WeaponFactory();
            }
            return instance;
        }

        /// <summary>
        /// A copy of the gun's model prefab, Prefabs/Weapons/&lt;name&gt;.
        /// </summary>
        public GameObject CreateWeaponModel(string name, Vector3 position, Quaternion rotation)
        {
            GameObject model = Object.Instantiate(Resources.Load("Prefabs/Weapons/" + name)) as GameObject;
            model.transform.position = position;
            model.transform.rotation = rotation;
            return model;
        }
    }
}
