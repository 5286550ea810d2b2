using System.Collections.Generic;
using Core.NavMeshPlus;
using EventTriggerSystem;
using UnityEngine;
using Xunit;

// The engine stand-in is one world for the whole run (objects, frame clock), so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The battle: event triggers, grid path search, tutorial steps, unit states, waves.</summary>
[Collection("Engine")]
public class BattleTests : System.IDisposable
{
    // What a battle leaves in the game's singletons (a stage's exit clears most of it; the tests leave no stage):
    // taken back after each test, so that the tests, here and in the other parts, do not depend on their order.
    readonly Teldetec.COMMON.eBattleRoomType _roomType = User.Instance.eRoomType;
    readonly int _scenario = SpawnManager.Instance.CurrentScenarioID, _map = SpawnManager.Instance.CurrentBattleMapID,
        _floor = SpawnManager.Instance.CurrentFloorUnique, _randomMap = User.Instance.RandomMapIndex;

    public void Dispose()
    {
        PROTOCOL.BaseNet_Game.GetInstance().Quit();
        ActorManager.Instance.RemoveAll();
        ActorCreateAgent.PreLoadEnemy = false;
        User.Instance.HerosInvetory.InitHeroInfo();
        User.Instance.m_EventTrigger.Init();
        User.Instance.IsNewGameName = false;
        User.Instance.IsAutoBattle = Teldetec.COMMON.BATTLE_AUTOTYPE.NONE;
        User.Instance.SetUserSubData(Teldetec.COMMON.eUSERSUBDATA_TYPE.OPTIONMASK, 0);    // the player's auto setting
        EventManager.Instance.InitEventData();
        User.Instance.eRoomType = _roomType;
        SpawnManager.Instance.CurrentScenarioID = _scenario;
        SpawnManager.Instance.CurrentBattleMapID = _map;
        SpawnManager.Instance.CurrentFloorUnique = _floor;
        User.Instance.RandomMapIndex = _randomMap;
        Application.platform = RuntimePlatform.Android;
        NrAttemptLogin.IsAttemptLogin = false;    // a finish sent while the game server was away starts a new login
        PlayerLoop.Reset();
    }

    // ---------------------------------------------------------------- event triggers

    const string DelayTrigger =
        "<EventTriggers>" +
        "<Trigger Name=\"wait\" Enable=\"True\" TriggerAlways=\"False\">" +
        "<Event Type=\"Event_Loop\" />" +
        "<Action Type=\"Action_DelayTime\"><Field Name=\"DelayTime\" Value=\"0.5\" /></Action>" +
        "</Trigger>" +
        "</EventTriggers>";

    static EventKind Kind(int episode, int number)
    {
        EventKind kind = new EventKind();
        kind.SetEventKind(episode, number);
        return kind;
    }

    // Starts a trigger of the tutorial step named and gives the list that gets the trigger once it has ended.
    static List<EventTrigger> StartTutorialStep(string step)
    {
        EventTriggerManager manager = EventTriggerManager.Instance;
        manager.InitEventData();
        EventKind kind = Kind(0, 1);
        manager.AddTriggerGroup(kind, EventTriggerEditUtil.LoadText(
            "<EventTriggers><Trigger Name=\"step\" Enable=\"True\"><Event Type=\"Event_Loop\" />" +
            "<Action Type=\"Action_TutorialStep\"><Field Name=\"Step\" Value=\"" + step + "\" /></Action></Trigger></EventTriggers>"));
        List<EventTrigger> ended = new List<EventTrigger>();
        manager.onTriggerEnd = t => ended.Add(t);
        manager.onTriggerStart = null;
        manager.onTriggerEvent = null;
        manager.SetActive(kind, true);
        manager.OnEvent(0, typeof(Event_Loop));
        return ended;
    }

    [Fact]
    public void EventTrigger_GameEventStartsTheTriggerAndItsActionsRunFrameByFrameToTheEnd()
    {
        PlayerLoop.Reset();
        EventTriggerManager manager = EventTriggerManager.Instance;
        manager.InitEventData();
        EventKind kind = Kind(1, 1);
        Assert.True(manager.AddTriggerGroup(kind, EventTriggerEditUtil.LoadText(DelayTrigger)));

        List<EventTrigger> ended = new List<EventTrigger>();
        manager.onTriggerEnd = t => ended.Add(t);
        manager.onTriggerStart = null;
        manager.onTriggerEvent = null;
        manager.SetActive(kind, true);

        manager.OnEvent(1, typeof(Event_Loop));
        Assert.True(manager.IsTriggerAction());

        float start = Time.time;
        Assert.True(PlayerLoop.RunUntil(() => { manager.Update(); return ended.Count > 0; }, 100));
        Assert.Equal("wait", ended[0].Name);
        Assert.InRange(Time.time - start, 0.45f, 0.7f);
        Assert.False(manager.IsTriggerAction());
    }

    [Fact]
    public void EventTrigger_EventsOfAnotherEpisodeAndPausedEventsStartNothing()
    {
        PlayerLoop.Reset();
        EventTriggerManager manager = EventTriggerManager.Instance;
        manager.InitEventData();
        EventKind kind = Kind(2, 1);
        manager.AddTriggerGroup(kind, EventTriggerEditUtil.LoadText(DelayTrigger));
        manager.onTriggerEvent = null;
        manager.SetActive(kind, true);

        manager.OnEvent(3, typeof(Event_Loop));
        Assert.False(manager.IsTriggerAction());

        manager.EventPause(true);
        manager.OnEvent(2, typeof(Event_Loop));
        Assert.False(manager.IsTriggerAction());

        manager.EventUnPause();
        manager.OnEvent(2, typeof(Event_Loop));
        Assert.True(manager.IsTriggerAction());
    }

    [Fact]
    public void EventTrigger_FileKeepsItemFieldsAndUnknownItemsAreLeftOut()
    {
        EventTrigger[] triggers = EventTriggerEditUtil.LoadText(
            "<EventTriggers><Trigger Name=\"a\">" +
            "<Action Type=\"Action_DelayTime\"><Field Name=\"DelayTime\" Value=\"1.25\" /></Action>" +
            "<Action Type=\"Action_NoSuchThing\" />" +
            "</Trigger></EventTriggers>");

        Assert.Single(triggers);
        Assert.Single(triggers[0].ActionList);
        Assert.Equal(1.25f, ((Action_DelayTime)triggers[0].ActionList[0]).DelayTime);
        Assert.Null(EventTriggerEditUtil.LoadText("<EventTriggers><Trigger"));
    }

    // ---------------------------------------------------------------- grid path search

    // 8 x 8 cells of 1 m; a wall on x = 3 from y = 0 to y = 6 leaves a gap at the top row.
    static GridCells MakeGrid(string name)
    {
        GridCells cells = new GridCells();
        cells.sideLength = 8;
        cells.cellSize = 1f;
        cells.groupName = name;
        cells.cells = new GridCell[64];
        for (int i = 0; i < 64; ++i)
        {
            cells.cells[i] = new GridCell();
            cells.cells[i].isNavigable = !(i % 8 == 3 && i / 8 < 7);
        }
        cells.InitializeGridCell(0, 4);
        cells.InitializeRuntimeData();
        NavGridMain.AddContext(cells);
        NavGridSearch.expectedSearchDepth = 64;
        NavGridSearch.InitializeStaticData();
        return cells;
    }

    [Fact]
    public void NavGrid_PathGoesAroundTheWallThroughTheGap()
    {
        GridCells cells = MakeGrid("battle-path");
        Stack<Vector3> detours = new Stack<Vector3>();
        Point end = new Point(0, 0);

        bool found = NavGridMain.FindPath(new Vector3(1.5f, 0f, 1.5f), new Vector3(6.5f, 0f, 1.5f), AgentSearchAlgorithm.AStar, 0, detours, false, ref end);

        Assert.True(found);
        Assert.NotEmpty(detours);
        float top = 0f;
        foreach (Vector3 p in detours)
        {
            Point pnt;
            Assert.True(cells.GetGridCoord(p.x, p.z, out pnt));
            Assert.True(cells.GetNavigable(pnt));
            top = Mathf.Max(top, p.z);
        }
        Assert.True(top >= 7f);
    }

    [Fact]
    public void NavGrid_StandingActorBlocksItsCellUntilItMovesOn()
    {
        MakeGrid("battle-obstacle");
        GameObject go = new GameObject("actor");
        go.transform.position = new Vector3(5.5f, 0f, 5.5f);
        NavGridWideObstacle obstacle = go.AddComponent<NavGridWideObstacle>();

        Assert.True(obstacle.GetEnableObstacle(go.transform.position));
        obstacle.EnableObstacle(true);
        Assert.False(obstacle.GetEnableObstacle(go.transform.position));
        obstacle.EnableObstacle(false);
        Assert.True(obstacle.GetEnableObstacle(go.transform.position));
        Assert.False(obstacle.GetEnableObstacle(new Vector3(3.5f, 0f, 2.5f)));
    }

    // ---------------------------------------------------------------- waves

    [Fact]
    public void Waves_WaveFileGivesEachWaveItsWaysAndEnemies()
    {
        string text =
            "[Table]\n" +
            "0\t0\t0\t0\t1\t0\t1001\t3\t5\t1\t12\t0\t1\tnone\t0\t0\t0\t0\t0\t0\t0\t0\t0\t500\n" +
            "0\t1\t0\t0\t2\t0\t1002\t2\t5\t1\t13\t0\t1\tnone\t0\t0\t0\t0\t0\t0\t0\t0\t0\t500\n" +
            "1\t0\t0\t0\t3\t0\t2001\t1\t9\t2\t20\t2\t2\tbox\t0\t0\t0\t0\t0\t0\t0\t0\t0\t9000\n";
        ValtaNix.NDataReader dr = new ValtaNix.NDataReader();
        Assert.True(dr.LoadFrom(text));

        Assert.True(WaveManager.Instance.Load(901, 1, 1, 1, dr));
        WaveUnit unit = WaveManager.Instance.GetWaveUnit(901, 1, 1, 1);

        Assert.Equal(2, unit.WAVE_COUNT);
        Assert.Equal(2, unit.GetWaveList(0).Count());
        Wave.EnemyInfo second = unit.GetWaveList(0).GetWave(1).GetEnemyInfo(0);
        Assert.Equal(1002, second.ENEMY_KIND);
        Assert.Equal(2, second.ENEMY_COUNT);
        Wave.EnemyInfo boss = unit.GetWaveList(1).GetWave(0).GetEnemyInfo(0);
        Assert.Equal(2, boss.ENEMY_CreateTime);
        Assert.Equal("box", boss.Drop_Item);
        Assert.Null(unit.GetWaveList(2));
        Assert.Null(WaveManager.Instance.GetWaveUnit(901, 1, 1, 2));
    }

    // ---------------------------------------------------------------- unit states

    [Fact]
    public void UnitStates_ChangeLeavesTheOldStateAndAStateMayMoveOnFromItsEnter()
    {
        List<string> log = new List<string>();
        SPU.Plugins.StateDelegate moveTo;
        SPU.Plugins.StateDelegate stay = new SPU.Plugins.StateDelegate(1, lists => log.Add("enter stay"), () => { log.Add("update stay"); return true; }, () => log.Add("exit stay"));
        SPU.Plugins.StateDelegate attack = new SPU.Plugins.StateDelegate(2, lists => { log.Add("enter attack " + lists[0]); }, null, () => log.Add("exit attack"));
        moveTo = new SPU.Plugins.StateDelegate(4, lists => log.Add("enter move"), () => { log.Add("update move"); return true; }, null);
        SPU.Plugins.StateDelegate reserve = new SPU.Plugins.StateDelegate(3, lists => { log.Add("enter reserve"); unit.ChageState(moveTo); }, null, () => log.Add("exit reserve"));

        unit = new SPU.Plugins.StateProcessUnit(stay);
        unit.Update();
        unit.ChageState(attack, 7);
        unit.ChageState(reserve);
        unit.Update();

        Assert.Equal(new[] { "update stay", "exit stay", "enter attack 7", "exit attack", "enter reserve", "exit reserve", "enter move", "update move" }, log);
    }
    SPU.Plugins.StateProcessUnit unit;

    // Job: a unit's state machine - an enemy of the wave stands (STAY) until it is killed; dying moves it to DIE,
    // which counts the kill of its kind for the battle result once, however often it is told to die.
    [Fact]
    public void UnitStates_EnemyKilledGoesFromStayToDieAndCountsOneKillOfItsKind()
    {
        TableCharInfo.Instance.LoadTXT(System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources") + "/", "ndt/charinfo");
        new GameObject("_Battle", typeof(Battle));
        Battle.Instance.BattleInit(1, 1, 1, 1);
        Actor goblin = Actor.CreateActor(2001, new GameObject("wave"), Vector3.zero, false, 5, 1, 0, Teldetec.COMMON.eAllyType.eAllyType_Ally2);
        goblin.gameObject.AddComponent<CapsuleCollider>();
        MonoSPU_Single spu = goblin.gameObject.AddComponent<MonoSPU_Single>();
        Assert.Equal(MonoSPU_Single.eStateID.STAY, spu.StateID);

        spu.SetDie();
        spu.SetDie();

        Assert.Equal(MonoSPU_Single.eStateID.DIE, spu.StateID);
        Assert.True(goblin.PlayData.isDie());
        Assert.False(goblin.GetCapsuleCollider().enabled);
        Teldetec.COMMON.CKILL_MONSTER_INFO[] kills = new Teldetec.COMMON.CKILL_MONSTER_INFO[30];
        for (int i = 0; i < 30; ++i) kills[i] = new Teldetec.COMMON.CKILL_MONSTER_INFO();
        Battle.Instance.GetKillMonInfo(ref kills);
        Assert.Equal(2001, kills[0].i32CharKind);
        Assert.Equal(1L, kills[0].i64KillCount);
        Assert.Equal(1L, Battle.Instance.i64TotalKillCount);
        Object.DestroyImmediate(Battle.Instance.gameObject);
    }

    // ---------------------------------------------------------------- skills, damage and passives

    // A passive that works while its owner's HP is under a share of its max HP (PassiveManager.PassiveMySelfHp, run
    // after each hit) gives its buff once while the HP stays under and takes it back when the HP is over again.
    [Fact]
    public void Passive_LowHpBuffIsGivenOnceUnderItsShareAndTakenBackAbove()
    {
        TableCharInfo.Instance.LoadTXT(System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources") + "/", "ndt/charinfo");
        Actor knight = Actor.CreateActor(1001, new GameObject("party"), Vector3.zero, false, 5, 1, 0, User.Instance.MyAllyType);
        knight.PlayData.SetDescriptionToPlayData(1001, null);
        knight.PlayData.MAX_HP = 1000;
        Teldetec.COMMON.cl_PASSIVE_SKILL passive = knight.m_BattlePassiveSkill.PassiveSkill[0];
        passive.i64Unique = 501;
        passive.byMainCondition_Type = Teldetec.COMMON.PassiveConditionType.COND_HP_DOWN_MYSELF;
        passive.fMainCondition_Value = 30f;
        passive.byTargetType = Teldetec.COMMON.PassiveTargetType.MYSELF;
        passive.fApplyTime = -1f;
        passive.fP_Critical = 15f;
        PassiveManager passives = foundation.NrTSingleton<PassiveManager>.Instance;

        knight.PlayData.HP = 250;
        passives.PassiveMySelfHp(knight);
        passives.PassiveMySelfHp(knight);
        Assert.Equal(15f, knight.PlayData.BUFF_P_Critical);

        knight.PlayData.HP = 400;
        passives.PassiveMySelfHp(knight);
        Assert.Equal(0f, knight.PlayData.BUFF_P_Critical);
        Assert.False(passive.bCheckApply);
    }

    // ---------------------------------------------------------------- lobby quality setting

    // Job: entering the lobby shows its own shadow and hides the team edit's shadow and wind; a hidden one
    // (no longer found by name) comes back when the team edit screen opens.
    [Fact]
    public void LobbyQualitySettingShowsOnlyTheShadowAndWindOfTheMapShown()
    {
        QualityManager quality = foundation.NrTSingleton<QualityManager>.Instance;
        quality.Initialize();
        quality.ClearEnvironment();
        GameObject map = new GameObject("@map");
        GameObject lobbyShadow = new GameObject("shadow");
        lobbyShadow.transform.parent = map.transform;
        GameObject mapEdit = new GameObject("@map_edit");
        GameObject editShadow = new GameObject("shadow");
        editShadow.transform.parent = mapEdit.transform;
        GameObject editWind = new GameObject("wind");
        editWind.transform.parent = mapEdit.transform;

        quality.ShowEnvironmentShadow(QualityManager.eShadow.TEAM_EDIT, false);
        quality.ShowEnvironmentWind(QualityManager.eWind.TEAM_EDIT, false);
        quality.ShowEnvironmentShadow(QualityManager.eShadow.LOBBY, true);
        Assert.True(lobbyShadow.activeSelf);
        Assert.False(editShadow.activeSelf);
        Assert.False(editWind.activeSelf);

        quality.ShowEnvironmentShadow(QualityManager.eShadow.TEAM_EDIT, true);
        quality.ShowEnvironmentShadow(QualityManager.eShadow.LOBBY, false);
        Assert.True(editShadow.activeSelf);
        Assert.False(lobbyShadow.activeSelf);

        quality.ClearEnvironment();
        Object.DestroyImmediate(map);
        Object.DestroyImmediate(mapEdit);
    }

    // ---------------------------------------------------------------- camera shake

    [Fact]
    public void CameraShake_ShakeFadesAndPutsTheCameraBackAndAWeakerOneDoesNotCutIn()
    {
        PlayerLoop.Reset();
        GameObject cam = new GameObject("Main Camera");
        CameraShake shake = cam.AddComponent<CameraShake>();
        shake.ShakeInit();

        shake.Shaking(CameraShake.eShakingPower.HIGH, true, CameraShake.eShakeRot.Rot_X, 2);
        Assert.True(shake.HitMyChar);
        PlayerLoop.RunFrames(3);
        Assert.NotEqual(Quaternion.identity, cam.transform.localRotation);

        shake.Shaking(CameraShake.eShakingPower.LOW, false);
        Assert.True(shake.HitMyChar);

        PlayerLoop.RunFrames(30);
        Assert.False(shake.HitMyChar);
        Assert.Equal(Quaternion.identity, cam.transform.localRotation);
    }

    // ---------------------------------------------------------------- world boss cut scenes

    // Job: raid stage - the world boss's phase change (MonoSPU_Single.RaidWarp puts the action on the main camera)
    // plays the map's own phase cut scene under the production fog, then turns the camera back onto the player's hero.
    [Fact]
    public void CutScene_WorldBossPhasePlaysTheMapsSceneThenBringsTheCameraBackToTheHero()
    {
        PlayerLoop.Reset();
        TableEffect_Unit.Instance.LoadTXT(Root, "ndt/effect_unit");
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<CameraShake>();
        cam.AddComponent<CameraBattle>();
        new GameObject("GroupCenter", typeof(GroupCenter));
        StgFogControll fog = new GameObject("@map").AddComponent<StgFogControll>();
        SpawnManager.Instance.CurrentBattleMapID = 5010;
        User.Instance.eRoomType = Teldetec.COMMON.eBattleRoomType.eBattleRoomType_NONE;    // the phase action alone, no battle room
        Actor hero = Actor.CreateActor(new GameObject("party"), new Vector3(10f, 0f, 20f), "hero");
        hero.PlayData.HP = 100;
        User.Instance.FocusUnique = 4242;
        ActorManager.Instance.AddActor(hero, User.Instance.MyAllyType, 4242);

        cam.AddComponent<WorldBoss_PhaseAction>();
        new GameObject("UIBattle", typeof(UIBattle));
        PlayerLoop.RunFrames(2);

        Assert.Equal(500f, Camera.main.farClipPlane);
        Assert.Equal(fog.ProductionFogEnd, RenderSettings.fogEndDistance);
        Assert.NotNull(CutSceneManager.Instance.transform.Find(Define.eCutScene.CutScene_WorldRaid_FireDragon_Phase.ToString()));

        // the phase camera turns back to the hero, then the battle's auto camera follows the hero at its battle distance
        PlayerLoop.RunFrames(200);
        Assert.Equal(10f, cam.transform.position.x, 2);
        Assert.Equal(20f - CameraBattle.Instance.DEFAULT_DISTANCE, cam.transform.position.z, 2);
        ActorManager.Instance.RemoveAll();
    }

    // ---------------------------------------------------------------- tutorial steps

    // ---------------------------------------------------------------- battle stage

    static readonly string Root = System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources") + "/";

    // The tables StgInitialize reads that a battle stands on, the player's two heroes in the battle team, the
    // main camera (the map's navigation grid comes with its map, as the stage loads it).
    static void PrepareBattle(params int[] kinds)
    {
        PlayerLoop.Reset();
        ActorManager.Instance.RemoveAll();
        ActorCreateAgent.PreLoadEnemy = false;    // as the last battle stage's exit leaves it
        TutorialManager.Instance.Initialize();
        TsBundle.Option.SetProtocolRootPath(TsBundle.Protocol.FILE, Root);    // where the battle table reads its wave files
        TableCharInfo.Instance.LoadTXT(Root, "ndt/charinfo");
        TableCharAniInfo.Instance.LoadTXT(Root, "ndt/charaniinfo");
        TableCharInfo.Instance.LoadAniInfo();
        TableCharAniHitTime.Instance.LoadTXT(Root, "ndt/char_hittime");
        TableBulletInfo.Instance.LoadTXT(Root, "ndt/bulletinfo");
        TableMonster_Detail.Instance.LoadTXT(Root, "ndt/monster_detail");
        TablePassive_Detail.Instance.LoadTXT(Root, "ndt/passive/passive_detail");
        TableBattle_Skill_Info.Instance.LoadTXT(Root, "ndt/battle_skill_info");
        TableBattle_Skill_Detail.Instance.LoadTXT(Root, "ndt/battle_skill_detail");
        TableBattle_Skill_Code.Instance.LoadTXT(Root, "ndt/battle_skill_code");
        TableBattle_Skill_Position.Instance.LoadTXT(Root, "ndt/battle_skill_position");
        TableBattle_Skill_Unlock.Instance.LoadTXT(Root, "ndt/battle_skill_unlock");
        TableHero_Detail.Instance.LoadTXT(Root, "ndt/hero_detail");
        TableLevel_Exp.Instance.LoadTXT(Root, "ndt/level_exp");
        TablePassive_Info.Instance.LoadTXT(Root, "ndt/passive/passive_info");
        TableBattle_Map_Area.Instance.LoadTXT(Root, "ndt/map/battle_map_area");
        TableBattle_Map_Info.Instance.LoadTXT(Root, "ndt/map/battle_map_info");
        TableBattleInfo.Instance.LoadTXT(Root, "ndt/battle/battle_info");
        TableEffect_Unit.Instance.LoadTXT(Root, "ndt/effect_unit");
        TableCombination_Skill.Instance.LoadTXT(Root, "ndt/combination_skill");
        WaveManager.Instance.LoadFile(1, 1, 1, 1, "battle/scenario_normal/level_1_1_1");

        User.Instance.UserID = 5001;
        User.Instance.HerosInvetory.InitHeroInfo();
        cl_BATTLESTATE_HERO team = new cl_BATTLESTATE_HERO();
        team.BattlestateType = (int)Teldetec.COMMON.eBattleStateType.eBattleStateType_SingleBattle;
        for (int i = 0; i < kinds.Length; ++i)
        {
            Teldetec.COMMON.clHeroInfo hero = new Teldetec.COMMON.clHeroInfo();
            hero.Kind = kinds[i];
            hero.i64HeroID = 11 + i;
            hero.iGrade = 1;
            hero.byRarity = 1;
            hero.i16Level = 10;
            User.Instance.HerosInvetory.SetHero(hero);
            team.i64HeroID[i] = hero.i64HeroID;
        }
        User.Instance.HerosInvetory.SET_BATTLESTATE_HERO(team);
    }

    // The game server's answer to the room creation of a story map's floor (its area 1).
    static PROTOCOL.GAME.GS_BATTLE_ROOM_CREATE_ACK RoomCreated(int map, int floor)
    {
        PROTOCOL.GAME.GS_BATTLE_ROOM_CREATE_ACK ack = new PROTOCOL.GAME.GS_BATTLE_ROOM_CREATE_ACK();
        ack.i32result = (int)eRESULT.R_OK;
        ack.i64Battleunique = 77;
        ack.ScenarioID = 1;
        ack.BattleMapID = map;
        ack.FloorUnique = floor;
        ack.DifficultyLevel = 1;
        ack.i32RandomMapIndex = 1;
        return ack;
    }

    // From the game's start (login, lobby) the lobby's story button opens the stage select on the first episode's floors
    // (the third, its final boss's, drawn as a boss stage), whose second stage's icon (Green Field, floor 2) opens the
    // entry form (its title the stage and difficulty, the stage's quest, its repeat reward that the game server's count
    // of plays has reached, its drops); its start asks the game server for the room, whose answer takes the game into
    // StgBattle; frames run until the first wave stands on the map and the battle clock runs. Returns the enemies' list
    // (the caller ends the run with FromStart.Reset()).
    internal static List<Actor> EnterFirstStage()
    {
        return EnterStage(2, 1, 2, FromStart.Hero(11, 1001, 10), FromStart.Hero(12, 1002, 10));    // Green Field, floor 2
    }

    // The same with the team of the heroes given, into the stage of the battle table's row on the map's floor: a floor
    // of the first episode by its icon, another episode's stage as the game's shortcuts (guide quests) enter it.
    internal static List<Actor> EnterStage(short row, int map, int floor, params Teldetec.COMMON.clHeroInfo[] heroes)
    {
        return EnterStage(false, row, map, floor, heroes);
    }

    // The same, and with repeat the stage cleared with three stars, which lets the entry form's repeat button start it.
    static List<Actor> EnterStage(bool repeat, short row, int map, int floor, params Teldetec.COMMON.clHeroInfo[] heroes)
    {
        FromStart.ToLobby("Rika", 1000, heroes);
        PROTOCOL.GAME.GS_COMPLETEDUNGEON_DATA_NFY played = new PROTOCOL.GAME.GS_COMPLETEDUNGEON_DATA_NFY();    // the stage played often enough for its repeat reward
        played._BattleRepeatRewardInfo[0].i16RepeatGroupIndex = row;
        played._BattleRepeatRewardInfo[0].i16RepeatCount = 10;
        played.subPacketCnt = repeat ? 1 : 0;
        FromStart.Send(PROTOCOL.GAME.ID.ePACKET_ID.GS_COMPLETEDUNGEON_DATA_NFY, repeat ? new object[] { played, new Teldetec.COMMON.clCOMPLETEDUNGEON_DATA { i16Index = row, byRankPoint = 3 } } : new object[] { played });
        Assert.True(FromStart.RunUntil(() => User.Instance.GetBattleRepeatReward(row).i16RepeatCount == 10 && (User.Instance.GetCompleteDungeon(row) != null) == repeat));
        UIForm.FindControl(UIFormManager.Instance.FindUIForm<UILobbyMain>("Lobby_Main3").transform, "Btn_Start_Story").GetComponent<UIButton>().OnClick();
        UIBattleStageSelect select = null;
        Assert.True(FromStart.RunUntil(() => (select = UIFormManager.Instance.FindUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect")) != null && select.Visible), FromStart.Stages());
        UIDungeonIcon[] stages = select.GetComponentsInChildren<UIDungeonIcon>();
        Assert.Equal(new[] { 1, 2, 3 }, System.Array.ConvertAll(stages, stage => stage.FloorID));    // Green Field's floors
        Assert.True(UIForm.FindControl(stages[2].transform, "_tranBoss").gameObject.activeSelf);
        if (map == 1)
            stages[floor - 1].BtnClick_OnUIButtonClick();
        else
            select.BtnClick_EnterStage(row);
        UIEnterBattle_Scenario enter = UIFormManager.Instance.FindUIForm<UIEnterBattle_Scenario>("Battle_Enter_Select2");
        Assert.EndsWith(" " + (map + 1) + "-" + floor + "(Normal)", UIForm.FindControl(enter.transform, "Label_Win_Title").GetComponent<UILabel>().text);    // its difficulty in the title
        Assert.NotEmpty(UIForm.FindControl(enter.transform, "Label_Quest_Name").GetComponent<UILabel>().text);    // the stage's quest
        Assert.Equal("10 / 10", UIForm.FindControl(enter.transform, "QuestRpt_Progress_Label").GetComponent<UILabel>().text);    // its repeat reward reached
        Assert.True(UIForm.FindControl(enter.transform, "Btn_GetReward").gameObject.activeSelf);
        Assert.Contains("Icon_Goblin_Fang", System.Array.ConvertAll(enter.GetComponentsInChildren<UIAcquirableItem>(true), item => item.GetComponentInChildren<UISprite>(true).spriteName));    // its drops after the exp and gold
        UIButton single = UIForm.FindControl(enter.transform, "Btn_Single_Enter").GetComponent<UIButton>();
        Assert.Equal("x 5", UIForm.FindControl(single.transform, "Label_Num").GetComponent<UILabel>().text);    // the will the stage takes
        UIForm.FindControl(enter.transform, repeat ? "Btn_Again" : "Btn_Single_Enter").GetComponent<UIButton>().OnClick();
        PROTOCOL.GAME.GS_BATTLE_ROOM_CREATE_REQ req = new PROTOCOL.GAME.GS_BATTLE_ROOM_CREATE_REQ();
        TKMarshal.DeSerialize(FromStart.Wait(FromStart.Server, (int)PROTOCOL.GAME.ID.ePACKET_ID.GS_ROOM_SCENARIO_CREATE_REQ).Body, 0, req);
        Assert.Equal(new int[] { 1, map, floor, 1 }, new int[] { req.ScenarioID, req.BattleMapID, req.FloorUnique, req.DifficultyLevel });
        Assert.False(single.isEnabled);    // not sent twice while the room is made
        FromStart.Send(PROTOCOL.GAME.ID.ePACKET_ID.GS_BATTLE_ROOM_CREATE_ACK, RoomCreated(map, floor));

        List<Actor> enemies = null;
        Assert.True(FromStart.RunUntil(() => BattleTimer.Instance.IsPlay() && !InHouse.Framework.StageAid.Progress.isWorking
            && (enemies = ActorManager.Instance.GetEnemyActorList(User.Instance.MyAllyType)).Count == 2, 900), FromStart.Stages());
        Assert.Equal("StgBattle", InHouse.Framework.StageSystem.GetCurrentStageName());
        return enemies;
    }

    // Frames run until the battle's result form shows (the finish answer came).
    static UIBattleFinishNormal_Renew ResultShown()
    {
        UIBattleFinishNormal_Renew result = null;
        Assert.True(FromStart.RunUntil(() => (result = UIFormManager.Instance.FindUIForm<UIBattleFinishNormal_Renew>("Battle_Normal_Finish2")) != null && result.Visible, 600), FromStart.Stages());
        return result;
    }

    // Job: a battle stage entered and played - from the game's start (login, lobby) as an account past the first episode
    // (whose battle room lasts its end time, PvEBattleRoomEndTime, before it is sent back to town) the lobby's story
    // button opens the stage select, whose second stage (floor 2) opens the entry form; its start asks the game server
    // for the room, whose answer takes the game into StgBattle on the map's own grid, which preloads the waves' enemies,
    // puts the team on the map and starts the waves and the battle clock; holding the attack button the leader kills the
    // goblins of the first wave, which brings on the ogre king's wave, and the battle ends won when the boss falls: the
    // finish goes to the game server with the time played, and its answer shows the won result with the reward (the gold
    // to the purse, two fangs and a sword to their bags, each in its slot and on its card with its name, the stage
    // cleared with three stars); the result's town button asks for the lobby room, whose answer takes the game back to
    // StgLobby and its main screen. There the stage select shows the episode's rank reward (the finish answer's stars)
    // and lists its rank rewards, its all-get button takes the repeat rewards the stage's plays reached, and the stage's
    // entry sweeps the three-star stage with the player's sweep tickets: the server's answer shows the sweep's reward.
    [Fact]
    public void Battle_RoomCreatedAnswerEntersStgBattleAndTheBattleIsWonWhenTheBossFalls()
    {
        try
        {
            FromStart.NextEvent = new Teldetec.COMMON.clEVENTTRIGGER_DATA { Episode = 2, EventIdx = 1 };    // past the first episode
            Teldetec.COMMON.clClient_Item_Info tickets = new Teldetec.COMMON.clClient_Item_Info();
            tickets.Item.i64ItemID = 900;
            tickets.Item.i32ItemUnique = 420056;
            tickets.Item.i64ItemNum = 5;
            tickets.Item.i16PosType = (short)Teldetec.COMMON.eITEM_POSTYPE.INVEN_NORMAL;
            tickets.Item.i16ItemPos = 5;
            FromStart.NextItems = new[] { tickets };
            Teldetec.COMMON.clHeroInfo knight = FromStart.Hero(11, 1001, 10);
            knight.i32FightPower = 1000;    // the stage's recommended battle power, as a sweep needs
            List<Actor> enemies = EnterStage(2, 1, 2, knight, FromStart.Hero(12, 1002, 10));
            Assert.Equal(3, ActorCreateAgent.LoadEnemyCount);
            Actor leader = ActorManager.Instance.GetActor(User.Instance.FocusUnique);
            Assert.Equal(1001, leader.PlayData.Kind);
            Assert.Equal(2, ActorManager.Instance.GetActorList(User.Instance.MyAllyType).Count);
            Assert.Equal(NavGridMain.GetWorldPosition(132), leader.Position);    // the map's entry cell on its grid
            UIBattle_Main main = ActorManager.Instance.GetUIBattle_Main;
            main.Btn_press(null, true);
            Assert.True(FromStart.RunUntil(() => Battle.Instance.i64TotalKillCount == 2 && enemies.Count == 3, 900));
            Assert.Equal(2101, enemies[2].PlayData.Kind);
            Assert.False(UIBattle.Instance.IsBattleFinish);

            main.Btn_press(null, true);    // the boss's bar reopened the battle screen, which lets the button go
            Assert.True(FromStart.RunUntil(() => UIBattle.Instance.IsBattleFinish, 900));
            Assert.True(UIBattle.Instance.FinishResult);
            Assert.Equal(MonoSPU_Single.eStateID.DIE, enemies[2].MonoSpuSingle.StateID);
            Assert.False(leader.PlayData.isDie());
            main.Btn_press(null, false);

            ServerStandIn.ReceivedPacket got = FromStart.Wait(FromStart.Server, (int)PROTOCOL.GAME.ID.ePACKET_ID.GS_SINGLE_BATTLE_FINISH_REQ);
            PROTOCOL.GAME.GS_SINGLE_BATTLE_FINISH_REQ finish = new PROTOCOL.GAME.GS_SINGLE_BATTLE_FINISH_REQ();
            TKMarshal.DeSerialize(got.Body, 0, finish);
            Assert.Equal(31, finish.iResult);
            Assert.True(finish.i64CompleteTime > 0);
            Assert.Equal(finish.i64CompleteTime, Battle.Instance.PlayTimeSec);

            long purse = User.Instance.Money();    // the purse before the pay
            PROTOCOL.GAME.GS_SINGLE_BATTLE_FINISH_ACK won = new PROTOCOL.GAME.GS_SINGLE_BATTLE_FINISH_ACK();
            won.iResult = 0;
            won.subPacketCnt = 3;
            won._CompleteDungeonData.i16Index = 2;
            won._CompleteDungeonData.byRankPoint = 3;
            won._ActionPower.i32ActionPower = 15;    // the will left (byActionPowerType 0: the story's)
            Teldetec.COMMON.cl_ITEM_DATA gold = new Teldetec.COMMON.cl_ITEM_DATA();
            gold.clItem.i32ItemUnique = 999999;
            gold.clItem.i64ItemNum = purse + 100;    // the purse after the pay, as the server counts it
            gold.bItemAdd = true;
            Teldetec.COMMON.cl_ITEM_DATA[] goods = { new Teldetec.COMMON.cl_ITEM_DATA(), new Teldetec.COMMON.cl_ITEM_DATA() };
            for (short i = 0; i < 2; i++)    // two fangs and a sword, each in the bag and slot the server gives it
            {
                goods[i].clItem.i64ItemID = 801 + i;
                goods[i].clItem.i32ItemUnique = i == 0 ? 10001 : 21001;
                goods[i].clItem.i64ItemNum = 2 - i;
                goods[i].clItem.i16PosType = i;    // the normal bag, the equipment bag
                goods[i].clItem.i16ItemPos = i;
                goods[i].bItemAdd = true;
            }
            won._ScenarioRankRewardInfo.i16RankGroupIndex = 1;    // the episode's rank group: 2 stars so far
            won._ScenarioRankRewardInfo.i32CurRankPoint = 2;
            won._BattleRepeatRewardInfo.i16RepeatGroupIndex = 2;    // the stage's repeat group, played the 10 times its reward needs
            won._BattleRepeatRewardInfo.i16RepeatCount = 10;
            FromStart.Send(PROTOCOL.GAME.ID.ePACKET_ID.GS_SINGLE_BATTLE_FINISH_ACK, won, gold, goods[0], goods[1]);
            UIBattleFinishNormal_Renew result = ResultShown();
            Assert.Equal(2, result.GetComponentsInChildren<UIBattleResult_Reward_Item>(true).Length);    // the fangs' and the sword's cards
            Assert.Equal(new[] { "1 [fff1da]Goblin Fang", "1 [fff1da]Iron Sword" }, System.Array.ConvertAll(result.GetComponentsInChildren<UIBattleRewardItem>(true),
                card => card.transform.Find("_goItem").childCount + " " + card.transform.Find("_labelItemName").GetComponent<UILabel>().text));
            Assert.Equal(purse + 100, User.Instance.Money());
            Assert.Equal("100", UIForm.FindControl(result.transform, "Reward_Gold/Gold_Label").GetComponent<UILabel>().text);
            Assert.Equal(2L, User.Instance.ItemInventory.GetItemNumByItemUnique(10001));
            Assert.Equal(1L, User.Instance.ItemInventory.GetItemNumByItemUnique(21001));
            Assert.Equal("Goblin Fang", foundation.NrTSingleton<ItemManager>.Instance.GetItemInfo(10001).strName);
            UIForm.FindControl(result.transform, "Btn_GoToTown").GetComponent<UIButton>().OnClick();
            FromStart.InLobby();

            UIForm.FindControl(UIFormManager.Instance.FindUIForm<UILobbyMain>("Lobby_Main3").transform, "Btn_Start_Story").GetComponent<UIButton>().OnClick();
            UIBattleStageSelect select = null;
            Assert.True(FromStart.RunUntil(() => (select = UIFormManager.Instance.FindUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect")) != null && select.Visible));
            // the stage select shows the episode's rank reward; its list button lists the episode's rank rewards
            Transform rank = UIForm.FindControl(select.transform, "DLG_Rank_Reward");
            Assert.Equal("2/3", UIForm.FindControl(rank, "Label_Progress_Info").GetComponent<UILabel>().text);
            UIForm.FindControl(rank, "Btn_RewardList").GetComponent<UIButton>().OnClick();
            Assert.Equal(3, UIFormManager.Instance.FindUIForm<UIScenarioRankReward>("Rank_RewardList").RewardList.Count);

            // its all-get button lists the repeat rewards by episode and difficulty; the first line's button takes them
            UIForm.FindControl(rank, "Btn_AllGet").GetComponent<UIButton>().OnClick();
            UILobbyStageSelectRewardList line = UIFormManager.Instance.FindUIForm<UILobbyStageSelectReward>("Lobby_StageSelect_Reward").GetComponentInChildren<UILobbyStageSelectRewardList>();
            Assert.Contains(line.GetComponentsInChildren<UILabel>(true), label => label.text == "Claim 1 rewards");
            line.GetComponentInChildren<UIButton>().OnClick();
            PROTOCOL.GAME.GS_BATTLE_REPEAT_REWARD_REQ take = new PROTOCOL.GAME.GS_BATTLE_REPEAT_REWARD_REQ();
            TKMarshal.DeSerialize(FromStart.Wait(FromStart.Server, (int)PROTOCOL.GAME.ID.ePACKET_ID.GS_BATTLE_REPEAT_REWARD_REQ).Body, 0, take);
            Assert.Equal((short)2, take.i16RepeatGroupIndex[0]);
            PROTOCOL.GAME.GS_BATTLE_REPEAT_REWARD_ACK taken = new PROTOCOL.GAME.GS_BATTLE_REPEAT_REWARD_ACK { i32Result = 0, i32Count = 1 };
            taken._BattleRepeatRewardInfo[0].i16RepeatGroupIndex = 2;
            taken._RewardItem[0] = goods[0];
            taken._RewardItem[0].clItem.i64ItemNum = 7;    // five more fangs
            FromStart.Send(PROTOCOL.GAME.ID.ePACKET_ID.GS_BATTLE_REPEAT_REWARD_ACK, taken);
            Assert.True(FromStart.RunUntil(() => User.Instance.ItemInventory.GetItemNumByItemUnique(10001) == 7));
            Assert.True(UIFormManager.Instance.FindUIForm<UIItemReward_View>("ItemReward_View").Visible);

            // the second stage's entry sweeps the three-star stage with the held tickets
            select.GetComponentsInChildren<UIDungeonIcon>()[1].BtnClick_OnUIButtonClick();
            UIEnterBattle_Scenario enter = UIFormManager.Instance.FindUIForm<UIEnterBattle_Scenario>("Battle_Enter_Select2");
            Assert.Equal("[ffffff]5/5", UIForm.FindControl(enter.transform, "Label_Battle_Clear_Num").GetComponent<UILabel>().text);
            UIForm.FindControl(enter.transform, "Btn_Battle_Clear_Start").GetComponent<UIButton>().OnClick();
            PROTOCOL.GAME.GS_SCENARIO_FREEPASS_REQ sweep = new PROTOCOL.GAME.GS_SCENARIO_FREEPASS_REQ();
            TKMarshal.DeSerialize(FromStart.Wait(FromStart.Server, (int)PROTOCOL.GAME.ID.ePACKET_ID.GS_ROOM_SCENARIO_QUICK_REQ).Body, 0, sweep);
            Assert.Equal(2, sweep.i16BattleIndex);
            FromStart.Send(PROTOCOL.GAME.ID.ePACKET_ID.GS_SCENARIO_FREEPASS_ACK, new PROTOCOL.GAME.GS_SCENARIO_FREEPASS_ACK { i32Result = 0, i32MaxCount = sweep.i32MaxCount, i16BattleIndex = 2 });
            UIFreePassResult reward = null;
            Assert.True(FromStart.RunUntil(() => (reward = UIFormManager.Instance.FindUIForm<UIFreePassResult>("Battle_Clear_Reward_Info")) != null && reward.Visible), FromStart.Stages());
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
        }
        finally
        {
            FromStart.Reset();
        }
    }

    // Job: a lost story battle - two level 1 heroes on Dark Forest 3 (its monsters of the stage's level 13) fall one
    // after the other, the partner coming in for the fallen leader: the retry popup shows (its retry acts only in
    // PvP); giving up sends the lost finish, whose answer shows the result and then the fail popup, whose shop button
    // takes the game back to town for the shop.
    [Fact]
    public void Battle_TeamThatFallsGetsTheRetryPopupAndGivingUpShowsTheFailPopup()
    {
        try
        {
            EnterStage(6, 2, 3, FromStart.Hero(11, 1001, 1), FromStart.Hero(12, 1002, 1));
            UIBattleFinish_FailRetryPopup retry = null;
            Assert.True(FromStart.RunUntil(() => (retry = UIFormManager.Instance.FindUIForm<UIBattleFinish_FailRetryPopup>("Battle_Fail_Result_Retry")) != null && retry.Visible, 3000), FromStart.Stages());
            Assert.True(ActorManager.Instance.GetActorList(User.Instance.MyAllyType).TrueForAll(hero => hero.PlayData.isDie()));
            Assert.False(UIBattle.Instance.FinishResult);
            UIForm.FindControl(retry.transform, "Btn_Retry").GetComponent<UIButton>().OnClick();
            Assert.True(retry.Visible);

            UIForm.FindControl(retry.transform, "Btn_GiveUp").GetComponent<UIButton>().OnClick();
            PROTOCOL.GAME.GS_SINGLE_BATTLE_FINISH_REQ finish = new PROTOCOL.GAME.GS_SINGLE_BATTLE_FINISH_REQ();
            TKMarshal.DeSerialize(FromStart.Wait(FromStart.Server, (int)PROTOCOL.GAME.ID.ePACKET_ID.GS_SINGLE_BATTLE_FINISH_REQ).Body, 0, finish);
            Assert.Equal(32, finish.iResult);    // lost
            Assert.False(retry.Visible);
            FromStart.Send(PROTOCOL.GAME.ID.ePACKET_ID.GS_SINGLE_BATTLE_FINISH_ACK, new PROTOCOL.GAME.GS_SINGLE_BATTLE_FINISH_ACK { iResult = 0 });
            UIBattleFinish_FailPopup fail = null;
            Assert.True(FromStart.RunUntil(() => (fail = UIFormManager.Instance.FindUIForm<UIBattleFinish_FailPopup>("Battle_Fail_Result_Dlg")) != null && fail.Visible, 600), FromStart.Stages());
            Assert.True(UIFormManager.Instance.FindUIForm<UIBattleFinishNormal_Renew>("Battle_Normal_Finish2").Visible);

            UIForm.FindControl(fail.transform, "Btn_Shop").GetComponent<UIButton>().OnClick();
            FromStart.Wait(FromStart.Server, (int)PROTOCOL.GAME.ID.ePACKET_ID.GS_LOBBYROOM_MYIN_REQ);
            Assert.Equal(Define.eBuildingType.Shop, User.Instance.EnterLobbyState);
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
        }
        finally
        {
            User.Instance.EnterLobbyState = Define.eBuildingType.none;
            FromStart.Reset();
        }
    }

    // Job: the first story stage won by the starting team - from the game's start, Green Field 1 entered with the level 1
    // knight and archer, the HUD's auto button on attack and skills: the heroes kill the goblins and then the ogre king,
    // whose AI pattern casts its skill; the won finish goes to the game server, whose answer shows the result's rewards.
    [Fact]
    public void Battle_StartingTeamOnAutoWinsTheFirstStageAgainstTheOgreKingsSkill()
    {
        try
        {
            List<Actor> enemies = EnterStage(1, 1, 1, FromStart.Hero(11, 1001, 1), FromStart.Hero(12, 1002, 1));
            UIButton auto = UIForm.FindControl(ActorManager.Instance.GetUIBattle_Main.transform, "Btn_AutoBattle").GetComponent<UIButton>();
            auto.OnClick();
            auto.OnClick();
            bool cast = false;    // the king cast its skill on the way
            Assert.True(FromStart.RunUntil(() => (cast |= enemies.Count == 3 && enemies[2].MonoSpuSingle.StateID == MonoSPU_Single.eStateID.CASTING)
                && UIBattle.Instance.IsBattleFinish, 3000), FromStart.Stages());
            Assert.True(UIBattle.Instance.FinishResult);
            Assert.Equal(2101, enemies[2].PlayData.Kind);
            PROTOCOL.GAME.GS_SINGLE_BATTLE_FINISH_REQ finish = new PROTOCOL.GAME.GS_SINGLE_BATTLE_FINISH_REQ();
            TKMarshal.DeSerialize(FromStart.Wait(FromStart.Server, (int)PROTOCOL.GAME.ID.ePACKET_ID.GS_SINGLE_BATTLE_FINISH_REQ).Body, 0, finish);
            Assert.Equal(31, finish.iResult);    // won
            Teldetec.COMMON.cl_ITEM_DATA fang = new Teldetec.COMMON.cl_ITEM_DATA { bItemAdd = true };
            fang.clItem.i64ItemID = 801;
            fang.clItem.i32ItemUnique = 10001;
            fang.clItem.i64ItemNum = 1;
            FromStart.Send(PROTOCOL.GAME.ID.ePACKET_ID.GS_SINGLE_BATTLE_FINISH_ACK, new PROTOCOL.GAME.GS_SINGLE_BATTLE_FINISH_ACK { iResult = 0, subPacketCnt = 1 }, fang);
            Assert.Equal("[fff1da]Goblin Fang", ResultShown().GetComponentInChildren<UIBattleRewardItem>(true).transform.Find("_labelItemName").GetComponent<UILabel>().text);
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
        }
        finally
        {
            FromStart.Reset();
        }
    }

    // Job: the auto battle setting - with the player's setting off, the story battle's heroes wait for the player's commands:
    // none attacks or casts, the goblins stay unhurt. The stage's repeat battle (the entry form's repeat button, the stage
    // cleared with three stars) turns auto on at its start: auto attack, and the heroes fight on their own.
    [Fact]
    public void AutoBattle_HeroesWaitWithAutoOffAndTheRepeatBattleTurnsAutoOn()
    {
        try
        {
            List<Actor> goblins = EnterFirstStage();
            PlayerLoop.RunFrames(150);
            Assert.True(goblins.TrueForAll(goblin => goblin.PlayData.HP == goblin.PlayData.MAX_HP));
            Assert.True(ActorManager.Instance.GetActorList(User.Instance.MyAllyType).TrueForAll(hero => hero.MonoApu.ActionType == MonoAPU.eActionType.eNO_USE));

            goblins = EnterStage(true, 2, 1, 2, FromStart.Hero(11, 1001, 10), FromStart.Hero(12, 1002, 10));
            Assert.Equal(Teldetec.COMMON.BATTLE_AUTOTYPE.AUTO_BATTLE, User.Instance.IsAutoBattle);
            Assert.True(FromStart.RunUntil(() => goblins.Exists(goblin => goblin.PlayData.HP < goblin.PlayData.MAX_HP)));
        }
        finally
        {
            User.Instance.EnableRepeatBattle(false);
            FromStart.Reset();
        }
    }

    // Job: a tutorial step run by its trigger - the tutorial's trigger action names the step "form the team with the
    // owned heroes" (TutorialManager keeps one ITutorialStep for each step at the start of the game): the step puts
    // the battle team's leader on the map's entry cell and its partner aside, and lets the trigger go on once they loaded;
    // the leader's equipment (the game server's notice) stays his when the partner has none.
    [Fact]
    public void Tutorial_TriggerRunsTheTeamStepWhichPutsTheBattleTeamOnTheMap()
    {
        PrepareBattle(1002, 1003);
        User.Instance.ItemInventory.InitInvenInfo();
        Teldetec.COMMON.clCHAR_EQUIPITEM_DATA worn = new Teldetec.COMMON.clCHAR_EQUIPITEM_DATA { i64HeroID = 11 };
        worn.EQUIPITEM[(int)Teldetec.COMMON.eEQUIPITEM_POSTYPE.RING].i64ItemID = 510;
        worn.EQUIPITEM[(int)Teldetec.COMMON.eEQUIPITEM_POSTYPE.RING].i32ItemUnique = 21501;
        Receive(PROTOCOL.GAME.ID.ePACKET_ID.GS_USER_HERO_EQUIPITEM_INFO_NFY, new PROTOCOL.GAME.GS_USER_HERO_EQUIPITEM_INFO_NFY { subPacketCnt = 1 }, worn);
        System.Collections.IEnumerator map = GameStage.CommonTasks.LoadLevelSubScene("bundle/map/green_field" + TsPlatform.GetPlatformfix() + ".assetbundle", TsBundle.Option.IndependentFromStageStackName);
        Assert.True(PlayerLoop.RunUntil(() => !map.MoveNext(), 60));    // the map and its grid, loaded as a battle stage loads them
        User.Instance.RandomMapIndex = 1;
        SpawnManager.Instance.CurrentScenarioID = 1;
        SpawnManager.Instance.CurrentBattleMapID = 1;
        SpawnManager.Instance.CurrentFloorUnique = 1;
        User.Instance.eRoomType = Teldetec.COMMON.eBattleRoomType.eBattleRoomType_PVE;
        new GameObject("_Battle", typeof(Battle));
        Battle.Instance.BattleInit(1, 1, 1, 1);
        new GameObject("UIBattle", typeof(UIBattle));
        new GameObject("GroupCenter", typeof(GroupCenter));
        GameObject cam = new GameObject("Main Camera", typeof(Camera));
        cam.tag = "MainCamera";
        cam.AddComponent<CameraBattle>();
        UIFormManager.Instance.OpenUIForm<UIBattle_Main>("Battle_Main");
        EventTriggerManager manager = EventTriggerManager.Instance;
        List<EventTrigger> ended = StartTutorialStep("보유한영웅으로팀편성");
        Assert.True(PlayerLoop.RunUntil(() => { manager.Update(); return ended.Count > 0; }, 300));

        List<Actor> team = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);
        Assert.Equal(2, team.Count);
        Assert.Equal(1002, team[0].PlayData.Kind);
        Assert.Equal(NavGridMain.GetWorldPosition(132), team[0].Position);
        Assert.Equal(team[0].CharUnique, User.Instance.FocusUnique);
        Assert.True(team[1].PlayData.Kind == 1003 && team[1].FinishLoad);
        Assert.Equal(MonoAPU.eActionType.eNO_USE, team[0].MonoApu.ActionType);
        Assert.Equal(21501, User.Instance.ItemInventory.GetHeroEquipItemDataByHeroID(11).EQUIPITEM[(int)Teldetec.COMMON.eEQUIPITEM_POSTYPE.RING].i32ItemUnique);
        User.Instance.ItemInventory.InitInvenInfo();
        ActorManager.Instance.RemoveAll();
        Object.DestroyImmediate(Battle.Instance.gameObject);
        Object.DestroyImmediate(cam);
    }

    // Job: the tutorial's step "hero compose cutscene done" run by its trigger waits for the hero compose cutscene
    // (Lobby_Direct_HeroMix, shown here as the compose's answer shows it) and lets the trigger go on once it closed.
    [Fact]
    public void Tutorial_HeroComposeCutSceneStepGoesOnWhenTheCutSceneCloses()
    {
        TutorialManager.Instance.Initialize();
        EventTriggerManager manager = EventTriggerManager.Instance;
        List<EventTrigger> ended = StartTutorialStep("영웅합성연출완료체크");
        Assert.False(PlayerLoop.RunUntil(() => { manager.Update(); return ended.Count > 0; }, 10));

        Assert.True(UIFormManager.Instance.OpenUIForm<UICutScene_HeroMix>("Lobby_Direct_HeroMix").Visible);
        Assert.False(PlayerLoop.RunUntil(() => { manager.Update(); return ended.Count > 0; }, 10));
        UIFormManager.Instance.CloseUIForm<UICutScene_HeroMix>("Lobby_Direct_HeroMix");
        Assert.True(PlayerLoop.RunUntil(() => { manager.Update(); return ended.Count > 0; }, 30));
    }

    // Job: the other battle stages - from the game's start, the lobby's challenge button opens the challenge screen, whose
    // temple button opens the depravity temple, whose floor icon opens the temple popup on the floor's battle; the popup's
    // team edit lists the player's friends (TeamFriends_Select), and the friend chosen there lends his hero (the game
    // server's answer), which the team edit names and which fights beside the temple team; the popup's start button asks the game server to start the temple's area and stage (the team is the one the server's user data
    // gives), and the server's answer takes the game into
    // StgBattleDT with the battle of the answer's index, which puts the temple team on the map and runs its waves;
    // holding the attack button (once the stage has loaded) the leader clears the goblins and the boss, which ends it won:
    // the finish goes to the game server with the temple's area and stage (depravity_temple_info) and the boss's hp, and
    // its answer shows the won result with the stage's reward (depravity_temple_reward) and keeps the stage as cleared;
    // the result's town button takes the game back to the lobby.
    [Fact]
    public void Battle_TempleStartAnswerEntersStgBattleDTWithTheTempleTeamAndItsWave()
    {
        try
        {
            UILobbyChallenge challenge = OpenChallenge(FromStart.ToLobby("Rika", 1000, FromStart.Hero(11, 1001, 10), FromStart.Hero(12, 1002, 10)));
            UIForm.FindControl(challenge.transform, "Btn_DepravityTemple").GetComponent<UIButton>().OnClick();
            UIDepravityTemple temple = UIFormManager.Instance.FindUIForm<UIDepravityTemple>("Depravity_Temple");
            Assert.True(temple.Visible);
            Assert.Single(temple.GetComponentsInChildren<UIDungeonIcon>()).BtnClick_OnUIButtonClick();    // the temple's one floor, 1-1
            UIDepravityTemplePopup popup = UIFormManager.Instance.FindUIForm<UIDepravityTemplePopup>("Depravity_Temple_Popup");
            Assert.True(popup.Visible);

            Teldetec.COMMON.cl_GS_FriendInfo dana = new Teldetec.COMMON.cl_GS_FriendInfo { UserID = 7001, FriendID = 71, LeaderKind = 1003, LeaderLevel = 10 };
            dana.FriendState = (byte)Teldetec.COMMON.eFRIEND_STATE.eFRIEND_STATE_FRIEND;
            TKMarshal.StringChar("Dana", ref dana.Name);
            FromStart.Send(PROTOCOL.GAME.ID.ePACKET_ID.GS_FRIEND_INFO_NFY, new PROTOCOL.GAME.GS_FRIEND_INFO_NFY { subPacketCnt = 1, subMaxCnt = 1 }, dana);
            Assert.True(FromStart.RunUntil(() => User.Instance.FriendManager.FriendCount == 1));
            UIForm.FindControl(popup.transform, "Btn_TeamSelect").GetComponent<UIButton>().OnClick();
            UIBattleTeamEdit2 edit = UIFormManager.Instance.FindUIForm<UIBattleTeamEdit2>("HeroList_TeamEdit2");
            UIForm.FindControl(edit.transform, "3_Hero_1_Friend/Btn_FriendsList").GetComponent<UIButton>().OnClick();
            UIBattleTeam_FriendsSelect friends = UIFormManager.Instance.FindUIForm<UIBattleTeam_FriendsSelect>("TeamFriends_Select");
            ScrollGrid.CustomGrid list = UIForm.FindControl(friends.transform, "Grid_Friends_List").GetComponent<ScrollGrid.CustomGrid>();
            UIBattleTeam_FriendsList.clFriendInfo row = null;
            Assert.True(FromStart.RunUntil(() => list._dataManager._TotalDataCount == 1 && (row = (UIBattleTeam_FriendsList.clFriendInfo)list._dataManager._TotalDataList[0]).FriendItem != null));
            Assert.Equal("Dana", row.FriendItem.m_lbName.text);
            row.FriendItem.m_btnSelect.OnClick();
            UIForm.FindControl(friends.transform, "Button_OK").GetComponent<UIButton>().OnClick();
            PROTOCOL.GAME.GS_DEPRAVITY_TEMPLE_FRIEND_HERO_REQ call = new PROTOCOL.GAME.GS_DEPRAVITY_TEMPLE_FRIEND_HERO_REQ();
            TKMarshal.DeSerialize(FromStart.Wait(FromStart.Server, (int)PROTOCOL.GAME.ID.ePACKET_ID.GS_DEPRAVITY_TEMPLE_FRIEND_HERO_REQ).Body, 0, call);
            Assert.Equal(7001L, call.FriendUserID);
            PROTOCOL.GAME.GS_DEPRAVITY_TEMPLE_FRIEND_HERO_ACK lent = new PROTOCOL.GAME.GS_DEPRAVITY_TEMPLE_FRIEND_HERO_ACK { FriendUserID = 7001 };
            lent.Heroinfo = FromStart.Hero(7101, 1003, 10);
            FromStart.Send(PROTOCOL.GAME.ID.ePACKET_ID.GS_DEPRAVITY_TEMPLE_FRIEND_HERO_ACK, lent);
            Assert.True(FromStart.RunUntil(() => UIForm.FindControl(edit.transform, "Label_Friend").GetComponent<UILabel>().text == "Dana"));    // the friend's hero in the team
            edit.CallbackClose();

            UIForm.FindControl(popup.transform, "Btn_Start").GetComponent<UIButton>().OnClick();
            PROTOCOL.GAME.GS_DEPRAVITY_TEMPLE_START_REQ start = new PROTOCOL.GAME.GS_DEPRAVITY_TEMPLE_START_REQ();
            TKMarshal.DeSerialize(FromStart.Wait(FromStart.Server, (int)PROTOCOL.GAME.ID.ePACKET_ID.GS_DEPRAVITY_TEMPLE_START_REQ).Body, 0, start);
            Assert.Equal(1, start.Area);
            Assert.Equal(1, start.Stage);

            PROTOCOL.GAME.GS_DEPRAVITY_TEMPLE_START_ACK ack = new PROTOCOL.GAME.GS_DEPRAVITY_TEMPLE_START_ACK();
            ack.i32Result = 0;
            ack.i16BattleIndex = 401;    // the temple's area 1, stage 1
            FromStart.Send(PROTOCOL.GAME.ID.ePACKET_ID.GS_DEPRAVITY_TEMPLE_START_ACK, ack);

            Assert.True(FromStart.RunUntil(() => ActorManager.Instance.GetEnemyActorList(User.Instance.MyAllyType).Count == 2 && !InHouse.Framework.StageAid.Progress.isWorking, 900), FromStart.Stages());
            Assert.Equal("StgBattleDT", InHouse.Framework.StageSystem.GetCurrentStageName());
            Assert.Equal(Teldetec.COMMON.eBattleRoomType.eBattleRoomType_DEPRAVITY_TEMPLE, User.Instance.eRoomType);
            Assert.Equal(401, SpawnManager.Instance.BattleInfoIndex);
            List<Actor> team = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);
            Assert.Equal(3, team.Count);
            Assert.Contains(team, hero => hero.PlayData.Kind == 1003);    // the friend's hero beside the temple team
            Assert.NotNull(team[0].MonoSpuSingle);    // a single player's battle: each unit runs the single state machine
            Assert.NotNull(ActorManager.Instance.GetEnemyActorList(User.Instance.MyAllyType)[0].MonoSpuSingle);

            UIBattle_Main main = ActorManager.Instance.GetUIBattle_Main;
            main.Btn_press(null, true);
            Assert.True(FromStart.RunUntil(() => Battle.Instance.i64TotalKillCount == 2 && ActorManager.Instance.GetEnemyActorList(User.Instance.MyAllyType).Count == 3, 900));
            main.Btn_press(null, true);    // the boss's bar reopened the battle screen, which lets the button go
            Assert.True(FromStart.RunUntil(() => UIBattle.Instance.IsBattleFinish, 1800));
            main.Btn_press(null, false);
            Assert.True(UIBattle.Instance.FinishResult);
            ServerStandIn.ReceivedPacket finish = FromStart.Wait(FromStart.Server, (int)PROTOCOL.GAME.ID.ePACKET_ID.GS_DEPRAVITY_TEMPLE_FINISH_REQ);
            PROTOCOL.GAME.GS_DEPRAVITY_TEMPLE_FINISH_REQ req = new PROTOCOL.GAME.GS_DEPRAVITY_TEMPLE_FINISH_REQ();
            TKMarshal.DeSerialize(finish.Body, 0, req);
            Assert.Equal(1, req.Area);
            Assert.Equal(1, req.Stage);
            Assert.Equal(0, req.BossHP);    // the boss fell

            PROTOCOL.GAME.GS_DEPRAVITY_TEMPLE_FINISH_ACK won = new PROTOCOL.GAME.GS_DEPRAVITY_TEMPLE_FINISH_ACK();
            won.i32Result = 0;
            won.Area = 1;
            won.Stage = 1;
            won.LastArea = 1;
            won.LastStage = 1;
            FromStart.Send(PROTOCOL.GAME.ID.ePACKET_ID.GS_DEPRAVITY_TEMPLE_FINISH_ACK, won);
            UIBattleFinishNormal_Renew result = ResultShown();
            Assert.Equal("500", UIForm.FindControl(result.transform, "Reward_Gold/Gold_Label").GetComponent<UILabel>().text);
            Assert.Single(result.GetComponentsInChildren<UIBattleResult_Reward_Item>(true));    // the stage's reward item (the fang) beside its gold
            Assert.Equal(401, User.Instance.m_NewDepravityTempleManager.GetClearBattleIndex());    // the cleared stage, as the temple shows it
            UIForm.FindControl(result.transform, "Btn_GoToTown").GetComponent<UIButton>().OnClick();
            FromStart.InLobby();
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
        }
        finally
        {
            FromStart.Reset();
        }
    }

    // Job: skills, damage and passives - in the story battle, with the HUD's auto set to attack and skills, the knight's skill
    // is one its unit uses by itself once charged (SKILL_AUTO_USE): the knight's AI casts it on the goblins, the blow lands at the hit time of the knight's
    // skill animation (char_hittime), and every goblin in the skill's circle loses the skill's damage in whole points
    // (its base damage and its share of the knight's attack; this battle sets no defense or element factors, and a
    // critical adds half); the knight's passive that answers a skill hit raises its critical rate for a while.
    [Fact]
    public void Skill_KnightsSkillHitsTheGoblinsAtItsHitTimeAndItsPassiveAnswersTheHit()
    {
        try
        {
            List<Actor> goblins = EnterFirstStage();
            UIButton auto = UIForm.FindControl(ActorManager.Instance.GetUIBattle_Main.transform, "Btn_AutoBattle").GetComponent<UIButton>();
            auto.OnClick();    // the HUD's auto button: auto attack, then attack and skills
            auto.OnClick();
            Actor knight = ActorManager.Instance.GetActor(User.Instance.FocusUnique);
            Skill skill = knight.SkillMgr.GetSkillByIndex(0);
            Assert.Equal(101, skill.Skill_Unique);
            Assert.Equal(goblins[0].PlayData.HP, goblins[0].PlayData.MAX_HP);
            Assert.Equal(0f, knight.PlayData.BUFF_P_Critical);

            Assert.True(FromStart.RunUntil(() => knight.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.SKILL, 300));
            float cast = Time.time;
            // the blow's frame: every goblin loses HP at once (another unit's hit takes from one); each goblin's HP
            // on the frame before it, so that only the skill's damage is read
            double[] before = null, now = null;
            Assert.True(FromStart.RunUntil(() =>
            {
                now = goblins.ConvertAll(goblin => goblin.PlayData.HP).ToArray();
                bool hit = before != null;
                for (int i = 0; hit && i < now.Length; i++)
                    hit = now[i] < before[i];
                before = hit ? before : now;
                return hit;
            }, 60));
            Assert.InRange(Time.time - cast, 0.45f, 0.55f);

            NrTableBattle_Skill_Detail detail = skill.Skill_Detail;
            int damage = (int)(detail.fDamage + (skill.Skill_Level - 1) * detail.fInc_Damage
                + Teldetec.COMMON.COMMON_Type.GetSkillDamage_P_atk(knight.PlayData.MinAttack, 0, skill.Skill_Level, detail.damage_p_atk, detail.fInc_damage_p_atk));
            for (int i = 0; i < now.Length; i++)
                Assert.Contains(before[i] - now[i], new double[] { damage, damage * 1.5 });
            Assert.Equal(15f, knight.PlayData.BUFF_P_Critical);
            Assert.False(skill.Skill_OnCharged);
        }
        finally
        {
            FromStart.Reset();
        }
    }

    // Job: a hero tagged in is invulnerable for a moment - in the story battle the ogre king casts its skill (its AI
    // pattern) at the leader; the battle's tag button puts the archer in the leader's place, and the skill that lands in
    // the archer's invulnerable moment takes nothing from him, while the king's plain hit a moment later does.
    [Fact]
    public void Tag_EnemySkillInTheTaggedHerosInvulnerableMomentDoesNoDamageAndAPlainHitAfterDoes()
    {
        try
        {
            UnityEngine.Random.InitState(2);    // where the archer comes in: within the king's plain hit
            List<Actor> enemies = EnterFirstStage();
            UIBattle_Main main = ActorManager.Instance.GetUIBattle_Main;
            main.Btn_press(null, true);
            Assert.True(FromStart.RunUntil(() => Battle.Instance.i64TotalKillCount == 2 && enemies.Count == 3, 900));
            main.Btn_press(null, false);
            MonoSPU_Single king = enemies[2].MonoSpuSingle;
            Assert.True(FromStart.RunUntil(() => king.StateID == MonoSPU_Single.eStateID.CASTING, 600));
            UIForm.FindControl(UIFormManager.Instance.FindUIForm<UICharacters>("CHARACTERS").transform, "SubCharInfo").GetComponent<UIButton>().OnClick();
            Actor archer = ActorManager.Instance.GetActor(User.Instance.FocusUnique);
            Assert.Equal(1002, archer.PlayData.Kind);
            double hp = archer.PlayData.HP;
            Assert.True(FromStart.RunUntil(() => king.StateID != MonoSPU_Single.eStateID.CASTING && king.StateID != MonoSPU_Single.eStateID.SKILL, 120));
            Assert.Equal(hp, archer.PlayData.HP);
            Assert.True(FromStart.RunUntil(() => archer.PlayData.HP < hp, 150));
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
        }
        finally
        {
            FromStart.Reset();
        }
    }

    // ---------------------------------------------------------------- PvP and raid stages

    static Teldetec.COMMON.CREATE_PLAYER_INFO Unit(byte slot, long unique, int kind, long uid, Teldetec.COMMON.eAllyType ally, float x, float z)
    {
        Teldetec.COMMON.CREATE_PLAYER_INFO info = new Teldetec.COMMON.CREATE_PLAYER_INFO();
        info.Slot = slot;
        info.Unique = unique;
        info.Kind = kind;
        info.uid = uid;
        info.Result = (int)eRESULT.R_OK;
        info.MaxHP = 1000;
        info.Level = 10;
        info.Grade = 1;
        info.Rarity = 1;
        info.IsFighting = slot == 1;
        info.AllyType = (byte)ally;
        info.x = x;
        info.z = z;
        return info;
    }

    static byte[] Body(object head, params object[] subs)
    {
        List<byte> body = new List<byte>(TKMarshal.Serialize(head));
        foreach (object sub in subs)
            body.AddRange(TKMarshal.Serialize(sub));
        return body.ToArray();
    }

    // Job: the challenge screen entered plainly - from the start, the lobby's challenge button opens it on its menu;
    // left through the title's back button and entered again the same way, it opens on its menu again, the hero duel's
    // PvP lobby left shut.
    [Fact]
    public void ChallengeEnteredAgainWithoutAShortcutOpensOnItsMenu()
    {
        try
        {
            UILobbyMain main = FromStart.ToLobby("Rika", 0, FromStart.Hero(11, 1001, 10), FromStart.Hero(12, 1002, 10));
            OpenChallenge(main);
            UIPVP_LobbyMain duel = UIFormManager.Instance.FindUIForm<UIPVP_LobbyMain>("PVP_LOBBY_MAIN");
            Assert.True(duel == null || !duel.Visible);
            UIForm.FindControl(UIFormManager.Instance.FindUIForm<UIPanelTitle>(UIFormManager.PANELTITLE).transform, "Btn_Back").GetComponent<UIButton>().OnClick();
            OpenChallenge(main);
            duel = UIFormManager.Instance.FindUIForm<UIPVP_LobbyMain>("PVP_LOBBY_MAIN");
            Assert.True(duel == null || !duel.Visible);
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
        }
        finally
        {
            FromStart.Reset();
        }
    }

    // Job: PvP from the lobby to its finish - from the start, the lobby's challenge button opens the challenge screen,
    // whose hero duel button opens the PvP lobby, whose team setting edits the PvP team that it shows; its start button
    // opens the match screen, which loads the player's
    // leader from its parts and asks the game server for a rival. The rival's answer shows him; the match screen then
    // asks the game server for the room, whose answer names the battle server: the client connects to it and, on its
    // greeting, joins the PvP room. The battle server's room message takes the game into StgBattlePVP, its list of
    // both teams puts them on the arena, the stage tells the server it is ready; the battle server's messages play
    // the fight (and set a skill's cool time) and its finish message ends the battle with the result of the player's side. Both sides field the
    // same kind, whose model bundle both actors ask for at once: both finish loading. The result comes up in its PvP
    // menu; the game server's point notice shows the player's new PvP point and the lobby button asks the game server
    // for the lobby room, whose answer takes the game back to the lobby.
    [Fact]
    public void PvP_LobbyStartMatchesARivalAndTheBattleServerPlaysTheFightInStgBattlePVP()
    {
        try
        {
            UILobbyMain main = FromStart.ToLobby("Rika", 0, FromStart.Hero(11, 1001, 10), FromStart.Hero(12, 1002, 10));
            // last week's grade: the PvP lobby asks for its mailed reward, whose popup names the rank kind, grade and ranks
            PROTOCOL.GAME.GS_RANK_BATTLE_DATA_NFY week = new PROTOCOL.GAME.GS_RANK_BATTLE_DATA_NFY { RankType = 1 };
            week._Info.BATTLEDATA.PreviousGrade = 3;
            FromStart.Send(PROTOCOL.GAME.ID.ePACKET_ID.GS_RANK_BATTLE_DATA_NFY, week);
            Assert.True(FromStart.RunUntil(() => User.Instance.Rank_BattleInfo[0].PreviousGrade == 3));
            UILobbyChallenge challenge = OpenChallenge(main);
            UIForm.FindControl(challenge.transform, "Btn_HeroDuel").GetComponent<UIButton>().OnClick();
            UIPVP_LobbyMain lobby = UIFormManager.Instance.FindUIForm<UIPVP_LobbyMain>("PVP_LOBBY_MAIN");
            Assert.True(lobby.Visible);
            FromStart.Wait(FromStart.Server, (int)PROTOCOL.GAME.ID.ePACKET_ID.GS_RANK_WEEKLY_REWARD_SEND_MAIL_REQ);
            FromStart.Send(PROTOCOL.GAME.ID.ePACKET_ID.GS_RANK_WEEKLY_REWARD_SEND_MAIL_ACK, new PROTOCOL.GAME.GS_RANK_WEEKLY_REWARD_SEND_MAIL_ACK { RankType = 1, PreviousGrade = 3, PreviousRank = 12, LastPreviousRank = 15 });
            UIWeeklyRewardPopup popup = null;
            Assert.True(FromStart.RunUntil(() => (popup = UIFormManager.Instance.FindUIForm<UIWeeklyRewardPopup>("PVP_Raid_Weekly_Reward")) != null));
            Assert.Equal("PvP 3 / 12 (15)", UIForm.FindControl(popup.transform, "Label_Rank").GetComponent<UILabel>().text);
            UIForm.FindControl(popup.transform, "Button_Close").GetComponent<UIButton>().OnClick();

            // the player's rank among 50 with its grade emblem; the daily reward's count and slots, a reached one claimed
            PROTOCOL.GAME.GS_RANK_BY_MYRANK_ACK ranks = new PROTOCOL.GAME.GS_RANK_BY_MYRANK_ACK { RankType = 1, Max_UserNum = 50, subPacketCnt = 1 };
            Teldetec.COMMON.RANK_USER_BATTLEDATA_INFO mine = new Teldetec.COMMON.RANK_USER_BATTLEDATA_INFO { UserID = User.Instance.UserID, Rank = 5 };
            mine.BATTLEDATA.Grade = 2;
            FromStart.Send(PROTOCOL.GAME.ID.ePACKET_ID.GS_RANK_BY_MYRANK_ACK, ranks, mine);
            DailyRewardClaimed(lobby.transform, Teldetec.COMMON.eONEDAY_BATTLE_TYPE.ePVP, "3 / 5", "2_Inning/Label_Win", "2 matches");
            Assert.Equal("Rank 5 (Top 10.0%)", UIForm.FindControl(lobby.transform, "Label_Rank").GetComponent<UILabel>().text);
            UISprite emblem = UIForm.FindControl(lobby.transform, "Sprite_GradeMark").GetComponent<UISprite>();
            Assert.True(emblem.gameObject.activeSelf && emblem.spriteName == "Icon_Rank_B");
            WeeklyRewardsListed(lobby.transform, "Btn_RankReward", typeof(UIWeeklyReward_PVPList));

            // the team setting edits the PvP team: a hero dropped on the leader's slot asks for the PvP team, whose answer the lobby shows
            UIForm.FindControl(lobby.transform, "Btn_TeamSetting").GetComponent<UIButton>().OnClick();
            UIBattleTeamEdit2 edit = UIFormManager.Instance.FindUIForm<UIBattleTeamEdit2>("HeroList_TeamEdit2");
            edit.DragDropEnd(UIForm.FindControl(edit.transform, "4_Leader/Sprite_SolIcnSlot").gameObject, 12);
            PROTOCOL.GAME.GS_BATTLESTATE_HERO_REQ team = new PROTOCOL.GAME.GS_BATTLESTATE_HERO_REQ();
            TKMarshal.DeSerialize(FromStart.Wait(FromStart.Server, (int)PROTOCOL.GAME.ID.ePACKET_ID.GS_BATTLESTATE_HERO_REQ).Body, 0, team);
            FromStart.Send(PROTOCOL.GAME.ID.ePACKET_ID.GS_BATTLESTATE_HERO_ACK, new PROTOCOL.GAME.GS_BATTLESTATE_HERO_ACK { iResult = 0, BattleStateHero = team.BattleStateHero });
            Assert.True(FromStart.RunUntil(() => UIForm.FindControl(lobby.transform, "SolCard_Slot1").GetComponentInChildren<UISoldierCard>().HeroSerialNumber == 12));
            edit.CallbackClose();

            ActorPartLoad[] before = Object.FindObjectsOfType<ActorPartLoad>();

            UIForm.FindControl(lobby.transform, "Btn_StartBattle").GetComponent<UIButton>().OnClick();

            Assert.NotNull(FromStart.Wait(FromStart.Server, (int)PROTOCOL.GAME.ID.ePACKET_ID.GS_AI_PVP_BATTLE_MATCHING_REQ));
            UIPVP_LobbyBattleMatch match = UIFormManager.Instance.FindUIForm<UIPVP_LobbyBattleMatch>("PVP_LOBBY_BattleMatch");
            Assert.True(match.Visible);
            Assert.False(lobby.Visible);
            PlayerLoop.RunFrames(10);       // the leader's animation, bone, parts and weapon load one after another
            ActorPartLoad model = System.Array.Find(Object.FindObjectsOfType<ActorPartLoad>(), each => System.Array.IndexOf(before, each) < 0);
            Assert.Equal(1, model.transform.childCount);
            Assert.Equal(4, model.transform.GetChild(0).childCount);      // the bone holds head, arms and body
            Assert.Equal(Vector3.one * 10000f, model.transform.position);  // kept out of sight until the rival is there

            PROTOCOL.GAME.GS_AI_PVP_BATTLE_MATCHING_ACK rival = new PROTOCOL.GAME.GS_AI_PVP_BATTLE_MATCHING_ACK();
            rival.i32Result = 0;
            rival.PVP_RANK_DATA[0].UserID = 6001;
            TKMarshal.StringChar("Rival", ref rival.PVP_RANK_DATA[0].name);
            rival.PvP_AI_ENEMY_HERO_DATA[0]._Hero[0] = FromStart.Hero(21, 1001, 10);
            rival._Hero_Leader = FromStart.Hero(21, 1001, 10);
            FromStart.Send(PROTOCOL.GAME.ID.ePACKET_ID.GS_AI_PVP_BATTLE_MATCHING_ACK, rival);
            PROTOCOL.GAME.GS_AI_PVP_BATTLE_ROOM_CREATE_REQ create = new PROTOCOL.GAME.GS_AI_PVP_BATTLE_ROOM_CREATE_REQ();
            TKMarshal.DeSerialize(FromStart.Wait(FromStart.Server, (int)PROTOCOL.GAME.ID.ePACKET_ID.GS_AI_PVP_BATTLE_ROOM_CREATE_REQ).Body, 0, create);
            Assert.Equal((int)Teldetec.COMMON.ePvP_AI_SELECT_ENEMY_HERO.eSELECT_ENEMY_HERO_1, create.SelectIndex);
            Assert.Equal("Rival", UIForm.FindControl(match.transform, "Label_UserName_2").GetComponent<UILabel>().text);
            Assert.NotEqual(Vector3.one * 10000f, model.transform.position);    // both leaders in sight

            using (ServerStandIn.GameServer server = new ServerStandIn.GameServer())
            {
                PROTOCOL.GAME.GS_AI_PVP_BATTLE_ROOM_CREATE_ACK created = new PROTOCOL.GAME.GS_AI_PVP_BATTLE_ROOM_CREATE_ACK();
                created.i32result = 0;
                FromStart.Send(PROTOCOL.GAME.ID.ePACKET_ID.GS_AI_PVP_BATTLE_ROOM_CREATE_ACK, created);
                PROTOCOL.GAME.GS_PVPBATTLE_CONNECT_NFY address = new PROTOCOL.GAME.GS_PVPBATTLE_CONNECT_NFY();
                address.result = (int)eRESULT.R_OK;
                address.unique = 88;
                address.Port = server.Port;
                TKMarshal.StringChar(server.Address, ref address.BattleServerIP);
                FromStart.Send(PROTOCOL.GAME.ID.ePACKET_ID.GS_PVPBATTLE_CONNECT_NFY, address);
                Assert.True(FromStart.RunUntil(() => server.WaitClient(0)), FromStart.Stages());
                server.Send((int)PROTOCOL.BATTLE.ID.eBATTLE_PACKET_ID.BS_GAME_SERVER_CONNECT_NFY, TKMarshal.Serialize(new PROTOCOL.BATTLE.BS_GAME_SERVER_CONNECT_NFY()));
                PROTOCOL.BATTLE.BS_BATTLE_GAME_SERVER_CONNECT_PVP_REQ join = new PROTOCOL.BATTLE.BS_BATTLE_GAME_SERVER_CONNECT_PVP_REQ();
                TKMarshal.DeSerialize(FromStart.Wait(server, (int)PROTOCOL.BATTLE.ID.eBATTLE_PACKET_ID.BS_BATTLE_GAME_SERVER_CONNECT_PVP_REQ).Body, 0, join);
                Assert.Equal(88L, join.PVPUnique);
                Assert.Equal(User.Instance.UserID, join.UserID);

                PROTOCOL.BATTLE.BS_PVP_BATTLE_CREATE_NFY room = new PROTOCOL.BATTLE.BS_PVP_BATTLE_CREATE_NFY();
                room.i64Battleunique = 88;
                room.i32BattleMapID = 1003;
                room.i32BattleType = (int)Teldetec.COMMON.eBattleRoomType.eBattleRoomType_PVP;
                room.subPacketCnt = 2;
                PvPBattlRoomUser me = new PvPBattlRoomUser();
                me.UID = User.Instance.UserID;
                me.allyType = (byte)Teldetec.COMMON.eAllyType.eAllyType_Ally1;
                PvPBattlRoomUser other = new PvPBattlRoomUser();
                other.UID = 6001;
                other.allyType = (byte)Teldetec.COMMON.eAllyType.eAllyType_Ally2;
                server.Send((int)PROTOCOL.BATTLE.ID.eBATTLE_PACKET_ID.BS_PVP_BATTLE_CREATE_NFY, Body(room, me, other));

                PROTOCOL.BATTLE.BS_BATTLE_CREATE_CHARACTER_ALL_ACK teams = new PROTOCOL.BATTLE.BS_BATTLE_CREATE_CHARACTER_ALL_ACK();
                teams.BattleType = (int)Teldetec.COMMON.eBattleRoomType.eBattleRoomType_PVP;
                foreach (Teldetec.COMMON.CREATE_PLAYER_INFO empty in teams.CreatePlayerInfo)
                    empty.Result = (int)eRESULT.R_FAIL;
                teams.CreatePlayerInfo[0] = Unit(1, 101, 1002, User.Instance.UserID, Teldetec.COMMON.eAllyType.eAllyType_Ally1, 10f, 10f);
                teams.CreatePlayerInfo[1] = Unit(1, 201, 1002, 6001, Teldetec.COMMON.eAllyType.eAllyType_Ally2, 10f, 20f);
                server.Send((int)PROTOCOL.BATTLE.ID.eBATTLE_PACKET_ID.BS_BATTLE_CREATE_CHARACTER_ALL_ACK, TKMarshal.Serialize(teams));

                // the stage's loading ends by starting the battle clock and leaving the characters' creation
                Assert.True(FromStart.RunUntil(() => ActorManager.Instance.GetActor(201) != null && !User.Instance.IsCreateBattleChar, 600), FromStart.Stages());
                Assert.Equal("StgBattlePVP", InHouse.Framework.StageSystem.GetCurrentStageName());
                Assert.True(BattleTimer.Instance.IsPlay());
                Assert.Equal(1002, ActorManager.Instance.GetActorList(User.Instance.MyAllyType)[0].PlayData.Kind);
                Actor opponent = ActorManager.Instance.GetEnemyActorList(User.Instance.MyAllyType)[0];
                Assert.True(opponent.PlayData.Kind == 1002 && opponent.FinishLoad && ActorManager.Instance.GetActor(101).FinishLoad);
                Assert.Equal(88L, User.Instance.BattleRoomUnique);
                Assert.NotNull(FromStart.Wait(server, (int)PROTOCOL.BATTLE.ID.eBATTLE_PACKET_ID.BS_PVP_BATTLE_BATTLEUSERSTATE_REQ));    // the stage told the battle server it is ready

                Actor hero = ActorManager.Instance.GetActor(101);
                Assert.Equal(1000, hero.PlayData.HP);

                // the battle server plays the fight: the rival hits the hero, the hero steps to a point
                PROTOCOL.BATTLE.BS_EPU_HIT_NFY hit = new PROTOCOL.BATTLE.BS_EPU_HIT_NFY();
                hit.Unique = 201;
                hit.TargetUnique = 101;
                hit.Damage = 400;
                hit.HP = 600;
                server.Send((int)PROTOCOL.BATTLE.ID.eBATTLE_PACKET_ID.BS_EPU_HIT_NFY, TKMarshal.Serialize(hit));
                PROTOCOL.BATTLE.BS_EPU_MOVETO_ACK move = new PROTOCOL.BATTLE.BS_EPU_MOVETO_ACK();
                move.Unique = 101;
                move.x = 14f;
                move.z = 10f;
                server.Send((int)PROTOCOL.BATTLE.ID.eBATTLE_PACKET_ID.BS_EPU_MOVETO_ACK, TKMarshal.Serialize(move));
                Assert.True(FromStart.RunUntil(() => hero.PlayData.HP == 600 && hero.Position.x > 13.5f, 600));

                // the battle server answers a skill use of the hero that the skill is cooling down: the skill's cool
                // time becomes the one the answer gives
                PROTOCOL.BATTLE.BS_PVP_EPU_USE_SKILL_ACK cooling = new PROTOCOL.BATTLE.BS_PVP_EPU_USE_SKILL_ACK();
                cooling.i16Result = (short)eRESULT.CURRENT_COOL_TIME;
                cooling.Unique = 101;
                cooling.i16SkillIndex = 0;
                cooling.ItemCoolTime = 7.5f;
                server.Send((int)PROTOCOL.BATTLE.ID.eBATTLE_PACKET_ID.BS_PVP_EPU_USE_SKILL_ACK, TKMarshal.Serialize(cooling));
                Skill skill = hero.SkillMgr.GetSkillByIndex(0);
                Assert.True(FromStart.RunUntil(() => skill.ITEM_COOL_TIMEMAX != 0f, 300));
                Assert.Equal(7.5f, skill.ITEM_COOL_TIMEMAX);

                PROTOCOL.BATTLE.BS_EPU_DIE_ACK die = new PROTOCOL.BATTLE.BS_EPU_DIE_ACK();
                die.Unique = 201;
                server.Send((int)PROTOCOL.BATTLE.ID.eBATTLE_PACKET_ID.BS_EPU_DIE_ACK, TKMarshal.Serialize(die));
                PROTOCOL.BATTLE.BS_PvP_BATTLE_FINISH_NFY finish = new PROTOCOL.BATTLE.BS_PvP_BATTLE_FINISH_NFY();
                finish.BattleResult = (int)Teldetec.COMMON.eAllyType.eAllyType_Ally1;
                finish.DieUnique = 201;
                server.Send((int)PROTOCOL.BATTLE.ID.eBATTLE_PACKET_ID.BS_PvP_BATTLE_FINISH_NFY, TKMarshal.Serialize(finish));
                Assert.True(FromStart.RunUntil(() => UIBattlePVP.Instance.IsFinish, 300));
                Assert.True(UIBattlePVP.Instance.IsVictory);
                Assert.True(Camera.main.GetComponent<ActionCameraController>().BattleResult);    // the win's camera move

                UIBattleFinishNormal_Renew result = ResultShown();
                Assert.True(UIForm.FindControl(result.transform, "PVP_Window").gameObject.activeSelf);
                PROTOCOL.GAME.GS_RANK_BATTLE_FINISH_BATTLEPOINT_NFY point = new PROTOCOL.GAME.GS_RANK_BATTLE_FINISH_BATTLEPOINT_NFY();
                point.RankType = (int)Teldetec.COMMON.eBattleRANK_Type.eRANK_Type_PVP;
                point.BattleData.BattlePoint = 1234;
                FromStart.Send(PROTOCOL.GAME.ID.ePACKET_ID.GS_RANK_BATTLE_FINISH_BATTLEPOINT_NFY, point);
                Assert.True(FromStart.RunUntil(() => User.Instance.Rank_BattleInfo[0].BattlePoint == 1234, 300));
                Assert.Equal("1234 pt", UIForm.FindControl(result.transform, "AllScore_Label").GetComponent<UILabel>().text);
                UIForm.FindControl(result.transform, "Btn_GoToTown_PVP").GetComponent<UIButton>().OnClick();
                FromStart.InLobby();
                Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
            }
        }
        finally
        {
            FromStart.Reset();
        }
    }

    // The game server's daily reward record (3 battles, phase 3) shows the form's count and its slots (one slot's label
    // checked); its reward button claims the reached rewards of the daily reward's type.
    static void DailyRewardClaimed(Transform form, Teldetec.COMMON.eONEDAY_BATTLE_TYPE type, string count, string slot, string slotText)
    {
        PROTOCOL.GAME.GS_ONEDAY_REWARD_GET_ACK daily = new PROTOCOL.GAME.GS_ONEDAY_REWARD_GET_ACK();
        daily.Info.OneDayBattleType = (int)type;
        daily.Info.BattleCnt = daily.Info.PhaseIndex = 3;
        FromStart.Send(PROTOCOL.GAME.ID.ePACKET_ID.GS_ONEDAY_REWARD_GET_ACK, daily);
        UILabel label = UIForm.FindControl(form, "Label_ExpNum_1").GetComponent<UILabel>();
        Assert.True(FromStart.RunUntil(() => label.text == count), label.text);
        Assert.Equal(slotText, UIForm.FindControl(form, slot).GetComponent<UILabel>().text);
        UIForm.FindControl(form, "Reward_Button").GetComponent<UIButton>().OnClick();
        PROTOCOL.GAME.GS_ONEDAY_REWARD_SEND_MAIL_REQ claim = new PROTOCOL.GAME.GS_ONEDAY_REWARD_SEND_MAIL_REQ();
        TKMarshal.DeSerialize(FromStart.Wait(FromStart.Server, (int)PROTOCOL.GAME.ID.ePACKET_ID.GS_ONEDAY_REWARD_SEND_MAIL_REQ).Body, 0, claim);
        Assert.Equal((int)type, claim.OneDayBattleType);
    }

    // The weekly ranking reward button opens the rewards popup, a row a grade (the lowest the whole field, the highest
    // the first rank, with its gold); its close button closes it.
    static void WeeklyRewardsListed(Transform form, string button, System.Type row)
    {
        UIForm.FindControl(form, button).GetComponent<UIButton>().OnClick();
        UIPVP_Weekly_RankingReward weekly = UIFormManager.Instance.FindUIForm<UIPVP_Weekly_RankingReward>("PVP_Weekly_Rewards");
        Component[] rows = weekly.GetComponentsInChildren(row);
        Assert.Equal(4, rows.Length);
        Assert.Contains(rows[0].GetComponentsInChildren<UILabel>(true), label => label.text == "Top 100%");
        Assert.Contains(rows[3].GetComponentsInChildren<UILabel>(true), label => label.text == "Rank 1");
        Assert.Contains(rows[3].GetComponentsInChildren<UILabel>(true), label => label.text == "100 Gold");
        UIForm.FindControl(weekly.transform, "Btn_Close").GetComponent<UIButton>().OnClick();
    }

    // Opens the challenge screen with the lobby's challenge button, as the player does; the screen asks the game
    // server which raids are open.
    static UILobbyChallenge OpenChallenge(UILobbyMain lobby)
    {
        UIForm.FindControl(lobby.transform, "Btn_Start_Challange").GetComponent<UIButton>().OnClick();
        UILobbyChallenge challenge = null;
        Assert.True(FromStart.RunUntil(() => (challenge = UIFormManager.Instance.FindUIForm<UILobbyChallenge>("Lobby_Challenge")) != null && challenge.Visible), FromStart.Stages());
        FromStart.Wait(FromStart.Server, (int)PROTOCOL.GAME.ID.ePACKET_ID.GS_RAIDMAPOPEN_REQ);
        return challenge;
    }

    // The raid starts as the game server and the raid's battle server start it: the game server's notice names the
    // battle server, which the game connects to; the battle server's greeting makes it ask for its raid, and the
    // battle server answers with the raid room on the map, the player's team and the kinds of the raid's enemies to
    // load; frames run until StgRaid has loaded and the team stands on the map, then the battle server puts the boss
    // (the ogre king, or another kind) on the map. Returns the boss.
    static Actor EnterRaid(ServerStandIn.GameServer server, short mapId, int bossKind)
    {
        RenderSettings.fogStartDistance = 0f;
        PROTOCOL.GAME.GS_RAIDBATTLE_CONNECT_NFY connect = new PROTOCOL.GAME.GS_RAIDBATTLE_CONNECT_NFY();
        connect.result = (int)eRESULT.R_OK;
        connect.unique = 55;
        TKMarshal.StringChar(server.Address, ref connect.BattleServerIP);
        connect.Port = server.Port;
        FromStart.Send(PROTOCOL.GAME.ID.ePACKET_ID.GS_RAIDBATTLE_CONNECT_NFY, connect);
        Assert.True(FromStart.RunUntil(() => server.WaitClient(0)), FromStart.Stages());
        server.Send((int)PROTOCOL.BATTLE.ID.eBATTLE_PACKET_ID.BS_GAME_SERVER_CONNECT_NFY, TKMarshal.Serialize(new PROTOCOL.BATTLE.BS_GAME_SERVER_CONNECT_NFY()));
        PROTOCOL.BATTLE.BS_BATTLE_GAME_SERVER_CONNECT_RAID_REQ ask = new PROTOCOL.BATTLE.BS_BATTLE_GAME_SERVER_CONNECT_RAID_REQ();
        TKMarshal.DeSerialize(FromStart.Wait(server, (int)PROTOCOL.BATTLE.ID.eBATTLE_PACKET_ID.BS_BATTLE_GAME_SERVER_CONNECT_RAID_REQ).Body, 0, ask);
        Assert.Equal(new long[] { 55, User.Instance.UserID }, new long[] { ask.RaidUnique, ask.UserID });

        PROTOCOL.BATTLE.BS_RAIDBATTLE_CREATE_NFY room = new PROTOCOL.BATTLE.BS_RAIDBATTLE_CREATE_NFY();
        room.Mapindex = mapId;
        room.i64Battleunique = 99;
        room.i16DifficultyLevel = 1;
        room.randomMap = 1;
        room.BattleRoomType = (int)Teldetec.COMMON.eBattleRoomType.eBattleRoomType_RAID;
        room.subPacketCnt = 1;
        PROTOCOL.BattleRoomUser me = new PROTOCOL.BattleRoomUser();
        me.UserID = User.Instance.UserID;
        server.Send((int)PROTOCOL.BATTLE.ID.eBATTLE_PACKET_ID.BS_RAIDBATTLE_CREATE_NFY, Body(room, me));
        PROTOCOL.BATTLE.BS_BATTLE_CREATE_CHARACTER_ALL_ACK team = new PROTOCOL.BATTLE.BS_BATTLE_CREATE_CHARACTER_ALL_ACK();
        team.BattleType = (int)Teldetec.COMMON.eBattleRoomType.eBattleRoomType_RAID;
        foreach (Teldetec.COMMON.CREATE_PLAYER_INFO empty in team.CreatePlayerInfo)
            empty.Result = (int)eRESULT.R_FAIL;
        team.CreatePlayerInfo[0] = Unit(1, 101, 1002, User.Instance.UserID, Teldetec.COMMON.eAllyType.eAllyType_Ally1, 10f, 10f);
        team.CreatePlayerInfo[1] = Unit(2, 102, 1003, User.Instance.UserID, Teldetec.COMMON.eAllyType.eAllyType_Ally1, 11f, 10f);
        server.Send((int)PROTOCOL.BATTLE.ID.eBATTLE_PACKET_ID.BS_BATTLE_CREATE_CHARACTER_ALL_ACK, TKMarshal.Serialize(team));
        PROTOCOL.BATTLE.BS_BATTLE_WAVE_ENEMY_COLLECT_NFY kinds = new PROTOCOL.BATTLE.BS_BATTLE_WAVE_ENEMY_COLLECT_NFY();
        kinds.subPacketCnt = 1;
        PROTOCOL.BATTLE.SubPacket_WaveEnemyKind boss = new PROTOCOL.BATTLE.SubPacket_WaveEnemyKind();
        boss.Kind = bossKind;
        server.Send((int)PROTOCOL.BATTLE.ID.eBATTLE_PACKET_ID.BS_BATTLE_WAVE_ENEMY_COLLECT_NFY, Body(kinds, boss));

        Assert.True(FromStart.RunUntil(() => ActorManager.Instance.GetActorList(User.Instance.MyAllyType).Count == 2 && !User.Instance.IsCreateBattleChar, 900), FromStart.Stages());
        Assert.Equal("StgRaid", InHouse.Framework.StageSystem.GetCurrentStageName());
        Assert.Equal(30f, RenderSettings.fogStartDistance);    // the raid map's stage fog
        Assert.Equal(99L, User.Instance.BattleRoomUnique);
        Assert.True(BattleTimer.Instance.IsPlay());

        PROTOCOL.BATTLE.BS_BATTLE_ENEMY_CREATE_NFY spawn = new PROTOCOL.BATTLE.BS_BATTLE_ENEMY_CREATE_NFY();
        spawn.CharUnique = 301;
        spawn.Kind = bossKind;
        spawn.Level = 1;
        spawn.Grade = 1;
        spawn.x = 10f;
        spawn.z = 20f;
        spawn.ZoneIndex = 1;
        server.Send((int)PROTOCOL.BATTLE.ID.eBATTLE_PACKET_ID.BS_BATTLE_ENEMY_CREATE_NFY, TKMarshal.Serialize(spawn));
        Actor ogre = null;
        Assert.True(FromStart.RunUntil(() => (ogre = ActorManager.Instance.GetActor(301)) != null && ogre.FinishLoad, 600), FromStart.Stages());
        return ogre;
    }

    // The title bar's text.
    static string Title()
    {
        return UIForm.FindControl(UIFormManager.Instance.FindUIForm<UIPanelTitle>(UIFormManager.PANELTITLE).transform, "Label_Title").GetComponent<UILabel>().text;
    }

    // From the game's start into the day raid as the player enters it: the lobby's challenge button opens the challenge
    // screen, the game server's answer opens Thursday's day raid (Goblin Fort, map 302), the day raid button opens the raid
    // entry on it (titled, listing the raid's drops), its start button asks the game server for a raid room on that map,
    // whose answer seats the players it sends; then the raid's battle server takes the game into StgRaid with the boss of
    // the kind given (what the test checks at the entry first, atEntry). Returns the boss.
    static Actor EnterDayRaid(ServerStandIn.GameServer server, int bossKind, System.Action<UIEnterBattle_Raid> atEntry = null)
    {
        UILobbyChallenge challenge = OpenChallenge(FromStart.ToLobby("Rika", 1000, FromStart.Hero(11, 1002, 10), FromStart.Hero(12, 1003, 10)));
        PROTOCOL.GAME.GS_RAIDDAYMAPOPEN_NFY open = new PROTOCOL.GAME.GS_RAIDDAYMAPOPEN_NFY();
        open.RaidMapType = (byte)Teldetec.COMMON.RaidMapOpenType.eRaidDayType;
        open.subPacketCnt = 1;
        PROTOCOL.GAME.SubPacket_RaidMapOpenInfo thursday = new PROTOCOL.GAME.SubPacket_RaidMapOpenInfo();
        thursday.MapID = 302;
        thursday.MapState = (byte)Teldetec.COMMON.RaidMapState.eRaidMap_Open;
        thursday.i32DayOfWeek = (int)System.DayOfWeek.Thursday;
        FromStart.Send(PROTOCOL.GAME.ID.ePACKET_ID.GS_RAIDDAYMAPOPEN_NFY, open, thursday);
        FromStart.RunUntil(() => false, 10);    // frames for the notice to be read
        UIForm.FindControl(challenge.transform, "Btn_WeeklyRAID").GetComponent<UIButton>().OnClick();

        UIEnterBattle_Raid enter = UIFormManager.Instance.FindUIForm<UIEnterBattle_Raid>("PVP_RAID_ENTERBATTLE");
        Assert.True(enter.Visible);
        Assert.False(enter.IsWorldRaid());
        Assert.Equal("Day Raid", Title());
        Assert.Contains("Icon_Goblin_Fang", System.Array.ConvertAll(enter.GetComponentsInChildren<UIAcquirableItem>(true), item => item.GetComponentInChildren<UISprite>(true).spriteName));    // the raid's drops
        if (atEntry != null)
            atEntry(enter);
        UIForm.FindControl(UIForm.FindControl(enter.transform, "UserInfo"), "Btn_StartBattle").GetComponent<UIButton>().OnClick();
        PROTOCOL.GAME.GS_ADDRAIDBATTLEROOM_REQ req = new PROTOCOL.GAME.GS_ADDRAIDBATTLEROOM_REQ();
        TKMarshal.DeSerialize(FromStart.Wait(FromStart.Server, (int)PROTOCOL.GAME.ID.ePACKET_ID.GS_ADDRAIDBATTLEROOM_REQ).Body, 0, req);
        Assert.Equal(302, req.BattleMapID);
        PROTOCOL.GAME.GS_ADDRAIDBATTLEROOM_ACK ack = new PROTOCOL.GAME.GS_ADDRAIDBATTLEROOM_ACK();
        ack.result = (int)eRESULT.R_OK;
        ack.subPacketCnt = 1;
        Teldetec.COMMON.cl_RAIDUSER_DATA rival = new Teldetec.COMMON.cl_RAIDUSER_DATA();
        rival.UserID = 77;
        TKString.StringChar("Rival", ref rival.name);
        FromStart.Send(PROTOCOL.GAME.ID.ePACKET_ID.GS_ADDRAIDBATTLEROOM_ACK, ack, rival);
        UIRaid_Matching matching = UIFormManager.Instance.FindUIForm<UIRaid_Matching>("Battle_Raid_Matching");
        UIUserMatchingInfo seat = null;
        Assert.True(FromStart.RunUntil(() => (seat = System.Array.Find(matching.GetComponentsInChildren<UIUserMatchingInfo>(true), each => each.UserID == 77)) != null), FromStart.Stages());
        Assert.Contains(seat.GetComponentsInChildren<UILabel>(true), label => label.text == "Rival");
        return EnterRaid(server, 302, bossKind);
    }

    // Job: the raid stage entered and played - from the game's start (login, lobby) the day raid is entered from the
    // challenge screen's raid list (EnterDayRaid; the entry's help button shows the day raid's help): the game server's notice names the raid's battle server, whose raid room message takes the game into StgRaid,
    // which waits for the team and the raid's enemies the server sends, loads them and starts the battle; the
    // server's boss spawn, the hits it reckons and its finish message (31: the raid is won) end the raid won. On the way the
    // HUD's auto buttons ask the battle server for auto attack and auto skills and show its answers (the raid's own auto
    // setting starting off), the leader that the server stuns is freed by the player's shakes on the get-out command, and
    // the raid tutorial's step asks the battle server to activate the boss of its kind.
    [Fact]
    public void Raid_BattleServersRaidRoomMessageEntersStgRaidAndTheRaidIsWonWhenTheBossFalls()
    {
        try
        {
            using (ServerStandIn.GameServer server = new ServerStandIn.GameServer())
            {
                Actor ogre = EnterDayRaid(server, 2101, enter => UiLobbyTests.HelpShows(enter.transform, "Btn_HelpInfo", 205));
                Assert.Equal(Teldetec.COMMON.eAllyType.eAllyType_Ally2, ogre.AllyType);
                Assert.Equal(MonoSPU.eStateID.STAY, ogre.MonoSPU.StateID);

                // the HUD's auto button asks the raid's battle server for auto attack and the answer lights the auto ring;
                // the auto skill button then asks for auto skills and the answer checks it
                UIBattle_Main hud = ActorManager.Instance.GetUIBattle_Main;
                UIButton auto = UIForm.FindControl(hud.transform, "Btn_AutoBattle").GetComponent<UIButton>();
                Assert.True(auto.gameObject.activeInHierarchy);
                SFXEffect[] rings = auto.GetComponentsInChildren<SFXEffect>(true);
                Assert.Equal(2, rings.Length);
                Assert.False(rings[0].gameObject.activeSelf || rings[1].gameObject.activeSelf);
                auto.OnClick();
                PROTOCOL.BATTLE.BS_BATTLE_SET_AUTO_BATTLE_REQ autoReq = new PROTOCOL.BATTLE.BS_BATTLE_SET_AUTO_BATTLE_REQ();
                TKMarshal.DeSerialize(FromStart.Wait(server, (int)PROTOCOL.BATTLE.ID.eBATTLE_PACKET_ID.BS_BATTLE_SET_AUTO_BATTLE_REQ).Body, 0, autoReq);
                Assert.Equal(new long[] { 99, (long)Teldetec.COMMON.BATTLE_AUTOTYPE.AUTO_BATTLE }, new long[] { autoReq.Battleunique, autoReq.bIsAutoBattle });
                Assert.Equal(Teldetec.COMMON.BATTLE_AUTOTYPE.NONE, User.Instance.IsAutoBattle);
                PROTOCOL.BATTLE.BS_BATTLE_SET_AUTO_BATTLE_ACK autoAck = new PROTOCOL.BATTLE.BS_BATTLE_SET_AUTO_BATTLE_ACK();
                autoAck.AutoType = (byte)Teldetec.COMMON.BATTLE_AUTOTYPE.AUTO_BATTLE;
                server.Send((int)PROTOCOL.BATTLE.ID.eBATTLE_PACKET_ID.BS_BATTLE_SET_AUTO_BATTLE_ACK, TKMarshal.Serialize(autoAck));
                Assert.True(FromStart.RunUntil(() => User.Instance.IsAutoBattle == Teldetec.COMMON.BATTLE_AUTOTYPE.AUTO_BATTLE));
                Assert.True(rings[0].gameObject.activeSelf);
                Assert.False(rings[1].gameObject.activeSelf);
                UIForm.FindControl(hud.transform, "Btn_AutoSkill").GetComponent<UIButton>().OnClick();
                FromStart.Wait(server, (int)PROTOCOL.BATTLE.ID.eBATTLE_PACKET_ID.BS_BATTLE_SET_AUTO_SKILL_REQ);
                PROTOCOL.BATTLE.BS_BATTLE_SET_AUTO_SKILL_ACK autoSkill = new PROTOCOL.BATTLE.BS_BATTLE_SET_AUTO_SKILL_ACK();
                autoSkill.bIsAutoSKill = true;
                server.Send((int)PROTOCOL.BATTLE.ID.eBATTLE_PACKET_ID.BS_BATTLE_SET_AUTO_SKILL_ACK, TKMarshal.Serialize(autoSkill));
                GameObject check = UIForm.FindControl(hud.transform, "Checkmark_AutoSkill").gameObject;
                Assert.True(FromStart.RunUntil(() => check.activeSelf));

                // the battle server stuns the leader with an escape left to the player: the get-out command shows, and
                // shaking the finger over it raises the leader's get-out value to the server's, which asks to wake him
                PROTOCOL.BATTLE.BS_EPU_PROBLEM_ACK stun = new PROTOCOL.BATTLE.BS_EPU_PROBLEM_ACK();
                stun.Unique = 101;
                stun.byType = (byte)Teldetec.COMMON.StateType.Stun;
                stun.Time = 5f;
                stun.byGetOutType = (byte)Teldetec.COMMON.SkillGetOutType.ESCAPE_USER;
                stun.iGetOutValue = 3;
                server.Send((int)PROTOCOL.BATTLE.ID.eBATTLE_PACKET_ID.BS_EPU_PROBLEM_ACK, TKMarshal.Serialize(stun));
                UIBattleGetOutCommand command = null;
                Assert.True(FromStart.RunUntil(() => (command = UIFormManager.Instance.FindUIForm<UIBattleGetOutCommand>("Battle_GetOut_Command")) != null && command.Visible));
                UICamera.lastTouchPosition = new Vector2(100f, 100f);
                command.SendMessage("OnPress", true);
                foreach (float x in new[] { 150f, 100f, 150f })
                {
                    UICamera.lastTouchPosition = new Vector2(x, 100f);
                    command.SendMessage("OnDrag", Vector2.zero);
                }
                command.SendMessage("OnPress", false);
                PROTOCOL.BATTLE.BS_BATTLE_AWAKE_REQ awake = new PROTOCOL.BATTLE.BS_BATTLE_AWAKE_REQ();
                TKMarshal.DeSerialize(FromStart.Wait(server, (int)PROTOCOL.BATTLE.ID.eBATTLE_PACKET_ID.BS_BATTLE_AWAKE_REQ).Body, 0, awake);
                Assert.Equal(new long[] { 99, 101 }, new long[] { awake.Battleunique, awake.CharUnique });

                // the server's taunt (status 9) shows on the leader as the stun does: he is taunted and his skills are silenced
                Actor leader = ActorManager.Instance.GetActor(101);
                stun.byType = 9;
                stun.byGetOutType = 0;
                server.Send((int)PROTOCOL.BATTLE.ID.eBATTLE_PACKET_ID.BS_EPU_PROBLEM_ACK, TKMarshal.Serialize(stun));
                Assert.True(FromStart.RunUntil(() => leader.ProblemState == Teldetec.COMMON.StateType.Terror));
                Assert.True(hud.SkillIcons.TrueForAll(icon => icon.SpriteSilence.gameObject.activeSelf));

                // the raid tutorial's step switches the boss's attack pattern on: it finds the boss among the actors by its
                // kind and asks the battle server to activate it (no trigger file ships that names the step: its trigger here)
                EventTriggerManager manager = EventTriggerManager.Instance;
                manager.InitEventData();
                EventKind kind = Kind(4, 1);
                manager.AddTriggerGroup(kind, EventTriggerEditUtil.LoadText(
                    "<EventTriggers><Trigger Name=\"boss\" Enable=\"True\"><Event Type=\"Event_Loop\" />" +
                    "<Action Type=\"Action_Tutorial_RaidBossActive\"><Field Name=\"RaidBossUnique\" Value=\"2101\" />" +
                    "<Field Name=\"ActivePattern\" Value=\"True\" /></Action></Trigger></EventTriggers>"));
                manager.onTriggerEvent = null;
                manager.SetActive(kind, true);
                manager.OnEvent(4, typeof(Event_Loop));
                manager.Update();
                PROTOCOL.BATTLE.BS_RAIDBOSS_ACTIVE_REQ active = new PROTOCOL.BATTLE.BS_RAIDBOSS_ACTIVE_REQ();
                TKMarshal.DeSerialize(FromStart.Wait(server, (int)PROTOCOL.BATTLE.ID.eBATTLE_PACKET_ID.BS_RAIDBOSS_ACTIVE_REQ).Body, 0, active);
                Assert.Equal(301L, active.BossUnique);
                Assert.True(active.ActivePattern);

                // the battle server keeps the boss's HP: its sync gives it, its hits take from it
                PROTOCOL.BATTLE.BS_BATTLE_SYNCHRO_HP_NFY sync = new PROTOCOL.BATTLE.BS_BATTLE_SYNCHRO_HP_NFY();
                sync.i64CharUnique = 301;
                sync.fHP = 5000;
                server.Send((int)PROTOCOL.BATTLE.ID.eBATTLE_PACKET_ID.BS_BATTLE_SYNCHRO_HP_NFY, TKMarshal.Serialize(sync));
                PROTOCOL.BATTLE.BS_EPU_HIT_NFY hit = new PROTOCOL.BATTLE.BS_EPU_HIT_NFY();
                hit.Unique = 101;
                hit.TargetUnique = 301;
                hit.Damage = 400;
                hit.HP = 4600;
                server.Send((int)PROTOCOL.BATTLE.ID.eBATTLE_PACKET_ID.BS_EPU_HIT_NFY, TKMarshal.Serialize(hit));
                Assert.True(FromStart.RunUntil(() => ogre.PlayData.HP == 4600, 300));

                PROTOCOL.BATTLE.BS_EPU_DIE_ACK die = new PROTOCOL.BATTLE.BS_EPU_DIE_ACK();
                die.Unique = 301;
                server.Send((int)PROTOCOL.BATTLE.ID.eBATTLE_PACKET_ID.BS_EPU_DIE_ACK, TKMarshal.Serialize(die));
                PROTOCOL.BATTLE.BS_BATTLE_FINISH_NFY finish = new PROTOCOL.BATTLE.BS_BATTLE_FINISH_NFY();
                finish.BattleResult = 31;
                finish.DieUnique = 301;
                server.Send((int)PROTOCOL.BATTLE.ID.eBATTLE_PACKET_ID.BS_BATTLE_FINISH_NFY, TKMarshal.Serialize(finish));
                Assert.True(PlayerLoop.RunUntil(() => UIBattle.Instance.IsBattleFinish, 300));
                Assert.True(UIBattle.Instance.FinishResult);
                Assert.Equal(MonoSPU.eStateID.DIE, ogre.MonoSPU.StateID);
                Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
            }
        }
        finally
        {
            FromStart.Reset();
        }
    }

    // Job: the day raid's boss - entered from the raid list, the battle server's appearance scene plays the week boss's
    // intro: the boss's appear clip ends in the intro naming it (the Goblin Chief, raid_boss_info's boss of map 302), and the
    // fight goes on. The boss's fall (the battle server's finish, then the game server's raid finish) plays the week boss's
    // finish and shows the won result, whose town button asks for the lobby room, which takes the game back to the lobby.
    [Fact]
    public void DayRaid_IntroNamesTheGoblinChiefAndItsFallShowsTheWonResultWhoseTownButtonGoesToTheLobby()
    {
        try
        {
            using (ServerStandIn.GameServer server = new ServerStandIn.GameServer())
            {
                Actor chief = EnterDayRaid(server, 2103);
                PROTOCOL.BATTLE.BS_BATTLE_ROOM_USER_EVENTSCENE_NFY appear = new PROTOCOL.BATTLE.BS_BATTLE_ROOM_USER_EVENTSCENE_NFY();
                appear.byBattleEventScene = (byte)Teldetec.COMMON.eBattleRoomEventScene.APPEAR;
                appear.BattleMapID = 302;
                appear.FloorUnique = 1;
                server.Send((int)PROTOCOL.BATTLE.ID.eBATTLE_PACKET_ID.BS_BATTLE_ROOM_USER_EVENTSCENE_NFY, TKMarshal.Serialize(appear));
                Assert.True(FromStart.RunUntil(() => Camera.main.transform.IsChildOf(chief.Root3DGameObject.transform), 300), FromStart.Stages());    // on the boss's action camera
                chief.Root3DGameObject.GetComponent<NmAnimationEventFunction>().ProductionEnd();    // the end of the boss's appear clip, as the clip calls it
                UIRaid_BattleIntro intro = UIFormManager.Instance.FindUIForm<UIRaid_BattleIntro>("Battle_Raid_Intro");
                UILabel name = UIForm.FindControl(intro.transform, "Label_Boss_Name").GetComponent<UILabel>();
                Assert.True(FromStart.RunUntil(() => name.gameObject.activeSelf, 300), FromStart.Stages());    // shown 0.3 s after the boss effect came on, the intro's form opened again meanwhile
                Assert.Equal("Goblin Chief", name.text);
                Assert.True(intro.Visible);
                FromStart.Wait(server, (int)PROTOCOL.BATTLE.ID.eBATTLE_PACKET_ID.BS_BATTLE_ROOM_USER_EVENTSCENE_REQ);    // the intro's end
                Assert.True(ActorManager.Instance.GetUIBattle_Main.Visible);

                PROTOCOL.BATTLE.BS_EPU_DIE_ACK die = new PROTOCOL.BATTLE.BS_EPU_DIE_ACK();
                die.Unique = 301;
                server.Send((int)PROTOCOL.BATTLE.ID.eBATTLE_PACKET_ID.BS_EPU_DIE_ACK, TKMarshal.Serialize(die));
                RaidFinished(server, true, 301);
                UIBattleFinishNormal_Renew result = ResultShown();
                Assert.True(UIBattle.Instance.FinishResult);
                UIForm.FindControl(result.transform, "Btn_GoToTown").GetComponent<UIButton>().OnClick();
                FromStart.InLobby();
                Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
            }
        }
        finally
        {
            FromStart.Reset();
        }
    }

    // The raid's end as its servers send it: the battle server's finish (31 the raid won, 2 lost; the unit that fell),
    // then the game server's raid finish with the result.
    static void RaidFinished(ServerStandIn.GameServer server, bool won, long fallen)
    {
        PROTOCOL.BATTLE.BS_BATTLE_FINISH_NFY finish = new PROTOCOL.BATTLE.BS_BATTLE_FINISH_NFY();
        finish.BattleResult = won ? 31 : 2;
        finish.DieUnique = fallen;
        server.Send((int)PROTOCOL.BATTLE.ID.eBATTLE_PACKET_ID.BS_BATTLE_FINISH_NFY, TKMarshal.Serialize(finish));
        Assert.True(FromStart.RunUntil(() => UIBattle.Instance.IsBattleFinish, 300));
        PROTOCOL.GAME.GS_BATTLE_FINISH_RAID_NFY raid = new PROTOCOL.GAME.GS_BATTLE_FINISH_RAID_NFY();
        raid.iResult = (int)eRESULT.R_OK;
        raid.BattleResult = (int)(won ? BATTLE_RESULT.WIN : BATTLE_RESULT.RESULT_LOSE);
        FromStart.Send(PROTOCOL.GAME.ID.ePACKET_ID.GS_BATTLE_FINISH_RAID_NFY, raid);
    }

    // The day raid entry's label reads the entries left today (full: the day's number); its buy button's notice says they
    // are full; with fewer (the game server's notice) it opens the box, whose OK asks the game server; once the server's
    // answer has used up the day's buys, its notice says so.
    static void BuyDayRaidEntries(UIEnterBattle_Raid enter)
    {
        UILabel left = UIForm.FindControl(enter.transform, "Label_UsePoint").GetComponent<UILabel>();
        UIButton buy = UIForm.FindControl(enter.transform, "Btn_Buy_RaidPoint").GetComponent<UIButton>();
        System.Func<UINoticeMessage[]> notices = () => UIFormManager.Instance.FindUIForm<UIForm>(UIFormManager.NOTIFY).GetComponentsInChildren<UINoticeMessage>();
        Assert.Equal("Day raid entries left today: 3", left.text);
        buy.OnClick();
        Assert.Contains(notices(), line => line.Text == "Your day raid entries are already full.");
        PROTOCOL.GAME.GS_USER_DAYRAIDCNT_NFY count = new PROTOCOL.GAME.GS_USER_DAYRAIDCNT_NFY();
        count.RaidData.DayRaidNum = 1;
        count.RaidData.DayRaidUpdateTime = Teldetec.COMMON.COMMON_Type.GetCorrectTimeTicks() + System.TimeSpan.TicksPerHour;
        FromStart.Send(PROTOCOL.GAME.ID.ePACKET_ID.GS_USER_DAYRAIDCNT_NFY, count);
        Assert.True(FromStart.RunUntil(() => left.text == "Day raid entries left today: 1"), left.text);
        buy.OnClick();
        UIMessageBox box = UIFormManager.Instance.FindUIForm<UIMessageBox>(UIFormManager.MESSAGEBOX);
        Assert.Equal("Buy Day Raid Entries", UIForm.FindControl(box.transform, "Title").GetComponent<UILabel>().text);
        Assert.Equal("You can buy 5 more times today.\n50", UIForm.FindControl(box.transform, "note").GetComponent<UILabel>().text);
        Transform ok = UIForm.FindControl(box.transform, "ButtonOK");
        Assert.Equal("Buy", UIForm.FindControl(ok, "Label").GetComponent<UILabel>().text);
        ok.GetComponent<UIButton>().OnClick();
        FromStart.Wait(FromStart.Server, (int)PROTOCOL.GAME.ID.ePACKET_ID.GS_DAYRAIDCNT_CHANGE_GEM_TO_POINT_REQ);
        PROTOCOL.GAME.GS_DAYRAIDCNT_USEPOINT_BUY_ACK bought = new PROTOCOL.GAME.GS_DAYRAIDCNT_USEPOINT_BUY_ACK();
        bought.DayRaidNum = 2;
        bought.AddChargeCnt = 5;
        bought.HEARTS_NUM = 450;
        FromStart.Send(PROTOCOL.GAME.ID.ePACKET_ID.GS_DAYRAIDCNT_USEPOINT_BUY_ACK, bought);
        Assert.True(FromStart.RunUntil(() => left.text == "Day raid entries left today: 2"), left.text);
        buy.OnClick();
        Assert.Contains(notices(), line => line.Text == "You cannot buy any more day raid entries today.");
    }

    // Job: a lost day raid - the battle server's finish with another result than the win (a hero fell) and the game
    // server's raid finish show the lost result. On the way the raid entry's buy button buys day raid entries (BuyDayRaidEntries).
    [Fact]
    public void DayRaid_LostFinishShowsTheLostResult()
    {
        try
        {
            using (ServerStandIn.GameServer server = new ServerStandIn.GameServer())
            {
                EnterDayRaid(server, 2103, BuyDayRaidEntries);
                RaidFinished(server, false, 101);
                ResultShown();
                Assert.False(UIBattle.Instance.FinishResult);
                Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
            }
        }
        finally
        {
            FromStart.Reset();
        }
    }

    // From the game's start to the world raid select: the lobby's challenge button opens the challenge screen, the game
    // server's answer opens a world boss (Ogre Lair, map 301), and the world raid button opens its select.
    static UIRaid_WorldSelect WorldRaidSelect()
    {
        UILobbyChallenge challenge = OpenChallenge(FromStart.ToLobby("Rika", 1000, FromStart.Hero(11, 1002, 10), FromStart.Hero(12, 1003, 10)));
        PROTOCOL.GAME.GS_RAIDWORLDMAPOPEN_NFY open = new PROTOCOL.GAME.GS_RAIDWORLDMAPOPEN_NFY();
        open.MapID = 301;
        open.RaidOpenState = 1;
        FromStart.Send(PROTOCOL.GAME.ID.ePACKET_ID.GS_RAIDWORLDMAPOPEN_NFY, open);
        Assert.True(FromStart.RunUntil(() => UILobbyChallenge.dicWorldRaid_Normal.ContainsKey(301)));
        UIForm.FindControl(challenge.transform, "Btn_WorldRAID").GetComponent<UIButton>().OnClick();
        return UIFormManager.Instance.FindUIForm<UIRaid_WorldSelect>("WorldRaid_Select");
    }

    // The world raid select's button opens the raid entry on its map, titled (what the test checks there, atEntry);
    // making a raid party asks the game server for it on that map, whose answer opens the party's matching room as its
    // maker, which reads its constants (no failure logged).
    static UIRaid_Matching RaidMatching(string button, int map, long unique, System.Action<UIEnterBattle_Raid> atEntry = null, System.Action atSelect = null)
    {
        UIRaid_WorldSelect select = WorldRaidSelect();
        if (atSelect != null)
            atSelect();
        UIForm.FindControl(select.transform, button).GetComponent<UIButton>().OnClick();
        UIEnterBattle_Raid enter = UIFormManager.Instance.FindUIForm<UIEnterBattle_Raid>("PVP_RAID_ENTERBATTLE");
        Assert.True(enter != null && enter.Visible, FromStart.Stages());
        Assert.False(select.Visible);
        Assert.True(enter.IsWorldRaid());
        Assert.Equal("World Raid", Title());
        if (atEntry != null)
            atEntry(enter);
        UIForm.FindControl(UIForm.FindControl(enter.transform, "UserInfo"), "Btn_MakeRaid").GetComponent<UIButton>().OnClick();
        PROTOCOL.GAME.GS_RAID_PARTY_CREATE_REQ req = new PROTOCOL.GAME.GS_RAID_PARTY_CREATE_REQ();
        TKMarshal.DeSerialize(FromStart.Wait(FromStart.Server, (int)PROTOCOL.GAME.ID.ePACKET_ID.GS_RAID_PARTY_CREATE_REQ).Body, 0, req);
        Assert.Equal(map, req.BattleMapID);
        Assert.Equal(1, req.DifficultyLevel);
        PROTOCOL.GAME.GS_RAID_PARTY_CREATE_ACK party = new PROTOCOL.GAME.GS_RAID_PARTY_CREATE_ACK();
        party.result = (int)eRESULT.R_OK;
        party.Unique = unique;
        party.BattleMapID = map;
        party.FloorID = 1;
        party.DifficultyLevel = 1;
        FromStart.Send(PROTOCOL.GAME.ID.ePACKET_ID.GS_RAID_PARTY_CREATE_ACK, party);
        UIRaid_Matching matching = null;
        Assert.True(FromStart.RunUntil(() => (matching = UIFormManager.Instance.FindUIForm<UIRaid_Matching>("Battle_Raid_Matching")) != null && matching.Visible), FromStart.Stages());
        Assert.Equal("[bfd5ff]Ogre Lair - Lv. 1 ", UIForm.FindControl(matching.transform, "Label_Name").GetComponent<UILabel>().text);
        FromStart.RunUntil(() => false, 5);
        Assert.Empty(FromStart.Errors.FindAll(error => error.StartsWith("GetCommonConstant")));    // the start vote's wait read from the constants
        return matching;
    }

    // Job: the hard world raid - the world raid select's hard button opens the raid entry on the hard world raid's map
    // (900, set when a world raid opens), which asks the game server for last week's raid grade reward by mail (its answer's
    // popup names the grade), shows its daily challenge reward and its weekly ranking rewards; making a
    // raid party asks the game server for it on that map, whose answer opens the party's matching room as its maker, as
    // the normal one does; its start button asks for the matching and
    // the battle server takes the game into StgRaid on the Ogre Lair's area. The boss wave's warp turns the boss (the
    // Ogre Lord) to its phase 2 rotation (raid_boss_pos); its fall ends the raid won, and the won result's town button
    // takes the game back to the lobby.
    [Fact]
    public void WorldBoss_HardButtonOpensTheHardWorldRaidsEntryAndItsPartysMatching()
    {
        try
        {
            UIRaid_Matching matching = RaidMatching("Hard_Select", 900, 5002, enter =>
            {
                // last week's raid grade: the hard entry asks for its mailed reward, whose popup names the rank kind, grade and ranks
                PROTOCOL.GAME.GS_RANK_WEEKLY_REWARD_SEND_MAIL_REQ mail = new PROTOCOL.GAME.GS_RANK_WEEKLY_REWARD_SEND_MAIL_REQ();
                TKMarshal.DeSerialize(FromStart.Wait(FromStart.Server, (int)PROTOCOL.GAME.ID.ePACKET_ID.GS_RANK_WEEKLY_REWARD_SEND_MAIL_REQ).Body, 0, mail);
                Assert.Equal((int)Teldetec.COMMON.COMMON_Type.RankType.DAY_RAID, mail.RankType);
                FromStart.Send(PROTOCOL.GAME.ID.ePACKET_ID.GS_RANK_WEEKLY_REWARD_SEND_MAIL_ACK, new PROTOCOL.GAME.GS_RANK_WEEKLY_REWARD_SEND_MAIL_ACK { RankType = 2, PreviousGrade = 3, PreviousRank = 12, LastPreviousRank = 15 });
                UIWeeklyRewardPopup popup = null;
                Assert.True(FromStart.RunUntil(() => (popup = UIFormManager.Instance.FindUIForm<UIWeeklyRewardPopup>("PVP_Raid_Weekly_Reward")) != null));
                Assert.Equal("Raid 3 / 12 (15)", UIForm.FindControl(popup.transform, "Label_Rank").GetComponent<UILabel>().text);
                UIForm.FindControl(popup.transform, "Button_Close").GetComponent<UIButton>().OnClick();

                // the daily challenge's phases reached and its seven slots, a reached reward claimed; the weekly rewards by grade
                DailyRewardClaimed(enter.transform, Teldetec.COMMON.eONEDAY_BATTLE_TYPE.eRAID, "3 / 7", "7_Inning/Label_Win", "Reach phase 7");
                WeeklyRewardsListed(enter.transform, "Btn_TeamSetting", typeof(UIWeeklyReward_RaidList));
            }, () =>
            {
                PROTOCOL.GAME.GS_RANK_BATTLE_DATA_NFY week = new PROTOCOL.GAME.GS_RANK_BATTLE_DATA_NFY { RankType = (int)Teldetec.COMMON.COMMON_Type.RankType.DAY_RAID };
                week._Info.BATTLEDATA.PreviousGrade = 3;
                FromStart.Send(PROTOCOL.GAME.ID.ePACKET_ID.GS_RANK_BATTLE_DATA_NFY, week);
                Assert.True(FromStart.RunUntil(() => User.Instance.Rank_BattleInfo[1].PreviousGrade == 3));
            });
            UIButton start = UIForm.FindControl(matching.transform, "Btn_Start").GetComponent<UIButton>();
            Assert.True(start.gameObject.activeSelf);
            start.OnClick();
            FromStart.Wait(FromStart.Server, (int)PROTOCOL.GAME.ID.ePACKET_ID.GS_RAID_PARTY_USER_STATE_CHANGE_REQ);
            using (ServerStandIn.GameServer server = new ServerStandIn.GameServer())
            {
                Actor ogre = EnterRaid(server, 900, 2102);
                PROTOCOL.BATTLE.BS_BATTLE_WAVE_WARP_ACK warp = new PROTOCOL.BATTLE.BS_BATTLE_WAVE_WARP_ACK();
                warp.RandomMapIndex = 1;
                warp.BossWave = true;
                warp.subPacketCnt = 1;
                server.Send((int)PROTOCOL.BATTLE.ID.eBATTLE_PACKET_ID.BS_BATTLE_WAVE_WARP_ACK, Body(warp, new PROTOCOL.BATTLE.WARP_POS { CharUnique = 301, x = 10f, z = 20f }));
                Assert.True(FromStart.RunUntil(() => Mathf.Approximately(ogre.transform.localRotation.eulerAngles.y, 180f)), FromStart.Stages());

                PROTOCOL.BATTLE.BS_EPU_DIE_ACK die = new PROTOCOL.BATTLE.BS_EPU_DIE_ACK();
                die.Unique = 301;
                server.Send((int)PROTOCOL.BATTLE.ID.eBATTLE_PACKET_ID.BS_EPU_DIE_ACK, TKMarshal.Serialize(die));
                RaidFinished(server, true, 301);
                UIForm.FindControl(ResultShown().transform, "Btn_GoToTown").GetComponent<UIButton>().OnClick();
                FromStart.InLobby();
            }
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
        }
        finally
        {
            FromStart.Reset();
        }
    }

    // The world raid entries left, as the game server's action power notice sets them.
    static void RaidEntries(int left)
    {
        PROTOCOL.GAME.GS_ACTIONPOW_ADDACTIONPOW_NFY entries = new PROTOCOL.GAME.GS_ACTIONPOW_ADDACTIONPOW_NFY();
        entries.i32Result = (int)eRESULT.R_OK;
        entries._ActionPower.byActionPowerType = (byte)Teldetec.COMMON.eACTIONPOWER_TYPE.RAID;
        entries._ActionPower.i32ActionPower = left;
        FromStart.Send(PROTOCOL.GAME.ID.ePACKET_ID.GS_ACTIONPOW_ADDACTIONPOW_NFY, entries);
        Assert.True(FromStart.RunUntil(() => User.Instance.GetActionPower(Teldetec.COMMON.eACTIONPOWER_TYPE.RAID) == left));
    }

    // Job: the world boss raid - from the game's start (login, lobby) the lobby's challenge button opens the challenge
    // screen; the game server's answer opens a world boss (Ogre Lair), the world raid button opens its select, whose
    // normal button opens the raid entry on it (with no entries left, its start and make buttons refuse with a notice);
    // making a raid party asks the game server for it, whose answer opens the party's matching room as its maker; its
    // start button asks for the matching, the game server's ready notice counts the raid's start down, and the game
    // server's notice names the raid's battle server, whose answer that a battle item is used up is told by a notice.
    // On the world raid map StgRaid loads the map's world raid cut scenes (start, appear, finish, phase) before
    // the fight; the battle server's appearance scene plays the boss's (the Ogre Lord's) cut scene, whose intro names
    // it a moment after it opens, and starts the fight; the boss stands, and the server's finish message with another
    // result than the win (31) ends the raid lost.
    [Fact]
    public void WorldBoss_RaidRoomOnAWorldRaidMapLoadsItsCutScenesAndAFinishWithoutTheWinEndsItLost()
    {
        try
        {
            UIRaid_Matching matching = RaidMatching("Normal_Select", 301, 5001, enter =>
            {
                RaidEntries(0);    // none left: the start and make buttons refuse with their notice
                foreach (string button in new[] { "Btn_StartBattle", "Btn_MakeRaid" })
                    UIForm.FindControl(UIForm.FindControl(enter.transform, "UserInfo"), button).GetComponent<UIButton>().OnClick();
                Assert.Equal(2, System.Array.FindAll(UIFormManager.Instance.FindUIForm<UIForm>(UIFormManager.NOTIFY).GetComponentsInChildren<UINoticeMessage>(), line => line.Text == "You have no world raid entries left.").Length);
                RaidEntries(3);
            });
            UIButton start = UIForm.FindControl(matching.transform, "Btn_Start").GetComponent<UIButton>();
            Assert.True(start.gameObject.activeSelf);
            Assert.False(UIForm.FindControl(matching.transform, "Btn_Cancel").gameObject.activeSelf);
            start.OnClick();
            PROTOCOL.GAME.GS_RAID_PARTY_USER_STATE_CHANGE_REQ matchReq = new PROTOCOL.GAME.GS_RAID_PARTY_USER_STATE_CHANGE_REQ();
            TKMarshal.DeSerialize(FromStart.Wait(FromStart.Server, (int)PROTOCOL.GAME.ID.ePACKET_ID.GS_RAID_PARTY_USER_STATE_CHANGE_REQ).Body, 0, matchReq);
            Assert.Equal(5001L, matchReq.PartyUnique);
            PROTOCOL.GAME.GS_RAIDSTARTREADY_NFY ready = new PROTOCOL.GAME.GS_RAIDSTARTREADY_NFY();
            ready.RaidStartTimeTick = System.DateTime.Now.Ticks + 10 * System.TimeSpan.TicksPerSecond;
            FromStart.Send(PROTOCOL.GAME.ID.ePACKET_ID.GS_RAIDSTARTREADY_NFY, ready);
            Assert.True(FromStart.RunUntil(() => ItemsTests.Notified("The raid starts in 10 seconds.")));

            using (ServerStandIn.GameServer server = new ServerStandIn.GameServer())
            {
                Actor ogre = EnterRaid(server, 301, 2102);
                PROTOCOL.BATTLE.BS_BATTLE_USER_USE_ITEM_ACK used = new PROTOCOL.BATTLE.BS_BATTLE_USER_USE_ITEM_ACK();
                used.i16Result = (short)eRESULT.ERROR_BATTLE_USER_ITEM_EMPTY;
                server.Send((int)PROTOCOL.BATTLE.ID.eBATTLE_PACKET_ID.BS_BATTLE_USER_USE_ITEM_ACK, TKMarshal.Serialize(used));
                Assert.True(FromStart.RunUntil(() => ItemsTests.Notified("You have none of this item left.")));
                PROTOCOL.BATTLE.BS_BATTLE_ROOM_USER_EVENTSCENE_NFY appear = new PROTOCOL.BATTLE.BS_BATTLE_ROOM_USER_EVENTSCENE_NFY();
                appear.byBattleEventScene = (byte)Teldetec.COMMON.eBattleRoomEventScene.APPEAR;
                appear.BattleMapID = 301;
                server.Send((int)PROTOCOL.BATTLE.ID.eBATTLE_PACKET_ID.BS_BATTLE_ROOM_USER_EVENTSCENE_NFY, TKMarshal.Serialize(appear));
                UIRaid_BattleIntro intro = null;
                Assert.True(FromStart.RunUntil(() => (intro = UIFormManager.Instance.FindUIForm<UIRaid_BattleIntro>("Battle_Raid_Intro")) != null, 300));
                UILabel name = UIForm.FindControl(intro.transform, "Label_Name").GetComponent<UILabel>();
                Assert.False(name.gameObject.activeSelf);    // the name shows a moment after the intro opens
                Assert.True(FromStart.RunUntil(() => name.gameObject.activeInHierarchy, 300));
                Assert.Equal("Ogre Lord", name.text);
                Assert.True(FromStart.RunUntil(() => Camera.main.GetComponent<WorldBoss_AppearAction>() == null, 300));
                Assert.Equal(Teldetec.COMMON.eBATTLE_MAPTYPE.worldraid, TableBattle_Map_Info.Instance.Get(0, 301).eMapType);
                foreach (Define.eCutScene scene in new[] { Define.eCutScene.CutScene_WorldRaid_Start, Define.eCutScene.CutScene_WorldRaid_Appear, Define.eCutScene.CutScene_WorldRaid_Finish, Define.eCutScene.CutScene_WorldRaid_Phase })
                    Assert.NotNull(CutSceneManager.Instance.transform.Find(CutSceneManager.Instance.GetCutSceneType(scene, 301).ToString()));
                Assert.False(ogre.PlayData.isDie());

                PROTOCOL.BATTLE.BS_BATTLE_FINISH_NFY finish = new PROTOCOL.BATTLE.BS_BATTLE_FINISH_NFY();
                finish.BattleResult = 2;
                finish.DieUnique = 101;
                server.Send((int)PROTOCOL.BATTLE.ID.eBATTLE_PACKET_ID.BS_BATTLE_FINISH_NFY, TKMarshal.Serialize(finish));
                Assert.True(FromStart.RunUntil(() => UIBattle.Instance.IsBattleFinish, 300));
                Assert.False(UIBattle.Instance.FinishResult);
                Assert.Equal(101L, UIBattle.Instance.DieActorUnique);
                Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
            }
        }
        finally
        {
            FromStart.Reset();
        }
    }

    // ---------------------------------------------------------------- tutorial stage

    static void Receive<T>(PROTOCOL.GAME.ID.ePACKET_ID id, T packet)
    {
        byte[] bytes = PROTOCOL.SendPacketBase.MakePacket((int)id, packet);
        PROTOCOL.BaseNet_Game.GetInstance().Receive(bytes, PROTOCOL.BaseNet.HEADER_SIZE, new PROTOCOL.BASE.PacketHeader((int)id));
    }

    // A game server packet with its parts (a notice and the entries it counts).
    static void Receive(PROTOCOL.GAME.ID.ePACKET_ID id, params object[] parts)
    {
        System.IO.MemoryStream ms = new System.IO.MemoryStream();
        ms.Write(new byte[PROTOCOL.BaseNet.HEADER_SIZE], 0, PROTOCOL.BaseNet.HEADER_SIZE);
        foreach (object part in parts)
        {
            byte[] bytes = TKMarshal.Serialize(part);
            ms.Write(bytes, 0, bytes.Length);
        }
        PROTOCOL.BASE.PacketHeader header = new PROTOCOL.BASE.PacketHeader((int)id);
        header.size = (ushort)ms.Length;
        PROTOCOL.BaseNet_Game.GetInstance().Receive(ms.ToArray(), PROTOCOL.BaseNet.HEADER_SIZE, header);
    }

    // Job: the tutorial stage - a new account's user data names the first tutorial event; StgInitialize starts it,
    // its trigger takes the game into StgTutorial on the tutorial map, puts the first two heroes on the map and a
    // goblin before them; the leader kills it with the attack button and the finished event goes to the game server.
    [Fact]
    public void Tutorial_NewAccountsFirstEventPlaysTheFirstBattleInStgTutorialAndReportsItDone()
    {
        try
        {
            FromStart.ToLogin();
            FromStart.NextEvent = new Teldetec.COMMON.clEVENTTRIGGER_DATA { Episode = 1, EventIdx = 1 };
            FromStart.LogIn("rika", "", 0, 1);

            List<Actor> enemies = null;
            Assert.True(PlayerLoop.RunUntil(() => (enemies = ActorManager.Instance.GetEnemyActorList(User.Instance.MyAllyType)).Count == 1 && enemies[0].FinishLoad, 3000), FromStart.Stages());
            Assert.Equal("StgTutorial", InHouse.Framework.StageSystem.GetCurrentStageName());
            Assert.Equal(10000, SpawnManager.Instance.CurrentBattleMapID);
            Assert.Equal(Teldetec.COMMON.eBattleRoomType.eBattleRoomType_TUTORIAL, User.Instance.eRoomType);
            List<Actor> team = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);
            Assert.Equal(2, team.Count);
            Assert.Equal(1002, ActorManager.Instance.GetActor(User.Instance.FocusUnique).PlayData.Kind);
            Assert.Equal(2001, enemies[0].PlayData.Kind);

            UIBattle_Main main = ActorManager.Instance.GetUIBattle_Main;
            main.Btn_press(null, true);
            ServerStandIn.ReceivedPacket done = FromStart.Wait(FromStart.Server, (int)PROTOCOL.GAME.ID.ePACKET_ID.GS_EVENTTRIGGER_DATA_REQ);
            main.Btn_press(null, false);
            Assert.True(enemies[0].PlayData.isDie());
            PROTOCOL.GAME.GS_EVENTTRIGGER_DATA_REQ req = new PROTOCOL.GAME.GS_EVENTTRIGGER_DATA_REQ();
            TKMarshal.DeSerialize(done.Body, 0, req);
            Assert.Equal(0, req.data.Episode);
            Assert.Equal(1, req.data.EventIdx);
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
        }
        finally
        {
            FromStart.Reset();
        }
    }

    // ---------------------------------------------------------------- defense stage

    // From the game's start into the guard post's defense: the lobby's barracks button opens the barracks, whose test
    // battle button lists the defense stages (the table StgInitialize loads); the guard post's row opens the team edit set
    // up for its map (the defense team of the game server's user data), whose start button takes the game into StgDefense
    // (whose HUD has no auto button: the heroes fight by the player's auto setting, which the game server's notice sets);
    // the stage asks the game server for the room and, on its answer, puts the guard (unit 9501) on its post and sends
    // the waves' goblins one at a time. Returns the guard.
    static Actor EnterDefense(params Teldetec.COMMON.clHeroInfo[] team)
    {
        UILobbyMain lobby = FromStart.ToLobby("Rika", 1000, team);
        Teldetec.COMMON.clRUNE_EQUIP_INFO rune = new Teldetec.COMMON.clRUNE_EQUIP_INFO { eRuneType = Teldetec.COMMON.COMMON_Type.eRUNETYPE.RUNETYPE_ATTACK, i32RuneUnique = 7101, i64RuneNum = 1 };
        FromStart.Send(PROTOCOL.GAME.ID.ePACKET_ID.GS_RUNE_EQUIP_INFO_ACK, new PROTOCOL.GAME.GS_RUNE_EQUIP_INFO_ACK { subPacketCnt = 1 }, rune);    // an attack rune in the page in use
        FromStart.Send(PROTOCOL.GAME.ID.ePACKET_ID.GS_RAID_USER_SUB_DATA_NFY, new PROTOCOL.GAME.GS_RAID_USER_SUB_DATA_NFY { i16UserSubDataType = (short)Teldetec.COMMON.eUSERSUBDATA_TYPE.OPTIONMASK, i64UserSubDataValue = (long)User.OPTION_COSTUME_FLAG.SKILL_AUTO });    // the player's auto setting: attack and skills
        UIButton tab = UIForm.FindControl(lobby.transform, "Menu_RightIconSlot/Btn_Tap").GetComponent<UIButton>();
        Assert.True(tab.gameObject.activeInHierarchy);
        tab.OnClick();    // the right icon slot's tab (shown while its panel is slid out) slides the panel in
        UIButton barracksButton = UIForm.FindControl(lobby.transform, "Menu_RightIconSlot/Btn_Barracks").GetComponent<UIButton>();
        Assert.True(barracksButton.gameObject.activeInHierarchy);
        barracksButton.OnClick();
        UIIndoorBarracks barracks = null;
        Assert.True(FromStart.RunUntil(() => (barracks = UIFormManager.Instance.FindUIForm<UIIndoorBarracks>("Lobby_InDoor_Barracks")) != null && barracks.Visible, 600), FromStart.Stages());
        UIButton testBattle = UIForm.FindControl(barracks.transform, "Btn_TestBattle").GetComponent<UIButton>();
        Assert.True(testBattle.gameObject.activeInHierarchy);
        testBattle.OnClick();
        UIDefense_Stage_Slot stage = Assert.Single(UIFormManager.Instance.FindUIForm<UIDefense_Stage_Info>("Defense_Stage_Info").GetComponentsInChildren<UIDefense_Stage_Slot>());    // the guard post
        stage.GetComponentInChildren<UIButton>().OnClick();
        UIBattleTeamEdit edit = UIFormManager.Instance.FindUIForm<UIBattleTeamEdit>("Lobby_Bat_TeamEdit_Dlg");
        PlayerLoop.RunFrames(10);
        UIButton runes = UIForm.FindControl(edit.transform, "Button_Detailinfo").GetComponent<UIButton>();
        runes.OnClick();    // the rune detail shows what the page's runes add up to; the next press hides it
        UIRuneDetailInfo detail = UIFormManager.Instance.FindUIForm<UIRuneDetailInfo>("Popup_RuneDetail");
        Assert.Equal("Attack +6%\n", UIForm.FindControl(detail.transform, "Label_StatName").GetComponent<UILabel>().text);
        Assert.True(detail.Visible);
        runes.OnClick();
        Assert.False(detail.Visible);
        UIForm.FindControl(edit.transform, "Btn_Start").GetComponent<UIButton>().OnClick();

        Assert.NotNull(FromStart.Wait(FromStart.Server, (int)PROTOCOL.GAME.ID.ePACKET_ID.GS_DEFENSE_BATTLE_ROOM_CREATE_REQ));
        PROTOCOL.GAME.GS_DEFENSE_BATTLE_ROOM_CREATE_ACK created = new PROTOCOL.GAME.GS_DEFENSE_BATTLE_ROOM_CREATE_ACK();
        created.i32result = 0;
        created.i64Battleunique = 88;
        created.i32RandomMapIndex = 1;
        FromStart.Send(PROTOCOL.GAME.ID.ePACKET_ID.GS_DEFENSE_BATTLE_ROOM_CREATE_ACK, created);
        Assert.True(PlayerLoop.RunUntil(() => ActorManager.Instance.GetEnemyActorList(User.Instance.MyAllyType).Count > 0, 900), FromStart.Stages());
        return ActorManager.Instance.GetActor(Battle.Instance.GuardCharUnique);
    }

    // The defense's report to the game server (the stage and the gold earned: 10 for each 30 s played, up to 1000), and
    // the server's answer paying it, which shows the result: the gold got.
    static void ReportedAndPaid(long gold)
    {
        PROTOCOL.GAME.GS_DEFENSE_BATTLE_FINISH_REQ report = new PROTOCOL.GAME.GS_DEFENSE_BATTLE_FINISH_REQ();
        TKMarshal.DeSerialize(FromStart.Wait(FromStart.Server, (int)PROTOCOL.GAME.ID.ePACKET_ID.GS_DEFENSE_BATTLE_FINISH_REQ).Body, 0, report);
        Assert.Equal(1, report.i32DefenseStageUnique);
        Assert.Equal(gold, report.i64AddMoney);
        PROTOCOL.GAME.GS_DEFENSE_BATTLE_FINISH_ACK paid = new PROTOCOL.GAME.GS_DEFENSE_BATTLE_FINISH_ACK();
        paid.i32Result = 0;
        paid.i64AddMoney = gold;
        paid.i64AfterMoney = 1000 + gold;
        FromStart.Send(PROTOCOL.GAME.ID.ePACKET_ID.GS_DEFENSE_BATTLE_FINISH_ACK, paid);
        Assert.True(FromStart.RunUntil(() => User.Instance.Money() == 1000 + gold));
        UIBattleFinishNormal_Reward result = UIFormManager.Instance.FindUIForm<UIBattleFinishNormal_Reward>("Battle_Normal_Finish_Reward");
        Assert.True(result.Visible);
        Assert.Equal(gold.ToString(), UIForm.FindControl(result.transform, "Label_Money").GetComponent<UILabel>().text);
    }

    // Job: the defense stage - entered from the guard post's row, the guard stands on its post and the defense team's
    // heroes on the post's entry cells; the waves' goblins come on one at a time, for minutes (fallen ones back in the
    // wave's pool come on again), and the play time counts. The pause popup (the HUD's option button) leaves it: its exit
    // and OK buttons report the stage and the gold earned by the play time with the leaving notice, the answer's result shows, and its OK button
    // asks the game server for the lobby room, whose answer takes the game back to the lobby.
    [Fact]
    public void Defense_WavesComeOnPastAMinuteAndThePausePopupsExitReportsTheGoldEarned()
    {
        try
        {
            Actor guard = EnterDefense(FromStart.Hero(11, 1002, 10), FromStart.Hero(12, 1003, 10), FromStart.Hero(13, 1002, 10), FromStart.Hero(14, 1003, 10));
            Assert.Equal("StgDefense", InHouse.Framework.StageSystem.GetCurrentStageName());
            Assert.Equal(Teldetec.COMMON.eBattleRoomType.eBattleRoomType_DEFENSE, User.Instance.eRoomType);
            Assert.Equal(20001, SpawnManager.Instance.CurrentBattleMapID);
            Assert.Equal(9501, guard.PlayData.Kind);
            Assert.Equal(NavGridMain.GetWorldPosition(528), guard.Position);
            Assert.Equal(2001, ActorManager.Instance.GetEnemyActorList(User.Instance.MyAllyType)[0].PlayData.Kind);
            List<Actor> team = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);
            Assert.Equal(5, team.Count);    // the guard and the defense team's four heroes, on the post's entry cells
            Assert.Equal(NavGridMain.GetWorldPosition(132), team.Find(actor => actor.PlayData.BattleSlot == 2).Position);

            Assert.True(PlayerLoop.RunUntil(() => Battle.Instance.PlayTimeSec > 60, 2400));    // 1/30 s frames
            Assert.True(Battle.Instance.i64TotalKillCount > 10, "kills: " + Battle.Instance.i64TotalKillCount);    // more than the four goblins the waves hold
            Assert.False(guard.PlayData.isDie());
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());

            UIForm.FindControl(ActorManager.Instance.GetUIBattle_Main.transform, "OptionButton").GetComponent<UIButton>().OnClick();
            UIForm pause = UIFormManager.Instance.FindUIForm<UIForm>("Pause_Popup");
            UIForm.FindControl(pause.transform, "Btn_Exit").GetComponent<UIButton>().OnClick();
            UIForm.FindControl(pause.transform, "Btn_Ok").GetComponent<UIButton>().OnClick();
            Assert.Contains(UIFormManager.Instance.FindUIForm<UIForm>(UIFormManager.NOTIFY).GetComponentsInChildren<UINoticeMessage>(), line => line.Text == "You left the battle.");
            ReportedAndPaid(20);
            UIForm.FindControl(UIFormManager.Instance.FindUIForm<UIForm>("Battle_Normal_Finish_Reward").transform, "Button_Ok").GetComponent<UIButton>().OnClick();
            FromStart.InLobby();
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
        }
        finally
        {
            FromStart.Reset();
        }
    }

    // Job: the defense's pause popup - its exit button asks whether to leave with the battle's own warning (interface 860),
    // not the hard mode's (the guard post, map 20001, is no hard mode map).
    [Fact]
    public void Defense_PausePopupsExitWarnsAsTheBattlesOwnNotTheHardModes()
    {
        try
        {
            EnterDefense(FromStart.Hero(11, 1002, 10), FromStart.Hero(12, 1003, 10));
            UIForm.FindControl(ActorManager.Instance.GetUIBattle_Main.transform, "OptionButton").GetComponent<UIButton>().OnClick();
            UIForm pause = UIFormManager.Instance.FindUIForm<UIForm>("Pause_Popup");
            UIForm.FindControl(pause.transform, "Btn_Exit").GetComponent<UIButton>().OnClick();

            Assert.Equal("[ffc09a]Progress in this battle will be lost.\n", UIForm.FindControl(pause.transform, "Label_Desc").GetComponent<UILabel>().text);
            Assert.True(UIForm.FindControl(pause.transform, "Btn_Ok").gameObject.activeSelf);
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
        }
        finally
        {
            FromStart.Reset();
        }
    }

    // Job: the guard's fall ends the defense - with a weak team (two level 1 heroes) the goblins fell the heroes and go
    // on to the guard, the nearest left; its fall stops the waves, the defeat notice shows, and the stage and the gold
    // earned by the play time go to the game server, whose answer shows the result.
    [Fact]
    public void Defense_GuardsFallEndsTheDefenseAndReportsTheGoldEarned()
    {
        try
        {
            Actor guard = EnterDefense(FromStart.Hero(11, 1001, 1), FromStart.Hero(12, 1003, 1));
            long played = 0;    // the play time when the report goes (4 s after the fall)
            for (int i = 0; i < 6000 && (!Battle.Instance.IsFinishBattle || Battle.Instance.IsFinishReq); i++)
            {
                played = Battle.Instance.PlayTimeSec;
                PlayerLoop.Step(0.1f);
            }
            Assert.True(guard.PlayData.isDie());
            Assert.True(ActorManager.Instance.GetActorList(User.Instance.MyAllyType).TrueForAll(actor => actor.PlayData.isDie()));
            ReportedAndPaid(played / 30 * 10);
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
        }
        finally
        {
            FromStart.Reset();
        }
    }

    // ---------------------------------------------------------------- maze stage

    // Job: the maze stage - from the game's start, the lobby's challenge button opens the challenge screen, whose maze
    // button lists the maze floors (maze_battle_info); the first floor's entry form asks the game server to start it, and
    // the server's answer takes the lobby into StgBattleMaze on the floor's battle, which puts the maze team on the map
    // and runs the floor's wave (its wave file loaded with the battle table), the clear condition's label counting the waves; holding the attack button the leader
    // (the wizard, whose normal attack is a shot) clears the last wave, which is the floor's clear condition, and the
    // cleared floor goes to the game server, whose answer shows the result; its town button takes the game back to the lobby.
    [Fact]
    public void Maze_StartAnswerEntersStgBattleMazeAndTheClearedFloorIsReportedToTheGameServer()
    {
        try
        {
            UILobbyChallenge challenge = OpenChallenge(FromStart.ToLobby("Rika", 1000, FromStart.Hero(11, 1003, 10), FromStart.Hero(12, 1002, 10)));
            UIForm.FindControl(challenge.transform, "Btn_Maze").GetComponent<UIButton>().OnClick();
            UIMazeBattle_StageSelect floors = UIFormManager.Instance.FindUIForm<UIMazeBattle_StageSelect>("Lobby_MazeBattle_StageSelect");
            Assert.True(floors.Visible);
            floors.GetMazeStageInfo(1).StageListItem.Button_EnterStage.OnClick();
            UIEnterBattle_MazeBattle entry = UIFormManager.Instance.FindUIForm<UIEnterBattle_MazeBattle>("Maze_Battle_EnterInfo");
            UIForm.FindControl(entry.transform, "Btn_Single_Enter").GetComponent<UIButton>().OnClick();
            PROTOCOL.GAME.GS_MAZE_BATTLE_START_REQ asked = new PROTOCOL.GAME.GS_MAZE_BATTLE_START_REQ();
            TKMarshal.DeSerialize(FromStart.Wait(FromStart.Server, (int)PROTOCOL.GAME.ID.ePACKET_ID.GS_MAZE_BATTLE_START_REQ).Body, 0, asked);
            Assert.Equal(1, asked.i32FloorID);

            PROTOCOL.GAME.GS_MAZE_BATTLE_START_ACK start = new PROTOCOL.GAME.GS_MAZE_BATTLE_START_ACK();
            start.i32Result = 0;
            start.i32FloorID = 1;
            start.i64StartTimeSec = Teldetec.COMMON.COMMON_Type.GetCorrectTimeSec();
            FromStart.Send(PROTOCOL.GAME.ID.ePACKET_ID.GS_MAZE_BATTLE_START_ACK, start);

            List<Actor> enemies = null;
            Assert.True(PlayerLoop.RunUntil(() => InHouse.Framework.StageSystem.GetCurrentStageName() == "StgBattleMaze" && BattleTimer.Instance.IsPlay()
                && (enemies = ActorManager.Instance.GetEnemyActorList(User.Instance.MyAllyType)).Count == 1, 900), FromStart.Stages());
            Assert.Equal("StgBattleMaze", InHouse.Framework.StageSystem.GetCurrentStageName());
            Assert.Equal(Teldetec.COMMON.eBattleRoomType.eBattleRoomType_MAZE, User.Instance.eRoomType);
            Assert.Equal(20002, SpawnManager.Instance.CurrentBattleMapID);
            Assert.Equal(2, ActorManager.Instance.GetActorList(User.Instance.MyAllyType).Count);
            Assert.Equal(1003, ActorManager.Instance.GetActor(User.Instance.FocusUnique).PlayData.Kind);

            UIBattle_Main main = ActorManager.Instance.GetUIBattle_Main;
            Assert.Equal("Wave 1/1", UIForm.FindControl(main.transform, "MazeTimer/label_Condition").GetComponent<UILabel>().text);    // the floor's clear condition: its waves
            main.Btn_press(null, true);
            ServerStandIn.ReceivedPacket finish = FromStart.Wait(FromStart.Server, (int)PROTOCOL.GAME.ID.ePACKET_ID.GS_MAZE_BATTLE_FINISH_REQ);
            main.Btn_press(null, false);
            Assert.True(enemies[0].PlayData.isDie());
            Assert.True(UIBattle.Instance.FinishResult);
            PROTOCOL.GAME.GS_MAZE_BATTLE_FINISH_REQ req = new PROTOCOL.GAME.GS_MAZE_BATTLE_FINISH_REQ();
            TKMarshal.DeSerialize(finish.Body, 0, req);
            Assert.Equal(1, req.i32FloorID);
            Assert.Equal(1, req.byClear);

            PROTOCOL.GAME.GS_MAZE_BATTLE_FINISH_ACK cleared = new PROTOCOL.GAME.GS_MAZE_BATTLE_FINISH_ACK();
            cleared.i32Result = 0;
            cleared.i32FloorID = 1;
            cleared.byClear = 1;
            FromStart.Send(PROTOCOL.GAME.ID.ePACKET_ID.GS_MAZE_BATTLE_FINISH_ACK, cleared);
            UIBattleFinishNormal_Renew result = ResultShown();
            UIForm.FindControl(result.transform, "Btn_GoToTown").GetComponent<UIButton>().OnClick();

            // back in the lobby the maze select opens centred on the next floor (floor 2, a cell of 100 down the list);
            // its Right button moves the list on and Left moves it back
            UIForm.FindControl(OpenChallenge(FromStart.InLobby()).transform, "Btn_Maze").GetComponent<UIButton>().OnClick();
            floors = UIFormManager.Instance.FindUIForm<UIMazeBattle_StageSelect>("Lobby_MazeBattle_StageSelect");
            Transform list = UIForm.FindControl(floors.transform, "Grid_ItemList").GetComponentInParent<UIPanel>().transform;
            Assert.True(FromStart.RunUntil(() => list.localPosition.y == 100f), "at " + list.localPosition);
            UIForm.FindControl(floors.transform, "Button_Right").GetComponent<UIButton>().OnClick();
            Assert.True(FromStart.RunUntil(() => list.localPosition.y > 100f), "at " + list.localPosition);
            float moved = list.localPosition.y;
            UIForm.FindControl(floors.transform, "Button_Left").GetComponent<UIButton>().OnClick();
            Assert.True(FromStart.RunUntil(() => list.localPosition.y < moved), "at " + list.localPosition);
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
        }
        finally
        {
            FromStart.Reset();
        }
    }

    // ---------------------------------------------------------------- event stage

    // Job: the event stage - the first story event of episode 1 (its trigger file, loaded by StgInitialize for the
    // event the server's user data names, the tutorial done) goes off in the lobby and moves the game into StgEvent,
    // the staging space, where the player's leader is put on once the stage has loaded; the trigger's exit action
    // then fades out and asks the game server for the lobby room, whose answer takes the game back to the lobby.
    [Fact]
    public void Event_TriggerEntersStgEventPutsTheLeaderOnAndLeavesForTheLobby()
    {
        try
        {
            FromStart.ToLogin();
            FromStart.NextEvent = new Teldetec.COMMON.clEVENTTRIGGER_DATA { Episode = 1, EventIdx = 1, TutorialStep = 1 << 1 };
            FromStart.LogIn("rika", "Rika", 0, 0, FromStart.Hero(11, 1001, 1));
            FromStart.Wait(FromStart.Server, (int)PROTOCOL.GAME.ID.ePACKET_ID.GS_LOBBYROOM_MYIN_REQ);
            FromStart.Send(PROTOCOL.GAME.ID.ePACKET_ID.GS_LOBBYROOM_MYIN_ACK, new PROTOCOL.GAME.GS_LOBBYROOM_MYIN_ACK());

            Assert.True(PlayerLoop.RunUntil(() => EventManager.Instance.EventMap_LoadComplete && ActorManager.Instance.GetAllActorList().Count == 2
                && ActorManager.Instance.GetAllActorList().TrueForAll(actor => actor.FinishLoad), 900), FromStart.Stages());
            Assert.Equal("StgEvent", InHouse.Framework.StageSystem.GetCurrentStageName());
            Assert.Equal(new[] { "StgStart", "Stg1stSystemCheck", "StgLogin", "StgNPatchLauncher", "StgInitialize", "StgLobby", "StgEvent" }, FromStart.Entered);
            Assert.True(EventManager.Instance.IsEventActive);
            Assert.Equal(1001, ActorManager.Instance.GetAllActorList()[0].PlayData.Kind);
            Assert.Equal(1002, ActorManager.Instance.GetAllActorList()[1].PlayData.Kind);    // a second hero, added by the trigger

            FromStart.InLobby();    // the exit's lobby room answer
            Assert.True(FromStart.Exceptions.Count == 0, FromStart.Stages());
        }
        finally
        {
            FromStart.Reset();
        }
    }
}
