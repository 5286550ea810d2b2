/*
 * Keeps the client-side copy of the player's resources, base ("Agit") state and item counts, and
 * sends the base-related request packets to the server. Most base calls delegate to m_Agit; the
 * cost, time, slot and hero-limit helpers combine its buildings' research levels with values from
 * the research tables. Item updates from the server come through SetItemAddDec, which routes each
 * item by its table info to mail, action power, friendship points, money, hearts, base resources,
 * the base inventory, the item inventory or the rune inventory, and refreshes lobby UI forms when
 * they are open. Outgoing requests use pooled message objects that are acquired, filled, sent and
 * released within the same method.
 */
using System;
using UnityEngine;
using foundation;
using Core.Memory;
using InHouse.Framework;
using Teldetec.COMMON;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;

public partial class User
{
    /// <summary>
    /// Item inventory used by GetItemNum and SetItemAddDec for every item that is not mail, action
    /// power, a fixed-unique resource, a base-inventory item or a rune.
    /// </summary>
    public CInventory ItemInventory = new CInventory();
    /// <summary>
    /// Holds the friendship point value written by SetFriendshipPoint and by SetItemAddDec for
    /// items with the MOD_SHIP_POINT attribute.
    /// </summary>
    public CFriendManager FriendManager = new CFriendManager();
    /// <summary>
    /// Receives every item whose i16MailType is above zero; such items are never applied to the
    /// inventories.
    /// </summary>
    public CMailManager MailManager = new CMailManager();
    #region Agit
    public Agit_Inventory_Item GetAgitInventoryItem(int i32ItemUnique)
    {
        return m_Agit.GetAgitInventoryItem(i32ItemUnique);
    }

    public long GetAgitInventoryItemNum(int i32ItemUnique)
    {
        return m_Agit.GetAgitInventoryItemNum(i32ItemUnique);
    }

    public Agit_Inventory_Item[] GetAgitAllInventoryItem()
    {
        return m_Agit.GetAgitAllInventoryItem();
    }
    #endregion

    #region Agit MakeSkill
    public void SetAgitMakeSkill(Agit_Make_Skill _Agit_Make_Skill)
    {
        m_Agit.SetAgitMakeSkill(_Agit_Make_Skill);
    }

    public Agit_Make_Skill GetAgitMakeSkill(byte byMakeSkillType)
    {
        return m_Agit.GetAgitMakeSkill(byMakeSkillType);
    }
    #endregion

    #region Agit ItemMake
    public void SetAgitItemMake(Agit_Item_Make _Agit_Item_Make)
    {
        m_Agit.SetAgitItemMake(_Agit_Item_Make);
    }

    public Agit_Item_Make GetAgitItemMake(byte bySlotIndex)
    {
        return m_Agit.GetAgitItemMake(bySlotIndex);
    }
    #endregion

    #region Agit Strategy
    public void SetAgitStrategyData(Agit_Strategy_Data _Agit_Strategy_Data)
    {
        m_Agit.SetAgitStrategyData(_Agit_Strategy_Data);
    }

    public Agit_Strategy_Data GetAgitStrategyData(byte byAgitStrategyOption)
    {
        return m_Agit.GetAgitStrategyData(byAgitStrategyOption);
    }

    /// <summary>
    /// Rebuilds the strategy option slots from scratch: m_Agit's slots are reset first, then, for
    /// each strategy option index that has data, the table row for that index and its current level
    /// is found and its value is merged into a slot. Values are added with +=, so this relies on
    /// the reset at the start to avoid counting an option twice on a second call.
    /// </summary>
    public void CalcAgitStrategyOption()
    {
        m_Agit.InitAgitStrategyOption();

        NrTableAgit_Strategy_Info _Agit_Strategy_Info = null;
        Agit_Strategy_Data _Agit_Strategy_Data = null;
        // The loop index is the option's enum value, so it is passed both as the data key and as
        // the table key below.
        for (byte i = (byte)eAgit_Strategy_Option.OPTION0; i < (byte)(eAgit_Strategy_Option.OPTION0 + COMMON_CONSTANT.AGIT_STRATEGY_OPTION_MAX); ++i)
        {
            _Agit_Strategy_Data = GetAgitStrategyData(i);
            if (_Agit_Strategy_Data == null)
            {
                continue;
            }

            // The table row depends on the stored level; an option with data but no row for that
            // level contributes nothing.
            _Agit_Strategy_Info = NrTSingleton<TableAgit_Strategy_Info>.Instance.GetAgit_Strategy_Info(i, _Agit_Strategy_Data.byLevel);
            if (_Agit_Strategy_Info == null)
            {
                continue;
            }
            CalcAgitStrategyOption(_Agit_Strategy_Info);
        }
    }

    /// <summary>
    /// Merges one table row into the strategy option slots: the row's option is mapped to an item
    /// option type, then the value is added to the slot already holding that type, or, failing
    /// that, to the first empty slot. If every slot is taken by other types, the value is dropped
    /// without notice.
    /// </summary>
    private void CalcAgitStrategyOption(NrTableAgit_Strategy_Info _Agit_Strategy_Info)
    {
        byte byItemOptionType = COMMON_Type.GetItemOptionTypeByAgitStrategyOption(_Agit_Strategy_Info.byAgitStrategyOption);
        // Mapped types at or below UNIT_DAMAGE_UP, which includes NONE and any unmapped result,
        // are not stored.
        if (byItemOptionType <= (byte)eItemOption_Type.UNIT_DAMAGE_UP)
        {
            return;
        }
        cl_ITEM_OPTION _Item_Option = null;
        byte i = 0;
        for (; i < COMMON_CONSTANT.ITEM_OPTION_MAX; ++i)
        {
            _Item_Option = m_Agit.GetAgitStrategyOption(i);
            if (_Item_Option == null)
            {
                continue;
            }

            // A slot whose type is NONE or lower counts as empty and is skipped in this first
            // pass, which only looks for a matching type.
            if (_Item_Option.byOptionType <= (byte)eItemOption_Type.NONE)
            {
                continue;
            }

            if (_Item_Option.byOptionType != byItemOptionType)
            {
                continue;
            }
            // The table converts the row's float value into the integer amount for this option
            // type before it is summed, so two rows of the same type share one slot.
            _Item_Option.i32OptionValue += NrTSingleton<TableItem_Option_Type>.Instance.GetCalcValueByItemOptionType((eItemOption_Type)byItemOptionType, _Agit_Strategy_Info.fValue);
            return;
        }

        // Second pass, reached only when no slot already had the type: claims the first empty
        // slot.
        byte j = 0;
        for (; j < COMMON_CONSTANT.ITEM_OPTION_MAX; ++j)
        {
            _Item_Option = m_Agit.GetAgitStrategyOption(j);
            if (_Item_Option == null)
            {
                continue;
            }
            if (_Item_Option.byOptionType > (byte)eItemOption_Type.NONE)
            {
                continue;
            }
            // Setting the type marks the slot as used, so later rows of the same type find it in
            // the first pass.
            _Item_Option.byOptionType = byItemOptionType;
            _Item_Option.i32OptionValue += NrTSingleton<TableItem_Option_Type>.Instance.GetCalcValueByItemOptionType((eItemOption_Type)byItemOptionType, _Agit_Strategy_Info.fValue);
            return;
        }
    }

    /// <summary>
    /// Appends each of the first 8 strategy option slots onto the entry at the same index in the
    /// caller's array. The loop bound is a fixed 8, not ITEM_OPTION_MAX, so the caller's array
    /// needs at least 8 non-null entries.
    /// </summary>
    public void GetAgitStrategyInfo(cl_ITEM_OPTION[] _Agit_Strategy_Option)
    {
        cl_ITEM_OPTION _Item_Option = null;
        for (byte i = 0; i < 8; ++i)
        {
            _Item_Option = m_Agit.GetAgitStrategyOption(i);
            if (_Item_Option == null)
            {
                continue;
            }
            _Agit_Strategy_Option[i].Add(_Item_Option);
        }
    }

    public cl_ITEM_OPTION[] GetAgitStrategyOptionArray()
    {
        return m_Agit.GetAgitStrategyOptionArray();
    }
    #endregion

    #region Agit Work
    public void SetAgitWorkData(Agit_Work_Data _Agit_Work_Data)
    {
        m_Agit.SetAgitWorkData(_Agit_Work_Data);
    }

    public void InitAgitWorkData(byte byWorkType)
    {
        m_Agit.InitAgitWorkData(byWorkType);
    }

    public Agit_Work_Data GetAgitWorkData(byte byWorkType)
    {
        return m_Agit.GetAgitWorkData(byWorkType);
    }

    public Agit_Work_Data GetAgitWorkDataByUpgrade(byte byBuildingType)
    {
        return m_Agit.GetAgitWorkDataByUpgrade(byBuildingType);
    }

    public Agit_Work_Data GetAgitWorkDataByResearch(byte byBuildingType, byte byResearchType)
    {
        return m_Agit.GetAgitWorkDataByResearch(byBuildingType, byResearchType);
    }

    public Agit_Work_Data GetAgitWorkDataByMakeSkill(byte byMakeSkillType)
    {
        return m_Agit.GetAgitWorkDataByMakeSkill(byMakeSkillType);
    }

    public Agit_Work_Data GetAgitWorkDataBySlotIndex(byte bySlotIndex)
    {
        return m_Agit.GetAgitWorkDataBySlotIndex(bySlotIndex);
    }

    public Agit_Work_Data GetAgitWorkDataByStrategy(byte byAgitStrategyOption)
    {
        return m_Agit.GetAgitWorkDataByStrategy(byAgitStrategyOption);
    }

    public bool IsAgitResearchUpgrade(byte byBuildingType)
    {
        return m_Agit.IsAgitResearchUpgrade(byBuildingType);
    }

    public bool IsAgitBuildingUpgrading(byte byBuildingType)
    {
        return m_Agit.IsAgitBuildingUpgrading(byBuildingType);
    }

    public bool IsAgitCompleteBuildingUpgrade(byte byBuildingType)
    {
        return m_Agit.IsAgitCompleteBuildingUpgrade(byBuildingType);
    }

    public void SetAgitWorkCommunity_UserID(int i32Index, long i64UserID)
    {
        m_Agit.SetAgitWorkCommunity_UserID(i32Index, i64UserID);
    }

    public long GetAgitWorkCommunity_UserID(int i32Index)
    {
        return m_Agit.GetAgitWorkCommunity_UserID(i32Index);
    }

    public bool IsAgitWorkCommunity_UserID() //적어도 하나는 값이 들어 있다.  
    {
        return m_Agit.IsAgitWorkCommunity_UserID();
    }

    public void InitAgitWorkCommunity_UserID(int i32Index, long i64UserID)
    {
        m_Agit.InitAgitWorkCommunity_UserID(i32Index, i64UserID);
    }

    /// <summary>
    /// Requests completion of a research, limited to one request per building every 5 seconds.
    /// Example: if the stored next-send time for the building is 1003 and the corrected clock reads
    /// 1000, nothing is sent and false is returned; at 1003 or later the request goes out and the
    /// stored time becomes clock + 5.
    /// </summary>
    public bool Send_GS_AGIT_RESEARCH_COMPLETE_REQ(short i16Research, byte byResearchType, byte byBuildingType)
    {
        long i64SendPacketTime = GetAgitBuildingSendPacketCoolTime(byBuildingType);
        // A stored value of zero or less means no cooldown has been recorded for this building
        // yet.
        if (i64SendPacketTime > 0)
        {
            if (i64SendPacketTime > Teldetec.COMMON.COMMON_Type.GetCorrectTimeSec())
            {
                return false;
            }
        }

        GS_AGIT_RESEARCH_COMPLETE_REQ clMessage = ObjectPools.Acquire<GS_AGIT_RESEARCH_COMPLETE_REQ>();
        clMessage.i16Research = i16Research;
        clMessage.byResearchType = byResearchType;
        clMessage.byBuildingType = byBuildingType;
        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_AGIT_RESEARCH_COMPLETE_REQ, clMessage);
        ObjectPools.Release(clMessage);

        // The cooldown is only recorded after a send, so a refused call does not extend it.
        long i64SendPacketNextTime = Teldetec.COMMON.COMMON_Type.GetCorrectTimeSec() + 5;
        SetAgitBuildingSendPacketCoolTime(byBuildingType, i64SendPacketNextTime);

        return true;
    }

    /// <summary>
    /// The crystal, iron and wood requests follow the same pattern: check the shared packet
    /// throttle for this packet ID, send the building type, then record the send with 1f so an
    /// immediate repeat is refused by IsSendPacket.
    /// </summary>
    public bool Send_GS_AGIT_PRODUCTION_CRYSTAL_REQ()
    {
        if (false == Instance.IsSendPacket(ePACKET_ID.GS_AGIT_PRODUCTION_CRYSTAL_REQ, true))
        {
            return false;
        }

        GS_AGIT_PRODUCTION_CRYSTAL_REQ clMessage = ObjectPools.Acquire<GS_AGIT_PRODUCTION_CRYSTAL_REQ>();
        clMessage.byBuildingType = (byte)eAGIT_BUILDING_TYPE.CRYSTAL;
        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_AGIT_PRODUCTION_CRYSTAL_REQ, clMessage);
        ObjectPools.Release(clMessage);
        Instance.SetSendPacket(ePACKET_ID.GS_AGIT_PRODUCTION_CRYSTAL_REQ, 1f);
        return true;
    }

    public bool Send_GS_AGIT_PRODUCTION_IRON_REQ()
    {
        if (false == Instance.IsSendPacket(ePACKET_ID.GS_AGIT_PRODUCTION_IRON_REQ, true))
        {
            return false;
        }

        GS_AGIT_PRODUCTION_IRON_REQ clMessage = ObjectPools.Acquire<GS_AGIT_PRODUCTION_IRON_REQ>();
        clMessage.byBuildingType = (byte)eAGIT_BUILDING_TYPE.IRON;
        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_AGIT_PRODUCTION_IRON_REQ, clMessage);
        ObjectPools.Release(clMessage);
        Instance.SetSendPacket(ePACKET_ID.GS_AGIT_PRODUCTION_IRON_REQ, 1f);
        return true;
    }

    public bool Send_GS_AGIT_PRODUCTION_WOOD_REQ()
    {
        if (false == Instance.IsSendPacket(ePACKET_ID.GS_AGIT_PRODUCTION_WOOD_REQ, true))
        {
            return false;
        }

        GS_AGIT_PRODUCTION_WOOD_REQ clMessage = ObjectPools.Acquire<GS_AGIT_PRODUCTION_WOOD_REQ>();
        clMessage.byBuildingType = (byte)eAGIT_BUILDING_TYPE.WOOD;
        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_AGIT_PRODUCTION_WOOD_REQ, clMessage);
        ObjectPools.Release(clMessage);
        Instance.SetSendPacket(ePACKET_ID.GS_AGIT_PRODUCTION_WOOD_REQ, 1f);
        return true;
    }

    /// <summary>
    /// Decides whether an item-making slot (0 to 4) can be used. Slot 0 is always open, slots 1 and
    /// 2 depend on the PUB building's first research, and slots 3 and 4 are open while a time
    /// stored in the user sub-data is still in the future. Any other index returns false.
    /// </summary>
    public bool IsUseItemMakeSlot(byte byItemMakeSlot)
    {
        switch (byItemMakeSlot)
        {
            case 0:
                return true;
            case 1:
            case 2:
                Agit_Building _Agit_Building = GetAgitBuilding((byte)eAGIT_BUILDING_TYPE.PUB);
                if (_Agit_Building != null)
                {
                    Int16 i16Research = _Agit_Building._Research[0].i16Research;
                    NrTableAgit_Research_Info _Agit_Research_Info = NrTSingleton<TableAgit_Research_Info>.Instance.GetAgit_Research_Info(i16Research);
                    if (_Agit_Research_Info != null)
                    {
                        // The research value is truncated to a byte and compared with the slot
                        // index. Example: fValue 1.0 opens slot 1 but not slot 2; fValue 2.0 opens
                        // both.
                        if (byItemMakeSlot <= (byte)_Agit_Research_Info.fValue)
                        {
                            return true;
                        }
                    }
                }

                break;
            case 3:
                long temp_i64Time = COMMON_Type.GetCorrectTimeSec();
                long i64OpenSlot = GetUserSubDataValue(eUSERSUBDATA_TYPE.ITEM_MAKE_SLOT_4);

                // The sub-data holds a time in the same seconds as GetCorrectTimeSec; once the
                // clock reaches it, the slot counts as closed again.
                if (i64OpenSlot > temp_i64Time)
                {
                    return true;
                }
                break;
            case 4:
                long temp_i64Time2 = COMMON_Type.GetCorrectTimeSec();
                long i64OpenSlot2 = GetUserSubDataValue(eUSERSUBDATA_TYPE.ITEM_MAKE_SLOT_5);

                if (i64OpenSlot2 > temp_i64Time2)
                {
                    return true;
                }
                break;
        }

        return false;
    }

    /// <summary>
    /// Counts the open slots among indices 0 to 4 by asking the User singleton, so the result
    /// reflects User.Instance even when called on another User object.
    /// </summary>
    public Int16 GetAgitUseItemMakeOpenSlotCount()
    {
        Int16 i16Count = 0;

        for (byte i = 0; i < 5; i++)
        {
            if (User.Instance.IsUseItemMakeSlot(i) == true)
            {
                i16Count++;
            }
        }

        return i16Count;
    }

    /// <summary>
    /// Shortens an item-making time using the PUB building's second research. The result is time -
    /// (time * fValue - time), that is about time * (2 - fValue). Example: 100 with fValue 1.2
    /// gives value 120 and a result of 80; with no building or no table row the time is returned
    /// unchanged. This method does not clamp the result at zero.
    /// </summary>
    public long GetAgitItemMakeTime(long i64MakeTime)
    {
        long temp_i64MakeTime = i64MakeTime;

        Agit_Building _Agit_Building = GetAgitBuilding((byte)eAGIT_BUILDING_TYPE.PUB);
        if (_Agit_Building != null)
        {
            Int16 i16Research = _Agit_Building._Research[1].i16Research;
            NrTableAgit_Research_Info _Agit_Research_Info = NrTSingleton<TableAgit_Research_Info>.Instance.GetAgit_Research_Info(i16Research);
            if (_Agit_Research_Info != null)
            {
                // The product is truncated to a whole number before the subtraction, so small
                // times may lose fractional reductions.
                long value = (long)(i64MakeTime * _Agit_Research_Info.fValue);
                temp_i64MakeTime = i64MakeTime - (value - i64MakeTime);
            }
        }

        return temp_i64MakeTime;
    }

    /// <summary>
    /// Same formula as GetAgitItemMakeTime, using the BUILDER_HUT building's second research, and
    /// the result is clamped to zero. Example: 100 with fValue 2.5 gives 100 - 150 = -50, returned
    /// as 0.
    /// </summary>
    public long GetAgitBuildingUpgradeTime(long i64UpgradeTime)
    {
        long temp_i64UpgradeTime = i64UpgradeTime;

        Agit_Building _Agit_Building = GetAgitBuilding((byte)eAGIT_BUILDING_TYPE.BUILDER_HUT);
        if (_Agit_Building != null)
        {
            Int16 i16Research = _Agit_Building._Research[1].i16Research;
            NrTableAgit_Research_Info _Agit_Research_Info = NrTSingleton<TableAgit_Research_Info>.Instance.GetAgit_Research_Info(i16Research);
            if (_Agit_Research_Info != null)
            {
                long value = (long)(i64UpgradeTime * _Agit_Research_Info.fValue);
                temp_i64UpgradeTime = i64UpgradeTime - (value - i64UpgradeTime);

                if (temp_i64UpgradeTime < 0)
                {
                    temp_i64UpgradeTime = 0;
                }
            }
        }

        return temp_i64UpgradeTime;
    }

    /// <summary>
    /// Hero limit = the BASE_MAX_HERO_CNT constant plus the BUILDER_HUT first research value
    /// truncated to int, capped at 100. Example: base 50 and fValue 10.7 give 60.
    /// </summary>
    public int GetMaxHeroCount()
    {
        int maxHeroCount = NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType(eCommonConstantType.BASE_MAX_HERO_CNT);

        Agit_Building _Agit_Building = GetAgitBuilding((byte)eAGIT_BUILDING_TYPE.BUILDER_HUT);
        if (_Agit_Building != null)
        {
            Int16 i16Research = _Agit_Building._Research[0].i16Research;
            NrTableAgit_Research_Info _Agit_Research_Info = NrTSingleton<TableAgit_Research_Info>.Instance.GetAgit_Research_Info(i16Research);
            if (_Agit_Research_Info != null)
            {
                maxHeroCount += (int)_Agit_Research_Info.fValue;
            }
        }

        if (maxHeroCount > 100)
        {
            maxHeroCount = 100;
        }

        return maxHeroCount;
    }

    /// <summary>
    /// True while the hero inventory holds fewer heroes than GetMaxHeroCount allows, so a hero
    /// count at or above the cap returns false.
    /// </summary>
    public bool IsHeroAdd()
    {
        int maxHeroCount = GetMaxHeroCount();

        if (HerosInvetory.GetHeroCount() < maxHeroCount)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Reduces a strategy cost with the TOWER building's first research, using the same (2 -
    /// fValue) formula and zero clamp as the upgrade time.
    /// </summary>
    public long GetAgitStrategyCost(long i64Cost)
    {
        long temp_i64Cost = i64Cost;

        Agit_Building _Agit_Building = GetAgitBuilding((byte)eAGIT_BUILDING_TYPE.TOWER);
        if (_Agit_Building != null)
        {
            Int16 i16Research = _Agit_Building._Research[0].i16Research;
            NrTableAgit_Research_Info _Agit_Research_Info = NrTSingleton<TableAgit_Research_Info>.Instance.GetAgit_Research_Info(i16Research);
            if (_Agit_Research_Info != null)
            {
                long value = (long)(i64Cost * _Agit_Research_Info.fValue);
                temp_i64Cost = i64Cost - (value - i64Cost);

                if (temp_i64Cost < 0)
                {
                    temp_i64Cost = 0;
                }
            }
        }

        return temp_i64Cost;
    }

    /// <summary>
    /// Reduces a strategy time with the TOWER building's second research; same formula and zero
    /// clamp as GetAgitStrategyCost.
    /// </summary>
    public long GetAgitStrategyTime(long i64UpgradeTime)
    {
        long temp_i64UpgradeTime = i64UpgradeTime;

        Agit_Building _Agit_Building = GetAgitBuilding((byte)eAGIT_BUILDING_TYPE.TOWER);
        if (_Agit_Building != null)
        {
            Int16 i16Research = _Agit_Building._Research[1].i16Research;
            NrTableAgit_Research_Info _Agit_Research_Info = NrTSingleton<TableAgit_Research_Info>.Instance.GetAgit_Research_Info(i16Research);
            if (_Agit_Research_Info != null)
            {
                long value = (long)(i64UpgradeTime * _Agit_Research_Info.fValue);
                temp_i64UpgradeTime = i64UpgradeTime - (value - i64UpgradeTime);
                if (temp_i64UpgradeTime < 0)
                {
                    temp_i64UpgradeTime = 0;
                }
            }
        }

        return temp_i64UpgradeTime;
    }

    public void StartAgitWorkSupport()
    {
    }

    /// <summary>
    /// CancelInvoke stops any pending or repeating Invoke of CheckAgitWorkSupport on this
    /// component.
    /// </summary>
    public void EndAgitWorkSupport()
    {
        CancelInvoke("CheckAgitWorkSupport");
    }

    /// <summary>
    /// Sends at most one community support request per call: it scans indices from
    /// m_i32AgitWorkSupportStartIndex up to 59 for the first stored user ID above zero, sends that
    /// index, moves the start index forward by one and returns. When the scan finds no such ID, the
    /// repeating invoke is cancelled.
    /// </summary>
    void CheckAgitWorkSupport()
    {
        long i64UserID = 0;
        for (Int32 i = m_i32AgitWorkSupportStartIndex; i < 60; i++)
        {
            i64UserID = User.Instance.GetAgitWorkCommunity_UserID(i);
            // An ID of zero or less marks an empty entry.
            if (i64UserID <= 0)
            {
                continue;
            }
            Send_GS_AGIT_WORK_COMMUNITY_SUPPORT_REQ(i);
            m_i32AgitWorkSupportStartIndex++;
            return;
        }
        EndAgitWorkSupport();
    }

    /// <summary>
    /// Only the entry's index is sent.
    /// </summary>
    void Send_GS_AGIT_WORK_COMMUNITY_SUPPORT_REQ(Int32 i32Index)
    {
        GS_AGIT_WORK_COMMUNITY_SUPPORT_REQ clMessage = ObjectPools.Acquire<GS_AGIT_WORK_COMMUNITY_SUPPORT_REQ>();
        clMessage.i32Index = i32Index;
        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_AGIT_WORK_COMMUNITY_SUPPORT_REQ, clMessage);
        ObjectPools.Release(clMessage);
    }

    public void StartAgitWorkSupportGet()
    {
    }

    public void EndAgitWorkSupportGet()
    {
        CancelInvoke("CheckAgitWorkSupportGet");
    }

    /// <summary>
    /// Requests collection of community support, but only while the current stage ID equals 8; in
    /// any other stage the call does nothing.
    /// </summary>
    void CheckAgitWorkSupportGet()
    {
        if (StageSystem.GetCurrentStageID() != 8)
        {
            return;
        }
        GS_AGIT_WORK_COMMUNITY_GET_REQ clMessage = ObjectPools.Acquire<GS_AGIT_WORK_COMMUNITY_GET_REQ>();
        // The count field is always sent as 0.
        clMessage.i32Count = 0;
        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_AGIT_WORK_COMMUNITY_GET_REQ, clMessage);
        ObjectPools.Release(clMessage);
    }

    public void StartAgitWorkGet()
    {
    }

    public void EndAgitWorkGet()
    {
        CancelInvoke("CheckAgitWorkGet");
    }

    /// <summary>
    /// Unlike CheckAgitWorkSupportGet, this sends its request with count 0 without any stage check.
    /// </summary>
    void CheckAgitWorkGet()
    {
        GS_AGIT_WORK_GET_REQ clMessage = ObjectPools.Acquire<GS_AGIT_WORK_GET_REQ>();
        clMessage.i32Count = 0;
        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_AGIT_WORK_GET_REQ, clMessage);
        ObjectPools.Release(clMessage);
    }
    #endregion

    /// <summary>
    /// Condition attributes are bit flags in one long: this sets the given bits and leaves the
    /// others unchanged.
    /// </summary>
    public void SetConditionAtb(long i64ConditionAtb)
    {
        m_i64ConditionAtb |= i64ConditionAtb;
    }

    /// <summary>
    /// Clears only the given bits. Example: state 0b0111 with 0b0010 gives 0b0101.
    /// </summary>
    public void DelConditionAtb(long i64ConditionAtb)
    {
        m_i64ConditionAtb &= ~i64ConditionAtb;
    }

    /// <summary>
    /// True if any of the given bits is set, not all of them. Example: state 0b0101 checked with
    /// 0b0110 returns true because bit 0b0100 is shared; a mask of 0 always returns false.
    /// </summary>
    public bool IsConditionAtb(long i64ConditionAtb)
    {
        if (0 == ((long)m_i64ConditionAtb & i64ConditionAtb))
        {
            return false;
        }
        return true;
    }

    public long GetConditionAtb()
    {
        return m_i64ConditionAtb;
    }

    /// <summary>
    /// Returns how much of an item the player holds, resolved in the same order SetItemAddDec uses
    /// for writes: zero for a unique of 0 or less or one missing from the item table, then
    /// action-power attributes, then the fixed uniques for money, hearts, iron and wood, then the
    /// base inventory, and otherwise the item inventory count for that unique.
    /// </summary>
    public long GetItemNum(Int32 i32ItemUnique)
    {
        if (0 >= i32ItemUnique)
        {
            return 0;
        }
        ITEM_INFO _ITEM_INFO = NrTSingleton<ItemManager>.Instance.GetItemInfo(i32ItemUnique);
        if (null == _ITEM_INFO)
        {
            return 0;
        }
        // The action-power attributes are checked in order, so an item carrying more than one of
        // them reports only the first match.
        if (_ITEM_INFO.IsItemAtb((long)eItem_SubType.ACTIONPOWER0))
        {
            return GetActionPower(eACTIONPOWER_TYPE.SCENARIO);
        }
        else if (_ITEM_INFO.IsItemAtb((long)eItem_SubType.ACTIONPOWER1))
        {
            return GetActionPower(eACTIONPOWER_TYPE.RAID);
        }
        else if (_ITEM_INFO.IsItemAtb((long)eItem_SubType.ACTIONPOWER2))
        {
            return GetActionPower(eACTIONPOWER_TYPE.PVP);
        }
        else if (_ITEM_INFO.IsItemAtb((long)eItem_SubType.ACTIONPOWER3))
        {
            return GetActionPower(eACTIONPOWER_TYPE.MAZE);
        }
        else if (_ITEM_INFO.IsItemAtb((long)eItem_SubType.ACTIONPOWER4))
        {
            return GetActionPower(eACTIONPOWER_TYPE.SKILLPOINT);
        }

        switch (i32ItemUnique)
        {
            case (int)eITEM_UNIQUE_TYPE.MONEY: return Money();
            case (int)eITEM_UNIQUE_TYPE.HEAERS: return Hearts;
            case (int)eITEM_UNIQUE_TYPE.AGIT_IRON: return m_Agit.GetIron();
            case (int)eITEM_UNIQUE_TYPE.AGIT_WOOD: return m_Agit.GetWood();
            default:
                if (_ITEM_INFO.IsItemAtb((long)eItem_SubType.AGIT_INVENTORY))
                {
                    // Reads the entry's count directly, so this depends on the base inventory
                    // holding an entry for this unique.
                    return User.Instance.GetAgitInventoryItem(i32ItemUnique).i64ItemNum;
                }
                else if (_ITEM_INFO.IsEquipItem())
                {
                    return User.Instance.ItemInventory.GetItemNumByItemUnique(i32ItemUnique);
                }
                else if (_ITEM_INFO.IsItemAtb((long)eItem_SubType.AGIT_MAKE))
                {
                    return User.Instance.ItemInventory.GetItemNumByItemUnique(i32ItemUnique);
                }
                return User.Instance.ItemInventory.GetItemNumByItemUnique(i32ItemUnique);
        }
    }

    /// <summary>
    /// Applies one item update from the server and returns false only when the unique is missing
    /// from the item table. For money, hearts, iron, wood, action power and friendship points the
    /// item count is the new total, not a change, and it overwrites the stored value. isUpdateNow
    /// controls the lobby UI refresh for money and hearts, and is passed on to the iron and wood
    /// setters.
    /// </summary>
    public bool SetItemAddDec(cl_ITEM_DATA _ITEM_DATA, bool isUpdateNow = true)
    {
        ITEM_INFO _ITEM_INFO = NrTSingleton<ItemManager>.Instance.GetItemInfo(_ITEM_DATA.clItem.i32ItemUnique);
        if (null == _ITEM_INFO)
        {
            Debug.LogError("SetItemAddDec Fail ItemUnique : " + _ITEM_DATA.clItem.i32ItemUnique);
            return false;
        }
        // Mail items are queued in the mail manager with a new-mail notice for their mail type and
        // are not added to any inventory here.
        if (_ITEM_DATA.i16MailType > 0)
        {
            MailManager.AddMailInfo(_ITEM_DATA); //편지받는 컨테이너 등록.메일ID,기간,그리고 발송자(Master Information)
            MailManager.SetNewMailNotify((eMailType)_ITEM_DATA.i16MailType, true);
            return true;
        }
        if (_ITEM_INFO.IsItemAtb((long)eItem_SubType.ACTIONPOWER0))
        {
            // Action-power counts are narrowed to int here and friendship points to short below,
            // so larger values are truncated.
            SetActionPower(eACTIONPOWER_TYPE.SCENARIO, (int)_ITEM_DATA.clItem.i64ItemNum);
            return true;
        }
        else if (_ITEM_INFO.IsItemAtb((long)eItem_SubType.ACTIONPOWER1))
        {
            SetActionPower(eACTIONPOWER_TYPE.RAID, (int)_ITEM_DATA.clItem.i64ItemNum);
            return true;
        }
        else if (_ITEM_INFO.IsItemAtb((long)eItem_SubType.ACTIONPOWER2))
        {
            SetActionPower(eACTIONPOWER_TYPE.PVP, (int)_ITEM_DATA.clItem.i64ItemNum);
            return true;
        }
        else if (_ITEM_INFO.IsItemAtb((long)eItem_SubType.ACTIONPOWER3))
        {
            SetActionPower(eACTIONPOWER_TYPE.MAZE, (int)_ITEM_DATA.clItem.i64ItemNum);
            return true;
        }
        else if (_ITEM_INFO.IsItemAtb((long)eItem_SubType.ACTIONPOWER4))
        {
            SetActionPower(eACTIONPOWER_TYPE.SKILLPOINT, (int)_ITEM_DATA.clItem.i64ItemNum);
            return true;
        }
        else if (_ITEM_INFO.IsItemAtb((long)eItem_SubType.MOD_SHIP_POINT))
        {
            SetFriendshipPoint((short)_ITEM_DATA.clItem.i64ItemNum);
            return true;
        }

        switch (_ITEM_DATA.clItem.i32ItemUnique)
        {
            case (int)eITEM_UNIQUE_TYPE.MONEY:
                {
                    // Only money or hearts that also carry the AGIT attribute are written to the
                    // base item log, as an add or a delete depending on bItemAdd.
                    if (_ITEM_INFO.IsItemAtb((long)eItem_SubType.AGIT))
                    {
                        AddAgitItemLog(_ITEM_DATA.clItem.i32ItemUnique, _ITEM_DATA.clItem.i64ItemNum, (sbyte)(_ITEM_DATA.bItemAdd ? eITEM_ADD_DEL_TYPE.GOLD_ADD : eITEM_ADD_DEL_TYPE.GOLD_DEL));
                    }
                    SetMoney(_ITEM_DATA.clItem.i64ItemNum, isUpdateNow);
                    return true;
                }
            case (int)eITEM_UNIQUE_TYPE.HEAERS:
                {
                    if (_ITEM_INFO.IsItemAtb((long)eItem_SubType.AGIT))
                    {
                        AddAgitItemLog(_ITEM_DATA.clItem.i32ItemUnique, _ITEM_DATA.clItem.i64ItemNum, (sbyte)(_ITEM_DATA.bItemAdd ? eITEM_ADD_DEL_TYPE.HEART_ADD : eITEM_ADD_DEL_TYPE.HEART_DEL));
                    }
                    SetHearts(_ITEM_DATA.clItem.i64ItemNum, isUpdateNow);
                    return true;
                }
            case (int)eITEM_UNIQUE_TYPE.AGIT_IRON:
                {
                    SetAgitIron(_ITEM_DATA.clItem.i64ItemNum, isUpdateNow);
                    return true;
                }
            case (int)eITEM_UNIQUE_TYPE.AGIT_WOOD:
                {
                    SetAgitWood(_ITEM_DATA.clItem.i64ItemNum, isUpdateNow);
                    return true;
                }
            default:
                if (_ITEM_INFO.IsItemAtb((long)eItem_SubType.AGIT_INVENTORY))
                {
                    // Base-inventory items replace the stored count and state attribute for that
                    // unique.
                    Instance.SetAgitInventoryItem(_ITEM_DATA.clItem.i32ItemUnique, _ITEM_DATA.clItem.i64ItemNum, _ITEM_DATA.clItem.i64StateAtb);
                }
                else if (_ITEM_INFO.eItemType != eItem_Type.RUNE)
                {
                    // bItemAdd decides between adding the item as new and setting the count of an
                    // existing item located by its ID, position type and position.
                    if (_ITEM_DATA.bItemAdd)
                    {
                        Instance.ItemInventory.AddItem(_ITEM_DATA.clItem);
                        if (_ITEM_INFO.IsEquipItem())
                        {
                            // Equipment gains go through the recommendation check, and the lobby
                            // main form, if open, refreshes its new-item marker.
                            AddItemRecommend(_ITEM_DATA.clItem, _ITEM_INFO, true);
                        }
                        UILobbyMain _UILobbyMain = UIFormManager.Instance.FindUIForm<UILobbyMain>("Lobby_Main3");
                        if (null != _UILobbyMain)
                        {
                            _UILobbyMain.SetInvenNotify(User.Instance.ItemInventory.CheckNewAddItem());
                        }
                    }
                    else
                    {
                        Instance.ItemInventory.SetItemNum(_ITEM_DATA.clItem.i64ItemID, (eITEM_POSTYPE)_ITEM_DATA.clItem.i16PosType, _ITEM_DATA.clItem.i16ItemPos, _ITEM_DATA.clItem.i64ItemNum);
                    }

                    // PVP points live in the item inventory, so the user info form is refreshed
                    // here rather than through a setter.
                    if (_ITEM_DATA.clItem.i32ItemUnique == ResultItem.ResultItem_PVPPoint)
                    {
                        UILobbyUserInfo userInfo = UIFormManager.Instance.FindUIForm<UILobbyUserInfo>("Lobby_UserInfo");
                        if (null != userInfo)
                        {
                            userInfo.RenewalUserMoney(UILobbyUserInfo.eResourceType.PVPPoint);
                        }
                    }
                }
                else
                {
                    // Runes go to the rune inventory; the slot field carries the rune type. The
                    // pooled info object is released straight after AddRuneInvenInfo returns.
                    clRUNE_INFO temp_clRUNE_INFO = ObjectPools.Acquire<clRUNE_INFO>();
                    temp_clRUNE_INFO.eRuneType = (Teldetec.COMMON.COMMON_Type.eRUNETYPE)_ITEM_DATA.ItemIvnSlot;
                    temp_clRUNE_INFO.i32RuneUnique = _ITEM_DATA.clItem.i32ItemUnique;
                    temp_clRUNE_INFO.i64RuneNum = _ITEM_DATA.clItem.i64ItemNum;
                    temp_clRUNE_INFO.i64StateAtb = _ITEM_DATA.clItem.i64StateAtb;
                    Instance.RuneInventory.AddRuneInvenInfo(temp_clRUNE_INFO);
                    ObjectPools.Release(temp_clRUNE_INFO);
                }
                return true;
        }
    }

    /// <summary>
    /// Same routing as the other SetItemAddDec overload, but also reports the count held before the
    /// update and the difference to the new total through the ref arguments. Example: money 500 and
    /// a packet count of 800 give i64CurItemNum 500 and i64AddItemNum 300, and money becomes 800.
    /// For mail, action power and friendship items the ref arguments are left as passed in. This
    /// overload skips the new-mail notice, the base item log, the lobby inventory marker and the
    /// PVP point refresh, and it always refreshes the money and hearts UI.
    /// </summary>
    public bool SetItemAddDec(cl_ITEM_DATA _ITEM_DATA, ref long i64CurItemNum, ref long i64AddItemNum)
    {
        ITEM_INFO _ITEM_INFO = NrTSingleton<ItemManager>.Instance.GetItemInfo(_ITEM_DATA.clItem.i32ItemUnique);
        if (null == _ITEM_INFO)
        {
            Debug.LogError("SetItemAddDec Fail ItemUnique : " + _ITEM_DATA.clItem.i32ItemUnique);
            return false;
        }
        if (_ITEM_DATA.i16MailType > 0)
        {
            MailManager.AddMailInfo(_ITEM_DATA); //편지받는 컨테이너 등록.메일ID,기간,그리고 발송자(Master Information)
            return true;
        }
        if (_ITEM_INFO.IsItemAtb((long)eItem_SubType.ACTIONPOWER0))
        {
            SetActionPower(eACTIONPOWER_TYPE.SCENARIO, (int)_ITEM_DATA.clItem.i64ItemNum);
            return true;
        }
        else if (_ITEM_INFO.IsItemAtb((long)eItem_SubType.ACTIONPOWER1))
        {
            SetActionPower(eACTIONPOWER_TYPE.RAID, (int)_ITEM_DATA.clItem.i64ItemNum);
            return true;
        }
        else if (_ITEM_INFO.IsItemAtb((long)eItem_SubType.ACTIONPOWER2))
        {
            SetActionPower(eACTIONPOWER_TYPE.PVP, (int)_ITEM_DATA.clItem.i64ItemNum);
            return true;
        }
        else if (_ITEM_INFO.IsItemAtb((long)eItem_SubType.ACTIONPOWER3))
        {
            SetActionPower(eACTIONPOWER_TYPE.MAZE, (int)_ITEM_DATA.clItem.i64ItemNum);
            return true;
        }
        else if (_ITEM_INFO.IsItemAtb((long)eItem_SubType.ACTIONPOWER4))
        {
            SetActionPower(eACTIONPOWER_TYPE.SKILLPOINT, (int)_ITEM_DATA.clItem.i64ItemNum);
            return true;
        }
        else if (_ITEM_INFO.IsItemAtb((long)eItem_SubType.MOD_SHIP_POINT))
        {
            SetFriendshipPoint((short)_ITEM_DATA.clItem.i64ItemNum);
            return true;
        }

        switch (_ITEM_DATA.clItem.i32ItemUnique)
        {
            case (int)eITEM_UNIQUE_TYPE.MONEY:
                {
                    i64CurItemNum = m_Money;                             // 원본값
                    i64AddItemNum = _ITEM_DATA.clItem.i64ItemNum - i64CurItemNum;   // 차이값 계산

                    SetMoney(_ITEM_DATA.clItem.i64ItemNum);
                    return true;
                }
            case (int)eITEM_UNIQUE_TYPE.HEAERS:
                {
                    i64CurItemNum = Hearts;
                    i64AddItemNum = _ITEM_DATA.clItem.i64ItemNum - i64CurItemNum;

                    SetHearts(_ITEM_DATA.clItem.i64ItemNum);
                    return true;
                }
            case (int)eITEM_UNIQUE_TYPE.AGIT_IRON:
                {
                    i64CurItemNum = GetAgitIron();
                    i64AddItemNum = _ITEM_DATA.clItem.i64ItemNum - i64CurItemNum;   // 차이값 계산

                    SetAgitIron(_ITEM_DATA.clItem.i64ItemNum);
                    return true;
                }

            case (int)eITEM_UNIQUE_TYPE.AGIT_WOOD:
                {
                    i64CurItemNum = GetAgitWood();
                    i64AddItemNum = _ITEM_DATA.clItem.i64ItemNum - i64CurItemNum;

                    SetAgitWood(_ITEM_DATA.clItem.i64ItemNum);
                    return true;
                }

            default:
                if (_ITEM_INFO.IsItemAtb((long)eItem_SubType.AGIT_INVENTORY))
                {
                    i64CurItemNum = Instance.GetAgitInventoryItemNum(_ITEM_DATA.clItem.i32ItemUnique);
                    i64AddItemNum = _ITEM_DATA.clItem.i64ItemNum - i64CurItemNum;

                    Instance.SetAgitInventoryItem(_ITEM_DATA.clItem.i32ItemUnique, _ITEM_DATA.clItem.i64ItemNum, _ITEM_DATA.clItem.i64StateAtb);
                }
                else if (_ITEM_INFO.eItemType != eItem_Type.RUNE)
                {
                    // The current count is looked up by position type and item ID, while the rune
                    // branch below looks up by unique.
                    i64CurItemNum = Instance.ItemInventory.GetItemNumByItemPosTypeItemID(_ITEM_DATA.clItem.i16PosType, _ITEM_DATA.clItem.i64ItemID);
                    i64AddItemNum = _ITEM_DATA.clItem.i64ItemNum - i64CurItemNum;

                    if (_ITEM_DATA.bItemAdd)
                    {
                        Instance.ItemInventory.AddItem(_ITEM_DATA.clItem);
                        if (_ITEM_INFO.IsEquipItem())
                        {
                            AddItemRecommend(_ITEM_DATA.clItem, _ITEM_INFO, true);
                        }
                    }
                    else
                    {
                        Instance.ItemInventory.SetItemNum(_ITEM_DATA.clItem.i64ItemID, (eITEM_POSTYPE)_ITEM_DATA.clItem.i16PosType, _ITEM_DATA.clItem.i16ItemPos, _ITEM_DATA.clItem.i64ItemNum);
                    }
                }
                else
                {
                    i64CurItemNum = Instance.RuneInventory.GetRuneInvenNum(_ITEM_DATA.clItem.i32ItemUnique);
                    i64AddItemNum = _ITEM_DATA.clItem.i64ItemNum - i64CurItemNum;

                    clRUNE_INFO temp_clRUNE_INFO = ObjectPools.Acquire<clRUNE_INFO>();
                    temp_clRUNE_INFO.eRuneType = (Teldetec.COMMON.COMMON_Type.eRUNETYPE)_ITEM_DATA.ItemIvnSlot;
                    temp_clRUNE_INFO.i32RuneUnique = _ITEM_DATA.clItem.i32ItemUnique;
                    temp_clRUNE_INFO.i64RuneNum = _ITEM_DATA.clItem.i64ItemNum;
                    temp_clRUNE_INFO.i64StateAtb = _ITEM_DATA.clItem.i64StateAtb;
                    Instance.RuneInventory.AddRuneInvenInfo(temp_clRUNE_INFO);
                    ObjectPools.Release(temp_clRUNE_INFO);
                }
                return true;
        }
    }

    /// <summary>
    /// Stores the absolute gold amount and, when asked, refreshes the gold display if the user info
    /// form is open; nothing happens to the UI when the form is not found.
    /// </summary>
    public void SetMoney(long Money, bool isUpdateNow = true)
    {
        m_Money = Money;

        if (isUpdateNow)
        {
            UILobbyUserInfo userInfo = UIFormManager.Instance.FindUIForm<UILobbyUserInfo>("Lobby_UserInfo");
            if (null != userInfo)
            {
                userInfo.RenewalUserMoney(UILobbyUserInfo.eResourceType.Gold, true);
            }
        }
    }

    /// <summary>
    /// Same as SetMoney, for hearts.
    /// </summary>
    public void SetHearts(long i64Hearts, bool isUpdateNow = true)
    {
        m_i64Hearts = i64Hearts;

        if (isUpdateNow)
        {
            UILobbyUserInfo userInfo = UIFormManager.Instance.FindUIForm<UILobbyUserInfo>("Lobby_UserInfo");
            if (null != userInfo)
            {
                userInfo.RenewalUserMoney(UILobbyUserInfo.eResourceType.Hearts, true);
            }
        }
    }

    /// <summary>
    /// The data is passed to Add on the stored roulette object rather than replacing it, so
    /// GetRouletteData returns that same object.
    /// </summary>
    public void SetRouletteData(clROULETTE_DATA clRouletteData)
    {
        m_RouletteData.Add(clRouletteData);
    }

    public clROULETTE_DATA GetRouletteData()
    {
        return m_RouletteData;
    }

    /// <summary>
    /// Writes the point value to the friend manager and, when asked, refreshes the friend point
    /// display if the user info form is open.
    /// </summary>
    public void SetFriendshipPoint(short i16FriendshipPoint, bool isUpdateNow = true)
    {
        FriendManager.SetFriendShipPoint(i16FriendshipPoint);

        if (isUpdateNow)
        {
            UILobbyUserInfo userInfo = UIFormManager.Instance.FindUIForm<UILobbyUserInfo>("Lobby_UserInfo");
            if (null != userInfo)
            {
                userInfo.RenewalUserMoney(UILobbyUserInfo.eResourceType.FriendPoint, true);
            }
        }
    }
}
