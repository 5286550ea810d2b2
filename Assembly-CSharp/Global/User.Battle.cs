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

    // ---- dungeons completed ---------------------------------------------------------------------------------------
    public void InitCompleteDungeon()
    {
        // Every slot gets an object, so the lookups below can read i16Index without null checks.
        for (int i = 0; i < m_COMPLETEDUNGEON.Length; ++i)
        {
            m_COMPLETEDUNGEON[i] = new clCOMPLETEDUNGEON_DATA();
        }
    }

    // Each clear stands at its stage's index, where the stage entry's three-star check reads it.
    public void SetCompleteDungeon(clCOMPLETEDUNGEON_DATA _Data)
    {
        // Index 0 and indexes of 1000 or more are dropped. A clear is kept at the slot of its own
        // index, 1 to 999.
        if (_Data == null || _Data.i16Index <= 0 || _Data.i16Index >= m_COMPLETEDUNGEON.Length)
        {
            return;
        }
        m_COMPLETEDUNGEON[_Data.i16Index].Add(_Data);
    }

    public clCOMPLETEDUNGEON_DATA GetCompleteDungeon(short i16Index)
    {
        for (int i = 0; i < m_COMPLETEDUNGEON.Length; ++i)
        {
            // All 1000 slots are searched. Slots with index 0 never match, so asking for 0 gives
            // null.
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
            // Every slot with that index is reset. Unlike the lookup, index 0 also matches here.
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
        // Adding a user again replaces that user's entry.
        dicPvpUserData[data.UserID] = data;

        cl_PVPUSER_DATA myData;
        // The team is built only once the player's own entry is in the room. Since the whole room
        // is scanned each time, users added earlier join then.
        if (!dicPvpUserData.TryGetValue(UserID, out myData))
        {
            return;
        }
        foreach (KeyValuePair<long, cl_PVPUSER_DATA> pair in dicPvpUserData)
        {
            // Contains keeps each user once. A user leaves the team only when leaving the room.
            if (pair.Value.UserBattleAlly == myData.UserBattleAlly && !MyTeamUserList.Contains(pair.Key))
            {
                MyTeamUserList.Add(pair.Key);
            }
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
}
