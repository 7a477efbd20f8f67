/*
 * Per-level data record holding an id, texts, a requirement, a reward, one float for each enemy
 * kind and the level's LevelState, with no logic.
 */
using UnityEngine;
using LitJson;
using Zombie3D;

public class LevelCfg
{
    public int levelID;
    public int sceneSuffix;
    public string desc;
    public string mission;
    public int needFight;
    public int reward;
    public string recommend;


    public float E_NORMAL;
    public float E_NV;
    public float E_PAPA;
    public float E_THROW;      
    public float E_ZIBAO;
    public float E_GUNZI;
    public float E_DOG;


    public LevelState state;


}
