/*
 * Nested spawn schedule data: a config holds waves, each wave holds rounds and an intermission
 * value, and each round holds enemy entries, each with a type, a count and a source, plus its own
 * intermission.
 */
using UnityEngine;
using System.Collections.Generic;
public class SpawnConfig
{


    public SpawnConfig()
    {

    }
    /// <summary>
    /// Waves stays null until it is assigned, because the empty constructors create no lists.
    /// </summary>
    public List<Wave> Waves { get; set; }
}
public class Wave
{
    public Wave()
    {
    }
    public List<Round> Rounds { get; set; }
    public float intermission { get; set; }
}
public class Round
{
    public Round()
    {

    }
    public List<EnemyInfo> EnemyInfos { get; set; }
    public float intermission { get; set; }
}
public class EnemyInfo
{
    public EnemyInfo()
    {
    }

    public EnemyType EType { get; set; }
    public int Count { get; set; }
    public SpawnFromType From { get; set; }
}
