/*
 * Component with an empty Awake; it adds no behaviour.
 */
using UnityEngine;

public class ItemObject : MonoBehaviour
{
    public void Awake()
    {
    }
}
