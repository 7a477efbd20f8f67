// 敌怪从门或坟墓出生
public enum SpawnFromType
{
    /// <summary>
    /// Value 0, so an unassigned SpawnFromType field reads as DOOR.
    /// </summary>
    DOOR,
    GRAVE
}
