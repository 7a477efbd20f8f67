using UnityEngine;

/// <summary>
/// Script of the "loading" scene: opens the scene that was chosen before it.
/// </summary>
public class Loading : MonoBehaviour
{
    void Start()
    {
        Application.LoadLevel(Singleton<DynamicData>.Instance.targetScene);
    }
}
