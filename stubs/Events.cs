// Stand-in for Unity's UnityEngine.Events: UnityAction, and UnityEvent with its inspector rows (persistent calls).
namespace UnityEngine.Events;

public delegate void UnityAction();

// One row of a UnityEvent in the inspector: an object of the prefab and a method of it without
// arguments (the description names the object by its path, "" for the root).
[System.Serializable]
public class PersistentCall
{
    public MonoBehaviour target;
    public string methodName;
}

[System.Serializable]
public class UnityEvent
{
    public System.Collections.Generic.List<PersistentCall> calls = new System.Collections.Generic.List<PersistentCall>();

    public void Invoke() => calls.ForEach(c => Host.Send(c.target, c.methodName));
}
