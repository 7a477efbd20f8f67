/*
 * Awake reads the component on the prefab asset without instantiating it, and copies its four
 * fields onto this instance.
 */
using UnityEngine;

namespace Zombie3D
{
    /// <summary>
    /// Shared icons and sounds; the values come from the "ResourceConfig" prefab.
    /// </summary>
    public class ResourceConfigScript : Singleton<ResourceConfigScript>
    {
        public Sprite coinIcon;
        public Sprite diamondIcon;
        public AudioClip btnAudio;
        public Sprite[] arenaRankIcon;

        void Awake()
        {
            ResourceConfigScript config = Resources.Load<GameObject>("ResourceConfig").GetComponent<ResourceConfigScript>();
            coinIcon = config.coinIcon;
            diamondIcon = config.diamondIcon;
            btnAudio = config.btnAudio;
            // Only the array reference is copied, so this instance and the prefab asset share one
            // array of rank icons.
            arenaRankIcon = config.arenaRankIcon;
        }
    }
}
