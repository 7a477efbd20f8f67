using UnityEngine;

namespace Zombie3D
{
    /// <summary>
    /// Sets the graphics quality from GlobalConfig.resolution (0 = lowest, 1 = highest).
    /// </summary>
    public class QualityManager : MonoBehaviour
    {
        void Start()
        {
            float resolution = GameApp.GetInstance().GetGlobalConfig().resolution;
            QualitySettings.SetQualityLevel(Mathf.RoundToInt(resolution * (QualitySettings.names.Length - 1)));
        }
    }
}
