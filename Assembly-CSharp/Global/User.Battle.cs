using System;
using System.Collections.Generic;
using UnityEngine;
using Teldetec.COMMON;
using PROTOCOL.BATTLE;
using foundation;

// The part of the player that holds his battles: the battle he reloads into, his rank and one-day battle records,
// the dungeons he completed, the walls of the battle map, the players of a PvP room, the field effects of skills,
// and the characters the battle server sent before the battle stage was ready for them.
public partial class User
{
    public BattleRoomReLoad BattleReLaod = new BattleRoomReLoad();
    public eGuildBattleType GuildBattleType = eGuildBattleType.NONE;

    public ONEDAY_BATTLE_REWARD_INFO[] OneDay_BattleRewardInfo = CreateArray<ONEDAY_BATTLE_REWARD_INFO>((int)eONEDAY_BATTLE_TYPE.eMAX);
    public RANK_SCORES_DATA_INFO[] Rank_BattleInfo = CreateArray<RANK_SCORES_DATA_INFO>((int)COMMON_Type.RankType.MAX);
    public RANKREARD_CHECK_DATA[] m_RANKREARD_CHECK_DATA = CreateArray<RANKREARD_CHECK_DATA>((int)COMMON_Type.RankType.MAX);
    public RANKREARD_CHECK_DATA[] m_GUILD_RANKREARD_CHECK_DATA = CreateArray<RANKREARD_CHECK_DATA>((int)COMMON_Type.RankType.MAX);
    public clRankBattleState[] _RankBattleState = CreateArray<clRankBattleState>(2);
    public clRankBattleState _GuildRankBattleState = new clRankBattleState();

    public clCOMPLETEDUNGEON_DATA[] m_COMPLETEDUNGEON = CreateArray<clCOMPLETEDUNGEON_DATA>(MAX_COMPLETE_DUNGEON);
    public clDUNGEON_ELEMENT_DATA[] m_DungeonElementData = CreateArray<clDUNGEON_ELEMENT_DATA>(MAX_DUNGEON_ELEMENT);
    public SCENARIO_RANK_REWARD_INFO[] m_ScenarioRankRewardInfo = CreateArray<SCENARIO_RANK_REWARD_INFO>(10);
    public MAZE_BATTLE_DATA[] m_MazeBattleData = CreateArray<MAZE_BATTLE_DATA>(MAX_MAZE_FLOOR);
    public MAZE_BATTLE_INFO m_MazeBattleInfo = new MAZE_BATTLE_INFO();
    private bool m_bRepeatBattle = false;

    public const int MAX_COMPLETE_DUNGEON = 1000;
    public const int MAX_DUNGEON_ELEMENT = 3;
    public const int MAX_MAZE_FLOOR = 100;

    /// <summary>The players of the PvP room the player is in, and those on his team.</summary>
    public Dictionary<long, cl_PVPUSER_DATA> dicPvpUserData = new Dictionary<long, cl_PVPUSER_DATA>();
    public List<long> MyTeamUserList = new List<long>();

    /// <summary>The walls of the battle map's zones, by wall index.</summary>
    public Dictionary<int, WallInfo> dicWallAni = new Dictionary<int, WallInfo>();

    private List<FieldEffect> m_ListFieldEffect = new List<FieldEffect>();
    private List<DATA> m_ListNullDamage = new List<DATA>();

    // ---- dungeons completed ---------------------------------------------------------------------------------------
    public void InitCompleteDungeon()
    {
        for (int i = 0; i < m_COMPLETEDUNGEON.Length; ++i)
        {
            m_COMPLETEDUNGEON[i] = new clCOMPLETEDUNGEON_DATA();
        }
    }

    public void SetCompleteDungeon(clCOMPLETEDUNGEON_DATA _Data)
    {
        if (_Data == null || _Data.i16Index <= 0)
        {
            return;
        }
        int i32Empty = -1;
        for (int i = 0; i < m_COMPLETEDUNGEON.Length; ++i)
        {
            if (m_COMPLETEDUNGEON[i].i16Index == _Data.i16Index)
            {
                m_COMPLETEDUNGEON[i].Add(_Data);
                return;
            }
            if (i32Empty < 0 && m_COMPLETEDUNGEON[i].i16Index <= 0)
            {
                i32Empty = i;
            }
        }
        if (i32Empty >= 0)
        {
            m_COMPLETEDUNGEON[i32Empty].Add(_Data);
        }
    }

    public clCOMPLETEDUNGEON_DATA GetCompleteDungeon(short i16Index)
    {
        for (int i = 0; i < m_COMPLETEDUNGEON.Length; ++i)
        {
            if (m_COMPLETEDUNGEON[i].i16Index > 0 && m_COMPLETEDUNGEON[i].i16Index == i16Index)
            {
                return m_COMPLETEDUNGEON[i];
            }
        }
        return null;
    }

    public void DelCompleteDungeon(short i16Index)
    {
        for (int i = 0; i < m_COMPLETEDUNGEON.Length; ++i)
        {
            if (m_COMPLETEDUNGEON[i].i16Index == i16Index)
            {
                m_COMPLETEDUNGEON[i] = new clCOMPLETEDUNGEON_DATA();
            }
        }
    }

    /// <summary>The tutorial battle is played under the raid's rules.</summary>
    public bool IsRaidTutorial()
    {
        return eRoomType == eBattleRoomType.eBattleRoomType_TUTORIAL;
    }

    // ---- the players of a PvP room --------------------------------------------------------------------------------
    public void SetPvpUserData(bool isADD, cl_PVPUSER_DATA data)
    {
        if (data == null)
        {
            return;
        }
        if (!isADD)
        {
            dicPvpUserData.Remove(data.UserID);
            MyTeamUserList.Remove(data.UserID);
            return;
        }
        dicPvpUserData[data.UserID] = data;

        cl_PVPUSER_DATA myData;
        if (dicPvpUserData.TryGetValue(UserID, out myData) && myData.UserBattleAlly == data.UserBattleAlly && !MyTeamUserList.Contains(data.UserID))
        {
            MyTeamUserList.Add(data.UserID);
        }
    }

    public string GetPvpUserName(long i64UserID)
    {
        cl_PVPUSER_DATA data;
        if (dicPvpUserData.TryGetValue(i64UserID, out data))
        {
            return TKString.NEWString(data.name);
        }
        return string.Empty;
    }

    // ---- the walls of the battle map --------------------------------------------------------------------------------
    /// <summary>Finds a zone wall of the battle map (a child of the map's partition object) and keeps it.</summary>
    public void SetMapWall(int i32ScenarioID, int i32BattleMapID, int i32WallIndex)
    {
        string strPartition = MelreLix.StringBuilder.StringFormat("{0}_partition", NrTSingleton<TableBattle_Map_Info>.Instance.GetBattleMapSceneName(i32ScenarioID, i32BattleMapID));
        GameObject goPartition = GameObject.Find(strPartition);
        if (goPartition == null)
        {
            return;
        }
        Transform trWall = goPartition.transform.Find(i32WallIndex.ToString());
        if (trWall == null)
        {
            return;
        }
        WallInfo wallInfo = new WallInfo();
        wallInfo.OpenAni = trWall.GetComponent<Animator>();
        wallInfo.EndAni = trWall.GetComponent<EndOfAnimation>();
        wallInfo.collider = trWall.GetComponent<BoxCollider>();
        dicWallAni[i32WallIndex] = wallInfo;
    }

    /// <summary>Opens a zone wall: it plays its open animation and, when the way is free, stops blocking.</summary>
    public void StartMapWallAni(int i32ScenarioID, int i32BattleMapID, int i32WallIndex, bool bIsNavigable)
    {
        WallInfo wallInfo;
        if (!dicWallAni.TryGetValue(i32WallIndex, out wallInfo))
        {
            SetMapWall(i32ScenarioID, i32BattleMapID, i32WallIndex);
            if (!dicWallAni.TryGetValue(i32WallIndex, out wallInfo))
            {
                return;
            }
        }
        if (wallInfo.OpenAni != null)
        {
            wallInfo.OpenAni.enabled = true;
        }
        if (wallInfo.collider != null && bIsNavigable)
        {
            wallInfo.collider.enabled = false;
        }
    }

    public void StartMapWallAni_ALL(int i32ScenarioID, int i32BattleMapID, bool bIsNavigable = true)
    {
        List<int> listWall = new List<int>(dicWallAni.Keys);
        for (int i = 0; i < listWall.Count; ++i)
        {
            StartMapWallAni(i32ScenarioID, i32BattleMapID, listWall[i], bIsNavigable);
        }
    }

    // ---- field effects of skills --------------------------------------------------------------------------------
    public void SetEffect(long i64SkillUnique, uint uiEffectID)
    {
        FieldEffect fieldEffect = new FieldEffect();
        fieldEffect.skillUnique = i64SkillUnique;
        fieldEffect.efffectID = uiEffectID;
        m_ListFieldEffect.Add(fieldEffect);
    }

    /// <summary>The skill's field ended: its effects are removed.</summary>
    public void RemoveEffectToList(long i64SkillUnique)
    {
        for (int i = m_ListFieldEffect.Count - 1; i >= 0; --i)
        {
            if (m_ListFieldEffect[i].skillUnique != i64SkillUnique)
            {
                continue;
            }
            EffectManager.Instance.RemoveEffect(m_ListFieldEffect[i].efffectID);
            m_ListFieldEffect.RemoveAt(i);
        }
    }

    // ---- hits on actors not made yet ------------------------------------------------------------------------------
    /// <summary>Keeps a hit whose target has no battle logic yet (bAdd), or forgets those kept.</summary>
    public void SetCheck_MonoSPU_NullDamage(DATA data, bool bAdd)
    {
        if (bAdd)
        {
            m_ListNullDamage.Add(data);
        }
        else
        {
            m_ListNullDamage.Clear();
        }
    }

    /// <summary>The actor got its battle logic: the hits kept for it are applied now.</summary>
    public void GetCheck_MonoSPU_NullDamage(Actor _actor)
    {
        if (_actor == null || _actor.MonoSPU == null)
        {
            return;
        }
        for (int i = m_ListNullDamage.Count - 1; i >= 0; --i)
        {
            DATA data = m_ListNullDamage[i];
            if (data.TargetUnique != _actor.CharUnique)
            {
                continue;
            }
            _actor.MonoSPU.SetSKillHit(data.ActorUnique, 0, data.Damage, data.HitType);
            m_ListNullDamage.RemoveAt(i);
        }
    }

    // ---- characters sent before the battle stage was ready --------------------------------------------------------
    private BS_BATTLE_CREATE_CHARACTER_ALL_ACK m_RaidBattleCreateCharacter = null;
    private BS_BATTLE_CREATE_CHARACTER_ALL_ACK m_PvPBattleCreateCharacter = null;
    private BS_BATTLE_CREATE_CHARACTER_ALL_ACK m_GuildPvPBattleCreateCharacter = null;
    private int[] m_arrBattleEnemyKind = null;

    public void SetRaidBattleCreateCharacter(BS_BATTLE_CREATE_CHARACTER_ALL_ACK recv) { m_RaidBattleCreateCharacter = recv; }
    public void SetPvPBattleCreateCharacter(BS_BATTLE_CREATE_CHARACTER_ALL_ACK recv) { m_PvPBattleCreateCharacter = recv; }
    public void SetGuildPvPBattleCreateCharacter(BS_BATTLE_CREATE_CHARACTER_ALL_ACK recv) { m_GuildPvPBattleCreateCharacter = recv; }

    public void CreateRaidBattleChar() { CreateBattleChar(ref m_RaidBattleCreateCharacter); }
    public void CreatePvPBattleChar() { CreateBattleChar(ref m_PvPBattleCreateCharacter); }
    public void CreateGuildPvPBattleChar() { CreateBattleChar(ref m_GuildPvPBattleCreateCharacter); }

    /// <summary>The wave's enemies came before the stage was ready: their kinds are kept.</summary>
    public void CreateBattleEnemyChar(int i32Count)
    {
        m_arrBattleEnemyKind = new int[i32Count];
    }

    public void SetBattleEnemyChar(int i32Index, int i32Kind)
    {
        if (m_arrBattleEnemyKind != null && i32Index >= 0 && i32Index < m_arrBattleEnemyKind.Length)
        {
            m_arrBattleEnemyKind[i32Index] = i32Kind;
        }
    }

    /// <summary>Creates the kept characters (and the kept wave enemies) now that the stage is ready.</summary>
    private void CreateBattleChar(ref BS_BATTLE_CREATE_CHARACTER_ALL_ACK recvA)
    {
        IsCreateBattleChar = true;
        if (recvA != null)
        {
            for (int i = 0; i < recvA.CreatePlayerInfo.Length; ++i)
            {
                CREATE_PLAYER_INFO info = recvA.CreatePlayerInfo[i];
                if (info.Result != (int)eRESULT.OZ_OK)
                {
                    continue;
                }
                PROTOCOL.NrReceiveBattle.Battle_Create_Character(info.Slot, info.Unique, info.Kind, info.Spawn, info.Episode, info.Result, info.uid, info.MaxHP,
                    info.x, info.y, info.z, info.SkillCharge, info.Level, info.DummyTeamID, info.Grade, info.Rarity, info.byEnemyKind, info.IsFighting,
                    info.AddSpeed, info.UserName, 0, 0, info.EquipItem, info.AllyType, info.byElementType, info.IsShowCostumeCap, info.IsShowCostumeDress,
                    info.HeroConstellation);
            }
            recvA = null;
        }
        if (m_arrBattleEnemyKind != null)
        {
            for (int i = 0; i < m_arrBattleEnemyKind.Length; ++i)
            {
                ActorCreateAgent.CreateEnemy(m_arrBattleEnemyKind[i], 0);
            }
            m_arrBattleEnemyKind = null;
        }
    }
}
