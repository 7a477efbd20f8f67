/*
 * Each time it is enabled, sets the sorting order of every Renderer on active objects here and
 * below to order.
 */
using UnityEngine;

public class ParticalDepth : MonoBehaviour
{
    public int order;

    void OnEnable()
    {
        Renderer[] allRenders = GetComponentsInChildren<Renderer>();
        for (int i = 0, length = allRenders.Length; i < length; i++)
        {
            allRenders[i].sortingOrder = order;
        }
    }
}
