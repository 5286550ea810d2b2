/*
 * Keeps the client-side state and rules for one battle. BattleInit resets the state, Update runs
 * the room-type finish checks and then the wave system each frame, and StartBattle starts a
 * coroutine that restarts itself and counts play seconds. The component also rolls damage, hit and
 * critical checks from the battle constant tables, and picks spawn cells around a start cell. It
 * tallies kills per monster kind in a fixed 30-slot array. For maze and temple rooms it sends
 * finish requests to the game server, reconnecting first when needed. The single instance is found
 * by GameObject name and cached in a static field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A monster kind and level queued by ReserveCreateEnemy. The entry is held until
/// CreateEnemyFinishLoad is called with the same kind.
/// </summary>
public struct ReserveMonsterInfo {
    public int i32CharKind;
    public short i16Level;
}

public class Battle : MonoBehaviour
{
    /// <summary>
    /// Instance looks up the GameObject with exactly this name.
    /// </summary>
    public const string NAME = "_Battle";

    // Battle Field Temp
    int _i32ScenarioID;
    /// <summary>
    /// These values and the scenario ID are set only by BattleInit. InitWaveSystem and
    /// _CheckTeamFightPower read them, so BattleInit must run before either of those.
    /// </summary>
    int _i32BattleMapID;
    int _i32FloorID;
    short _i16DifficultLevel;

    /// <summary>
    /// IsFinishBattle marks the battle as over. IsFinishReq is a one-shot flag that
    /// _CheckBattleFinish clears once it has acted. IsFinishResult picks the win or lose notice for
    /// defense rooms.
    /// </summary>
    public bool IsFinishBattle;
    public bool IsFinishResult;
    public bool IsFinishReq;
    public bool IsStartPvPBattle;

    /// <summary>
    /// Counter behind NewCharactersUnique. BattleInit keeps it on a rebattle, so characters made in
    /// the earlier fight keep uniques that no new character reuses.
    /// </summary>
    long _CharactersUnique;
    WaveSystem m_WaveSystem = new WaveSystem();
    /// <summary>
    /// SetDefenseFinish starts this 1 s timer and the 4 s one below, and _CheckBattleFinish polls
    /// both.
    /// </summary>
    MelreLix.TimesUtility.CDelayTime m_FinishDelayTime = new MelreLix.TimesUtility.CDelayTime();    //팝업 대기시간.
    MelreLix.TimesUtility.CDelayTime m_FinishTime = new MelreLix.TimesUtility.CDelayTime();    //팝업 대기시간.
    MelreLix.TimesUtility.CDelayTime m_RewardDelayTime = new MelreLix.TimesUtility.CDelayTime();    //팝업 대기시간.


    /// <summary>
    /// Bumped by AddAIDummyTeam and set back to 0 by BattleInit.
    /// </summary>
    int _DummyTeamUnique;

    /// <summary>
    /// A pool of cell numbers in the 3x3 block around a start cell, counted row by row from 0.
    /// GetEntryPosition draws from the front _entryArryCount entries, so each number is used once
    /// until InitEntryArry refills the pool.
    /// </summary>
    int[] _entryArry = new int[8]; // 진입지점
    int _entryArryCount;

    /// <summary>
    /// Slots are allocated once in the constructor and reset with Init in BattleInit. A slot whose
    /// kind is 0 or less counts as free.
    /// </summary>
    Teldetec.COMMON.CKILL_MONSTER_INFO[] _killMonsterInfo = new Teldetec.COMMON.CKILL_MONSTER_INFO[30];

    List<ReserveMonsterInfo> m_ListReserveMonsterInfo = new List<ReserveMonsterInfo>();

    /// <summary>
    /// The room's time limit in seconds, set by StartBattleTime. _isDeleteBattle makes the timeout
    /// in CheckDelBattleTime fire only once per BattleInit.
    /// </summary>
    long _i64RoomDelTimeEnd;
    bool _isDeleteBattle;
    public long i64TotalKillCount;

    /// <summary>
    /// Filled lazily by MazeBattleInfo and cleared in BattleInit, so each battle reloads it.
    /// </summary>
    NrTableMazeBattle_Info m_MazeBattleInfo;

    /// <summary>
    /// The temple time limit in seconds. The UI shows it minus the play seconds.
    /// </summary>
    long m_i64DT_RemainingTime;
    /// <summary>
    /// Zero means the battle has not started. UpdatePlayTime and _CheckMazeBattle do nothing until
    /// StartBattle sets this value.
    /// </summary>
    long m_i64StartTimeSec;
    /// <summary>
    /// The last corrected-time second that UpdatePlayTime counted. It keeps one server second from
    /// being counted twice.
    /// </summary>
    long m_i64CheckTimeSec;
    long m_i64PlayTimeSec;
    /// <summary>
    /// While true, play seconds stop counting, but the coroutine keeps running.
    /// </summary>
    bool m_bStopTimer;

    public int m_i32KillBossKind_DT;

    #region 업적 등 서버에 알려줘야 하는 것들
    public bool WorldBossPhase;
    #endregion

    /// <summary>
    /// Fills every kill slot up front, so BattleInit, KillMonsterInfo and GetKillMonInfo can use
    /// the slots without null checks.
    /// </summary>
    public Battle()
    {
        for (int i = 0; i < 30; i++)
        {
            _killMonsterInfo[i] = new Teldetec.COMMON.CKILL_MONSTER_INFO();
        }
    }

    #region 내가 누른 영웅 대장의 강이라 쏴봐! 넌 아군을 치료해
    long m_i64GuardCharUnique = 0;
    public long GuardCharUnique
    {
        get { return m_i64GuardCharUnique; }
        set { m_i64GuardCharUnique = value; }
    }
    #endregion

    /// <summary>
    /// Returns the cached component if Unity still considers it alive. Otherwise it searches by
    /// NAME again. A failed search stores null, so the next call searches again.
    /// </summary>
    public static Battle Instance
    {
        get
        {
            if (null != _instance)
                return _instance;

            GameObject obj = GameObject.Find(NAME);
            if (null != obj)
            {
                _instance = obj.GetComponent<Battle>();
            }
            else
            {
                _instance = null;
            }

            return _instance;
        }
    }

    static Battle _instance = null;

    /// <summary>
    /// Looked up by the user's current maze floor. If the table returns null, the lookup repeats on
    /// every access.
    /// </summary>
    public NrTableMazeBattle_Info MazeBattleInfo
    {
        get
        {
            if (m_MazeBattleInfo == null)
                m_MazeBattleInfo = foundation.NrTSingleton<TableMazeBattle_Info>.Instance.GetMazeBattle_Info(User.Instance.GetMazeBattleInfo().i32FloorID);

            return m_MazeBattleInfo;
        }
    }

    public long PlayTimeSec
    {
        get { return m_i64PlayTimeSec; }
        set { m_i64PlayTimeSec = value; }
    }

    public bool StopTimer
    {
        get { return m_bStopTimer; }
        set { m_bStopTimer = value; }
    }


    ~Battle()
    {
        m_ListReserveMonsterInfo = null;
        m_MazeBattleInfo = null;
        _killMonsterInfo = null;
        m_WaveSystem = null;
    }



    /// <summary>
    /// Resets flags, timers, kill slots, the entry pool and per-battle timing. It also recomputes
    /// the recommended-power check from the IDs stored here. Temple rooms also load their time
    /// limit here, from the spawn manager's current map rather than from these arguments.
    /// </summary>
    public void BattleInit(int scenarioID, int battleMapID, int FloorID, short DifficultLevel, bool isRebattle = false)
    {
        // Battle Field Temp
        _i32ScenarioID = scenarioID;
        _i32BattleMapID = battleMapID;
        _i32FloorID = FloorID;
        _i16DifficultLevel = DifficultLevel;

        IsFinishBattle = false;
        IsFinishResult = false;
        IsFinishReq = false;
        IsStartPvPBattle = false;

        //재전투하는 경우엔 앞선 전투에서 진행한 값을 유지해야 한다
        if (!isRebattle)
            _CharactersUnique = 0;

        // Dummy teams from a previous battle are forgotten, even on a rebattle.
        _DummyTeamUnique = 0;

        // Stopping all three timers keeps a pending finish from an earlier battle from firing now.
        m_FinishDelayTime.Stop();
        m_FinishTime.Stop();
        m_RewardDelayTime.Stop();

        i64TotalKillCount = 0;

        for (int i = 0; i < 30; i++)
        {
            _killMonsterInfo[i].Init();
        }
        InitEntryArry();
        // Has to follow the ID assignments above, because it looks up the battle info with them.
        _CheckTeamFightPower();
        _isDeleteBattle = false;

        m_MazeBattleInfo = null;

        m_i64StartTimeSec = 0;
        m_i64CheckTimeSec = 0;
        m_i64PlayTimeSec = 0;
        m_bStopTimer = false;

        m_i32KillBossKind_DT = 0;

        if (User.Instance.eRoomType == Teldetec.COMMON.eBattleRoomType.eBattleRoomType_DEPRAVITY_TEMPLE)
        {
            m_i64DT_RemainingTime = 0;
            NrTableBattleRoom_EndTime battleEndInfo = foundation.NrTSingleton<TableBattleRoom_EndTime>.Instance.Get(SpawnManager.Instance.CurrentBattleMapID,
                                                                                                    SpawnManager.Instance.CurrentFloorUnique,
                                                                                                    SpawnManager.Instance.CurrentBattleMapDifficultLevel);
            if (battleEndInfo != null)
                m_i64DT_RemainingTime = battleEndInfo.i32EndTime * 60;

            ActorManager.Instance.GetUIBattle_Main.SetDT_TimeText(m_i64DT_RemainingTime);
        }


        // Drops reservations whose resources never finished loading.
        m_ListReserveMonsterInfo.Clear();
    }
    //배틀의 CharInfo에 필요한 Unique를 만든다.
    public long NewCharactersUnique()
    {
        // Pre-increment, so after a reset the first unique issued is 1 and 0 is never returned.
        return (++_CharactersUnique);
    }

    public int DummyTeamUnique
    {
        get { return _DummyTeamUnique; }
    }

    public void AddAIDummyTeam()
    {
        _DummyTeamUnique++;
    }

    // 몬스터의 레벨 값을 리턴 해준다.

    public short GetMonsterLevel(int i32MonsterTypeID, short i16MonsterLevel, short i16WaveUseCount)
    {
        // Clamps the requested level to the table's maximum for this monster type. For example,
        // level 50 with a maximum of 40 gives 40. There is no lower bound.
        short level = i16MonsterLevel;

        //따로 관리되는 몬스터 중 최대 레벨은 같이 관리한다.
        short MaxLevel = foundation.NrTSingleton<TableMonster_Detail>.Instance.GetMaxMonsterLevelByMonsterTypeID(i32MonsterTypeID);
        if (MaxLevel < level)
            level = MaxLevel;

        return level;
    }

    public float GetBattleDamage(float MinAttack, float MaxAttack, float Defense)
    {
        // dh scales how much defense counts. min is the share of the raw attack roll kept as a
        // damage floor.
        float dh = foundation.NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo(Teldetec.COMMON.eBattleConstantType.DAMAGE_BY_DEFENSE).Value;
        float min = foundation.NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo(Teldetec.COMMON.eBattleConstantType.MIN_DAMAGE_RATE).Value;


        // Each bound is shrunk by A/(A+D*dh). For example, with attacks 100 and 200, defense 100
        // and dh 1, _min = 100*100/200 = 50 and _max = 200*200/300 ≈ 133.3.
        float _min = (MinAttack) * (MinAttack / (MinAttack + Defense * dh));
        float _max = (MaxAttack) * (MaxAttack / (MaxAttack + Defense * dh));

        float addon_rand = UnityEngine.Random.Range(_min, _max);
        float base_rand = UnityEngine.Random.Range(MinAttack, MaxAttack);

        float _dh = base_rand * min;

        // The floor is a fresh roll in [MinAttack, MaxAttack] times min. With min 0.1 in the
        // example above, the floor is 10 to 20, so the defense-scaled roll of 50 to 133.3 wins.
        return Math.Max(addon_rand, _dh);
    }

    // 회피율 주사위
    public bool IsEvade(float AttackHeroPhitrate, float targetHeroPhitrate)
    {
        float hitval = foundation.NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo(Teldetec.COMMON.eBattleConstantType.MIN_PHITRATE).Value;

        // The chance is the attacker's rate minus the target's, capped at 100 and raised to at
        // least MIN_PHITRATE. For example, 80 - 30 gives 50, which is passed as 50 out of 100.
        float tval = Math.Max(Math.Min(100.0f, (AttackHeroPhitrate - targetHeroPhitrate)), hitval);

        return foundation.NrTSingleton<Teldetec.COMMON.clRandom>.Instance.IsRandomPassCheck(tval, 100.0f);

    }

    public bool IsCritical(float HeroCritiCal)
    {
        float MaxCriticalPercent = foundation.NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo(Teldetec.COMMON.eBattleConstantType.PCRITICAL_MAX_VALUE).Value;

        float itmp = 0;
        // Only an upper cap is applied. A rate at or below zero is passed on unchanged.
        itmp = Math.Min(HeroCritiCal, MaxCriticalPercent);
        return foundation.NrTSingleton<Teldetec.COMMON.clRandom>.Instance.IsRandomPassCheck(itmp, 100.0f);
    }

    public void InitEntryArry()
    {
        // Refills the pool with 0..7 and makes all 8 entries drawable again.
        _entryArryCount = _entryArry.Length;
        for (int i = 0; i < _entryArryCount; ++i)
            _entryArry[i] = i;
    }


    /// <summary>
    /// Draws cell numbers at random without repeats and returns the first one that maps to a
    /// walkable neighbour of start. If the pool is empty, or runs out on an unwalkable cell, it
    /// returns start's own position. It returns Vector3.zero when the walk passes the block without
    /// testing any cell.
    /// </summary>
    public Vector3 GetEntryPosition(int start)
    {
        while (true)
        {
            if (_entryArryCount <= 0)
                return Core.NavMeshPlus.NavGridMain.GetWorldPosition(start);

            // Swaps the drawn entry with the last drawable one and shrinks the count, so the drawn
            // number cannot be picked again until InitEntryArry runs.
            int i = UnityEngine.Random.Range(0, _entryArryCount);
            int t = _entryArry[i];
            _entryArry[i] = _entryArry[_entryArryCount - 1];
            _entryArry[_entryArryCount - 1] = t;
            _entryArryCount--;


            // count rises only until it equals t. The cell where that happens is tested, and any
            // cell skipped after it is tested next with count still equal to t.
            int count = 0;
            Core.NavMeshPlus.Point cc, targetCC;
            cc = Core.NavMeshPlus.NavGridMain.GetCellCoord(start);
            bool repick = false;
            for (short row = -1; row < 2 && !repick; row++)
            {
                for (short col = -1; col < 2; col++)
                {
                    if (count != t)
                    {
                        count++;
                        continue;
                    }

                    // The centre is start itself, so t = 4 falls through to the next cell, offset
                    // (0,1). For example, t = 0 tests (-1,-1) and t = 7 tests (1,0).
                    if (row == 0 && col == 0)
                    {
                        continue;
                    }
                    targetCC.x = (short)(cc.x + row);
                    targetCC.y = (short)(cc.y + col);
                    Core.NavMeshPlus.GridCell cell = Core.NavMeshPlus.NavGridMain.GetCell(targetCC.x, targetCC.y);
                    // A missing cell also moves on to the next offset in the walk instead of
                    // drawing again.
                    if (null == cell) continue;
                    if (false == cell.GetFlagMask((ushort)Core.NavMeshPlus.UserBitFlag.NOTWALKABLE) && cell.isNavigable)
                    {
                        return Core.NavMeshPlus.NavGridMain.GetWorldPosition(targetCC);
                    }
                    if (_entryArryCount == 0)
                    {
                        return Core.NavMeshPlus.NavGridMain.GetWorldPosition(start);
                    }
                    // The tested cell was blocked, so the inner loop ends and the while loop draws
                    // another number.
                    repick = true;
                    break;
                }
            }

            // Reached only when no cell at or after position t was tested. This can happen when
            // the remaining cells were the centre or missing.
            if (!repick)
                return Vector3.zero;
        }
    }

    /// <summary>
    /// Unlike the random version, index 0 means start itself here. With bUseIndex false, every
    /// neighbour is tried in row order and the first walkable one wins. A blocked cell returns
    /// start's position once the shared entry pool is empty.
    /// </summary>
    public Vector3 GetEntryPosition(int start, int iIndex, bool bUseIndex = true)
    {
        if (iIndex == 0)
            return Core.NavMeshPlus.NavGridMain.GetWorldPosition(start);

        int count = 0; // 시작 인덱스 0
        Core.NavMeshPlus.Point cc, targetCC; // core coord
        cc = Core.NavMeshPlus.NavGridMain.GetCellCoord(start); // 중앙 지점.
        for (short row = -1; row < 2; row++)
        {
            for (short col = -1; col < 2; col++)
            {
                if (bUseIndex && count != iIndex)
                {
                    count++;
                    continue;
                }

                if (row == 0 && col == 0)
                {
                    continue;
                }
                targetCC.x = (short)(cc.x + row);
                targetCC.y = (short)(cc.y + col);
                Core.NavMeshPlus.GridCell cell = Core.NavMeshPlus.NavGridMain.GetCell(targetCC.x, targetCC.y);
                if (null == cell) continue;
                if (false == cell.GetFlagMask((ushort)Core.NavMeshPlus.UserBitFlag.NOTWALKABLE) && cell.isNavigable)
                {
                    return Core.NavMeshPlus.NavGridMain.GetWorldPosition(targetCC);
                }
                if (_entryArryCount == 0)
                {
                    return Core.NavMeshPlus.NavGridMain.GetWorldPosition(start);
                }
            }
        }
        return Vector3.zero;
    }


    //////////////////////////////////////////////////////////////////////////
    ///
    /// WaveSystem

    public void StartWaveSystem()
    {
        // This method and those below, down to WaveSystemCreateSummonEnemy, only forward to the
        // WaveSystem this component owns.
        m_WaveSystem.StartWave();
    }

    public bool IsMoveTypeWaveClear()
    {
        return m_WaveSystem.IsMoveTypeWaveClear();
    }

    public Vector3 WarpEffectPosition()
    {
        return m_WaveSystem.WarpEffectPosition();
    }

    public bool IsStartWait()
    {
        return m_WaveSystem.IsStartWait();
    }

    public bool IsBossWave()
    {
        return m_WaveSystem.isBossWave;
    }

    public void PauseWaveSystem()
    {
        m_WaveSystem.PauseWaveSystem();
    }

    public void ResumeWaveSystem()
    {
        m_WaveSystem.ResumeWaveSystem();
    }

    public void BattleWaveWarpChar()
    {
        // Moving to the next wave is what warps the characters here.
        m_WaveSystem.MoveNextBattleWave();
    }

    public void RaidWaveWarpChar()
    {
        m_WaveSystem.RaidWaveWarpChar();
    }
    
    public void InitWaveSystem(bool isTutorial = false, bool isPreLoad = true)
    {
        // Reads the IDs stored by BattleInit, so BattleInit has to run first. Models are preloaded
        // only after Init has configured the wave system.
        m_WaveSystem.Init(_i32ScenarioID, _i32BattleMapID, _i32FloorID, _i16DifficultLevel, User.Instance.RandomMapIndex, isTutorial);

        if (isPreLoad)
        {
            m_WaveSystem.PreLoadModel();
        }
    }

    public void PreLoadEnemy(bool isTutorial = false)
    {
        m_WaveSystem.PreLoadEnemy();
    }

    public int GetCurrentZoneIndex()
    {
        return m_WaveSystem.CurrentZone;
    }

    public int GetCurrentWaveCount()
    {
        return m_WaveSystem.i32WaveCount;
    }

    public int GetFinalWaveCount()
    {
        return m_WaveSystem.GetFinalWaveCount();
    }

    public void WaveSystemCheckAFTERDIE(int create_Index, long charUnique)
    {
        // Tells the wave system that the character from this create index has died, so spawn
        // conditions that wait on that death can change.
        m_WaveSystem.WaveCreateEnemyConditionChangeSet(create_Index, charUnique);
    }


    public void WaveSystemCreateSummonEnemy(int summonindex, int spawnindex)
    {
        m_WaveSystem.SummonEnemyCreate(summonindex, spawnindex);
    }

    /// <summary>
    /// Stays 0 until SetDefenseStageUnique is called. GetDefenseGold uses it as the stage key.
    /// </summary>
    int _i32DefenseStageUnique = 0;
    public int DefenseStageUnique { get { return _i32DefenseStageUnique; } }

    public void SetDefenseStageUnique(int i32DefenseStageUnique)
    {
        _i32DefenseStageUnique = i32DefenseStageUnique;
    }

    // The gold the guard post earned: the stage's added gold for each of its time spans played, up to its most.
    public long GetDefenseGold()
    {
        NrTableDefense_StageInfo info = foundation.NrTSingleton<TableDefense_StageInfo>.Instance.GetDefenseStageInfo(_i32DefenseStageUnique);
        if (info == null || info.fIncTime <= 0f)
            return 0;
        // The division is in floating point and is truncated by the cast. For example, 95 s with
        // fIncTime 30 gives 3 spans, and with 100 gold per span that is 300, capped at i64MaxGold.
        // A non-positive fIncTime returns 0 above, before any division.
        return System.Math.Min(info.i64MaxGold, (long)(m_i64PlayTimeSec / info.fIncTime) * info.i64IncGold);
    }

    public void SetDefenseFinish(bool result)
    {
        // Clears the waves first, so no more enemies come while the timers run.
        m_WaveSystem.Clear();
        m_WaveSystem.SetFinish();

        IsFinishBattle = true;
        IsFinishResult = result;

        IsFinishReq = true;
        // After 1 s _CheckBattleFinish shows the win or lose notice, and after 4 s it leaves for
        // the lobby.
        m_FinishDelayTime.Set(1.0f);
        m_FinishDelayTime.Play();
        m_FinishTime.Set(4.0f);
        m_FinishTime.Play();
    }


    // 미궁의 탑
    private void _CheckMazeBattle()
    {                                                            
        if (IsFinishBattle)                       //이미 전투가 종료 되었으면 실행 하지 않는다.
            return;

        if (MazeBattleInfo == null)
            return;

        if (m_i64StartTimeSec <= 0)
            return;

        // Only WAVECOUNT acts here. TIMEATTACK is handled in UpdatePlayTime.
        switch (MazeBattleInfo.eClearCondition)
        {
            case Teldetec.COMMON.eCLEARCONDITION.ALLMONSTER:   // 보스를 포함한 몬스터 빈 전투가 없으면 클리어

                break;

            case Teldetec.COMMON.eCLEARCONDITION.BOSSKILL:
                break;

            case Teldetec.COMMON.eCLEARCONDITION.TIMEATTACK:
                break;

            case Teldetec.COMMON.eCLEARCONDITION.WAVECOUNT:
                {
                    // The IsBattleFinish check makes this mark the UI as won only once.
                    if (m_WaveSystem.IsFinalWave() && m_WaveSystem.IsEndWave() && UIBattle.Instance.IsBattleFinish == false)
                    {
                        UIBattle.Instance.SetBattleFinish(true);
                    }
                }
                break;

            default:
                break;
        }

    }

    private void _CheckBattleFinish()
    {
        // Defense rooms finish through the timers started in SetDefenseFinish. Maze and temple
        // rooms send a finish request once IsFinishReq is set.
        if (User.Instance.eRoomType == Teldetec.COMMON.eBattleRoomType.eBattleRoomType_DEFENSE)
        {
            // While the option button state is set, the wave system is told to finish on every
            // frame.
            if (User.Instance.IsOptionBtn)
            {
                m_WaveSystem.SetFinish();

            }
            //결과값 받았으면
            if (IsFinishBattle && IsFinishReq )
            {
                if (m_FinishDelayTime.CheckTime())
                {
                    m_FinishDelayTime.Stop();

                    if (IsFinishResult)
                    {
                        //아군이 다죽지 않고 nextwave가 없는 경우 승리
                        UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("84"), 2.5f, 0);
                    }
                    else
                    {
                        //그렇치 않으면 실패
                        UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("75"), 2.5f, 0);
                    }
                }

                // Clearing IsFinishReq keeps the lobby move from repeating on later frames.
                if (m_FinishTime.CheckTime())
                {
                    m_FinishTime.Stop();
                    IsFinishReq = false;
                    ActorManager.Instance.GetUIBattle_Main.BtnClick_GoToLobby(null);    // the defense's gold goes to the game server
                }
            }
            if (m_RewardDelayTime.CheckTime())
            {

                m_RewardDelayTime.Stop();
            }
        }
        else if(User.Instance.eRoomType == Teldetec.COMMON.eBattleRoomType.eBattleRoomType_MAZE)
        {
            if(IsFinishBattle && IsFinishReq )
            {
                // The flag is cleared before sending, so a frame that arrives while a reconnect is
                // pending does not queue a second request.
                IsFinishReq = false;

                bool socketConnected = PROTOCOL.BaseNet_Game.GetInstance().IsSocketConnected();

                // 게임서버로 재접속됐는지 검사해야하기 때문에 미궁 refresh 패킷은 보내진 않는다
                if (socketConnected == false || (socketConnected == true && PROTOCOL.SendPacket.GetInstance().IsBlockSendPacket() == true))
                {
                    NrAttemptLogin.Instance.ConnectGameServer(_SendMazeBattleFinishReq);
                }
                else
                {
                    _SendMazeBattleFinishReq();
                }
            }
        }
        else if (User.Instance.eRoomType == Teldetec.COMMON.eBattleRoomType.eBattleRoomType_DEPRAVITY_TEMPLE)
        {
            if (IsFinishBattle && IsFinishReq)
            {
                // Same one-shot send-or-reconnect flow as the maze branch, with the temple finish
                // request.
                IsFinishReq = false;

                bool socketConnected = PROTOCOL.BaseNet_Game.GetInstance().IsSocketConnected();

                // 게임서버로 재접속됐는지 검사해야하기 때문에 미궁 refresh 패킷은 보내진 않는다
                if (socketConnected == false || (socketConnected == true && PROTOCOL.SendPacket.GetInstance().IsBlockSendPacket() == true))
                {
                    NrAttemptLogin.Instance.ConnectGameServer(_SendDTBattleFinishReq);
                }
                else
                {
                    _SendDTBattleFinishReq();
                }
            }
             
        }
    }

    private void _SendDTBattleFinishReq()
    {
        // Returns without sending while the send gate for this packet blocks it. SetSendPacket at
        // the end arms that gate for 1 second.
        if (!User.Instance.IsSendPacket(PROTOCOL.GAME.ID.ePACKET_ID.GS_DEPRAVITY_TEMPLE_FINISH_REQ, true))
            return;

        NrTableDepravity_Temple_Info dt_templeInfo = foundation.NrTSingleton<TableDepravity_Temple_Info>.Instance.GetByBattleIndex(SpawnManager.Instance.BattleInfoIndex);
        if (dt_templeInfo == null)
            return;

        //보스 hp
        long i64BossHP = 0;
        bool isFindBoss = false;
        List<Actor> enemyActors = ActorManager.Instance.GetEnemyActorList(User.Instance.MyAllyType);
        for (int i = 0; i < enemyActors.Count; i++)
        {
            if (enemyActors[i] == null)
                continue;

            if (enemyActors[i].PlayData.CharInfo.IsBoss())
            {
                i64BossHP = (long)enemyActors[i].PlayData.HP;
                isFindBoss = true;
                break;
            }
        }

        if (!isFindBoss)
        {
            i64BossHP = User.Instance.m_NewDepravityTempleManager.GetBossHP(dt_templeInfo.i16AreaID, dt_templeInfo.i32StageID);
            if (i64BossHP <= 0)
                i64BossHP = (long)WaveManager.Instance.GetWaveBossHP(SpawnManager.Instance.BattleInfoIndex);
        }

        // The packet comes from the object pool and is released right after SendObject, so nothing
        // may keep a reference to it after sending.
        PROTOCOL.GAME.GS_DEPRAVITY_TEMPLE_FINISH_REQ packet = Core.Memory.ObjectPools.Acquire<PROTOCOL.GAME.GS_DEPRAVITY_TEMPLE_FINISH_REQ>();

        packet.Area = dt_templeInfo.i16AreaID;
        packet.Stage = dt_templeInfo.i32StageID;
        packet.BossHP = i64BossHP;

        cl_BATTLESTATE_HERO Slot = User.Instance.HerosInvetory.GET_BATTLESTATE_HERO(Teldetec.COMMON.eBattleStateType.eBattleStateType_DepravityTemple);

        List<Actor> actors = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);
        for (int i = 0; i < actors.Count; i++)
        {
            Actor act = actors[i];
            if (act == null)
                continue;

            if (act.PlayData.CharInfo.IsSummonType())
                continue;

            // Only battle slots 1 to 3 are reported, and slot n maps to array index n - 1. For
            // example, a dead hero in slot 2 writes Slot.i64HeroID[1] into UseHero[1].
            if (act.PlayData.BattleSlot - 1 < 0)
                continue;

            if (act.PlayData.BattleSlot > 3)
                continue;

            if (act.PlayData.isDie())
                packet.UseHero[act.PlayData.BattleSlot - 1] = Slot.i64HeroID[act.PlayData.BattleSlot - 1];
        }
        packet.FriendUseHero = User.Instance.m_NewDepravityTempleManager.GetSelectFriendHeroInfo().i64HeroID;
        packet.FriendUserID = User.Instance.m_NewDepravityTempleManager.GetSelectFriendUserID();

        PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_DEPRAVITY_TEMPLE_FINISH_REQ, packet);
        Core.Memory.ObjectPools.Release(packet);
        User.Instance.SetSendPacket(PROTOCOL.GAME.ID.ePACKET_ID.GS_DEPRAVITY_TEMPLE_FINISH_REQ, 1f);
        // Clears the chosen friend after sending, so the next run starts without one.
        User.Instance.m_NewDepravityTempleManager.InitSelectFriendInfo();

    }

    private void _SendMazeBattleFinishReq()
    {
        // Sends the result that the UI recorded through SetBattleFinish.
        User.Instance.Send_GS_MAZE_BATTLE_FINISH_REQ(UIBattle.Instance.FinishResult, 0);
    }

    /// <summary>
    /// Does the same as BattleRoomOut() except that it does not reset Time.timeScale.
    /// </summary>
    public void Battle_Room_Out()
    {
        int stageId = InHouse.Framework.StageSystem.GetCurrentStageID();

        if (User.Instance.IsBattletypeScenario())
        {
            UIBattleStageSelect ui = UIFormManager.Instance.GetUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect");
            if (ui.UIObject.activeInHierarchy)
            {
                UIFormManager.Instance.CloseUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect");
            }
        }
        // Stage ID 13 moves straight to the lobby stage. Any other stage asks the server to
        // re-enter the lobby room instead.
        if (stageId == 13)
        {
            InHouse.Framework.StageSystem.MoveStage<GameStage.StgLobby>();
        }
        else
        {
            User.Instance.Send_GS_LOBBYROOM_MYIN_REQ(false);
        }

        foundation.NrTSingleton<ViewUIManager>.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_Init);

        // Clearing actors, bullets and effects last means nothing from the battle stays in the
        // next scene.
        ActorManager.Instance.RemoveAll();
        BulletManager.Instance.RemoveAll();
        EffectManager.Instance.RemoveAll();
    }

    void Update()
    {
        // The maze check runs before _CheckBattleFinish, so a finish it marks is seen in the same
        // frame, and the wave system updates last.
        if (User.Instance.eRoomType == Teldetec.COMMON.eBattleRoomType.eBattleRoomType_MAZE)
            _CheckMazeBattle();                 //미궁의 탑


		_CheckBattleFinish();

        m_WaveSystem.Update();


    }
    void Destroy()
    {
        m_WaveSystem.Clear();
    }

    public void StartBattle()
    {
        // A non-zero start time is what lets UpdatePlayTime count. The coroutine is started by
        // name and then restarts itself every second.
        m_i64StartTimeSec = Teldetec.COMMON.COMMON_Type.GetCorrectTimeSec();
        m_i64CheckTimeSec = 0;
        m_i64PlayTimeSec = 0;
        m_bStopTimer = false;

        StartCoroutine("UpdatePlayTime", 1.0f);

    }

    public void ReStartBatte()
    {
        // Clears only the finish flags. IsFinishResult and the finish timers keep their values.
        IsFinishBattle = false;
        IsFinishReq = false;
        m_WaveSystem.ReStartBattle();
    }


    public void FinishBattle()
    {
        // Setting both flags makes the next Update in a maze or temple room send the finish
        // request.
        IsFinishBattle = true;
        IsFinishReq = true;
        m_WaveSystem.SetFinish();
    }

    public void SetEventScene(Teldetec.COMMON.eBattleRoomEventScene eEventScene)
    {
        m_WaveSystem.EventType = eEventScene;

        User.Instance.EventScene = eEventScene;
    }

    public void BattleRoomOut(long i64AddMoney)
    {
        // With a positive amount, the exit waits for the reward popup's OK button, which calls
        // BattleRoomOut(). If the popup fails to open, nothing happens. A zero or negative amount
        // leaves right away.
        if(i64AddMoney > 0)
        {            
            UIBattleFinishNormal_Reward ui = UIFormManager.Instance.OpenUIForm<UIBattleFinishNormal_Reward>("Battle_Normal_Finish_Reward");
            if (ui != null)
            {
                ui.SetAquireItem(i64AddMoney, null);
                ui.ClickOkButton = BtnClick_Ok;
            }
        }
        else
        {
            BattleRoomOut();
        }
    }

    public void BattleRoomOut()
    {
        // Restores normal speed in case the battle was slowed or paused through timeScale.
        Time.timeScale = 1.0f;
        int stageId = InHouse.Framework.StageSystem.GetCurrentStageID();
        if (User.Instance.IsBattletypeScenario())
        {
            UIBattleStageSelect ui = UIFormManager.Instance.GetUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect");
            if (ui.UIObject.activeInHierarchy)
            {
                UIFormManager.Instance.CloseUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect");
            }
        }
        if (stageId == 13)
        {
            InHouse.Framework.StageSystem.MoveStage<GameStage.StgLobby>();
        }
        else
        {
            User.Instance.Send_GS_LOBBYROOM_MYIN_REQ(false);
        }

        // View창 복구
        foundation.NrTSingleton<ViewUIManager>.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_Init);

        ActorManager.Instance.RemoveAll();
        BulletManager.Instance.RemoveAll();
        EffectManager.Instance.RemoveAll();
    }

    private void BtnClick_Ok()
    {
        BattleRoomOut();
    }

    Teldetec.COMMON.CKILL_MONSTER_INFO GetEmptyKillMon()
    {
        // Returns the first slot whose kind is 0 or less, or null when all 30 slots are in use.
        for (int i = 0; i < _killMonsterInfo.Length; i++)
        {
            if (_killMonsterInfo[i].i32CharKind <= 0)
                return _killMonsterInfo[i];
        }

        return null;
    }

    Teldetec.COMMON.CKILL_MONSTER_INFO FindKillMonByKind(int Kind)
    {
        for (int i = 0; i < _killMonsterInfo.Length; i++)
        {
            if (_killMonsterInfo[i].i32CharKind == Kind)
                return _killMonsterInfo[i];
        }

        return null;
    }

    public void KillMonsterInfo(int Kind)
    {
        // Reuses the slot already holding this kind, or else claims a free one. A 31st distinct
        // kind is dropped silently. Kind 0 matches a free slot and only raises its count, so the
        // slot stays free.
        Teldetec.COMMON.CKILL_MONSTER_INFO info = FindKillMonByKind(Kind);
        if (info == null)
        {
            info = GetEmptyKillMon();
            if (info == null)
                return;

            info.i32CharKind = Kind;

        }
        info.i64KillCount++;
    }


    public void GetKillMonInfo(ref Teldetec.COMMON.CKILL_MONSTER_INFO[] infos)
    {
        // Copies all 30 slots, so the caller's array needs at least 30 non-null entries.
        for (int i = 0; i < 30; i++)
        {
            infos[i].i32CharKind = _killMonsterInfo[i].i32CharKind;
            infos[i].i64KillCount = _killMonsterInfo[i].i64KillCount;
        }
    }

    public void BattleFailPopUp(eRESULT battleResult)
    {
        // Logs the result, then shows the same message box for each of the four listed results.
        // Its button leads to GoToStgVillge. Other results only get the log.
        Debug.LogError(battleResult);
        switch (battleResult)
        {
            //마을 나가시겠습니다.
            case eRESULT.BATTLEROOM_ATTRIBUTEREQUEST_NOT_MATCH:
                UIFormManager.Instance.OpenMsgBox(foundation.NrTSingleton<TableText>.Instance.GetTextBySystem("30"), foundation.NrTSingleton<TableText>.Instance.GetTextBySystem("28"), GoToStgVillge);
                break;

            case eRESULT.BATTLEROOM_MIN_POWER_OVER:
                UIFormManager.Instance.OpenMsgBox(foundation.NrTSingleton<TableText>.Instance.GetTextBySystem("30"), foundation.NrTSingleton<TableText>.Instance.GetTextBySystem("28"), GoToStgVillge);
                break;

            case eRESULT.BATTLEROOM_MAX_POWER_UNDER:
                UIFormManager.Instance.OpenMsgBox(foundation.NrTSingleton<TableText>.Instance.GetTextBySystem("30"), foundation.NrTSingleton<TableText>.Instance.GetTextBySystem("28"), GoToStgVillge);
                break;

            case eRESULT.LETTUCEEATER_GETINFO_BATTLE_INFO_NOT:
                UIFormManager.Instance.OpenMsgBox(foundation.NrTSingleton<TableText>.Instance.GetTextBySystem("30"), foundation.NrTSingleton<TableText>.Instance.GetTextBySystem("28"), GoToStgVillge);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// obj is not read, which lets CheckDelBattleTime call this with null.
    /// </summary>
    public void GoToStgVillge(GameObject obj)
    {
        Time.timeScale = 1.0f;
        User.Instance.Send_GS_LOBBYROOM_MYIN_REQ(false);

        foundation.NrTSingleton<ViewUIManager>.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_Init);

        UIFormManager.Instance.CloseUIForm<UIBattleFinish_FailRetryPopup>("Battle_Fail_Result_Retry");

        ActorManager.Instance.RemoveAll();
        BulletManager.Instance.RemoveAll();
        EffectManager.Instance.RemoveAll();
    }

    public void StartBattleTime()
    {
        // Converts the table's minutes to seconds. Without a matching row, the previous limit
        // stays.
        NrTableBattleRoom_EndTime pNrTableBattleRoom_EndTime = foundation.NrTSingleton<TableBattleRoom_EndTime>.Instance.Get(SpawnManager.Instance.CurrentBattleMapID, SpawnManager.Instance.CurrentFloorUnique, SpawnManager.Instance.CurrentBattleMapDifficultLevel);
        if (pNrTableBattleRoom_EndTime != null)
            _i64RoomDelTimeEnd = pNrTableBattleRoom_EndTime.i32EndTime * 60;
    }

    public void CheckDelBattleTime()
    {
        // 디폴트로 배틀이 끝난 경우에 미출력
        if (IsFinishBattle)
            return;

        if (User.Instance.IsAttendanceRewardShow() == false)
            return;

        // Fires once play time is strictly past the limit. For example, a limit of 600 fires at
        // second 601. A limit still at 0 fires after the first counted second.
        if (_isDeleteBattle == false && _i64RoomDelTimeEnd < m_i64PlayTimeSec)
        {
            _isDeleteBattle = true;
            GoToStgVillge(null);

            User.Instance.eLobbyEnterMsg = Teldetec.COMMON.eLobbyEnterMessage.BATTLE_TIMEOVER;
        }
    }

    IEnumerator UpdatePlayTime(float fDelayTime)
    {
        // Counts at most one second per pass. The counter moves only when the corrected server
        // second differs from the last one counted, so a pass that lands in the same second adds
        // nothing.
        yield return new WaitForSeconds(fDelayTime);

        if (false == m_bStopTimer)
        {
            if (0 < m_i64StartTimeSec)
            {
                long i64NowTimeSec = Teldetec.COMMON.COMMON_Type.GetCorrectTimeSec();
                if (m_i64CheckTimeSec != i64NowTimeSec)
                {
                    m_i64CheckTimeSec = i64NowTimeSec;
                    m_i64PlayTimeSec++;

                    if (User.Instance.IsBattletypeScenario() == true)
                    {
                        ActorManager.Instance.GetUIBattle_Main.SetTimeText(m_i64PlayTimeSec);
                    }
                    else if (User.Instance.IsBattleType(Teldetec.COMMON.eBattleRoomType.eBattleRoomType_MAZE))
                    {
                        if (MazeBattleInfo.eClearCondition == Teldetec.COMMON.eCLEARCONDITION.TIMEATTACK)
                        {
                            // i64Param[0] is compared against play seconds as the time limit.
                            // Reaching it marks the UI as failed once, and the timer shows the
                            // rest. For example, 180 - 30 shows 150.
                            if (m_i64PlayTimeSec >= MazeBattleInfo.i64Param[0] && UIBattle.Instance.IsBattleFinish == false)
                                UIBattle.Instance.SetBattleFinish(false);

                            ActorManager.Instance.GetUIBattle_Main.SetMazeTimer(MazeBattleInfo.i64Param[0] - m_i64PlayTimeSec);
                        }
                    }
                    else if(User.Instance.IsBattleType(Teldetec.COMMON.eBattleRoomType.eBattleRoomType_DEPRAVITY_TEMPLE))
                    {


                        ActorManager.Instance.GetUIBattle_Main.SetDT_TimeText(m_i64DT_RemainingTime - m_i64PlayTimeSec);
                    }
                }
            }
        }

        // Each pass starts a new pass, so counting continues until this component's coroutines
        // stop.
        StartCoroutine("UpdatePlayTime", 1.0f);
    }

    public void ReserveCreateEnemy(int i32CharKind, short i16Level)
    {
        // 같은 몬스터 캐릭터 리소스 인스턴스 추가
        ActorCreateAgent.CreateEnemy(i32CharKind, 0);

        ReserveMonsterInfo kResrveMonInfo = new ReserveMonsterInfo();
        kResrveMonInfo.i32CharKind = i32CharKind;
        kResrveMonInfo.i16Level = i16Level;
        m_ListReserveMonsterInfo.Add(kResrveMonInfo);
    }

    public void CreateEnemyFinishLoad(int i32CharKind)
    {
        // Handles only the first queued entry of this kind per call. The entry is removed even
        // when there is no focus actor, and then nothing spawns.
        for (int i = 0; i < m_ListReserveMonsterInfo.Count; ++i)
        {
            if (m_ListReserveMonsterInfo[i].i32CharKind != i32CharKind)
                continue;

            Actor actor = ActorManager.Instance.GetActor(User.Instance.FocusUnique);
            if (actor != null)
            {
                int iCellIndex = Core.NavMeshPlus.NavGridMain.GetCellIndex(actor.Position);
                // The enemy is placed at the cell under the focused actor.
                m_WaveSystem.PushAfterCreateEnemy_Command(0, m_ListReserveMonsterInfo[i].i32CharKind, m_ListReserveMonsterInfo[i].i16Level, 1, iCellIndex, 1, 0, User.Instance.ZoneIndex, string.Empty, Teldetec.COMMON.eENEMY_CREATE_TYPE.ARRANGE);
            }
            m_ListReserveMonsterInfo.RemoveAt(i);
            break;
        }
    }
    
    //권장 전투력이 넘었는지 여부 체크.
    bool _isRBTeamFightPower;
    void _CheckTeamFightPower()
    {
        _isRBTeamFightPower = false;
        // A single pooled hero info is reset before each of the four single-battle slots and
        // released after summing their fight power.
        Teldetec.COMMON.clHeroInfo heroinfo = Core.Memory.ObjectPools.Acquire<Teldetec.COMMON.clHeroInfo>();
        int curBattlePower = 0;
        for (byte i = 0; i < 4; i++)
        {
            heroinfo.Init();
            User.Instance.HerosInvetory.GetHeroInfoByBattleSlot(Teldetec.COMMON.eBattleStateType.eBattleStateType_SingleBattle, (byte)(i + 1), ref heroinfo);
            curBattlePower += heroinfo.GetFightPower();
        }
        Core.Memory.ObjectPools.Release(heroinfo);


        NrTableBattleInfo NrInfo = foundation.NrTSingleton<TableBattleInfo>.Instance.Get(_i32ScenarioID, _i32BattleMapID, _i32FloorID, _i16DifficultLevel);
        if (NrInfo != null)
        {
            // For example, a team power of 12000 against a recommendation of 10000 turns on the
            // damage scaling in Recommend_BattlePower.
            if (curBattlePower >= NrInfo.i32Recommend_Battlepower)
                _isRBTeamFightPower = true;
        }
    }

    //권장전투력을 넘었으면 몬스터 딜넣기.

    public double Recommend_BattlePower(Actor atkActor, double damage)
    {
        // Applies only to room type NONE. Other room types get the damage back unchanged.
        if (User.Instance.eRoomType != Teldetec.COMMON.eBattleRoomType.eBattleRoomType_NONE)
            return damage;

        if (_isRBTeamFightPower)
        {
            // Only enemy attackers are scaled, with non-bosses and bosses using separate table
            // multipliers. For example, a multiplier of 0.8 turns 100 damage into 80.
            if (atkActor.PlayData.CharInfo.eChartype == Teldetec.COMMON.eCharType.Enemy && !atkActor.PlayData.CharInfo.IsBoss())
            {
                damage *= foundation.NrTSingleton<TableBattle_ConstantInfo>.Instance.GetFloatValue(Teldetec.COMMON.eBattleConstantType.RECOMMEND_BAMONSTER);
            }
            else if (atkActor.PlayData.CharInfo.eChartype == Teldetec.COMMON.eCharType.Enemy && atkActor.PlayData.CharInfo.IsBoss())
            {
                damage *= foundation.NrTSingleton<TableBattle_ConstantInfo>.Instance.GetFloatValue(Teldetec.COMMON.eBattleConstantType.RECOMMEND_BABOSS);
            }
        }

        return damage;
    }
}
