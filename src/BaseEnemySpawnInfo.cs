using UnityEngine;

/// <summary>
/// One enemy to spawn: its kind, where, its start animation and its rage rule (both in percent).
/// </summary>
[System.Serializable]
public class BaseEnemySpawnInfo
{
    public EnemyType type;
    public Transform trans;
    public string name;
    public int startAniID;
    public float angeryBloodPercent;
    public float angeryProbability;

    public BaseEnemySpawnInfo()
    {
    }

    public BaseEnemySpawnInfo(Transform trans, string name, int aniID, float bloodPercent, float probability)
    {
        this.trans = trans;
        this.name = name;
        startAniID = aniID;
        angeryBloodPercent = bloodPercent;
        angeryProbability = probability;
    }
}
