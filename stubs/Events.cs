// Stand-in for Unity's UnityEngine.Events: the scripts only name the namespace.
namespace UnityEngine.Events;

public delegate void UnityAction();
