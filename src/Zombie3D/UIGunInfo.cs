using UnityEngine;

namespace Zombie3D
{
    /// <summary>
    /// Pose of a gun model when it is shown on the weapon page.
    /// </summary>
    public class UIGunInfo : MonoBehaviour
    {
        public Vector3 uiLocalOffset;
        public Vector3 uiLocalScale = Vector3.one;
        public Vector3 uiLocalRotation;
    }
}
