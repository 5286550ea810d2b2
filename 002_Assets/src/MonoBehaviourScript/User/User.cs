/*
 * Holds per-user client state in fixed arrays indexed by 1-based group, floor or type numbers
 * shifted to 0-based slots, reads option-mask bits for costume and auto-battle settings, and
 * builds request packets for the game and battle servers. Most senders follow one sequence: an
 * optional IsSendPacket gate, acquire a pooled packet, fill it, send it, release it, then call
 * SetSendPacket for the same ID. Action-power setters push changes into lobby UI forms when those
 * forms are present. Auto-equip runs StartAutoEquipHero to build the hero list, then
 * CheckAutoEquipHero to work through the sorted item recommendations.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Teldetec;
using Teldetec.COMMON;
using PROTOCOL;
using PROTOCOL.BATTLE;
using PROTOCOL.GAME;
using foundation;
using ePACKET_ID = PROTOCOL.GAME.ID.ePACKET_ID;
using ID = PROTOCOL.GAME.ID;

//==================================================
//==================================================
// User
//==================================================
public partial class User : MonoBehaviour
{
    /// <summary>
    /// Hero collection that every leader accessor below delegates to; the constellation checks also
    /// read star counts and hero records from it.
    /// </summary>
    public CHerosInventory HerosInvetory = new CHerosInventory();
    #region ScenarioRankReward
    /// <summary>
    /// Resets each of the 10 scenario rank reward slots through OnAcquire; null slots are skipped
    /// rather than created.
    /// </summary>
    public void InitScenarioRankReward()
	{
		for ( int i = 0; i < 10; ++i )
		{
            if (m_ScenarioRankRewardInfo[i] == null)
            {
                continue;
            }
			m_ScenarioRankRewardInfo[i].OnAcquire();
		}
	}

	/// <summary>
	/// Rank group indexes 1..10 map to slots 0..9, so group 3 is copied into slot 2 via Add; any
	/// group outside that range is dropped without notice.
	/// </summary>
	public void	SetScenarioRankReward( SCENARIO_RANK_REWARD_INFO _SCENARIO_RANK_REWARD_INFO )
	{
		if ( _SCENARIO_RANK_REWARD_INFO.i16RankGroupIndex <= 0 || _SCENARIO_RANK_REWARD_INFO.i16RankGroupIndex > 10)
		{
			return;
		}
		m_ScenarioRankRewardInfo[_SCENARIO_RANK_REWARD_INFO.i16RankGroupIndex-1].Add ( _SCENARIO_RANK_REWARD_INFO );
	}

	/// <summary>
	/// Returns the stored slot object itself, not a copy made here, so callers that modify it
	/// change the user's state; out-of-range groups give null.
	/// </summary>
	public SCENARIO_RANK_REWARD_INFO GetScenarioRankReward ( Int16 i16RankGroupIndex )
	{
		if ( i16RankGroupIndex <= 0 || i16RankGroupIndex > 10)
		{
			return null;
		}
		return m_ScenarioRankRewardInfo[i16RankGroupIndex-1];
	}

	/// <summary>
	/// Unlike InitScenarioRankReward, this loop has no null check, so every one of the 10 slots
	/// must already exist.
	/// </summary>
	public void ClearScenarioRankRewardCurRankPoint()
	{
		for ( int i = 0; i < 10; ++i )
		{
			m_ScenarioRankRewardInfo[i].i32CurRankPoint = 0;
		}
	}

	/// <summary>
	/// A byte point value is added to the group's running int total; a group outside 1..10 is
	/// ignored.
	/// </summary>
	public void	SumScenarioRankRewardCurRankPoint ( Int16 i16RankGroupIndex, Byte byRankPoint )
	{
		if ( i16RankGroupIndex <= 0 || i16RankGroupIndex > 10)
		{
			return;
		}
		m_ScenarioRankRewardInfo[i16RankGroupIndex-1].i32CurRankPoint += byRankPoint;
	}

    /// <summary>
    /// Rebuilds every group's current rank point from scratch: totals are zeroed first, so calling
    /// this twice does not double-count.
    /// </summary>
    public void CalcCompleteDungeonRankPoint()
    {
        ClearScenarioRankRewardCurRankPoint();
  
        // Scans all 1000 completed-dungeon entries; an entry with index <= 0 counts as empty.
        // Example: two entries in group 3 with 2 and 3 points leave group 3 at 5.
        for ( int i = 0; i < 1000; ++i )
        {
            if ( m_COMPLETEDUNGEON[i].i16Index <= 0 )
            {
                continue;
            }
            SumScenarioRankRewardCurRankPoint(m_COMPLETEDUNGEON[i].i16RankGroupIndex, m_COMPLETEDUNGEON[i].byRankPoint);
            
        }
    }

	public bool Send_GS_SCENARIO_RANK_REWARD_REQ ( short i16RankGroupIndex )
	{
		// A false gate result means the request is refused before any packet is built.
		if ( Instance.IsSendPacket( ePACKET_ID.GS_SCENARIO_RANK_REWARD_REQ, true ) == false )
		{
			return false;
		}
        
		GS_SCENARIO_RANK_REWARD_REQ tSendData = Core.Memory.ObjectPools.Acquire<GS_SCENARIO_RANK_REWARD_REQ>();
        tSendData.i16RankGroupIndex = i16RankGroupIndex;		
        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_SCENARIO_RANK_REWARD_REQ, tSendData);
		// Release comes only after SendObject, so the pooled packet is not handed back to the pool
		// while it is still being sent.
		Core.Memory.ObjectPools.Release ( tSendData );
        Instance.SetSendPacket( ePACKET_ID.GS_SCENARIO_RANK_REWARD_REQ, 1f );
		return true;
	}
	#endregion // ScenarioRankReward

    /// <summary>
    /// Floors 1..100 map to slots 0..99, so floor 1 lands in slot 0; other floor IDs are ignored.
    /// </summary>
    public void SetMazeBattleData(MAZE_BATTLE_DATA _MAZE_BATTLE_DATA)
    {
        if (_MAZE_BATTLE_DATA.i32FloorID <= 0 || _MAZE_BATTLE_DATA.i32FloorID > 100)
        {
            return;
        }
        m_MazeBattleData[_MAZE_BATTLE_DATA.i32FloorID - 1].Add(_MAZE_BATTLE_DATA);
        
    }

    /// <summary>
    /// Sets only the floor ID and reward byte, leaving the slot's other fields as they were.
    /// </summary>
    public void SetMazeBattleData(int i32FloorID, byte byReward)
    {
        if (i32FloorID <= 0 || i32FloorID > 100)
        {
            return;
        }
        m_MazeBattleData[i32FloorID - 1].i32FloorID = i32FloorID;
        m_MazeBattleData[i32FloorID - 1].byReward = byReward;
    }

    public MAZE_BATTLE_DATA GetMazeBattleData(int i32FloorID)
    {
        if (i32FloorID <= 0 || i32FloorID > 100)
        {
            return null;
        }

        // A slot whose stored floor ID differs from the requested one has not been filled for that
        // floor, so it is reported as missing with null.
        if (m_MazeBattleData[i32FloorID - 1].i32FloorID != i32FloorID)
        {
            return null;
        }

        return m_MazeBattleData[i32FloorID-1];
    }

    /// <summary>
    /// Returns the highest stored floor ID plus one: with floors 1, 2 and 3 filled it returns 4;
    /// when every slot holds 0 or less it returns 1.
    /// </summary>
    public int GetNextFloorMazeBattle()
    {
        int nMaxFloor = 0;
        for (int i = 0; i < m_MazeBattleData.Length; i++)
        {
            if (m_MazeBattleData[i].i32FloorID > nMaxFloor)
            {
                nMaxFloor = m_MazeBattleData[i].i32FloorID;
            }
        }
        nMaxFloor++;
        return nMaxFloor;
    }

    public Int16 GetLeaderLevel()
    {
        return HerosInvetory.GetLeaderLevel();
    }

    public Int64 GetLeaderExp()
    {
        return HerosInvetory.GetLeaderExp();
    }

    public Int64 GetLeaderHeroID()
    {
        return HerosInvetory.GetLeaderHeroID();
    }

    public int GetLeaderKind()
    {
        return HerosInvetory.GetLeaderHeroKind();
    }
    public int GetLeaderFightPower()
    {
        return HerosInvetory.GetLeaderFightPower(); ;
    }
	/// <summary>
	/// Falls back to an empty string when the leader has no character table row.
	/// </summary>
	public string GetLeaderIllustPath ()
	{
		NrTableCharInfo pString = HerosInvetory.GetLeaderHeroTableInfo();
		if ( pString != null )
			return pString.szillustpath;
		return string.Empty;
	}
    public clHeroInfo GetLeaderHeroInfo() {
        return HerosInvetory.GetLeaderHeroInfo();
    }
    public bool IsLeader(long i64HeroID)
    {
        return HerosInvetory.IsLeader(i64HeroID);
    }

    #region ActionPower

    /// <summary>
    /// Valid types are 0..4; anything else reads as 0 power rather than throwing.
    /// </summary>
    public int GetActionPower(eACTIONPOWER_TYPE _ActionPowType)
    {
        if ((int)_ActionPowType < 0 || (int)_ActionPowType >= 5)
        {
            return 0;
        }
        return m_ActionPower[(byte)_ActionPowType].i32ActionPower;
    }

    /// <summary>
    /// Returns the live slot object, or null for a type outside 0..4.
    /// </summary>
    public ACTIONPOWER GetActionPowerData(eACTIONPOWER_TYPE _ActionPowType)
    {
        if ((int)_ActionPowType < 0 || (int)_ActionPowType >= 5)
        {
            return null;
        }
        return m_ActionPower[(byte)_ActionPowType];
    }

    public long GetActionPowerUpdateTime(eACTIONPOWER_TYPE _ActionPowType)
    {
        if ((int)_ActionPowType < 0 || (int)_ActionPowType >= 5)
        {
            return 0;
        }

        
        return m_ActionPower[(byte)_ActionPowType].i64UpdateTime;
    }

    /// <summary>
    /// Bounds come from eACTIONPOWER_TYPE.MAX here, not the literal 5 the getters use; after
    /// storing the value the lobby display is refreshed.
    /// </summary>
    public void SetActionPower(eACTIONPOWER_TYPE _ActionPowType, int ActionPow)
    {
        if ((int)_ActionPowType < 0 || (int)_ActionPowType >= (byte)eACTIONPOWER_TYPE.MAX)
        {
            return;
        }
        m_ActionPower[(byte)_ActionPowType].i32ActionPower = ActionPow;
        SetActionPowerRefreshInfo((byte)_ActionPowType);
    }

    public void SetActionPower(ACTIONPOWER _ActionPower)
    {
        if (_ActionPower.byActionPowerType < 0 || _ActionPower.byActionPowerType >= (byte)eACTIONPOWER_TYPE.MAX)
        {
            return;
        }
        // Clears the stored last-update time for this type before the full record is copied in
        // with Add.
        LastUpdateActionPowerTime[_ActionPower.byActionPowerType] = 0;
        m_ActionPower[_ActionPower.byActionPowerType].Add(_ActionPower);
        SetActionPowerRefreshInfo(_ActionPower.byActionPowerType);
    }

    /// <summary>
    /// Each of the four handled types refreshes the lobby user-info form only while that form is
    /// showing the same type, so a hidden type's change causes no redraw. Any other type skips this
    /// step.
    /// </summary>
    public void SetActionPowerRefreshInfo(byte byActionPowerType)
    {
        if (byActionPowerType == (byte)eACTIONPOWER_TYPE.HEART)
        {
            UILobbyUserInfo UserInfo = UIFormManager.Instance.FindUIForm<UILobbyUserInfo>("Lobby_UserInfo");
            if (UserInfo != null && UserInfo.GetActionPowerType() == eACTIONPOWER_TYPE.HEART)
            {
                UserInfo.SetActionPower(eACTIONPOWER_TYPE.HEART, true);
            }
        }
        else if (byActionPowerType == (byte)eACTIONPOWER_TYPE.STAMINA)
        {
            UILobbyUserInfo UserInfo = UIFormManager.Instance.FindUIForm<UILobbyUserInfo>("Lobby_UserInfo");
            if (UserInfo != null && UserInfo.GetActionPowerType() == eACTIONPOWER_TYPE.STAMINA)
            {
                UserInfo.SetActionPower(eACTIONPOWER_TYPE.STAMINA, true);
            }
        }
        else if (byActionPowerType == (byte)eACTIONPOWER_TYPE.WAKAN1)
        {
            UILobbyUserInfo UserInfo = UIFormManager.Instance.FindUIForm<UILobbyUserInfo>("Lobby_UserInfo");
            if (UserInfo != null && UserInfo.GetActionPowerType() == eACTIONPOWER_TYPE.WAKAN1)
            {
                UserInfo.SetActionPower(eACTIONPOWER_TYPE.WAKAN1, true);
            }
        }
        else if (byActionPowerType == (byte)eACTIONPOWER_TYPE.WAKAN2)
        {
            UILobbyUserInfo UserInfo = UIFormManager.Instance.FindUIForm<UILobbyUserInfo>("Lobby_UserInfo");
            if (UserInfo != null && UserInfo.GetActionPowerType() == eACTIONPOWER_TYPE.WAKAN2)
            {
                UserInfo.SetActionPower(eACTIONPOWER_TYPE.WAKAN2, true);
            }
        }

        // Runs for every type, including ones not matched above, updating the challenge alarm only
        // while that form is visible.
        UILobbyChallenge LobbyChallenge = UIFormManager.Instance.FindUIForm<UILobbyChallenge>("Lobby_Challenge");
        if (LobbyChallenge != null && LobbyChallenge.Visible == true)
        {
            LobbyChallenge.UpdateNotifyAlarm();
        }
    }

    /// <summary>
    /// Opens the user-info form instead of only finding it. The default Max hides the crystal, PVP
    /// and friend displays. Any other value shows crystal points, adds PVP or friend points for
    /// those two types, and shows only crystal points for the rest.
    /// </summary>
    public void SetActionPower_ForStore(UILobbyUserInfo.eResourceType eResourceType = UILobbyUserInfo.eResourceType.Max)
    {
        UILobbyUserInfo UserInfo = UIFormManager.Instance.OpenUIForm<UILobbyUserInfo>("Lobby_UserInfo", TsLoadRequest.LoadType.None, "UI Root (2D)");
        if (UserInfo != null)
        {
            if (eResourceType == UILobbyUserInfo.eResourceType.Max)
            {
                UserInfo.SwitchUI_CrystalPoint(false);
                UserInfo.SwitchUI_PVPPoint(false, false);
                UserInfo.SwitchUI_Friend(false, true);
            }
            else
            {
                UserInfo.SwitchUI_CrystalPoint(true);
                if (eResourceType == UILobbyUserInfo.eResourceType.PVPPoint)
                {
                    UserInfo.SwitchUI_Friend(false, true);
                    UserInfo.SwitchUI_PVPPoint(true, true);
                }
                else if (eResourceType == UILobbyUserInfo.eResourceType.FriendPoint)
                {
                    UserInfo.SwitchUI_PVPPoint(false, false);
                    UserInfo.SwitchUI_Friend(true, true);
                }
                else
                {
                    UserInfo.SwitchUI_PVPPoint(false, false);
                    UserInfo.SwitchUI_Friend(false, true);
                }
            }
        }
    }

    /// <summary>
    /// Types outside 0..4 are ignored.
    /// </summary>
    public void SetActionPowerUpdateTime(eACTIONPOWER_TYPE _ActionPowType, long i64UpdateTime)
    {
        if ((int)_ActionPowType < 0 || (int)_ActionPowType >= 5)
        {
            return;
        }
        m_ActionPower[(byte)_ActionPowType].i64UpdateTime = i64UpdateTime;
    }
    #endregion // ActionPower

	/// <summary>
	/// Runs client-side checks before requesting a constellation tier-up, and returns false without
	/// sending on any failure; only the hero ID and tier index go into the packet.
	/// </summary>
	public bool	Send_GS_HERO_CONSTELLATION_TIER_UP_REQ( Int64 heroID, Int16 tierIndex, Int16 tierCurCount, byte byConstellationLv, NrTableSkillTree_Info skillTreeInfo )
	{
		if ( tierIndex < 0 || tierIndex >= MAX_HERO_STAR_INFO_COUNT )
		{
			return false;
		}
		if ( heroID <= 0 )
		{
			return false;
		}
		// Experience cost is looked up for the next constellation level, so level 4 reads row 5; a
		// missing row blocks the request.
		NrTableSkillTree_Exp skillExpInfo = TableSkillTree_Exp.Instance.Get( (Int16)(byConstellationLv + 1) );
		if ( skillExpInfo == null )
		{
			return false;
		}
		clHeroInfo heroInfo = Instance.HerosInvetory.GetHeroInfoByID( heroID );
		// Too little potential opens a notice naming the hero: the user's own name for the leader,
		// otherwise the character table name.
		if ( heroInfo.i32Potential < skillExpInfo.Exp )
		{
			string	strChar = Instance.HerosInvetory.IsLeader ( heroID ) == true ? Instance.Name : TableCharInfo.Instance.Get ( heroInfo.Kind ).strName;
            string str = string.Empty;
            TextParser.Instance.ReplaceParam(ref str, TableText.Instance.GetTextByNotify("388"), "charname", strChar);
			UIFormManager.Instance.OpenNotify ( str );
			return false;
		}
        Int16 HiddenTierMax = 0;
		// Parent-link rules apply to every button type except TIER.
		if ( skillTreeInfo.eSkillTreeButtonType != eSKILL_TREE_BUTTON_TYPE.TIER )
		{
            // Parent links end at the first invalid ID. A negative parent is allowed only on
            // PARENTTIER buttons, and any parent at or above MAX_CONSTELLATION_HERO_COUNT rejects
            // the request.
            for (int i = 0; i < NrConstellationHelper.MAX_CONSTELLATION_LINK_COUNT; i++)
            {
                Int16 parentID = skillTreeInfo.LinkedTier_Parent[i];
                if (parentID == NrConstellationHelper.CONSTELLATION_ID_INVAILD)
                {
                    break;
                }
                if ((parentID < 0 && skillTreeInfo.eSkillTreeButtonType != eSKILL_TREE_BUTTON_TYPE.PARENTTIER) ||
                     (parentID >= NrConstellationHelper.MAX_CONSTELLATION_HERO_COUNT))
                {
                    return false;
                }
            }


			if ( skillTreeInfo.eSkillTreeButtonType  != eSKILL_TREE_BUTTON_TYPE.PARENTTIER )
			{	
				//선행별자리에 나누기가 꽉차지 않았으면 강화 불가
				bool bFull = false;
                // One parent whose star count equals its hidden tier maximum is enough to set
                // bFull; parents without a table row are skipped.
                for (int i = 0; i < NrConstellationHelper.MAX_CONSTELLATION_LINK_COUNT; i++)
                {
                    Int16 parentID = skillTreeInfo.LinkedTier_Parent[i];
                    if (parentID == NrConstellationHelper.CONSTELLATION_ID_INVAILD)
                    {
                        break;
                    }

					NrTableSkillTree_Info parentSkillTreeInfo = TableSkillTree_Info.Instance.Get( TableCharInfo.Instance.Get( heroInfo.Kind ).szSkillTreeGroup, parentID );
					if ( parentSkillTreeInfo != null )
					{	
						byte	byTierFlag = 0;
						byte	byCnt = Instance.HerosInvetory.GetHeroStarCountbyHeroID ( heroID, parentID, ref byTierFlag );

						HiddenTierMax = Instance.GetHiddenTierMax ( heroID, parentSkillTreeInfo.eSkillTreeButtonType, parentSkillTreeInfo.TierMax );
						if ( byCnt == HiddenTierMax )
						{
							bFull = true;
							break;
						}
					}
				}

				if ( bFull == false )
				{
					UIFormManager.Instance.OpenNotify ( TableText.Instance.GetTextByNotify ( "387" ) );
					return false;
				}
			}
		}
        // 최대치 체크
        HiddenTierMax = Instance.GetHiddenTierMax(heroID, skillTreeInfo.eSkillTreeButtonType, skillTreeInfo.TierMax);
		// Blocks the request once the current count has reached the hidden maximum. Example: with
		// a maximum of 5, a count of 4 passes and asks for the fifth step, while a count of 5 is
		// refused.
		if ( tierCurCount >= HiddenTierMax )
		{
			return false;
		}
		Int16 nextTierCount = (Int16)(tierCurCount + 1);
		if ( nextTierCount > HiddenTierMax )
		{
			return false;
		}
		GS_HERO_CONSTELLATION_TIER_UP_REQ	tSendData = Core.Memory.ObjectPools.Acquire<GS_HERO_CONSTELLATION_TIER_UP_REQ> ();
		tSendData.HeroID = heroID;
		tSendData.TierIndex = tierIndex;		
		SendPacket.GetInstance().SendObject((UInt32)ePACKET_ID.GS_HERO_CONSTELLATION_TIER_UP_REQ, tSendData);
		Core.Memory.ObjectPools.Release ( tSendData );
		return true;
	}

	/// <summary>
	/// Expects at least 10 entries. Each must be 0..99, and 0 marks an unused slot; at least one
	/// non-zero entry is needed before the gate is checked.
	/// </summary>
	public bool	Send_GS_BATTLE_REPEAT_REWARD_REQ ( Int16[] i16RepeatGroupIndex )
	{
		int i = 0;
		int iCount = 0;
		for ( i = 0; i < 10; ++i )
		{
			if ( i16RepeatGroupIndex[i] < 0 || i16RepeatGroupIndex[i] >= 100 )
			{
				// One out-of-range entry fails the whole request, even when other entries are
				// valid.
				Debug.LogError ( "Send_GS_BATTLE_REPEAT_REWARD_REQ Fail RepeatGroupIndex : " + i16RepeatGroupIndex[i] );
				return false;
			}
			if ( i16RepeatGroupIndex[i] <= 0 )
			{
				continue;
			}
			++iCount;
		}
		if ( iCount <= 0 )
		{
			return false;
		}

		if ( Instance.IsSendPacket( ePACKET_ID.GS_BATTLE_REPEAT_REWARD_REQ, true ) == false )
		{
			return false;
		}
		GS_BATTLE_REPEAT_REWARD_REQ	RecvData = Core.Memory.ObjectPools.Acquire<GS_BATTLE_REPEAT_REWARD_REQ>();
		// All 10 entries are copied, including zeros, so slot positions are kept in the packet.
		for ( i = 0; i < 10; ++i )
		{
			RecvData.i16RepeatGroupIndex[i] = i16RepeatGroupIndex[i];
		}
		
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_BATTLE_REPEAT_REWARD_REQ, RecvData);
		Core.Memory.ObjectPools.Release( RecvData );
		Instance.SetSendPacket( ePACKET_ID.GS_BATTLE_REPEAT_REWARD_REQ, 1f );
		return true;
	}

	/// <summary>
	/// Unlike the scenario version, this loop has no null check, so all 100 slots must exist.
	/// </summary>
	public void InitBattleRepeatReward()
	{
		for ( int i = 0; i < 100; ++i )
		{
			m_BattleRepeatRewardInfo[i].OnAcquire();
		}
	}

	/// <summary>
	/// Groups 1..100 map to slots 0..99; others are dropped.
	/// </summary>
	public void	SetBattleRepeatReward( BATTLE_REPEAT_REWARD_INFO _BATTLE_REPEAT_REWARD_INFO )
	{
		if ( _BATTLE_REPEAT_REWARD_INFO.i16RepeatGroupIndex <= 0 || _BATTLE_REPEAT_REWARD_INFO.i16RepeatGroupIndex > 100)
		{
			return;
		}
		m_BattleRepeatRewardInfo[_BATTLE_REPEAT_REWARD_INFO.i16RepeatGroupIndex-1].Add ( _BATTLE_REPEAT_REWARD_INFO );
	}

	public BATTLE_REPEAT_REWARD_INFO GetBattleRepeatReward ( Int16 i16RepeatGroupIndex )
	{
		if ( i16RepeatGroupIndex <= 0 || i16RepeatGroupIndex > 100)
		{
			return null;
		}
		return m_BattleRepeatRewardInfo[i16RepeatGroupIndex-1];
	}

	/// <summary>
	/// Returns true as soon as any one filled slot with a table row has reached its required repeat
	/// count. Example: a group that needs 10 repeats with a stored count of 10 is enough, whatever
	/// the other slots hold.
	/// </summary>
	public bool IsAllGetBattleRepeatReward ()
	{
		NrTableBattle_Repeat_Reward_Info	TableRepeatInfo = null;
		for ( int i = 0; i < 100; ++i )
		{
			if ( m_BattleRepeatRewardInfo[i].i16RepeatGroupIndex <= 0 )
			{
				continue;
			}
			TableRepeatInfo = TableBattle_Repeat_Reward_Info.Instance.GetScenario_Rank_Reward_Info( m_BattleRepeatRewardInfo[i].i16RepeatGroupIndex );
			if ( TableRepeatInfo == null )
			{
				continue;
			}
			if ( m_BattleRepeatRewardInfo[i].i16RepeatCount < TableRepeatInfo.i16Need_Repeat_Num )
			{
				continue;
			}
			return true;
		}
		return false;
	}

    #region costume
    /// <summary>
    /// The cap is shown unless the CAP_OFF bit is set in the user's option mask; the same rule
    /// applies to the dress below.
    /// </summary>
    public bool ShowCostumeCap()
    {
        long optionMask = GetUserSubDataValue(eUSERSUBDATA_TYPE.OPTIONMASK);
        if ((optionMask & (long)OPTION_COSTUME_FLAG.CAP_OFF) != 0)
        {
            return false;
        }
        return true;
    }

    public bool ShowCostumeDress()
    {
        long optionMask = GetUserSubDataValue(eUSERSUBDATA_TYPE.OPTIONMASK);
        if ((optionMask & (long)OPTION_COSTUME_FLAG.DRESS_OFF) != 0)
        {
            return false;
        }
        return true;
    }
    #endregion

    #region AutoBattle
    /// <summary>
    /// When both bits are set, the full-battle bit takes precedence over the skill-only bit. The
    /// maze, PvP, raid and guild raid variants below follow the same order with their own bits.
    /// </summary>
    public BATTLE_AUTOTYPE GetAutoBattle()
    {
        long optionMask = GetUserSubDataValue( eUSERSUBDATA_TYPE.OPTIONMASK );
        if ( (optionMask & (long)OPTION_COSTUME_FLAG.BATTLE_AUTO) != 0 )
        {
            return BATTLE_AUTOTYPE.AUTO_BATTLE;
        }
        else if ( (optionMask & (long)OPTION_COSTUME_FLAG.SKILL_AUTO) != 0 )
        {
            return BATTLE_AUTOTYPE.AUTO_SKILL;
        }
        return BATTLE_AUTOTYPE.NONE;
    }

    public BATTLE_AUTOTYPE GetAutoBattle_Maze()
    {
        long optionMask = GetUserSubDataValue(eUSERSUBDATA_TYPE.OPTIONMASK);
        if ((optionMask & (long)OPTION_COSTUME_FLAG.BATTLE_AUTO_MAZE) != 0)
        {
            return BATTLE_AUTOTYPE.AUTO_BATTLE;
        }
        else if ((optionMask & (long)OPTION_COSTUME_FLAG.SKILL_AUTO_MAZE) != 0)
        {
            return BATTLE_AUTOTYPE.AUTO_SKILL;
        }
        return BATTLE_AUTOTYPE.NONE;
    }

    public BATTLE_AUTOTYPE GetAutoBattle_PvP()
    {
        long optionMask = GetUserSubDataValue(eUSERSUBDATA_TYPE.OPTIONMASK);
        if ((optionMask & (long)OPTION_COSTUME_FLAG.BATTLE_AUTO_PVP) != 0)
        {
            return BATTLE_AUTOTYPE.AUTO_BATTLE;
        }
        else if ((optionMask & (long)OPTION_COSTUME_FLAG.SKILL_AUTO_PVP) != 0)
        {
            return BATTLE_AUTOTYPE.AUTO_SKILL;
        }
        return BATTLE_AUTOTYPE.NONE;
    }

    public BATTLE_AUTOTYPE GetAutoBattle_Raid()
    {
        long optionMask = GetUserSubDataValue(eUSERSUBDATA_TYPE.OPTIONMASK);
        if ((optionMask & (long)OPTION_COSTUME_FLAG.BATTLE_AUTO_RAID) != 0)
        {
            return BATTLE_AUTOTYPE.AUTO_BATTLE;
        }
        else if ((optionMask & (long)OPTION_COSTUME_FLAG.SKILL_AUTO_RAID) != 0)
        {
            return BATTLE_AUTOTYPE.AUTO_SKILL;
        }
        return BATTLE_AUTOTYPE.NONE;
    }

    public BATTLE_AUTOTYPE GetAutoBattle_GuildRaid()
    {
        long optionMask = GetUserSubDataValue(eUSERSUBDATA_TYPE.OPTIONMASK);
        if ((optionMask & (long)OPTION_COSTUME_FLAG.BATTLE_AUTO_GUILD_RAID) != 0)
        {
            return BATTLE_AUTOTYPE.AUTO_BATTLE;
        }
        else if ((optionMask & (long)OPTION_COSTUME_FLAG.SKILL_AUTO_GUILD_RAID) != 0)
        {
            return BATTLE_AUTOTYPE.AUTO_SKILL;
        }
        return BATTLE_AUTOTYPE.NONE;
    }

    /// <summary>
    /// Checks only the skill-only bit, so it returns false when just BATTLE_AUTO is set.
    /// </summary>
    public bool IsAutoSkill()
    {
        long optionMask = GetUserSubDataValue(eUSERSUBDATA_TYPE.OPTIONMASK);
        if ((optionMask & (long)OPTION_COSTUME_FLAG.SKILL_AUTO) != 0)
        {
            return true;
        }

        return false;
    }

    public bool IsAutoSkill_Maze()
    {
        long optionMask = GetUserSubDataValue(eUSERSUBDATA_TYPE.OPTIONMASK);
        if ((optionMask & (long)OPTION_COSTUME_FLAG.SKILL_AUTO_MAZE) != 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Has no send gate and no recorded send, and returns true in every case.
    /// </summary>
    public bool Send_GS_USER_COMMON_ATB_REQ(bool bFlagOn, eUSER_COMMON_ATB_TYPE eUserCommonAtbType)
    {
        GS_USER_COMMON_ATB_REQ tSendData = Core.Memory.ObjectPools.Acquire<GS_USER_COMMON_ATB_REQ>();
        tSendData.bFlagOn = bFlagOn;
        tSendData.i16UserCommonAtbType = (short)eUserCommonAtbType;
        SendPacket.GetInstance().SendObject((UInt32)ePACKET_ID.GS_USER_COMMON_ATB_REQ, tSendData);
        Core.Memory.ObjectPools.Release(tSendData);

        return true;
    }
    #endregion
    /// <summary>
    /// Store index defaults to 0 when the caller does not give one.
    /// </summary>
    public void Send_GS_HERO_UNLOCK_SET_REQ(Int16 i16UnlockUnique, Int64 i64HeroID, Int16 i16StoreIndex = 0)
    {
        if (Instance.IsSendPacket(ePACKET_ID.GS_HERO_UNLOCK_SET_REQ, true) == false)
        {
            return;
        }

        GS_HERO_UNLOCK_SET_REQ tSendData = Core.Memory.ObjectPools.Acquire<GS_HERO_UNLOCK_SET_REQ>();
        tSendData.i16UnlockUnique = i16UnlockUnique;
        tSendData.i64HeroID = i64HeroID;
        tSendData.i16StoreIndex = i16StoreIndex;
        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_HERO_UNLOCK_SET_REQ, tSendData);
        Core.Memory.ObjectPools.Release(tSendData);

        Instance.SetSendPacket( ePACKET_ID.GS_HERO_UNLOCK_SET_REQ, 1f );
    }

    public void Send_GS_BATTLE_ROOM_OUT_REQ(bool bSendUserItem = false, bool bSendKillMonster = false)
    {
        GS_BATTLE_ROOM_OUT_REQ tSendData = Core.Memory.ObjectPools.Acquire<GS_BATTLE_ROOM_OUT_REQ>();


        // Maze rooms report the maze auto-battle log flag; every other room type reports the
        // general one.
        if (Instance.eRoomType == eBattleRoomType.eBattleRoomType_MAZE)
        {
            tSendData.LogbIsAutoBattle = (int)LogbIsAutoBattle_Maze;
        }
        else
        {
            tSendData.LogbIsAutoBattle = (int)LogbIsAutoBattle;
        }
        tSendData.Battleunique = Instance.BattleRoomUnique;
        tSendData.byBattleRoomType = (byte)Instance.eRoomType;

        // Item usage is copied only on request, one entry per slot up to USE_ITEM_MAX_SLOT, from
        // the user's use-item list.
        if (bSendUserItem == true)
        {
            for (int i = 0; i < (int)eITEM_LOWSORT.USE_ITEM_MAX_SLOT; ++i)
            {
                tSendData.UseItemUnique[i] = Instance.UserUseItem[i].Item.i32ItemUnique;
                tSendData.i64UseItemNum[i] = Instance.UserUseItem[i].i64ItemUseCount;
            }
        }

        // GetKillMonInfo writes kill data directly into the packet's field by reference.
        if (bSendKillMonster == true)
        {
            tSendData.i64TotalKillCount = Battle.Instance.i64TotalKillCount;
            Battle.Instance.GetKillMonInfo(ref tSendData.KillMonsterInfo);
        }
                
        SendPacket.GetInstance().SendObject((UInt32)ePACKET_ID.GS_BATTLE_ROOM_OUT_REQ, tSendData);

        Core.Memory.ObjectPools.Release(tSendData);
    }

    public void Send_GS_BATTLESTATE_HERO_REQ(clBattleState_Info clBattleStateInfo)
    {
        // A single-battle state without a first hero ID is not sent at all.
        if (clBattleStateInfo.i32BattleStateType == (int)eBattleStateType.eBattleStateType_SingleBattle && clBattleStateInfo.arrI64HeroID[0] <= 0)
        {
            return;
        }

        GS_BATTLESTATE_HERO_REQ tSendData = Core.Memory.ObjectPools.Acquire<GS_BATTLESTATE_HERO_REQ>();
        tSendData.BattleStateHero.BattlestateType = clBattleStateInfo.i32BattleStateType;

        // The copy length follows the packet's hero array, so the source array must be at least
        // that long.
        for (int i = 0; i < tSendData.BattleStateHero.i64HeroID.Length; ++i)
        {
            tSendData.BattleStateHero.i64HeroID[i] = clBattleStateInfo.arrI64HeroID[i];
        }
        tSendData.PartyUnique = clBattleStateInfo.i64PartyUnique;

        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_BATTLESTATE_HERO_REQ, tSendData);
        Core.Memory.ObjectPools.Release(tSendData);
    }

    #region Item
    public bool Send_GS_PURCHASE_PRICE_REQ(Int16 i16Index, eSTORE_SELECT_WEAPON eStoreSelectWeapon, ePACKAGE_TYPE packageType, Int64 i64ItemNum)
    {
        if ( Instance.IsSendPacket ( ePACKET_ID.GS_PURCHASE_PRICE_REQ, true ) == false )
        {
            return false;
        }
        GS_PURCHASE_PRICE_REQ tSendData = Core.Memory.ObjectPools.Acquire<GS_PURCHASE_PRICE_REQ>();
        tSendData.i16Index = i16Index;
        tSendData.i16StoreSelectWeapon = (Int16)eStoreSelectWeapon;
        tSendData.i16PackageType = (Int16)packageType;
        tSendData.i64ItemNum = i64ItemNum;
        SendPacket.GetInstance().SendObject((UInt32)ePACKET_ID.GS_PURCHASE_PRICE_REQ, tSendData);
        Core.Memory.ObjectPools.Release(tSendData);

        // The recorded delay here is Define.fRESPONSE_PROTOCOL_DELAY instead of the 1f used by the
        // other gated senders.
        Instance.SetSendPacket( ePACKET_ID.GS_PURCHASE_PRICE_REQ, Define.fRESPONSE_PROTOCOL_DELAY );
        return true;
    }
    #endregion

#region Prduct
    public void Send_GS_BILLING_INVENTORY_CHECK_REQ(Int64 index, string pid)
    {
        GS_BILLING_INVENTORY_CHECK_REQ tSendData = Core.Memory.ObjectPools.Acquire<GS_BILLING_INVENTORY_CHECK_REQ>();
        tSendData.i64ItemMallIndex = index;
        // The product ID string is written into the packet's productID field through
        // TKMarshal.StringChar.
        TKMarshal.StringChar(pid, ref tSendData.productID);
        SendPacket.GetInstance().SendObject((UInt32)ePACKET_ID.GS_BILLING_INVENTORY_CHECK_REQ, tSendData);
        Core.Memory.ObjectPools.Release(tSendData);
    }
#endregion

    /// <summary>
    /// Goes through SendBattlePacket rather than SendPacket, uses a raw numeric packet ID, and
    /// reports the PvP auto-battle log flag.
    /// </summary>
    public void Send_BS_PVP_BATTLE_ROOM_DESTORY_REQ()
    {
        BS_PVP_BATTLE_ROOM_DESTORY_REQ tSendData = Core.Memory.ObjectPools.Acquire<BS_PVP_BATTLE_ROOM_DESTORY_REQ>();
        tSendData.i64Battleunique = BattleRoomUnique;
        tSendData.LogbIsAutoBattle = (int)LogbIsAutoBattle_PvP;
        SendBattlePacket.GetInstance().SendObject(268435672, tSendData);
        Core.Memory.ObjectPools.Release(tSendData);
    }

    public void Send_GS_ROULETTE_PLAY_REQ()
    {
        GS_ROULETTE_PLAY_REQ tSendData = Core.Memory.ObjectPools.Acquire<GS_ROULETTE_PLAY_REQ>();
        // The only field filled in is the user's own ID.
        tSendData.i64UserID = Instance.UserID;
        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_ROULETTE_PLAY_REQ, tSendData);
        Core.Memory.ObjectPools.Release(tSendData);
    }

    /// <summary>
    /// While an event is active, all recommendations are removed and nothing is equipped.
    /// </summary>
    public void StartAutoEquipHero()
    {
        if (EventManager.Instance.IsEventActive == true)
        {
            RemoveItemRecommendAll();
            return;
        }

        if (m_ListItemRecommend.Count <= 0)
        {
            return;
        }

        // Recommendations are sorted with Sort_Item_Recommend before heroes are checked, which
        // sets the order in which items are handled.
        if (m_ListItemRecommend.Count > 1)
        {
            m_ListItemRecommend.Sort(Sort_Item_Recommend);
        }
        
        // The hero list is rebuilt each time, leader first and then every hero from GetListHeros.
        m_ListAutoEquipHeros.Clear();

        List<clHeroInfo> list = HerosInvetory.GetListHeros();
        m_ListAutoEquipHeros.Add(HerosInvetory.GetLeaderHeroInfo());
        for (int i = 0; i < list.Count; ++i)
        {
            m_ListAutoEquipHeros.Add(list[i]);
        }

        CheckAutoEquipHero();
    }

    /// <summary>
    /// A visible item-random cutscene defers the check; nothing is removed, so a later call picks
    /// up the same list.
    /// </summary>
    public void CheckAutoEquipHero()
    {
        UICutScene_ItemRandom CutScene = UIFormManager.Instance.FindUIForm<UICutScene_ItemRandom>("Lobby_Direct_ItemRandom");
        if (CutScene != null && CutScene.Visible == true)
        {
            return;
        }

        if (EventManager.Instance.IsEventActive == true)
        {
            RemoveItemRecommendAll();
            return;
        }

        // After a miss the check repeats while recommendations remain. The recursion ends only
        // when a match is found or the list is empty, and an empty list also closes the
        // recommendation form.
        bool isFind = CheckAutoEquipHeroSub();
        if (isFind == false)
        {
            if (m_ListItemRecommend.Count > 0)
            {
                CheckAutoEquipHero();
            }
            else
            {
                UIFormManager.Instance.CloseUIForm<UIItem_Recommend>("Item_Recommend");
            }
        }
    }
}
