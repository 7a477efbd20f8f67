using UnityEngine;

/// <summary>
/// One component of type T, made on first use on a GameObject named after T and kept across scene
/// loads. Once that object is destroyed, Instance stays null (Unity's null rules).
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if ((object)instance == null)
            {
                GameObject go = new GameObject(typeof(T).Name);
                instance = go.AddComponent<T>();
                DontDestroyOnLoad(go);
            }
            return instance;
        }
    }
}
