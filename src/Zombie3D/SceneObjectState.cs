using UnityEngine;

namespace Zombie3D
{
    /// <summary>
    /// A scene prop that a wave toggles (ShowMode) or animates (AnimationMode) at its start or end.
    /// </summary>
    [System.Serializable]
    public class SceneObjectState
    {
        public SetMode mode;
        public GameObject obj;
        public string aniName;
        public AudioClip clip;
    }
}
