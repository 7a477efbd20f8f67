/*
 * Checks the mission chain and the NPC dialog, escort and floating tip that move it along.
 * PlayLevel puts a GameScript and test objects in Zombie3D_1_1 and loads it straight, counting
 * each build so a scene change shows up. The saved mission id under missionRecorderKey picks the
 * starting mission, so tests set it before loading. Missions move on by kills through OnHit, by a
 * trigger's wave finishing, by prize lines and dialog end actions, and by an escort NPC reaching a
 * point; the asserts read the current mission and the saved id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zombie3D;

/// <summary>
/// The sample chain of Resources/MissionInfos: 1 kill 3 E_NORMAL_1, 2 clear trigger 1, 3 escort, 4 last.
/// </summary>
public class MissionTests : GameTest
{
    const string SavedMissionKey = "missionRecorderKey";
    /// <summary>
    /// An instance field: xUnit makes a new class instance per test, so it starts at 0 each test.
    /// </summary>
    int levelLoads;

    void PlayLevel(Action build)
    {
        Host.Scenes["Zombie3D_1_1"] = () =>
        {
            levelLoads++;
            new GameObject("GameScript").AddComponent<GameScript>();
            build();
        };
        Host.LoadScene("Zombie3D_1_1");
        // The frame where GameScript builds the scene and an NPC at the player's spot is first
        // touched.
        Host.Frame();
    }

    static MissionInfo Mission
    {
        get { return Singleton<MissionMgr>.Instance.curMission; }
    }

    /// <summary>
    /// One door at (0, 0, 30), no grave and no trigger box, so only DoCreateEnemy starts the wave.
    /// </summary>
    static EnemySpawnTrigger Wave(int id, int count)
    {
        EnemySpawnTrigger trigger = new GameObject("Trigger" + id).AddComponent<EnemySpawnTrigger>();
        trigger.id = id;
        trigger.relatedDoors = new List<Transform> { new GameObject("door").transform };
        trigger.relatedDoors[0].position = new Vector3(0, 0, 30);
        trigger.enemySpawns = new List<EnemySpawn> { new EnemySpawn { type = EnemyType.E_NORMAL_1, count = count } };
        trigger.waveStartTrigger = new List<GameObject>();
        trigger.waveEndTrigger = new List<GameObject>();
        return trigger;
    }

    static void KillAll()
    {
        // The values are copied first, because each kill removes the enemy from the same table.
        foreach (Enemy enemy in GameApp.GetInstance().GetGameScene().GetEnemies().Values.ToList())
        {
            // 100000 damage is far over any hp here, so each call kills.
            enemy.OnHit(100000, false);
        }
    }

    static Dialog Talk(int mission, DialogEndAction end, params string[] lines)
    {
        // dialogId and relatedMission both take the mission id; each line becomes one DiaLogInfo.
        return new Dialog { dialogId = mission, relatedMission = mission, endAction = end, infos = lines.Select(l => new DiaLogInfo { content = l }).ToList() };
    }

    /// <summary>
    /// An NPC standing where the player is, so the player touches it on the first frame.
    /// </summary>
    static NPCBase Npc(int npcId, int bindMissionId, params Dialog[] dialogs)
    {
        GameObject go = new GameObject("Npc" + npcId);
        // Added while inactive so npcId, bindMissionId and walkSpeed are set before Awake runs on
        // activation.
        go.SetActive(false);
        go.AddComponent<Animation>().clips = new[] { new AnimationClip { name = "Idle01" }, new AnimationClip { name = "Run01" } };
        go.AddComponent<NPCDialog>().missionDialogs = dialogs.ToList();
        go.AddComponent<BoxCollider>().isTrigger = true;
        NPCBase npc = go.AddComponent<NPCBase>();
        npc.npcId = npcId;
        // -1 is used for NPCs with no mission; the escort test binds 3, and that NPC stays hidden
        // until mission 3 is current.
        npc.bindMissionId = bindMissionId;
        npc.walkSpeed = 3;
        go.SetActive(true);
        return npc;
    }

    static DialogPanel Panel
    {
        // GameObject.Find sees only active objects, and the name is the instantiated prefab's,
        // with "(Clone)".
        get { return GameObject.Find("UIDialog(Clone)").GetComponent<DialogPanel>(); }
    }

    static void Tap(DialogPanel panel)
    {
        // The panel ignores the event data here, so null stands for a tap anywhere.
        panel.OnPointerDown(null);
    }

    [Fact]
    public void KillingTheGoalCompletesMissionShowsRewardTipAndSavesNext()
    {
        EnemySpawnTrigger trigger = null;
        PlayLevel(() => trigger = Wave(0, 3));
        // Three E_NORMAL_1 kills finish mission 1; two seconds let all three spawn from the door.
        trigger.DoCreateEnemy();
        Host.Run(2);
        KillAll();
        Assert.Equal(2, Mission.id);
        Assert.Equal(2, PlayerPrefs.GetInt(SavedMissionKey));
        // The tip shows item id 1 and amount 100, mission 1's reward.
        Assert.Equal("获得物品:ID=1,数量=100", GameObject.Find("FlagText(Clone)").GetComponent<FlagText>().content.text);
    }

    [Fact]
    public void SavedTriggerMissionShowsItsObjectsAndItsClearedWaveMovesOnAndShowsTheEscortNpc()
    {
        PlayerPrefs.SetInt(SavedMissionKey, 2);
        EnemySpawnTrigger trigger = null;
        SceneMissionObjects objects = null;
        NPCBase escort = null;
        PlayLevel(() =>
        {
            trigger = Wave(1, 2);
            objects = new GameObject(SceneMissionObjects.Name).AddComponent<SceneMissionObjects>();
            objects.missionObjects = new List<GameObject> { new GameObject("gate"), new GameObject("bridge") };
            objects.missionObjects.ForEach(o => o.SetActive(false));
            escort = Npc(1, 3);
        });
        Assert.Equal(2, Mission.id);
        // Mission 2's objects are turned on when it is current: the first shows, the second stays
        // off.
        Assert.True(objects.missionObjects[0].activeSelf);
        Assert.False(objects.missionObjects[1].activeSelf);
        Assert.False(escort.gameObject.activeSelf);

        trigger.DoCreateEnemy();
        Host.Run(2);
        KillAll();
        Assert.Equal(3, Mission.id);
        // The escort NPC bound to mission 3 shows once that mission becomes current.
        Assert.True(escort.gameObject.activeSelf);
    }

    [Fact]
    public void WaveKilledDuringItsLastSpawnWaitStillClearsTheMission()
    {
        PlayerPrefs.SetInt(SavedMissionKey, 2);
        EnemySpawnTrigger trigger = null;
        PlayLevel(() => trigger = Wave(1, 1));
        trigger.DoCreateEnemy();
        // Killed 0.1 s in, before the wave's spawn wait ends; the wave must still finish and
        // report its trigger id.
        Host.Run(0.1f);
        KillAll();
        Host.Run(1);
        Assert.Equal(3, Mission.id);
    }

    [Fact]
    public void LastMissionPaysItsPrizeAndStaysCurrent()
    {
        PlayerPrefs.SetInt(SavedMissionKey, 4);
        Dialog dialog = Talk(4, DialogEndAction.None, "Thank you", "Take this");
        dialog.infos[1].getPrize = true;
        PlayLevel(() => Npc(1, -1, dialog));
        Tap(Panel);
        Assert.Equal(4, Mission.id);
        // Mission 4 has no next one, so neither the current nor the saved id moves on.
        Assert.Equal(4, PlayerPrefs.GetInt(SavedMissionKey));
        Assert.Equal("获得物品:ID=1,数量=500", GameObject.Find("FlagText(Clone)").GetComponent<FlagText>().content.text);
    }

    [Fact]
    public void TouchingNpcOpensDialogTapsAdvanceLinesAndPrizeLineMovesMission()
    {
        Dialog dialog = Talk(1, DialogEndAction.None, "Help us", "Take this");
        dialog.infos[1].getPrize = true;
        PlayLevel(() => Npc(1, -1, dialog));
        DialogPanel panel = Panel;
        Assert.Equal("Help us", panel.content.text);
        Tap(panel);
        // The mission moves as the prize line is shown, not when it is tapped away.
        Assert.Equal("Take this", panel.content.text);
        Assert.Equal(2, Mission.id);
        Tap(panel);
        // A tap on the last line closes the panel.
        Assert.False(panel.gameObject.activeSelf);
    }

    [Fact]
    public void AsideLinesShowOneASecondThenHide()
    {
        Dialog aside = Talk(1, DialogEndAction.None, "It is quiet", "Too quiet");
        aside.isAside = true;
        PlayLevel(() => Npc(1, -1, aside));
        SideTipPanel tip = GameObject.Find("UISideTip(Clone)").GetComponent<SideTipPanel>();
        Assert.Equal("It is quiet", tip.content.text);
        // 1.1 s is just past one second, so the second line is up.
        Host.Run(1.1f);
        Assert.Equal("Too quiet", tip.content.text);
        Host.Run(1);
        Assert.False(tip.gameObject.activeSelf);
    }

    [Fact]
    public void EscortNpcWalksWaitsForItsWaveAndReportsCheckpoint()
    {
        PlayerPrefs.SetInt(SavedMissionKey, 3);
        NPCBase npc = null;
        EnemySpawnTrigger trigger = null;
        PlayLevel(() =>
        {
            // Ending the dialog with ActiveSelf starts the NPC on its path.
            npc = Npc(1, 3, Talk(3, DialogEndAction.ActiveSelf, "Follow me"));
            trigger = Wave(5, 1);
            NpcPathPoint stop = new GameObject("stop").AddComponent<NpcPathPoint>();
            stop.transform.position = new Vector3(0, 0, 3);
            stop.arriveState = NPCSTATE.Wait;
            // Arriving here makes the NPC wait while this trigger's wave of one runs.
            stop.enemySpawnTrigger = trigger;
            NpcPathPoint end = new GameObject("end").AddComponent<NpcPathPoint>();
            end.transform.position = new Vector3(0, 0, 6);
            end.arriveState = NPCSTATE.Walk;
            // Reaching this point reports mission 3 done, which makes mission 4 current and saved.
            end.relativeMissionID = 3;
            end.leaveState = NPCSTATE.Idle;
            npc.pathPoints = new List<NpcPathPoint> { stop, end };
        });
        Tap(Panel);
        Assert.Equal(NPCSTATE.Walk, npc.state);
        Host.Run(3);
        Assert.Equal(NPCSTATE.Wait, npc.state);
        // At walkSpeed 3 the 3 m to the stop take about one second; checked within 0.3 m.
        Assert.Equal(3, npc.transform.position.z, 0.3f);
        Assert.Single(GameApp.GetInstance().GetGameScene().GetEnemies());
        KillAll();
        Host.Run(2);
        Assert.Equal(6, npc.transform.position.z, 0.3f);
        Assert.Equal(4, Mission.id);
        Assert.Equal(4, PlayerPrefs.GetInt(SavedMissionKey));
    }

    [Fact]
    public void NpcStopsAfterItsLastPointWhetherPassedOrLeftWalking()
    {
        NPCBase passes = null, leaves = null;
        PlayLevel(() =>
        {
            passes = Npc(1, -1);
            leaves = Npc(2, -1);
            foreach (NPCBase npc in new[] { passes, leaves })
            {
                NpcPathPoint end = new GameObject("end").AddComponent<NpcPathPoint>();
                end.transform.position = new Vector3(0, 0, 3);
                // One NPC is told to go Idle at its last point and the other to keep walking.
                end.arriveState = npc == passes ? NPCSTATE.Idle : NPCSTATE.Walk;
                npc.pathPoints = new List<NpcPathPoint> { end };
            }
        });
        passes.DoActive();
        leaves.DoActive();
        Host.Run(2);
        Assert.Equal(NPCSTATE.Idle, passes.state);
        Assert.Equal(NPCSTATE.Idle, leaves.state);
        // The one left walking also stopped at z 3 instead of walking past.
        Assert.Equal(3, leaves.transform.position.z, 0.3f);
    }

    [Fact]
    public void FloatingTipRisesFadesAndGoes()
    {
        // No level is loaded; the tip is shown straight from GameApp.
        GameApp.GetInstance().ShowTip("+100");
        FlagText text = GameObject.Find("FlagText(Clone)").GetComponent<FlagText>();
        float y = text.transform.localPosition.y;
        Assert.Equal("+100", text.content.text);
        Host.Run(1.5f);
        Assert.True(text.transform.localPosition.y > y);
        // Part way through, the alpha is strictly between fully shown and gone.
        Assert.InRange(text.canvasGroup.alpha, 0.01f, 0.99f);
        Host.Run(0.6f);
        // Unity's == reports a destroyed object as null, so the tip destroyed itself by 2.1 s.
        Assert.True(text == null);
    }

    [Fact]
    public void OnlyTheGoalCountsAndTheMissionCompletesExactlyAtIt()
    {
        MissionMgr missions = Singleton<MissionMgr>.Instance;
        // Init sets up missions with no scene, so only the calls below move them.
        missions.Init();
        missions.SetEnemyDie(EnemyType.E_DOG);
        missions.SetEnemySpawnOver(1);
        // A dog kill, trigger 1 and escort 3 are all ignored while mission 1 wants E_NORMAL_1
        // kills.
        missions.SetConvoyNpcOver(3);
        missions.SetEnemyDie(EnemyType.E_NORMAL_1);
        missions.SetEnemyDie(EnemyType.E_NORMAL_1);
        Assert.Equal(1, Mission.id);
        // The third goal kill completes mission 1; two were not enough.
        missions.SetEnemyDie(EnemyType.E_NORMAL_1);
        Assert.Equal(2, Mission.id);
        missions.SetEnemySpawnOver(0);
        missions.SetEnemyDie(EnemyType.E_NORMAL_1);
        Assert.Equal(2, Mission.id);
        // Mission 2 ignores trigger 0 and kills, and completes on trigger 1, which is saved as 3.
        missions.SetEnemySpawnOver(1);
        Assert.Equal(3, Mission.id);
        Assert.Equal(3, PlayerPrefs.GetInt(SavedMissionKey));
    }

    [Fact]
    public void DialogEndActionsMoveMissionShowNextDialogAndChangeScene()
    {
        PlayLevel(() => Npc(1, -1, Talk(1, DialogEndAction.ChangeMission, "Go"), Talk(2, DialogEndAction.ChangeScene, "Off you go")));
        DialogPanel panel = Panel;
        Tap(panel);
        Assert.Equal(2, Mission.id);
        // After ChangeMission the NPC's dialog for mission 2 is shown next.
        Assert.Equal("Off you go", panel.content.text);
        Tap(panel);
        Host.Frame();
        // ChangeScene reloads the same level, so the builder ran a second time.
        Assert.Equal(2, levelLoads);
        Assert.Equal("Zombie3D_1_1", Application.loadedLevelName);
    }
}
