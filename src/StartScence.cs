using UnityEngine;

public class StartScence : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // Keeps this object alive across the load of "Main".
        DontDestroyOnLoad(this.gameObject);
        Application.LoadLevel("Main");
    }
}
