/*
 * Spawn entry for one enemy of a wave, used by WaveEnemySpawnScript. Beyond the base fields it
 * adds the special flag with extra spawns, a start delay and a break flag. It also holds the
 * path-walk animation, and the path points with the end animation and speed for each stage. The
 * constructor sets only IsSpecial beyond the base.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
//敌怪产生信息。
/// </summary>
[System.Serializable]
public class WaveEnemySpawnInfo : BaseEnemySpawnInfo{

    //是否允许产生其它敌怪。
    public bool IsSpecial;
    // 上一波次产生多少秒后，开始产生该怪物
    public float delay;
    // 是否打断下次产生。
    public bool isBreak;
    //寻路时的动画。
    public string aniStr;
    // 产生的其它怪物信息数组。
    public List< BaseEnemySpawnInfo> addSpawn = new List<BaseEnemySpawnInfo>();
    // 敌怪寻路点数组。
    public List<Transform> pathPoints = new List<Transform>();
    // 敌怪寻路到目标点的动画名称数组。
    public List<string> endAniName = new List<string>();
    // 敌怪当前状态下的播放速度数组。
    public List<float> speed = new List<float>();

    public WaveEnemySpawnInfo(Transform trans, string name, int aniID, bool isSpecial, float bloodPercent, float probability)
        : base(trans, name, aniID, bloodPercent, probability)
    {
        IsSpecial = isSpecial;
    }
}
