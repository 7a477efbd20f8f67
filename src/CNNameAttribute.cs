using UnityEngine;

/// <summary>
/// Chinese label of a field in the Inspector.
/// </summary>
public class CNNameAttribute : PropertyAttribute
{
    public string name;

    public CNNameAttribute(string name)
    {
        this.name = name;
    }
}
