/*
 * Runs the enemy waves of one battle. Init loads the wave data for a scenario, map, floor and
 * difficulty. StartWave then picks one wave and fills a fixed pool of 80 Enemy slots with pending
 * spawns. Update runs each frame: it spawns any slot whose time, zone and gate flags allow it,
 * then checks for a cleared wave, dead enemies and zone progress. _siCurrentWaveEnemyCount
 * (expected) and _siEnemyCount (spawned) must match before a wave can clear. A cleared wave goes
 * through STAY, a next-area walk or a warp gate, and StartWave runs again after a delay.
 * Death-triggered and summoned spawns are handled by two helper systems built with a reference to
 * this object.
 */
using UnityEngine;
using System.Collections.Generic;
using static MelreLix.TimesUtility;

using foundation;

public class WaveSystem
{

    /// <summary>
    /// One pending spawn slot in the pool. KIND == 0 marks the slot as free, and every search in
    /// this class skips or reuses a slot on that test.
    /// </summary>
    public class Enemy
    {
        /// <summary>
        /// Chooses how the slot is handled: AFTERDIE and SUMMON slots ignore zones in Update,
        /// PATROL slots get waypoints in _CreateEnemy.
        /// </summary>
        public Teldetec.COMMON.eENEMY_CREATE_TYPE CREATE_TYPE;
        public int INDEX;
        public int KIND;
        public int LEVEL;
        public int SKILL_LEVEL;
        public int SPAWN_CELL;
        /// <summary>
        /// Seconds after _startTime at which Update may spawn this slot; DEFENSE rooms ignore it
        /// and use _cWaitEnemyTime instead.
        /// </summary>
        public float CreateTime;
        /// <summary>
        /// Compared with _siCurrentZone, so a slot waits until its zone is reached unless the wave
        /// is a boss wave, the room is a maze or the type is AFTERDIE/SUMMON.
        /// </summary>
        public int ZONE_IDX;
        public string Drop_Item;

        /// <summary>
        /// CheckAFTERDIE spawns this slot when deaths recorded for DIE_INDEX reach exactly
        /// DIE_COUNT.
        /// </summary>
        public int DIE_INDEX;
        public int DIE_COUNT;

        /// <summary>
        /// Up to five patrol waypoints copied from wave data; StartWave demotes the slot to ONCE if
        /// the first or second entry is 0.
        /// </summary>
        public int[] PATROL_INDEX = new int[5];
        public int INVOKE_INDEX;
        public int INVOKE_TIME;

        public Enemy()
        {

        }

        /// <summary>
        /// Returns the slot to the free state by zeroing KIND; Drop_Item is not reset and is
        /// overwritten the next time the slot is filled.
        /// </summary>
        public void Init()
        {
            CREATE_TYPE = Teldetec.COMMON.eENEMY_CREATE_TYPE.NONE;
            INDEX = 0;
            KIND = 0;
            LEVEL = 0;
            SKILL_LEVEL = 0;
            SPAWN_CELL = 0;
            CreateTime = 0.0f;
            ZONE_IDX = 0;
            DIE_INDEX = 0;
            DIE_COUNT = 0;

            for (int i = 0; i < 5; i++)
            {
                PATROL_INDEX[i] = 0;
            }
            INVOKE_INDEX = 0;
            INVOKE_TIME = 0;
        }
    }

    // 웨이브 Unit 정보
    private int _siScenarioID;
    /// <summary>
    /// Together with _siScenarioID, _siFloorID and _DifficultyLevel this forms the key for every
    /// TableBattleInfo and wave lookup.
    /// </summary>
    private int _siBattleMapID;
    private int _siFloorID;
    private short _DifficultyLevel;

    /// <summary>
    /// Index of the current wave list. _DieActor moves it on a clear, and reaching WAVE_COUNT makes
    /// IsFinalWave true.
    /// </summary>
    private int _siWaveCount;// 0 ~ 웨이브 맥스까지
    /// <summary>
    /// Zones start at 1. _CheckZoneMonster raises this value, and zoneWalls[_siCurrentZone - 1] is
    /// the wall tied to it.
    /// </summary>
    private int _siCurrentZone = 1;
    private int _siCurrentWaveEnemyCount = 0;//현재 구역에서 나와야하는 몬스터 카운트

    /// <summary>
    /// Area index into TableBattle_Map_Area. Init seeds it from randomMapIndex, and
    /// _RandomWaveIndex and RaidWaveWarpChar replace it.
    /// </summary>
    private int _siWaveMap;

    /// <summary>
    /// Gate for all spawning in Update. A CAPTAIN_BOSS spawn outside the temple room type clears
    /// it, and Init or the EventType setter sets it again.
    /// </summary>
    private bool _bCreateEnemy = true;
    /// <summary>
    /// Ten wall indices copied from the battle table, with -1 for unused entries.
    /// </summary>
    private int[] zoneWalls;

    /// <summary>
    /// Wall slot chosen in _DieActor for the temple room type and reused by _GoToNextArea when the
    /// party reaches the next area.
    /// </summary>
    private int _siDepravity_WallIdx;

    /// <summary>
    /// Set by _DieActor on each frame it finds enemies expected; it lets _CheckZoneMonster try to
    /// advance the zone once.
    /// </summary>
    private bool _bIsStartZoneCheck = false;

    /// <summary>
    /// Stays false after StartWave until _CountDown sees _cWaitWaveTime elapse; no slot spawns
    /// while it is false.
    /// </summary>
    private bool _bWaveStart = false;

    /// <summary>
    /// Set by _DieActor on a clear and consumed by _CheckNextWave or _GoToNextArea or _GoToWarpGate
    /// once the party is ready.
    /// </summary>
    private bool _bWaveClear = false;
    /// <summary>
    /// While true, Update waits for _cWaitStartWaveTime and then calls StartWave.
    /// </summary>
    private bool _bStartWait = false;

    /// <summary>
    /// Set by _RandomWaveIndex when the wave about to start is the last one; it lets every slot
    /// spawn regardless of zone.
    /// </summary>
    private bool _bBossWave;
    public bool isBossWave
    {
        get { return _bBossWave; }
    }

    /// <summary>
    /// Blocks Update and _DieActor; SetFinish sets it and Init or ReStartBattle clears it.
    /// </summary>
    private bool _bFinishBattle = false;

    private WaveUnit _waveUnit;
    private WaveList _waveList;
    private Wave _currentWave;
    private Teldetec.COMMON.eBattleRoomEventScene _eventType;
    private Teldetec.COMMON.eWaveMoveType _waveMoveType;

    /// <summary>
    /// Fixed pool of 80 slots allocated once in the constructor; slots beyond 80 pending spawns are
    /// dropped because _GetEmptyEnemy returns null.
    /// </summary>
    private Enemy[] _createEnemys;
    /// <summary>
    /// Delay before StartWave after a clear: 0 s for STAY and the next-area walk, 2 s after the
    /// warp gate.
    /// </summary>
    private CDelayTime _cWaitStartWaveTime = new CDelayTime();
    /// <summary>
    /// Set to 0 s in StartWave; _CountDown flips _bWaveStart when it elapses.
    /// </summary>
    private CDelayTime _cWaitWaveTime = new CDelayTime();
    /// <summary>
    /// One-second pacing timer used only by DEFENSE rooms.
    /// </summary>
    private CDelayTime _cWaitEnemyTime = new CDelayTime();
    private AfterCreateEnemyDataSystem _AfterCreateEnemyDataSystem;
    private SummonCreateEnemyDataSystem _SummonCreateEnemyDataSystem;


    /// <summary>
    /// Death count per DIE_INDEX for the current wave, cleared by StartWave. For example, three
    /// deaths under index 4 store {4: 3}.
    /// </summary>
    private Dictionary<int, int> _AfterDieCountList = new Dictionary<int, int>();

    // 이벤트던전 카운트
    private short m_i16WaveUseCount = 0;
    /// <summary>
    /// Setting an event type also turns spawning back on, so it is how a stop caused by a captain
    /// boss is lifted.
    /// </summary>
    public Teldetec.COMMON.eBattleRoomEventScene EventType
    {
        set
        {
            _eventType = value;
            _bCreateEnemy = true;
        }
    }

    public int i32WaveCount
    {
        get
        {
            return _siWaveCount;
        }
    }

    public int CurrentZone
    {
        get
        {
            return _siCurrentZone;
        }
    }

    /// <summary>
    /// Allocates every fixed-size buffer once (20 wave indices, 10 walls, 80 slots) so Init and
    /// StartWave only reset contents.
    /// </summary>
    public WaveSystem()
    {
        m_i32WaveData = new int[20];

        zoneWalls = new int[10];

        _createEnemys = new Enemy[80];
        for (int i = 0; i < 80; ++i)
        {
            _createEnemys[i] = new Enemy();
        }

        _AfterCreateEnemyDataSystem = new AfterCreateEnemyDataSystem(this);
        _SummonCreateEnemyDataSystem = new SummonCreateEnemyDataSystem(this);
    }

    /// <summary>
    /// Must run before StartWave or Update; it reloads the wave unit, frees all slots, resets flags
    /// and counters, and rebuilds zoneWalls.
    /// </summary>
    public void Init(int scenarioID, int battleMapID, int floorID, short DifficultyLevel, int randomMapIndex, bool isTutorial = false)
    {
        _isTutorial = isTutorial;
        _siScenarioID = scenarioID;
        _siBattleMapID = battleMapID;
        _siFloorID = floorID;
        _DifficultyLevel = DifficultyLevel;
        _siWaveCount = 0;
        _siEnemyCount = 0;

        _siCurrentWaveEnemyCount = 0;
        _siCurrentZone = 1;
        _bIsStartZoneCheck = false;

        _bBossWave = false;

        // The battle table row supplies the wall list here and, in StartWave, the monster level
        // override.
        NrTableBattleInfo tableBattleInfo = TableBattleInfo.Instance.Get(_siScenarioID, _siBattleMapID, floorID, _DifficultyLevel);

        // Tutorial battles always load the wave unit stored under key (0, 0, 0, 0), whatever the
        // real map.
        if (_isTutorial)
            _waveUnit = WaveManager.Instance.GetWaveUnit(0, 0, 0, 0);
        else
            _waveUnit = WaveManager.Instance.GetWaveUnit(_siScenarioID, _siBattleMapID, floorID, _DifficultyLevel);

        _siWaveMap = randomMapIndex;

        for (int i = 0; i < 80; ++i)
        {
            _createEnemys[i].Init();
        }

        _eventType = Teldetec.COMMON.eBattleRoomEventScene.NONE;
        _waveMoveType = Teldetec.COMMON.eWaveMoveType.STAY;
        _bFinishBattle = false;
        _bWaveClear = false;
        _bStartWait = false;
        _bCreateEnemy = true;

        m_i16WaveUseCount = 0;

        _AfterCreateEnemyDataSystem.Init();
        _SummonCreateEnemyDataSystem.Init();

        // Copies the first ten table walls and pads the rest; a list of [5, 7, 9] gives 5, 7, 9
        // followed by seven -1 entries.
        for (int i = 0; i < 10; ++i)
        {
            if (i < tableBattleInfo.Zone_Wall_list.Count)
            {
                zoneWalls[i] = tableBattleInfo.Zone_Wall_list[i];
            }
            else
            {
                zoneWalls[i] = -1;
            }
        }
        // Starts the DEFENSE pacing timer at one second so the first DEFENSE spawn waits at least
        // that long.
        _cWaitEnemyTime.Set(1.0f);
        _cWaitEnemyTime.Play();
        // Kept for _CheckZoneMonster, which postpones zone advance while this object exists but is
        // inactive.
        _goMap = GameObject.Find("@map");
    }



    /// <summary>
    /// Returns the first free slot in index order, or null when all 80 are taken; callers then skip
    /// that enemy without warning.
    /// </summary>
    private Enemy _GetEmptyEnemy()
    {
        for (int i = 0; i < 80; ++i)
        {
            if (_createEnemys[i].KIND == 0)
            {
                return _createEnemys[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Records one more death for DieIndex, then spawns every AFTERDIE slot keyed to that index
    /// whose DIE_COUNT equals the new total. For example, a slot with DIE_COUNT 3 spawns on the
    /// third death, not the second or the fourth.
    /// </summary>
    public void CheckAFTERDIE(int DieIndex)
    {
        if (_AfterDieCountList.ContainsKey(DieIndex) == false)
        {
            _AfterDieCountList.Add(DieIndex, 1);
        }
        else
        {
            int Count = 0;
            // The key is known to exist here, so TryGetValue always fills Count before the
            // increment.
            _AfterDieCountList.TryGetValue(DieIndex, out Count);
            Count = Count + 1;
            _AfterDieCountList[DieIndex] = Count;
        }

        for (int i = 0; i < 80; ++i)
        {
            if (_createEnemys[i].KIND == 0)
            {
                continue;
            }

            if (_createEnemys[i].CREATE_TYPE != Teldetec.COMMON.eENEMY_CREATE_TYPE.AFTERDIE)
            {
                continue;
            }

            if (_createEnemys[i].DIE_INDEX == DieIndex && _createEnemys[i].DIE_COUNT == _AfterDieCountList[DieIndex])
            {
                _CreateEnemy(_createEnemys[i]);
            }
        }
    }

    /// <summary>
    /// Walks every enemy entry of every wave in every wave list and calls
    /// ActorCreateAgent.CreateModel once per enemy. Boss kinds add SUMMON_MAX_COUNT models for each
    /// boss skill that summons, read at skill level 1. For example, an entry of 4 bosses with one
    /// summoning skill and a constant of 3 makes 3 + 4 = 7 calls. The summon models are counted
    /// once per entry, not once per boss.
    /// </summary>
    public void PreLoadModel()
    {
        int CreateModelCount = 0;
        WaveList waveList = null;
        for (int i = 0; i < _waveUnit.WAVE_COUNT; ++i)
        {
            waveList = _waveUnit.GetWaveList(i);
            for (int j = 0; j < waveList.Count(); ++j)
            {
                Wave wave = waveList.GetWave(j);
                for (int k = 0; k < wave.Count(); ++k)
                {
                    Wave.EnemyInfo eneminfo = wave.GetEnemyInfo(k);
                    if (TableCharInfo.Instance.Get(eneminfo.ENEMY_KIND).IsBoss() == true)
                    {
                        // 소환 스킬을 체크해서, 몇마리가 소환되는지 찾아서 
                        List<short> skill = TableCharInfo.Instance.Get(eneminfo.ENEMY_KIND).BossSkillUnique;
                        for (int l = 0; l < skill.Count; l++)
                        {
                            // Skill detail is looked up at level 1 only; skills with no row or
                            // with no summon unique add nothing.
                            NrTableBattle_Skill_Detail skillInfo = TableBattle_Skill_Detail.Instance.Get(skill[l], 1);
                            if (skillInfo == null)
                                continue;
                            if (skillInfo.siSummonUnique <= 0)
                                continue;
                            int SummonCnt = (int)TableBattle_ConstantInfo.Instance.Get_BattleConstantInfo(Teldetec.COMMON.eBattleConstantType.SUMMON_MAX_COUNT).Value;
                            for (short siSummonCount = 0; siSummonCount < SummonCnt; ++siSummonCount)
                            {
                                ActorCreateAgent.CreateModel(skillInfo.siSummonUnique);
                                ++CreateModelCount;
                            }
                        }
                    }

                    for (int m = 0; m < eneminfo.ENEMY_COUNT; ++m)
                    {
                        ActorCreateAgent.CreateModel(eneminfo.ENEMY_KIND);
                        ++CreateModelCount;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same walk as PreLoadModel, but it creates enemy instances tagged with the entry INDEX. It
    /// then stores the total count in ActorCreateAgent.EnemyMAX and marks preloading as done.
    /// </summary>
    public void PreLoadEnemy()
    {
        int CreateModelCount = 0;
        WaveList waveList = null;
        for (int i = 0; i < _waveUnit.WAVE_COUNT; ++i)
        {
            waveList = _waveUnit.GetWaveList(i);
            for (int j = 0; j < waveList.Count(); ++j)
            {
                Wave wave = waveList.GetWave(j);
                for (int k = 0; k < wave.Count(); ++k)
                {
                    Wave.EnemyInfo eneminfo = wave.GetEnemyInfo(k);
                    if (TableCharInfo.Instance.Get(eneminfo.ENEMY_KIND).IsBoss() == true)
                    {
                        // 소환 스킬을 체크해서, 몇마리가 소환되는지 찾아서 
                        List<short> skill = TableCharInfo.Instance.Get(eneminfo.ENEMY_KIND).BossSkillUnique;
                        for (int l = 0; l < skill.Count; l++)
                        {
                            NrTableBattle_Skill_Detail skillInfo = TableBattle_Skill_Detail.Instance.Get(skill[l], 1);
                            if (skillInfo == null)
                                continue;
                            if (skillInfo.siSummonUnique <= 0)
                                continue;
                            int SummonCnt = (int)TableBattle_ConstantInfo.Instance.Get_BattleConstantInfo(Teldetec.COMMON.eBattleConstantType.SUMMON_MAX_COUNT).Value;

                            for (short siSummonCount = 0; siSummonCount < SummonCnt; ++siSummonCount)
                            {
                                ActorCreateAgent.CreateEnemy(skillInfo.siSummonUnique, eneminfo.INDEX);
                                ++CreateModelCount;
                            }
                        }
                    }

                    for (int m = 0; m < eneminfo.ENEMY_COUNT; ++m)
                    {
                        ActorCreateAgent.CreateEnemy(eneminfo.ENEMY_KIND, eneminfo.INDEX);
                        ++CreateModelCount;
                    }
                }
            }
        }
        // The count includes summon extras, so it can exceed the sum of ENEMY_COUNT over all
        // entries.
        ActorCreateAgent.EnemyMAX = CreateModelCount;
        ActorCreateAgent.PreLoadEnemy = true;
    }

    int[] m_i32WaveData;
    /// <summary>
    /// Returns _siWaveCount unchanged as the wave list index; the only random choice happens in
    /// StartWave, which picks a wave within that list.
    /// </summary>
    private int _GetRandomIndex()
    {
        int index = -1;

        if (_waveUnit.WAVE_COUNT - 1 == _siWaveCount)
        {
            _siWaveCount = _waveUnit.WAVE_COUNT - 1;
        }

        index = _siWaveCount;

        return index;
    }

    /// <summary>
    /// Increments the wave use count and loads the wave list, falling back to the last list when
    /// the index has no list. It picks one wave from the list at random. AFTERDIE and SUMMON
    /// entries go to the two helper systems, and other entries fill pool slots. Expected enemy
    /// counts are added, the spawn latch is reset, walls and the event scene are set up, and
    /// _startTime is stamped so CreateTime counts from now.
    /// </summary>
    public void StartWave()
    {
        m_i16WaveUseCount = (short)(m_i16WaveUseCount + 1);
        _waveList = _waveUnit.GetWaveList(_GetRandomIndex());

        if (_waveList == null)
        {
            _siWaveCount = _waveUnit.WAVE_COUNT - 1;
            _waveList = _waveUnit.GetWaveList(_siWaveCount);
        }
        int waveCount = _waveList.Count();
        // Random.Range with int arguments excludes the maximum, so a list of 3 waves picks index
        // 0, 1 or 2.
        _currentWave = _waveList.GetWave(Random.Range(0, waveCount));

        _eventType = _currentWave._eventType;
        // The event type is pushed to User here, so the EventScene checks below see this wave's
        // value.
        User.Instance.EventScene = _eventType;

        _waveMoveType = _currentWave._waveMoveType;
        NrTableBattleInfo tableBattleInfo = TableBattleInfo.Instance.Get(_siScenarioID, _siBattleMapID, _siFloorID, _DifficultyLevel);

        for (int i = 0, iZ = _currentWave.Count(); i < iZ; ++i)
        {
            Wave.EnemyInfo enemyInfo = _currentWave.GetEnemyInfo(i);
            if (enemyInfo.CREATE_TYPE == Teldetec.COMMON.eENEMY_CREATE_TYPE.AFTERDIE)
            {
                // AFTERDIE entries do not take pool slots here; they are stored by DIE_INDEX in
                // the after-create system.
                _AfterCreateEnemyDataSystem.AfterCreateEnemySet(enemyInfo.DIE_INDEX, enemyInfo);
            }
            else if (enemyInfo.CREATE_TYPE == Teldetec.COMMON.eENEMY_CREATE_TYPE.SUMMON)
            {
                _SummonCreateEnemyDataSystem.SummonCreateEnemySet(enemyInfo.INDEX, enemyInfo);
            }
            else
            {
                for (int j = 0; j < enemyInfo.ENEMY_COUNT; ++j)
                {
                    var enemy = _GetEmptyEnemy();
                    if (enemy != null)
                    {
                        enemy.CREATE_TYPE = enemyInfo.CREATE_TYPE;
                        enemy.INDEX = enemyInfo.INDEX;
                        enemy.KIND = enemyInfo.ENEMY_KIND;
                        // A positive monster level on the battle table overrides the per-enemy
                        // level from the wave data.
                        if (tableBattleInfo.i32Mon_Level > 0)
                            enemy.LEVEL = tableBattleInfo.i32Mon_Level;
                        else
                            enemy.LEVEL = enemyInfo.ENEMY_LEVEL;
                        enemy.SKILL_LEVEL = enemyInfo.ENEMY_SKILL_LEVEL;
                        enemy.SPAWN_CELL = enemyInfo.SPAWN_CELL;
                        enemy.CreateTime = enemyInfo.ENEMY_CreateTime;
                        enemy.Drop_Item = enemyInfo.Drop_Item;
                        enemy.ZONE_IDX = enemyInfo.ENEMY_ZONE_IDX;

                        if (enemyInfo.CREATE_TYPE == Teldetec.COMMON.eENEMY_CREATE_TYPE.PATROL)
                        {
                            // Waypoints are copied only for PATROL slots; other types keep the
                            // zeros left by Enemy.Init.
                            for (int k = 0; k < 5; ++k)
                            {
                                enemy.PATROL_INDEX[k] = enemyInfo.PATROL_INDEX[k];
                            }

                            enemy.INVOKE_INDEX = enemyInfo.INVOKE_INDEX;
                            enemy.INVOKE_TIME = enemyInfo.INVOKE_TIME;
                            if (enemy.PATROL_INDEX[0] == 0 || enemy.PATROL_INDEX[1] == 0)//정찰 컨디션에 정찰 타입이 잘못 입력 되어 있을 경우
                            {
                                // A slot demoted to ONCE skips SetPatrolInfo in _CreateEnemy,
                                // because that call is made only for PATROL.
                                enemy.CREATE_TYPE = Teldetec.COMMON.eENEMY_CREATE_TYPE.ONCE;
                            }

                        }
                    }
                }
            }

            // Objects, runes and SUMMON entries are not counted, which matches the filter on
            // _siEnemyCount in _CreateEnemy. AFTERDIE entries are counted, so a wave cannot clear
            // until they have spawned. For example, 5 normal enemies, 1 rune and 2 AFTERDIE
            // enemies expect 7.
            if ((TableCharInfo.Instance.Get(enemyInfo.ENEMY_KIND).eEnemyKind != Teldetec.COMMON.eEnemyKind.Object)
                && (TableCharInfo.Instance.Get(enemyInfo.ENEMY_KIND).eEnemyKind != Teldetec.COMMON.eEnemyKind.Rune)
                && (enemyInfo.CREATE_TYPE != Teldetec.COMMON.eENEMY_CREATE_TYPE.SUMMON))
            {
                _siCurrentWaveEnemyCount += enemyInfo.ENEMY_COUNT;
                ActorManager.Instance.ActorGroup.EnemyTotalCount += enemyInfo.ENEMY_COUNT;
            }
        }

        // A zero delay means _bWaveStart turns on the first time Update finds an occupied slot and
        // calls _CountDown.
        _cWaitWaveTime.Set(0.0f);
        _cWaitWaveTime.Play();


        _bWaveStart = false;
        // Death counts belong to one wave, so CheckAFTERDIE starts from zero again for the new
        // wave.
        _AfterDieCountList.Clear();

        User.Instance.dicWallAni.Clear();

        // Applies every wall listed for the map; -1 entries are padding from Init.
        for (int i = 0; i < zoneWalls.Length; i++)
        {
            int WallIndex = zoneWalls[i];
            if (WallIndex == -1)
                continue;
            User.Instance.SetMapWall(_siScenarioID, _siBattleMapID, WallIndex);
        }
        // In EVENTradeSKILL rooms the wall animation for every wall runs only on the first wave of
        // the battle.
        if (User.Instance.IsBattleType(Teldetec.COMMON.eBattleRoomType.EVENTradeSKILL) && m_i16WaveUseCount == 1)
        {
            User.Instance.StartMapWallAni_ALL(_siScenarioID, _siBattleMapID, false);
        }

        if (_eventType != Teldetec.COMMON.eBattleRoomEventScene.NONE)
        {
            if (User.Instance.EventScene != Teldetec.COMMON.eBattleRoomEventScene.NONE)
            {
                // Camera auto-move and UI touch are turned off while a camera action plays; input
                // and touch are turned back on here only if AddComponent returned null.
                CameraBattle.Instance.SetAutoCameraMoveUse(false);
                UIFormManager.Instance.EnableUITouch(false);
                if (User.Instance.EventScene == Teldetec.COMMON.eBattleRoomEventScene.INTRO)
                {
                    NormalBoss_IntroAction enemySpawn = Camera.main.gameObject.AddComponent<NormalBoss_IntroAction>();
                    if (enemySpawn == null)
                    {
                        InputTouch.Instance.SetEnable(true);
                        UIFormManager.Instance.EnableUITouch(true);
                    }
                }
                else
                {
                    if (Camera.main != null)
                    {
                        NrTableBattleInfo TableBattle = TableBattleInfo.Instance.Get(SpawnManager.Instance.CurrentScenarioID, SpawnManager.Instance.CurrentBattleMapID
                            , SpawnManager.Instance.CurrentFloorUnique, SpawnManager.Instance.CurrentBattleMapDifficultLevel);

                        // The stage-boss appearance runs when the table's production value equals
                        // the BOSS side and the battle is not a repeat battle; otherwise the
                        // normal boss appearance runs.
                        if ((TableBattle.i16Production == (int)Teldetec.COMMON.eBattle_Side.BOSS) && !User.Instance.IsRepeatBattle())
                        {
                            StageBoss_AppearAction stageBossAppear = Camera.main.gameObject.AddComponent<StageBoss_AppearAction>();
                            if (stageBossAppear == null)
                            {
                                InputTouch.Instance.SetEnable(true);
                                UIFormManager.Instance.EnableUITouch(true);
                            }
                        }
                        else
                        {
                            NormalBoss_AppearAction boss_Appear = Camera.main.gameObject.AddComponent<NormalBoss_AppearAction>();
                            if (boss_Appear == null)
                            {
                                InputTouch.Instance.SetEnable(true);
                                UIFormManager.Instance.EnableUITouch(true);
                            }
                        }
                    }
                }
                UIBattle.Instance.UseRevivalSkill = true;
            }
            else if (User.Instance.EventScene == Teldetec.COMMON.eBattleRoomEventScene.NONE)
            {
                UIFormManager.Instance.OpenUIForm<UINames>("NAMES", TsLoadRequest.LoadType.None);
                UIFormManager.Instance.OpenUIForm<UICharacters>("CHARACTERS", TsLoadRequest.LoadType.None);

                UIBattle_Main mainUI = UIFormManager.Instance.OpenUIForm<UIBattle_Main>("Battle_Main");
                if (mainUI != null)
                    mainUI.ShowBossHP();

                CameraBattle.Instance.SetAutoCameraMoveUse(true);
            }
        }

        // Resets the warp-gate bookkeeping for this wave and sets the zero point for the
        // CreateTime values compared in Update.
        _waveWarpCount = 0;
        _waveWarpActors.Clear();
        _startTime = Time.realtimeSinceStartup;

        //이벤트 던전이면
        if (User.Instance.IsBattleType(Teldetec.COMMON.eBattleRoomType.eBattleRoomType_MAZE))
        {
            // Only maze battles that clear on wave count show the current wave use count against
            // the total.
            if (Battle.Instance.MazeBattleInfo.eClearCondition == Teldetec.COMMON.eCLEARCONDITION.WAVECOUNT)
            {
                ActorManager.Instance.GetUIBattle_Main.SetWaveCount(m_i16WaveUseCount, _waveUnit.WAVE_COUNT);
            }
        }
    }

    /// <summary>
    /// Fills enemey_count free slots for a spawn requested during the wave. CreateTime is shifted
    /// by the time already elapsed, so the slot becomes due create_time seconds from now. For
    /// example, with _startTime 100, a call at 130 and create_time 2, CreateTime is 32, and the
    /// enemy spawns once the clock reaches 132. The table level override applies as in StartWave.
    /// </summary>
    public void PushAfterCreateEnemy(int index, int kind, int level, int skill_level, int spawn_cell, int enemey_count, int create_time, int zone_index, string drop_item, Teldetec.COMMON.eENEMY_CREATE_TYPE CREATE_TYPE)
    {
        NrTableBattleInfo tableBattleInfo = TableBattleInfo.Instance.Get(_siScenarioID, _siBattleMapID, _siFloorID, _DifficultyLevel);

        for (int j = 0; j < enemey_count; ++j)
        {
            var enemy = _GetEmptyEnemy();
            if (enemy != null)
            {
                enemy.CREATE_TYPE = CREATE_TYPE;
                enemy.INDEX = index;
                enemy.KIND = kind;
                if (tableBattleInfo.i32Mon_Level > 0)
                    enemy.LEVEL = tableBattleInfo.i32Mon_Level;
                else
                    enemy.LEVEL = level;
                enemy.SKILL_LEVEL = skill_level;
                enemy.SPAWN_CELL = spawn_cell;
                enemy.CreateTime = create_time + (Time.realtimeSinceStartup - _startTime);
                enemy.ZONE_IDX = zone_index;
                enemy.Drop_Item = drop_item;
            }
        }
    }

    /// <summary>
    /// Same as PushAfterCreateEnemy except that level is used as given, with no battle-table
    /// override.
    /// </summary>
    public void PushAfterCreateEnemy_Command(int index, int kind, int level, int skill_level, int spawn_cell, int enemey_count, int create_time, int zone_index, string drop_item, Teldetec.COMMON.eENEMY_CREATE_TYPE CREATE_TYPE)
    {
        for (int j = 0; j < enemey_count; ++j)
        {
            var enemy = _GetEmptyEnemy();
            if (enemy != null)
            {
                enemy.CREATE_TYPE = CREATE_TYPE;
                enemy.INDEX = index;
                enemy.KIND = kind;
                enemy.LEVEL = level;
                enemy.SKILL_LEVEL = skill_level;
                enemy.SPAWN_CELL = spawn_cell;
                enemy.CreateTime = create_time + (Time.realtimeSinceStartup - _startTime);
                enemy.ZONE_IDX = zone_index;
                enemy.Drop_Item = drop_item;
            }
        }
    }

    /// <summary>
    /// Pausing stops spawning and every per-frame check in Update, without touching any timer.
    /// </summary>
    private bool _isPauseWaveSystem = false;
    public void PauseWaveSystem() { _isPauseWaveSystem = true; }
    public void ResumeWaveSystem() { _isPauseWaveSystem = false; }

    /// <summary>
    /// Per-frame driver. It does nothing once the battle is finished, while the battle timer is not
    /// playing, while paused, or during an INTRO or ZONE_SUDDEN event. Otherwise it spawns due
    /// slots, then runs wave-clear, death, zone and restart checks in that order. _DieActor runs
    /// before _CheckZoneMonster, so the zone check it arms is tried in the same frame.
    /// </summary>
    public void Update()
    {
        if (_bFinishBattle == true)
        {
            return;
        }

        if (BattleTimer.Instance.IsPlay() == false || _isPauseWaveSystem)
            return;

        if (_eventType == Teldetec.COMMON.eBattleRoomEventScene.INTRO || _eventType == Teldetec.COMMON.eBattleRoomEventScene.ZONE_SUDDEN)
            return;

        // Seconds since StartWave or since the wave restarted, compared directly against each
        // slot's CreateTime.
        float orgTime = Time.realtimeSinceStartup - _startTime; // 웨이브 출발 지점부터 몬스터가 등장하기까지의 시간
        for (int i = 0, iZ = 80; i < iZ; ++i)
        {
            if (_createEnemys[i].KIND == 0)
            {
                continue;
            }

            // Called only for occupied slots, so the spawn latch never opens on a frame when the
            // pool is empty.
            _CountDown();

            if (User.Instance.eRoomType == Teldetec.COMMON.eBattleRoomType.eBattleRoomType_DEFENSE)
            {
                // DEFENSE rooms ignore CreateTime and zones; the one-second timer is re-armed
                // before each spawn, so slots come out one tick at a time.
                if (_cWaitEnemyTime.CheckTime() && _bWaveStart && _bCreateEnemy)
                {
                    _cWaitEnemyTime.Set(1.0f);
                    _cWaitEnemyTime.Play();

                    _CreateEnemy(_createEnemys[i]);
                    // Freeing the slot right after spawning stops a second spawn on the next frame
                    // and lets _GetEmptyEnemy reuse it.
                    _createEnemys[i].Init();
                }
            }
            else
            {
                // Boss waves release every slot at once; otherwise a slot waits for its zone.
                bool IsSameZone = _bBossWave ? true : (_createEnemys[i].ZONE_IDX == _siCurrentZone);

                if (User.Instance.eRoomType == Teldetec.COMMON.eBattleRoomType.eBattleRoomType_MAZE)
                    IsSameZone = true;

                if (_createEnemys[i].CREATE_TYPE == Teldetec.COMMON.eENEMY_CREATE_TYPE.AFTERDIE
                    || _createEnemys[i].CREATE_TYPE == Teldetec.COMMON.eENEMY_CREATE_TYPE.SUMMON)
                {
                    IsSameZone = true;
                }

                // Every condition must hold. For example, a slot with CreateTime 3 still waits
                // when orgTime is 2.5, even in the right zone.
                if (orgTime >= _createEnemys[i].CreateTime && _bWaveStart && _bCreateEnemy && IsSameZone)
                {
                    _CreateEnemy(_createEnemys[i]);
                    _createEnemys[i].Init();
                }
            }

        }

        _CheckNextWave();

        _DieActor();

        _CheckZoneMonster();

        // The restart waits for the delay armed by _CheckNextWave, _GoToNextArea or _GoToWarpGate,
        // and then runs StartWave only once.
        if (_bStartWait && _cWaitStartWaveTime.CheckTime())
        {
            _cWaitStartWaveTime.Stop();
            _bStartWait = false;
            StartWave();
        }
    }

    /// <summary>
    /// Runs only after _DieActor marks a clear. STAY waves restart at once through the start wait.
    /// The temple room type walks the party to the next area, and every other type waits at the
    /// warp gate. The last two run every frame until their own exit condition clears _bWaveClear.
    /// </summary>
    private void _CheckNextWave()
    {
        if (_bWaveClear == true)
        {
            if (_waveMoveType == Teldetec.COMMON.eWaveMoveType.STAY)
            {
                _bWaveClear = false;
                _bStartWait = true;
                _cWaitStartWaveTime.Set(0.0f);
                _cWaitStartWaveTime.Play();
            }
            else if (Teldetec.COMMON.COMMON_Type.IsBattleTypeDepravityTemple(User.Instance.eRoomType) == true)
            {
                _GoToNextArea();
            }
            else
            {
                _GoToWarpGate();
            }
        }
    }

    /// <summary>
    /// Nine grid offsets indexed by battle slot: 0 is the centre, then the four sides, then the
    /// four diagonals. NextMovePosition_DepravityTemple uses the centre for slot 9 and above.
    /// </summary>
    private Core.NavMeshPlus.Point[] _pointAdjust = new Core.NavMeshPlus.Point[]
    {
        new Core.NavMeshPlus.Point(0, 0),
        new Core.NavMeshPlus.Point(1, 0),
        new Core.NavMeshPlus.Point(-1, 0),
        new Core.NavMeshPlus.Point(0, 1),
        new Core.NavMeshPlus.Point(0, -1),
        new Core.NavMeshPlus.Point(1, 1),
        new Core.NavMeshPlus.Point(-1, 1),
        new Core.NavMeshPlus.Point(1, -1),
        new Core.NavMeshPlus.Point(-1, -1)
    };

    /// <summary>
    /// Moves the focused hero and the other fighting allies toward their slot points in the next
    /// area. bGotoArea stays true only if the hero has arrived and each other ally has arrived too;
    /// guard-control allies instead only need to be within Keep_MaxDistance of the hero. When
    /// everyone is ready, or the battle has finished, it queues the next wave, restarts the battle
    /// timer, plays the saved wall animation and resets the event scene.
    /// </summary>
    private void _GoToNextArea()    // 시험의 신전
    {
        Actor my_actor = ActorManager.Instance.GetActor(User.Instance.FocusUnique);

        // A missing hero returns false here, which alone keeps bGotoArea false.
        bool bGotoArea = _NextMovePointChar_DT(my_actor);

        float check_move_distance = TableBattle_ConstantInfo.Instance.Get_BattleConstantInfo(Teldetec.COMMON.eBattleConstantType.Keep_MaxDistance).Value;

        List<Actor> actorList = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);
        for (int i = 0, iZ = actorList.Count; i < iZ; ++i)
        {
            Actor dt_actor = actorList[i];

            if (dt_actor == null)
                continue;
            if (dt_actor.PlayData.isDie() == true)
                continue;
            if (dt_actor.PlayData.IsFighting == false)
                continue;
            // Actor Stop상태가 아니면 
            if (dt_actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.PROBLEM)
            {
                dt_actor.MonoSpuSingle.ChangeState(dt_actor.MonoSpuSingle.spuStay);
            }
            // 다음 지역 이동
            if (dt_actor.CharUnique == User.Instance.FocusUnique)
                continue;

            if (dt_actor.MonoApu.SearchConditionType == MonoAPU.eSearchConditionType.eSEARCH_GUARD_CONTROL_HERO)
            {
                float sqrMagnitude = (dt_actor.Position - my_actor.Position).sqrMagnitude;

                // Squared values are compared to avoid a square root; a limit of 6 units becomes
                // 36.
                if (check_move_distance * check_move_distance < sqrMagnitude)
                {
                    bGotoArea = false;
                }
            }
            else
            {

                bool next_entry = _NextMovePointChar_DT(dt_actor);
                if (next_entry == false)
                    bGotoArea = next_entry;
            }


        }

        //  타이머가 끝났을 때도 모두 진입하도록 강제. _bWaveClear = true 시퀀스에서는 1.보상 확인 후 2.다음 지역으로 이동하기 때문에 타이머 종료 상태는 이 단계 부터 예외처리한다. 구조 변경시 예외처리 삭제
        if (bGotoArea == true || Battle.Instance.IsFinishBattle == true)
        {
            _bWaveClear = false;
            _bStartWait = true;
            _cWaitStartWaveTime.Set(0.0f);
            _cWaitStartWaveTime.Play();

            // Undoes the timer stop that _DieActor makes when it sends the temple party to the
            // next area.
            Battle.Instance.StopTimer = false;		// 타이머 멈졌던거 다시 시작

            // _siDepravity_WallIdx was chosen in _DieActor when this area transition began.
            User.Instance.StartMapWallAni(_siScenarioID, _siBattleMapID, zoneWalls[_siDepravity_WallIdx], false);

            User.Instance.EventScene = Teldetec.COMMON.eBattleRoomEventScene.NONE;
        }
    }

    /// <summary>
    /// Returns whether this actor no longer holds up the area move. Null counts as not ready, and
    /// dead actors count as ready. An actor within 2.5 units of its slot point, on the ground
    /// plane, is stopped and counts as ready. Otherwise it is sent toward the point if it is
    /// standing still. For example, offsets dx 2 and dz 1 give 5, below 6.25, so the actor has
    /// arrived.
    /// </summary>
    bool _NextMovePointChar_DT(Actor actor)
    {
        if (actor == null)
            return false;

        if (actor.PlayData.isDie() == true)
            return true;

        Vector3 targetPosition = NextMovePosition_DepravityTemple(actor.PlayData.BattleSlot);       // 다음 방향 조각상

        // 현재 목표 지점과 캐높이차가 나는지 체크
        bool setNextMovePoint = true;
        Vector3 distanceDir = targetPosition - actor.Position;
        // Height is ignored, so only horizontal distance decides arrival.
        distanceDir.y = 0;

        float sqrMagnitude = distanceDir.sqrMagnitude;
        if (2.5f * 2.5f > sqrMagnitude)
        {
            actor.MonoSpuSingle.ChangeState(actor.MonoSpuSingle.spuStay);
            actor.navGridAgent.Stop();
        }
        else
        {
            if (actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.STAY
                && actor.MonoSpuSingle.StateID != MonoSPU_Single.eStateID.PROBLEM)
            {
                actor.MonoSpuSingle.ChangeState(actor.MonoSpuSingle.spuMoveTo, targetPosition);
            }

            setNextMovePoint = false;
        }

        return setNextMovePoint;
    }

    /// <summary>
    /// Counts each ally that reached the gate once; the HashSet keeps an actor from being counted
    /// again on later frames. StartWave resets both.
    /// </summary>
    private int _waveWarpCount = 0;
    private HashSet<Actor> _waveWarpActors = new HashSet<Actor>();
    /// <summary>
    /// Runs every frame while a MOVE wave is cleared outside the temple room type. Each live
    /// fighting ally within 2.5 units of the exit is stopped and its AI turned off. Allies that are
    /// not the player's own get a tag effect and are moved aside. Once the arrived count reaches
    /// the number of live fighting allies, the next wave is queued with a 2-second delay and the
    /// play-count UI starts its fade.
    /// </summary>
    private void _GoToWarpGate()
    {
        Vector3 targetPosition = WarpEffectPosition();

        List<Actor> actorList = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);
        int actorCount = actorList.Count;
        int battleActorCount = 0;		//AI를 제외한 Actor수

        for (int i = 0; i < actorCount; ++i)
        {
            Actor actor = actorList[i];

            if (actor.PlayData.isDie() == true)
                continue;
            if (actor.PlayData.IsFighting == false)
                continue;

            battleActorCount += 1;

            // 현재 목표 지점과 캐높이차가 나는지 체크
            Vector3 distanceDir = targetPosition - actor.Position;
            distanceDir.y = 0;
            float sqrMagnitude = distanceDir.sqrMagnitude;

            if (2.5f * 2.5f > sqrMagnitude)
            {
                actor.MonoSpuSingle.ChangeState(actor.MonoSpuSingle.spuStay);
                actor.navGridAgent.Stop();
                actor.MonoApu.ActionType = MonoAPU.eActionType.eNO_USE;
                // 가이드 이펙트 출력

                if (!Teldetec.COMMON.COMMON_Type.IsMyChar(User.Instance.UserID, actor.UserID, User.Instance.eRoomType, actor.PlayData.BattleSlot))
                {
                    SFXEffect.BaseData baseData = EffectUtility.MakeEffectBaseData(actor.Position, "FX_HERO_TAG");
                    EffectManager.Instance.CreateEffect(baseData, EffectUtility.OnCallbak);

                    // The moved-aside position is (500, 500, 500), with the NavMeshAgent turned
                    // off so it does not pull the actor back. _BattleWaveWarpChar turns the agent
                    // on again.
                    actor.Position = Vector3.one * 500;
                    if (actor.navMeshAgent != null)
                        actor.navMeshAgent.enabled = false;
                }

                if (_waveWarpActors.Add(actor))
                    _waveWarpCount++;
            }
        }

        if (_waveWarpCount >= battleActorCount)
        {
            _bWaveClear = false;
            _bStartWait = true;
            _cWaitStartWaveTime.Set(2.0f);
            _cWaitStartWaveTime.Play();
            UIPlayCount UICount = UIFormManager.Instance.OpenUIForm<UIPlayCount>("BATTLE_PLAYCOUNT");
            UICount.StartFade();
        }
    }

    /// <summary>
    /// Switches to the raid phase area and its navigation grid context. Live allies are placed on
    /// the raid player positions in turn. Raid bosses move to their first phase-2 cell and get a
    /// 20-entry waypoint list. Every other enemy is killed by setting HP to -1 and entering the die
    /// state.
    /// </summary>
    public void RaidWaveWarpChar()
    {
        _siWaveMap = foundation.NrTSingleton<TableBattle_Map_Area>.Instance.Get_BattleMapAreaPhaseMap(_siScenarioID, _siBattleMapID);

        NrTableBattle_Map_Area areaTable = TableBattle_Map_Area.Instance.Get(_siScenarioID, _siBattleMapID, _siWaveMap);
        string cid = areaTable.cid;
        Core.NavMeshPlus.NavGridMain.SwitchContext(cid);

        List<Actor> actorList = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);
        int actorCount = actorList.Count;
        int slotIndex = 0;
        for (int i = 0; i < actorCount; ++i)
        {
            Actor actor = actorList[i];
            if (actor.PlayData.isDie() == true)
                continue;

            if (actor.navMeshAgent != null)
                actor.navMeshAgent.enabled = true;
            actor.navGridAgent.Stop();
            actor.MonoSpuSingle.ChangeState(actor.MonoSpuSingle.spuStay);

            // slotIndex advances only for live allies, so dead ones leave no gap in the positions.
            actor.Position = Core.NavMeshPlus.NavGridMain.GetWorldPosition(areaTable.GetRaidPlayerPosition(slotIndex++));
            if (actor.navGridAgent != null)
                actor.navGridAgent.Warp(actor.Position);
        }

        actorList = ActorManager.Instance.GetEnemyActorList(User.Instance.MyAllyType);
        int enemyCount = actorList.Count;
        for (int i = 0; i < enemyCount; ++i)
        {
            Actor actor = actorList[i];
            if (actor.PlayData.CharInfo.eEnemyKind == Teldetec.COMMON.eEnemyKind.eEnemyKind_Raid)
            {
                int cellPos = foundation.NrTSingleton<TableRaid_Boss_Pos>.Instance.Get(actor.PlayData.Kind).Phase2_PosCell[0];
                actor.Position = Core.NavMeshPlus.NavGridMain.GetWorldPosition(cellPos);

                NrTableRaidAttackPoint RaidPoint = foundation.NrTSingleton<TableRaidAttackPoint>.Instance.Get_RaidAttackPointInfo((long)_siBattleMapID, (long)_siWaveMap, 0L);
                // The 20 entries come from the attack-point table; entries past its count are set
                // to Vector3.zero.
                for (int j = 0; j < 20; j++)
                {
                    if (j >= RaidPoint.GetCount())
                    {
                        actor.TargetPoint[j] = Vector3.zero;
                    }
                    else
                    {
                        int WaypointID = RaidPoint.GetPoint(j);
                        actor.TargetPoint[j] = Core.NavMeshPlus.NavGridMain.GetWorldPosition(WaypointID);
                    }
                }
            }
            else
            {
                actor.PlayData.HP = (int)-1;
                actor.MonoSpuSingle.ChangeState(actor.MonoSpuSingle.spuDie);
            }
        }
    }

    /// <summary>
    /// Chooses the next area, switches the navigation grid to it and, except in the temple room
    /// type, warps the party to its entry. It then pushes apart allies who stand too close and
    /// signals the warp-complete music.
    /// </summary>
    public void MoveNextBattleWave()
    {
        _RandomWaveIndex();

        NrTableBattle_Map_Area areaTable = TableBattle_Map_Area.Instance.Get(_siScenarioID, _siBattleMapID, _siWaveMap);
        string cid = areaTable.cid;
        Core.NavMeshPlus.NavGridMain.SwitchContext(cid);

        if (Teldetec.COMMON.COMMON_Type.IsBattleTypeDepravityTemple(User.Instance.eRoomType) == false)
            _BattleWaveWarpChar();

        // Z축에 존재하는 아군 캐릭터들 끼리 겹치지 않게 0.5만큼 차감 시켜줌

        List<Actor> actorList = ActorManager.Instance.GetActorList(Teldetec.COMMON.eAllyType.eAllyType_Ally1);
        // Every ordered pair is checked, and the second actor of a pair closer than 0.5 is moved
        // by (-0.5, 0, -0.5). Two allies on the same point end up about 0.71 apart, so the
        // reversed pair is not moved again.
        for (int i = 0; i < actorList.Count; i++)
        {
            Actor src_actor = actorList[i];
            for (int j = 0; j < actorList.Count; j++)
            {
                if (i == j)
                    continue;

                Actor dest_actor = actorList[j];

                if (src_actor == null || dest_actor == null)
                    continue;

                float dis = (dest_actor.transform.position - src_actor.transform.position).sqrMagnitude;
                if (dis < 0.5f * 0.5f)
                {
                    dest_actor.transform.position = dest_actor.transform.position - new Vector3(0.5f, 0.0f, 0.5f);
                }
            }
        }

        if (TsAudioBGM.CurrentBGM != null)
            TsAudioBGM.CurrentBGM.PlayByManual((int)Teldetec.COMMON.BattleBGMPlayType.WARP_COMPLETE);
    }

    /// <summary>
    /// Places each live fighting ally at the area's Entry_1. Slot 1 goes exactly on the entry cell
    /// and the others go to positions from Battle.GetEntryPosition using the list index. It then
    /// turns navigation back on, restores AI modes and sets everyone to stay. The camera direction
    /// and field of view come from the area table.
    /// </summary>
    private void _BattleWaveWarpChar()
    {
        NrTableBattle_Map_Area areaTable = TableBattle_Map_Area.Instance.Get(_siScenarioID, _siBattleMapID, _siWaveMap);

        List<Actor> actorList = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);
        for (int i = 0, iZ = actorList.Count; i < iZ; ++i)
        {
            Actor actor = actorList[i];
            if (actor.PlayData.isDie() == true)
                continue;
            if (actor.PlayData.IsFighting == false)
                continue;
            if (actor.PlayData.BattleSlot == 1)
            {
                actor.Position = Core.NavMeshPlus.NavGridMain.GetWorldPosition(areaTable.Entry_1);
            }
            else
            {
                actor.Position = Battle.Instance.GetEntryPosition(areaTable.Entry_1, i);
            }

            if (actor.navMeshAgent != null)
                actor.navMeshAgent.enabled = true;
            actor.navGridAgent.Warp(actor.Position);
            // 자동전투 원래로 복구
            if (User.Instance.IsAutoTypeBattle() == true)
            {
                // In auto-type battles the action type follows the current auto setting.
                if (User.Instance.IsAutoBattle == Teldetec.COMMON.BATTLE_AUTOTYPE.ManualBattle)
                    actor.MonoApu.ActionType = MonoAPU.eActionType.eNO_USE;
                else if (User.Instance.IsAutoBattle == Teldetec.COMMON.BATTLE_AUTOTYPE.AutoBattle_Attack)
                    actor.MonoApu.ActionType = MonoAPU.eActionType.eATTACK;
                else if (User.Instance.IsAutoBattle == Teldetec.COMMON.BATTLE_AUTOTYPE.AutoBattle_AttackSkill)
                    actor.MonoApu.ActionType = MonoAPU.eActionType.eATTACKnSKILL;
            }
            // 내가 조작하는 케릭터가 아니면 기본 상태로 
            if (!Teldetec.COMMON.COMMON_Type.IsMyChar(User.Instance.UserID, actor.UserID, User.Instance.eRoomType, actor.PlayData.BattleSlot))
            {
                // Allies that are not the player's own get back their saved action type, replacing
                // the eNO_USE set at the warp gate.
                actor.MonoApu.ActionType = actor.MonoApu.SaveActionType;
            }

            actor.MonoSpuSingle.ChangeState(actor.MonoSpuSingle.spuStay);
        }

        // Only the first entry of Camera_Rotation is used, as Euler angles applied to the forward
        // vector.
        Vector3 cameraForward = Vector3.Normalize(Quaternion.Euler(areaTable.Camera_Rotation[0]) * Vector3.forward);
        Camera.main.transform.forward = cameraForward;
        Camera.main.fieldOfView = areaTable.CameraFov;
        CameraBattle.Instance.ResetCameraRotate();
        CameraBattle.Instance.GetCameraShake.ShakeInit();
    }

    /// <summary>
    /// Picks the next area index. _DieActor has already advanced _siWaveCount, so the equality
    /// below means the wave about to start is the last one. That last wave uses a random next area
    /// in the temple room type and the boss area elsewhere, and both are flagged as a boss wave.
    /// Earlier waves use a random next area. The result is also stored in User.RandomMapIndex.
    /// </summary>
    private void _RandomWaveIndex()
    {
        if (_waveUnit.WAVE_COUNT - 1 == _siWaveCount)
        {
            if (Teldetec.COMMON.COMMON_Type.IsBattleTypeDepravityTemple(User.Instance.eRoomType) == true)
            {
                NrTableBattle_Map_Area areaTable = foundation.NrTSingleton<TableBattle_Map_Area>.Instance.Get(_siScenarioID, _siBattleMapID, _siWaveMap);
                int siRandKey = UnityEngine.Random.Range(0, areaTable.Nextmap.Length);

                _siWaveMap = areaTable.Nextmap[siRandKey];
                // Next-area values of 9 or more fall back to 1; for example, Nextmap {3, 9} giving
                // 9 yields area 1.
                if (_siWaveMap >= 9)
                    _siWaveMap = 1;
            }
            else
            {
                // 보스 구역으로 이동
                _siWaveMap = foundation.NrTSingleton<TableBattle_Map_Area>.Instance.Get_BattleMapAreaBossMap(_siScenarioID, _siBattleMapID);

                // Boss-area values of 11 or more fall back to 9.
                if (_siWaveMap >= 11)
                    _siWaveMap = 9;
            }

            _bBossWave = true;
        }
        else
        {
            NrTableBattle_Map_Area areaTable = foundation.NrTSingleton<TableBattle_Map_Area>.Instance.Get(_siScenarioID, _siBattleMapID, _siWaveMap);
            int siRandKey = UnityEngine.Random.Range(0, areaTable.Nextmap.Length);

            _siWaveMap = areaTable.Nextmap[siRandKey];
            if (_siWaveMap >= 9)
                _siWaveMap = 1;

            _bBossWave = false;
        }

        User.Instance.RandomMapIndex = _siWaveMap;
    }

    /// <summary>
    /// Advances _siCurrentZone once the current zone is empty. That needs an armed check, no
    /// after-die enemy still loading, an active map object if one exists, and no after-create enemy
    /// pending for the zone. It also needs no live fighting enemy whose ZoneIndex equals the zone.
    /// For example, clearing zone 1 plays the wall animation for zoneWalls[0] with true, and slots
    /// with ZONE_IDX 2 become eligible in Update.
    /// </summary>
    private void _CheckZoneMonster()
    {
        if (_bIsStartZoneCheck == false)
            return;

        if (!_AfterCreateEnemyDataSystem.IsEmptyAfterEnemyWaitLoads())
            return;

        if (_goMap != null && !_goMap.activeInHierarchy)
            return;

        if (_AfterCreateEnemyDataSystem.IsCreateZoneEnemy(_siCurrentZone))
            return;

        // A null enemy list leaves the zone unchanged.
        List<Actor> actorList = ActorManager.Instance.GetEnemyActorList(User.Instance.MyAllyType);
        if (actorList == null)
            return;
        for (int i = 0; i < actorList.Count; ++i)
        {
            Actor actor = actorList[i];
            if (actor.PlayData == null)
                continue;
            if (actor.PlayData.isDie() == true)
                continue;
            if (actor.PlayData.IsFighting == false)
                continue;

            if (actor.ZoneIndex == _siCurrentZone)
            {
                return;
            }
        }

        // EVENTradeSKILL rooms advance the zone without the wall animation.
        if (User.Instance.IsBattleType(Teldetec.COMMON.eBattleRoomType.EVENTradeSKILL) == false)
        {
            int index = _siCurrentZone - 1;
            if (index >= 0 && zoneWalls.Length > index)
            {
                int WallIndex = zoneWalls[index];
                if (WallIndex != -1)
                    User.Instance.StartMapWallAni(_siScenarioID, _siBattleMapID, WallIndex, true);
            }
        }
        _siCurrentZone++;
        User.Instance.ZoneIndex = _siCurrentZone;
        // Disarms the check; _DieActor arms it again on its next run while enemies are still
        // expected.
        _bIsStartZoneCheck = false;
    }

    /// <summary>
    /// True only between a clear and the exit from it, and only for MOVE waves.
    /// </summary>
    public bool IsMoveTypeWaveClear()
    {
        if (_bWaveClear && _waveMoveType == Teldetec.COMMON.eWaveMoveType.MOVE)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// World position of the current area's exit cell; tutorials use a fixed cell.
    /// </summary>
    public Vector3 WarpEffectPosition()
    {
        NrTableBattle_Map_Area areaTable = TableBattle_Map_Area.Instance.Get(_siScenarioID, _siBattleMapID, _siWaveMap);

        int ExitID = _isTutorial ? 3923 : areaTable.Exit;
        return Core.NavMeshPlus.NavGridMain.GetWorldPosition(ExitID);
    }

    /// <summary>
    /// Starts from the area's Event_Start cell and shifts it by the slot's offset from
    /// _pointAdjust. The shifted cell is used only if it exists, is navigable and lacks flag
    /// 0x8000; otherwise the centre cell is used. For example, slot 2 tries one cell toward
    /// negative x.
    /// </summary>
    public Vector3 NextMovePosition_DepravityTemple(byte slot)
    {
        NrTableBattle_Map_Area areaTable = foundation.NrTSingleton<TableBattle_Map_Area>.Instance.Get(_siScenarioID, _siBattleMapID, _siWaveMap);

        Core.NavMeshPlus.Point pointCoord = Core.NavMeshPlus.NavGridMain.GetCellCoord(areaTable.Event_Start);

        Core.NavMeshPlus.Point pointSlot = pointCoord;
        if (_pointAdjust.Length > slot)
            pointSlot += _pointAdjust[slot];

        Core.NavMeshPlus.GridCell gridCellSlot = Core.NavMeshPlus.NavGridMain.GetCell((int)pointSlot.x, (int)pointSlot.y);

        if (gridCellSlot != null)
        {
            if (!gridCellSlot.GetFlagMask((ushort)0x8000)
                && gridCellSlot.isNavigable)
            {
                return Core.NavMeshPlus.NavGridMain.GetWorldPosition(pointSlot);
            }
        }

        return Core.NavMeshPlus.NavGridMain.GetWorldPosition(pointCoord);
    }

    /// <summary>
    /// True while a restart is queued and StartWave has not yet run.
    /// </summary>
    public bool IsStartWait()
    {
        return _bStartWait;
    }

    /// <summary>
    /// One-way latch: once _cWaitWaveTime has elapsed _bWaveStart stays true until the next
    /// StartWave resets it.
    /// </summary>
    private void _CountDown()
    {
        if (_bWaveStart)
            return;

        if (_cWaitWaveTime.CheckTime() == false)
            return;

        _bWaveStart = true;
    }

    /// <summary>
    /// Spawns one actor from a slot. The position comes from the spawn cell, and
    /// Battle.GetMonsterLevel sets the level using the wave use count. The new actor is tagged with
    /// the slot's INDEX and type. Non-boss, non-object kinds face the focused hero. Summon and
    /// after-die spawns get an emerge effect. The spawn is registered with the after-create system,
    /// and countable kinds raise _siEnemyCount. The caller must free the slot afterwards if it
    /// should not spawn again.
    /// </summary>
    private void _CreateEnemy(Enemy enemy)
    {
        int xz = enemy.SPAWN_CELL;
        Vector3 vTemp = Core.NavMeshPlus.NavGridMain.GetWorldPosition(xz);

        NrTableCharInfo rCharInfo = TableCharInfo.Instance.Get(enemy.KIND);
        // The wave use count is passed in, so the same table level can give a different monster
        // level on later waves.
        short i16MonLevel = Battle.Instance.GetMonsterLevel(rCharInfo.mon_typeid, (short)enemy.LEVEL, (short)m_i16WaveUseCount);
        byte byGrade = rCharInfo.iGrade;
        long u64CharacterUnique = Battle.Instance.NewCharactersUnique();

        Actor actor_enemy = ActorCreateAgent.CreateEnemy(u64CharacterUnique, enemy.KIND, i16MonLevel, vTemp.x, vTemp.y, vTemp.z, byGrade, (byte)rCharInfo.eHeroRace, (short)enemy.ZONE_IDX, 0.0f);
        actor_enemy.Create_Index = enemy.INDEX;
        actor_enemy.PlayData.CREATE_TYPE = enemy.CREATE_TYPE;

        if (actor_enemy.MonoApuBoss != null)
            actor_enemy.MonoApuBoss.ActionType = MonoAPUBoss.eActionType.eATTACK;	// 전투유지중이면 deactive 전투시작시 active 

        if (actor_enemy.PlayData.CharInfo.eEnemyKind != Teldetec.COMMON.eEnemyKind.MiddleBoss
            && actor_enemy.PlayData.CharInfo.eEnemyKind != Teldetec.COMMON.eEnemyKind.Object
            && actor_enemy.PlayData.CharInfo.eEnemyKind != Teldetec.COMMON.eEnemyKind.Rune
            && actor_enemy.PlayData.CharInfo.IsCharAtb((long)Teldetec.COMMON.CHAR_ATB.TOWER_1) == false)
        {
            // 등장 몬스터의 정면 방향을 변수 진영으로 설정
            {
                if (actor_enemy.PlayData.CREATE_TYPE == Teldetec.COMMON.eENEMY_CREATE_TYPE.SUMMON
                    || actor_enemy.PlayData.CREATE_TYPE == Teldetec.COMMON.eENEMY_CREATE_TYPE.AFTERDIE)
                {
                    actor_enemy.MonoSpuSingle.ActionMonster();

                    SFXEffect spawnEffect = EffectManager.Instance.GetEffectPool(EffectDefine.ETC_FX_MONSTER_EMERGE);
                    if (spawnEffect != null)
                    {
                        spawnEffect.Position = actor_enemy.Position;
                        spawnEffect.transform.parent = actor_enemy.gameObject.transform;
                    }

                    // Records the group index of the latest summon or after-die spawn on
                    // TutorialManager.
                    TutorialManager.Instance.AterDie_GroupIndex = actor_enemy.Create_Index;
                }

                Actor hero = ActorManager.Instance.GetActor(User.Instance.FocusUnique);
                if (hero != null)
                    actor_enemy.gameObject.transform.LookAt(hero.Position);
            }
        }

        if (actor_enemy.PlayData.CharInfo.eEnemyKind == Teldetec.COMMON.eEnemyKind.CAPTAIN_BOSS)
        {
            // Outside the temple room type a captain boss stops all further spawns until spawning
            // is turned back on; inside it, the main UI and boss HP bar are shown instead.
            if (!Teldetec.COMMON.COMMON_Type.IsBattleTypeDepravityTemple(User.Instance.eRoomType))
                _bCreateEnemy = false;
            else
            {
                UIBattle_Main mainUI = UIFormManager.Instance.OpenUIForm<UIBattle_Main>("Battle_Main");
                if (mainUI != null)
                {
                    mainUI.Show();
                    mainUI.ShowBossHP();
                }
            }
        }
        actor_enemy.navGridObs.RenewObstacle();

        // 단시간동안 충돌, 그림자, 렌더링, SPU 비활성화 폭렬 발생에 의해 원상복귀
        if (Teldetec.COMMON.COMMON_Type.IsBattleSingle(User.Instance.eRoomType) == true)
        {
            actor_enemy.SkillMgr.InitCoolTime_AllSkill();

            // 충돌
            actor_enemy.GetCapsuleCollider().enabled = true;

            // 렌더링
            actor_enemy.animator.enabled = true;
            int layer_hash = ActorManager.Instance.GetCharAniHash(Char_Define.eCharAnimationType.BStay1);
            actor_enemy.animator.Play(layer_hash);

            // 전투 진행
            actor_enemy.PlayData.IsFighting = true;

            actor_enemy.m_isDieActionEnd = false;
            actor_enemy.PlayData.uiName.UseStart();
            actor_enemy.PlayData.TargetActor = null;

            actor_enemy.MonoApuBoss.Init();
            actor_enemy.StartInvoke_MonoAPU();
        }

        // The after-create system learns which unique character came from this INDEX.
        _AfterCreateEnemyDataSystem.WaveSystemCreateEnemySet(enemy.INDEX, actor_enemy.CharUnique);

        if (enemy.CREATE_TYPE == Teldetec.COMMON.eENEMY_CREATE_TYPE.AFTERDIE)
        {
            _AfterCreateEnemyDataSystem.CheckAfterEnemyWaitLoad(enemy.INDEX, enemy.KIND, enemy.ZONE_IDX);
            // Tower actors keep the cognition search, and every other after-die spawn is switched
            // to the aggressive search.
            actor_enemy.MonoApuBoss.SearchConditionType = MonoAPUBoss.eSearchConditionType.eSEARCH_COGNITION;

            if (!rCharInfo.IsCharAtb((long)Teldetec.COMMON.CHAR_ATB.TOWER_1))
                actor_enemy.MonoApuBoss.SearchConditionType = MonoAPUBoss.eSearchConditionType.eSEARCH_AGGRESSIVE_BIG;
        }
        else if (enemy.CREATE_TYPE == Teldetec.COMMON.eENEMY_CREATE_TYPE.PATROL)
        {
            actor_enemy.MonoSpuSingle.SetPatrolInfo(ref enemy.PATROL_INDEX, enemy.INVOKE_INDEX, enemy.INVOKE_TIME);
        }

        // Uses the same filter as the expected count in StartWave, so the two counters meet once
        // every countable enemy has spawned.
        if (rCharInfo.eEnemyKind != Teldetec.COMMON.eEnemyKind.Object
            && rCharInfo.eEnemyKind != Teldetec.COMMON.eEnemyKind.Rune
            && enemy.CREATE_TYPE != Teldetec.COMMON.eENEMY_CREATE_TYPE.SUMMON)
        {
            _siEnemyCount++;
            ActorManager.Instance.AddActorCount(actor_enemy.AllyType);
        }
    }

    public void Clear()
    {
    }

    /// <summary>
    /// Clears only the finish flag, so Update and _DieActor resume with the current wave state.
    /// </summary>
    public void ReStartBattle()
    {
        _bFinishBattle = false;
    }
    /// <summary>
    /// Stops the wave loop and calls DisableAll_BnD on every live ally.
    /// </summary>
    public void SetFinish()
    {
        _bFinishBattle = true;
        List<Actor> actorList = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);
        for (int i = 0; i < actorList.Count; i++)
        {
            if (actorList[i] == null)
                continue;
            if (actorList[i].PlayData.isDie() == true)
                continue;

            actorList[i].PlayData.DisableAll_BnD();
        }
    }

    private float _startTime = 0;
    /// <summary>
    /// Number of countable enemies spawned in the current wave; _DieActor resets it together with
    /// _siCurrentWaveEnemyCount.
    /// </summary>
    private int _siEnemyCount = 0;

    /// <summary>
    /// Detects a cleared wave. It does nothing while a clear is pending, no enemies are expected or
    /// the battle is finished. The count of live enemies comes from GetLiveActorCountWidOutSummon,
    /// minus one in tutorials and clamped at 0. When none are left and every expected enemy has
    /// spawned, it moves _siWaveCount on and marks the clear. A MOVE wave then opens the gate, or
    /// in the temple room type starts the area move.
    /// </summary>
    private void _DieActor()
    {
        if (_bWaveClear)
        {
            return;
        }
        if (_siCurrentWaveEnemyCount == 0)
        {
            return;
        }
        if (_bFinishBattle == true)
        {
            return;
        }

        int deathCount = ActorManager.Instance.GetLiveActorCountWidOutSummon(User.Instance.MyAllyType, true);
        if (_isTutorial)
            deathCount--;
        if (deathCount < 0)
            deathCount = 0;

        _bIsStartZoneCheck = true;
        // Pending after-die spawns keep _siEnemyCount below the expected count, so no clear is
        // possible. For example, expected 7, spawned 7 and 0 live gives a clear.
        if (deathCount == 0 && _siCurrentWaveEnemyCount == _siEnemyCount)
        {
            // ETC_BATTLE rooms never clear a wave here.
            if (User.Instance.eRoomType == Teldetec.COMMON.eBattleRoomType.ETC_BATTLE)
            {
                return;
            }

            if (User.Instance.eRoomType == Teldetec.COMMON.eBattleRoomType.eBattleRoomType_DEFENSE)
            {
                // DEFENSE picks a random wave index other than the current one among the first 20.
                // For example, with WAVE_COUNT 4 and current 1, the candidates are 0, 2 and 3.
                int count = 0;
                for (int i = 0; i < _waveUnit.WAVE_COUNT; ++i)
                {
                    if (20 <= i) //20 => maxCount of m_i32WaveData
                        break;

                    if (_siWaveCount == i)
                        continue;

                    m_i32WaveData[count] = i;
                    count++;
                }

                int wave = UnityEngine.Random.Range(0, count);
                if (wave < m_i32WaveData.Length)
                    _siWaveCount = m_i32WaveData[wave];
            }
            else
            {
                _siWaveCount++;
            }

            // 아직 데이터가 다 안들어왔을 경우
            if (_waveUnit == null)
            {
                return;
            }

            // Counters are reset only while waves remain; the final clear goes to the else branch.
            if (_siWaveCount < _waveUnit.WAVE_COUNT)
            {
                _siCurrentWaveEnemyCount = 0;
                _siEnemyCount = 0;
                _bWaveClear = true;

                if (_waveMoveType == Teldetec.COMMON.eWaveMoveType.MOVE)
                {
                    if (Teldetec.COMMON.COMMON_Type.IsBattleTypeDepravityTemple(User.Instance.eRoomType) == false)
                    {
                        UIPlayCount UICount = UIFormManager.Instance.OpenUIForm<UIPlayCount>("BATTLE_PLAYCOUNT");
                        UICount.OpenNextWaveGate(WarpEffectPosition());
                    }
                    else
                    {
                        // A finished battle leaves the wave marked clear without the temple area
                        // move.
                        if (Battle.Instance.IsFinishBattle)
                            return;

                        User.Instance.EventScene = Teldetec.COMMON.eBattleRoomEventScene.NEXT_AREA;
                        Battle.Instance.StopTimer = true;		// 타이머 잠시 멈춤.
                        int _siWallCount = GetZoneWallsCount();

                        // The wall index wraps by the number of real walls. For example, wave 5
                        // after the increment with 3 walls gives (5 - 1) % 3 = 1.
                        _siDepravity_WallIdx = _siWaveCount - 1;

                        if (_siWallCount != 0 && _siDepravity_WallIdx >= 0)
                        {
                            _siDepravity_WallIdx = _siDepravity_WallIdx % _siWallCount;
                            User.Instance.StartMapWallAni(_siScenarioID, _siBattleMapID, zoneWalls[_siDepravity_WallIdx], true);
                        }
                        // The temple room type switches area at once, and _GoToNextArea then walks
                        // the party there on later frames.
                        MoveNextBattleWave();
                    }
                }

            }
            else
            {
                // Caps the index at WAVE_COUNT, which makes IsFinalWave return true.
                _siWaveCount = _waveUnit.WAVE_COUNT;    // 발생 Wave수가 많아도 
            }

        }
    }

    /// <summary>
    /// Passes the condition change for a created enemy to the after-create system.
    /// </summary>
    public void WaveCreateEnemyConditionChangeSet(int create_Index, long charUnique)
    {
        _AfterCreateEnemyDataSystem.WaveCreateEnemyConditionChangeSet(create_Index, charUnique);
    }

    /// <summary>
    /// Spawning for summons is handled by the summon system.
    /// </summary>
    public void SummonEnemyCreate(int summonindex, int spawnindex)
    {
        _SummonCreateEnemyDataSystem.SummonEnemyCreate(summonindex, spawnindex);
    }

    /// <summary>
    /// Counts entries of zoneWalls that are 0 or more; [5, 7, -1, ...] gives 2.
    /// </summary>
    private int GetZoneWallsCount()
    {
        int i = 0;
        for (int j = 0; j < 10; j++)
        {
            if (zoneWalls[j] >= 0)
                i++;
        }
        return i;
    }

    /// <summary>
    /// Same clear condition as _DieActor, but it counts every non-null living enemy, including
    /// summons and with no tutorial adjustment, and it also requires that the battle is not
    /// finished.
    /// </summary>
    public bool IsEndWave()
    {
        List<Actor> actorList = ActorManager.Instance.GetEnemyActorList(User.Instance.MyAllyType);
        int deathCount = 0;

        if (actorList != null)
        {
            for (int i = 0; i < actorList.Count; ++i)
            {
                if (actorList[i] == null)
                {
                    continue;
                }
                if (actorList[i].PlayData.isDie() == true)
                {
                    continue;
                }
                deathCount += 1;
            }
        }

        if (deathCount == 0 && _siCurrentWaveEnemyCount == _siEnemyCount && !_bFinishBattle)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// True once _DieActor has pushed _siWaveCount to WAVE_COUNT after the last wave cleared.
    /// </summary>
    public bool IsFinalWave()
    {
        // 아직 데이터가 다 안들어왔을 경우
        if (_waveUnit == null)
        {
            return false;
        }

        if (_siWaveCount >= _waveUnit.WAVE_COUNT)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Total number of wave lists in the loaded wave unit.
    /// </summary>
    public int GetFinalWaveCount()
    {
        return _waveUnit.WAVE_COUNT;
    }

    GameObject _goMap;
    /// <summary>
    /// Set in Init. It selects the tutorial wave unit and exit cell and takes one off the live
    /// enemy count in _DieActor.
    /// </summary>
    bool _isTutorial = false;
}
