/*
 * Plain data holder for game-wide starting values and limits, with no logic.
 */
using UnityEngine;

public class GlobalConfig
{
    public int startMoney;
    public int enemyLimit;
    public float resolution;
    public int startDiamond;
}
