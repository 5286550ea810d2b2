/*
 * Holds the client-side copy of one agit: iron and wood, per-building data and packet cool times,
 * an item inventory, make skills, item-make slots, strategy data and options, work timers and
 * support user IDs. The constructor allocates every slot once, and Init resets them all in place
 * through OnAcquire. The setters copy incoming data field by field into the existing slot picked
 * by its type or index, so caller objects are never stored. Getters return the live slot objects
 * and arrays, so changes made through them change the Agit. Work entries are found through
 * COMMON_Type mapping functions and then bounds-checked, and the Is... methods judge progress from
 * the stored completion time.
 */
using System;
using Teldetec.COMMON;

public class Agit
{
    private long i64Iron;
    private long i64Wood;

    /// <summary>
    /// One building object per building type, indexed by the type value.
    /// </summary>
    private Agit_Building[] m_Buiding = new Agit_Building[(byte)Teldetec.COMMON.COMMON_Type.BUILDING_Type.ARRAY_MAX];
    /// <summary>
    /// Per building type, a cool time value that is stored and returned unchanged; its index
    /// matches m_Buiding.
    /// </summary>
    private long[] i64SendPacketCoolTime = new long[(byte)Teldetec.COMMON.COMMON_Type.BUILDING_Type.ARRAY_MAX];
    private Agit_Inventory_Item[] m_InventoryItem = new Agit_Inventory_Item[(int)Teldetec.COMMON.COMMON_Type.DB_AGIT_CNT.AGIT_INVENTORY_MAX];
    private Agit_Make_Skill[] m_Agit_Make_Skill = new Agit_Make_Skill[(byte)Teldetec.COMMON.COMMON_Type.MAKESKILL_Type.ARRAY_MAX];
    private Agit_Item_Make[] m_Agit_Item_Make = new Agit_Item_Make[(byte)Teldetec.COMMON.COMMON_Type.ITEM_MAKE.ARRAY_MAX];

    private Agit_Strategy_Data[] m_Agit_Strategy = new Agit_Strategy_Data[(byte)Teldetec.COMMON.COMMON_Type.STRATEGY_Type.ARRAY_MAX];
    private cl_ITEM_OPTION[] m_Agit_Strategy_Option = new cl_ITEM_OPTION[(byte)Teldetec.COMMON.COMMON_Type.STRATEGY_Type.ARRAY_MAX];

    private Agit_Work_Data[] m_Agit_Work = new Agit_Work_Data[(byte)Teldetec.COMMON.COMMON_Type.AGIT_WORK_Type.ARRAY_MAX];

    /// <summary>
    /// Support user IDs; a value of 0 or less marks an empty entry.
    /// </summary>
    private long[] m_i64AgitWorkCommunity_UserID = new long[(int)Teldetec.COMMON.COMMON_Type.SUPPORT.MAX_SUPPORT_CNT];

    /// <summary>
    /// Allocates one object per slot, so Init and every setter can work on existing instances
    /// without null checks.
    /// </summary>
    public Agit()
    {
        int i = 0;

        for (i = 0; i < (byte)Teldetec.COMMON.COMMON_Type.BUILDING_Type.ARRAY_MAX; ++i)
        {
            m_Buiding[i] = new Agit_Building();
            i64SendPacketCoolTime[i] = 0;
        }

        for (i = 0; i < (int)Teldetec.COMMON.COMMON_Type.DB_AGIT_CNT.AGIT_INVENTORY_MAX; ++i)
        {
            m_InventoryItem[i] = new Agit_Inventory_Item();
        }

        for (i = 0; i < (byte)Teldetec.COMMON.COMMON_Type.MAKESKILL_Type.ARRAY_MAX; ++i)
        {
            m_Agit_Make_Skill[i] = new Agit_Make_Skill();
        }

        for (i = 0; i < (byte)Teldetec.COMMON.COMMON_Type.ITEM_MAKE.ARRAY_MAX; ++i)
        {
            m_Agit_Item_Make[i] = new Agit_Item_Make();
        }

        for (i = 0; i < (byte)Teldetec.COMMON.COMMON_Type.STRATEGY_Type.ARRAY_MAX; ++i)
        {
            m_Agit_Strategy[i] = new Agit_Strategy_Data();
            m_Agit_Strategy_Option[i] = new cl_ITEM_OPTION();
        }

        for (i = 0; i < (byte)Teldetec.COMMON.COMMON_Type.AGIT_WORK_Type.ARRAY_MAX; ++i)
        {
            m_Agit_Work[i] = new Agit_Work_Data();
        }

        for (i = 0; i < (int)Teldetec.COMMON.COMMON_Type.SUPPORT.MAX_SUPPORT_CNT; ++i)
        {
            m_i64AgitWorkCommunity_UserID[i] = 0;
        }
    }

    /// <summary>
    /// Resets every slot in place through OnAcquire and zeroes resources, cool times and support
    /// IDs. The instances stay the same, so references handed out earlier stay valid but now read
    /// as empty.
    /// </summary>
    public void Init()
    {
        int i = 0;

        for (i = 0; i < (byte)Teldetec.COMMON.COMMON_Type.BUILDING_Type.ARRAY_MAX; ++i)
        {
            m_Buiding[i].OnAcquire();
            i64SendPacketCoolTime[i] = 0;
        }

        i64Iron = 0;
        i64Wood = 0;

        for (i = 0; i < (int)Teldetec.COMMON.COMMON_Type.DB_AGIT_CNT.AGIT_INVENTORY_MAX; ++i)
        {
            m_InventoryItem[i].OnAcquire();
        }

        for (i = 0; i < (byte)Teldetec.COMMON.COMMON_Type.MAKESKILL_Type.ARRAY_MAX; ++i)
        {
            m_Agit_Make_Skill[i].OnAcquire();
        }

        for (i = 0; i < (byte)Teldetec.COMMON.COMMON_Type.ITEM_MAKE.ARRAY_MAX; ++i)
        {
            m_Agit_Item_Make[i].OnAcquire();
        }

        for (i = 0; i < (byte)Teldetec.COMMON.COMMON_Type.STRATEGY_Type.ARRAY_MAX; ++i)
        {
            m_Agit_Strategy[i].OnAcquire();
            m_Agit_Strategy_Option[i].OnAcquire();
        }

        for (i = 0; i < (byte)Teldetec.COMMON.COMMON_Type.AGIT_WORK_Type.ARRAY_MAX; ++i)
        {
            m_Agit_Work[i].OnAcquire();
        }

        for (i = 0; i < (int)Teldetec.COMMON.COMMON_Type.SUPPORT.MAX_SUPPORT_CNT; ++i)
        {
            m_i64AgitWorkCommunity_UserID[i] = 0;
        }
    }

    public void SetAgitBuding(Agit_Building _Agit_Building)
    {
        // Building types at or below NONE and at or past ARRAY_MAX are ignored, so the NONE slot
        // is never filled through this path.
        if ((_Agit_Building.byBuildingType <= (byte)Teldetec.COMMON.COMMON_Type.BUILDING_Type.NONE) || (_Agit_Building.byBuildingType >= (byte)Teldetec.COMMON.COMMON_Type.BUILDING_Type.ARRAY_MAX))
        {
            return;
        }

        // Copies into the slot for the building's own type instead of storing the argument.
        m_Buiding[_Agit_Building.byBuildingType].Add(_Agit_Building);
    }

    public Agit_Building GetAgitBuilding(byte byBuildingType)
    {
        // Returns null for the NONE type and for out-of-range types, so callers must check for
        // null.
        if ((byBuildingType <= (byte)Teldetec.COMMON.COMMON_Type.BUILDING_Type.NONE) || (byBuildingType >= (byte)Teldetec.COMMON.COMMON_Type.BUILDING_Type.ARRAY_MAX))
        {
            return null;
        }

        return m_Buiding[byBuildingType];
    }

    public void SetAgitBuildingSendPacketCoolTime(byte byBuildingType, long coolTime)
    {
        if ((byBuildingType <= (byte)Teldetec.COMMON.COMMON_Type.BUILDING_Type.NONE) || (byBuildingType >= (byte)Teldetec.COMMON.COMMON_Type.BUILDING_Type.ARRAY_MAX))
        {
            return;
        }

        i64SendPacketCoolTime[byBuildingType] = coolTime;
    }

    public long GetAgitBuildingSendPacketCoolTime(byte byBuildingType)
    {
        // Out-of-range types read as a cool time of 0.
        if ((byBuildingType <= (byte)Teldetec.COMMON.COMMON_Type.BUILDING_Type.NONE) || (byBuildingType >= (byte)Teldetec.COMMON.COMMON_Type.BUILDING_Type.ARRAY_MAX))
        {
            return 0;
        }

        return i64SendPacketCoolTime[byBuildingType];
    }

    public void SetIron(long _i64Iron)
    {
        i64Iron = _i64Iron;
    }

    public long GetIron()
    {
        return i64Iron;
    }

    public void SetWood(long _i64Wood)
    {
        i64Wood = _i64Wood;
    }

    public long GetWood()
    {
        return i64Wood;
    }
    
    /// <summary>
    /// Upserts by item unique. It first overwrites a slot that already holds the same positive
    /// unique; otherwise it fills the first slot whose unique is 0 or less. Example with slot
    /// uniques 5, 0, 7: setting 7 overwrites the third slot, and setting 9 fills the second. When
    /// every slot holds another item, the call does nothing.
    /// </summary>
    public void SetAgitInventoryItem(Agit_Inventory_Item _Agit_Inventory_Item)
    {
        int i = 0;

        for (i = 0; i < (int)Teldetec.COMMON.COMMON_Type.DB_AGIT_CNT.AGIT_INVENTORY_MAX; ++i)
        {
            // Empty slots are skipped here, so an incoming unique of 0 or less never matches; such
            // an item goes to an empty slot and leaves it reading as empty.
            if (m_InventoryItem[i].i32ItemUnique <= 0)
            {
                continue;
            }

            if (m_InventoryItem[i].i32ItemUnique != _Agit_Inventory_Item.i32ItemUnique)
            {
                continue;
            }

            m_InventoryItem[i].Add(_Agit_Inventory_Item);
            return;
        }

        // This second pass runs only when no occupied slot matched.
        for (i = 0; i < (int)Teldetec.COMMON.COMMON_Type.DB_AGIT_CNT.AGIT_INVENTORY_MAX; ++i)
        {
            if (m_InventoryItem[i].i32ItemUnique > 0)
            {
                continue;
            }

            m_InventoryItem[i].Add(_Agit_Inventory_Item);
            return;
        }
    }

    /// <summary>
    /// Same two-pass upsert as the overload above, but takes the fields directly.
    /// </summary>
    public void SetAgitInventoryItem(int i32ItemUnique, long i64ItemNum, long i64StateAtb)
    {
        int i = 0;

        for (i = 0; i < (int)Teldetec.COMMON.COMMON_Type.DB_AGIT_CNT.AGIT_INVENTORY_MAX; ++i)
        {
            if (m_InventoryItem[i].i32ItemUnique <= 0)
            {
                continue;
            }

            if (m_InventoryItem[i].i32ItemUnique != i32ItemUnique)
            {
                continue;
            }

            m_InventoryItem[i].Add(i32ItemUnique, i64ItemNum, i64StateAtb);
            return;
        }

        for (i = 0; i < (int)Teldetec.COMMON.COMMON_Type.DB_AGIT_CNT.AGIT_INVENTORY_MAX; ++i)
        {
            if (m_InventoryItem[i].i32ItemUnique > 0)
            {
                continue;
            }

            m_InventoryItem[i].Add(i32ItemUnique, i64ItemNum, i64StateAtb);
            return;
        }
    }

    /// <summary>
    /// Updates only an existing slot; an unknown unique is ignored.
    /// </summary>
    public void SetAgitInventoryItemNum(int i32ItemUnique, long i64ItemNum)
    {
        int i = 0;

        for (i = 0; i < (int)Teldetec.COMMON.COMMON_Type.DB_AGIT_CNT.AGIT_INVENTORY_MAX; ++i)
        {
            if (m_InventoryItem[i].i32ItemUnique <= 0)
            {
                continue;
            }

            if (m_InventoryItem[i].i32ItemUnique != i32ItemUnique)
            {
                continue;
            }

            // A count of 0 or less clears the whole slot, freeing it for the next insert.
            if (i64ItemNum <= 0)
            {
                m_InventoryItem[i].OnAcquire();
            }
            else
            {
                m_InventoryItem[i].i64ItemNum = i64ItemNum;
            }

            return;
        }
    }

    /// <summary>
    /// Linear search over occupied slots; returns the live slot, or null for a non-positive or
    /// absent unique.
    /// </summary>
    public Agit_Inventory_Item GetAgitInventoryItem(int i32ItemUnique)
    {
        if (i32ItemUnique <= 0)
        {
            return null;
        }

        for (int i = 0; i < (int)Teldetec.COMMON.COMMON_Type.DB_AGIT_CNT.AGIT_INVENTORY_MAX; ++i)
        {
            if (m_InventoryItem[i].i32ItemUnique <= 0)
            {
                continue;
            }

            if (m_InventoryItem[i].i32ItemUnique != i32ItemUnique)
            {
                continue;
            }

            return m_InventoryItem[i];
        }
        return null;
    }

    /// <summary>
    /// Returns the internal array, including empty slots whose unique is 0 or less.
    /// </summary>
    public Agit_Inventory_Item[] GetAgitAllInventoryItem()
    {
        return m_InventoryItem;
    }

    /// <summary>
    /// Returns 0 both when the item is absent and when its stored count is 0.
    /// </summary>
    public long GetAgitInventoryItemNum(int i32ItemUnique)
    {
        if (i32ItemUnique <= 0)
        {
            return 0;
        }

        for (int i = 0; i < (int)Teldetec.COMMON.COMMON_Type.DB_AGIT_CNT.AGIT_INVENTORY_MAX; ++i)
        {
            if (m_InventoryItem[i].i32ItemUnique <= 0)
            {
                continue;
            }

            if (m_InventoryItem[i].i32ItemUnique != i32ItemUnique)
            {
                continue;
            }

            return m_InventoryItem[i].i64ItemNum;
        }
        return 0;
    }

    public void SetAgitMakeSkill(Agit_Make_Skill _Agit_Make_Skill)
    {
        // As with buildings, the NONE type is rejected here.
        if ((_Agit_Make_Skill.byMakeSkillType <= (byte)Teldetec.COMMON.COMMON_Type.MAKESKILL_Type.NONE) || (_Agit_Make_Skill.byMakeSkillType >= (byte)Teldetec.COMMON.COMMON_Type.MAKESKILL_Type.ARRAY_MAX))
        {
            return;
        }

        m_Agit_Make_Skill[_Agit_Make_Skill.byMakeSkillType].Add(_Agit_Make_Skill);
    }

    public Agit_Make_Skill GetAgitMakeSkill(byte byMakeSkillType)
    {
        if ((byMakeSkillType <= (byte)Teldetec.COMMON.COMMON_Type.MAKESKILL_Type.NONE) || (byMakeSkillType >= (byte)Teldetec.COMMON.COMMON_Type.MAKESKILL_Type.ARRAY_MAX))
        {
            return null;
        }

        return m_Agit_Make_Skill[byMakeSkillType];
    }

    public void SetAgitItemMake(Agit_Item_Make _Agit_Item_Make)
    {
        // Unlike buildings, the NONE slot index is accepted, but entries with a unique of 0 or
        // less are ignored, so this setter cannot clear a slot.
        if ((_Agit_Item_Make.bySlotIndex < (byte)Teldetec.COMMON.COMMON_Type.ITEM_MAKE.NONE) || (_Agit_Item_Make.bySlotIndex >= (byte)Teldetec.COMMON.COMMON_Type.ITEM_MAKE.ARRAY_MAX) || (_Agit_Item_Make.i32ItemUnique <= 0))
        {
            return;
        }

        m_Agit_Item_Make[_Agit_Item_Make.bySlotIndex].Add(_Agit_Item_Make);
    }

    public Agit_Item_Make GetAgitItemMake(byte bySlotIndex)
    {
        if ((bySlotIndex < (byte)Teldetec.COMMON.COMMON_Type.ITEM_MAKE.NONE) || (bySlotIndex >= (byte)Teldetec.COMMON.COMMON_Type.ITEM_MAKE.ARRAY_MAX))
        {
            return null;
        }

        return m_Agit_Item_Make[bySlotIndex];
    }

    public void SetAgitStrategyData(Agit_Strategy_Data _Agit_Strategy_Data)
    {
        // The NONE option value is accepted as an index here.
        if ((_Agit_Strategy_Data.byAgitStrategyOption < (byte)Teldetec.COMMON.COMMON_Type.STRATEGY_Type.NONE) || (_Agit_Strategy_Data.byAgitStrategyOption >= (byte)Teldetec.COMMON.COMMON_Type.STRATEGY_Type.ARRAY_MAX))
        {
            return;
        }

        m_Agit_Strategy[_Agit_Strategy_Data.byAgitStrategyOption].Add(_Agit_Strategy_Data);
    }

    public Agit_Strategy_Data GetAgitStrategyData(byte byAgitStrategyOption)
    {
        if ((byAgitStrategyOption < (byte)Teldetec.COMMON.COMMON_Type.STRATEGY_Type.NONE) || (byAgitStrategyOption >= (byte)Teldetec.COMMON.COMMON_Type.STRATEGY_Type.ARRAY_MAX))
        {
            return null;
        }

        return m_Agit_Strategy[byAgitStrategyOption];
    }

    /// <summary>
    /// Resets only the option objects; the strategy data entries keep their values.
    /// </summary>
    public void InitAgitStrategyOption()
    {
        for (int i = 0; i < (byte)Teldetec.COMMON.COMMON_Type.STRATEGY_Type.ARRAY_MAX; ++i)
        {
            m_Agit_Strategy_Option[i].OnAcquire();
        }
    }

    public cl_ITEM_OPTION GetAgitStrategyOption(byte byAgitStrategyOption)
    {
        if ((byAgitStrategyOption < (byte)Teldetec.COMMON.COMMON_Type.STRATEGY_Type.NONE) || (byAgitStrategyOption >= (byte)Teldetec.COMMON.COMMON_Type.STRATEGY_Type.ARRAY_MAX))
        {
            return null;
        }

        return m_Agit_Strategy_Option[byAgitStrategyOption];
    }

    /// <summary>
    /// Returns the internal array, so writes through it change the Agit.
    /// </summary>
    public cl_ITEM_OPTION[] GetAgitStrategyOptionArray()
    {
        return m_Agit_Strategy_Option;
    }

    public void SetAgitWorkData(Agit_Work_Data _Agit_Work_Data)
    {
        // NONE is a valid work type index here, unlike the building and make skill checks.
        if ((_Agit_Work_Data.byWorkType < (Byte)Teldetec.COMMON.COMMON_Type.AGIT_WORK_Type.NONE) || (_Agit_Work_Data.byWorkType >= (byte)Teldetec.COMMON.COMMON_Type.AGIT_WORK_Type.ARRAY_MAX))
        {
            return;
        }

        m_Agit_Work[_Agit_Work_Data.byWorkType].Add(_Agit_Work_Data);
    }

    /// <summary>
    /// Clears one work entry, setting its completion time to 0, which the Is... checks read as
    /// idle.
    /// </summary>
    public void InitAgitWorkData(byte byWorkType)
    {
        if ((byWorkType < (Byte)Teldetec.COMMON.COMMON_Type.AGIT_WORK_Type.NONE) || (byWorkType >= (byte)Teldetec.COMMON.COMMON_Type.AGIT_WORK_Type.ARRAY_MAX))
        {
            return;
        }

        m_Agit_Work[byWorkType].OnAcquire();
    }

    public Agit_Work_Data GetAgitWorkData(byte byWorkType)
    {
        if ((byWorkType < (Byte)Teldetec.COMMON.COMMON_Type.AGIT_WORK_Type.NONE) || (byWorkType >= (byte)Teldetec.COMMON.COMMON_Type.AGIT_WORK_Type.ARRAY_MAX))
        {
            return null;
        }

        return m_Agit_Work[byWorkType];
    }

    /// <summary>
    /// Maps the building type to its upgrade work type; a mapped value outside the work array
    /// yields null through GetAgitWorkData.
    /// </summary>
    public Agit_Work_Data GetAgitWorkDataByUpgrade(byte byBuildingType)
    {
        byte byWorkType = COMMON_Type.GetAgitWorkTypeByBuildingType(byBuildingType);
        return GetAgitWorkData(byWorkType);
    }

    /// <summary>
    /// Same lookup pattern, keyed by both building and research type.
    /// </summary>
    public Agit_Work_Data GetAgitWorkDataByResearch(byte byBuildingType, byte byResearchType)
    {
        byte byWorkType = COMMON_Type.GetAgitWorkTypeByResearchType(byBuildingType, byResearchType);
        return GetAgitWorkData(byWorkType);
    }

    public Agit_Work_Data GetAgitWorkDataByMakeSkill(byte byMakeSkillType)
    {
        byte byWorkType = COMMON_Type.GetAgitWorkTypeByMakeSkillType(byMakeSkillType);
        return GetAgitWorkData(byWorkType);
    }

    public Agit_Work_Data GetAgitWorkDataBySlotIndex(byte bySlotIndex)
    {
        byte byWorkType = COMMON_Type.GetAgitWorkTypeBySlotIndex(bySlotIndex);
        return GetAgitWorkData(byWorkType);
    }

    public Agit_Work_Data GetAgitWorkDataByStrategy(byte byAgitStrategyOption)
    {
        byte byWorkType = COMMON_Type.GetAgitWorkTypeByStrategy(byAgitStrategyOption);
        return GetAgitWorkData(byWorkType);
    }

    /// <summary>
    /// True when any research work of this building has a positive completion time; research types
    /// whose mapped entry is null are skipped.
    /// </summary>
    public bool IsAgitResearchUpgrade(byte byBuildingType)
    {
        Agit_Work_Data outAgit_Work_Data = null;

        for (byte i = (byte)COMMON_Type.BUILDING_RESEARCH_Type.NONE; i < (byte)COMMON_Type.BUILDING_RESEARCH_Type.ARRAY_MAX; ++i)
        {
            outAgit_Work_Data = GetAgitWorkDataByResearch(byBuildingType, i);

            if (outAgit_Work_Data == null)
            {
                continue;
            }

            // A completion time of 0 or less means no work is running in that entry.
            if (outAgit_Work_Data.i64CompleteTime <= 0)
            {
                continue;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Reports only that an upgrade has a completion time set; IsAgitCompleteBuildingUpgrade checks
    /// whether it has already finished.
    /// </summary>
    public bool IsAgitBuildingUpgrading(byte byBuildingType)
    {
        Agit_Work_Data outAgit_Work_Data = GetAgitWorkDataByUpgrade(byBuildingType);

        if (outAgit_Work_Data == null)
        {
            return false;
        }

        if (outAgit_Work_Data.i64CompleteTime <= 0)
        {
            return false;
        }

        return true;
    }

    public bool IsAgitCompleteBuildingUpgrade(byte byBuildingType)
    {
        Agit_Work_Data outAgit_Work_Data = GetAgitWorkDataByUpgrade(byBuildingType);

        if (outAgit_Work_Data == null)
        {
            return false;
        }

        if (outAgit_Work_Data.i64CompleteTime <= 0)
        {
            return false;
        }

        // Compares against COMMON_Type's corrected current time in seconds.
        Int64 i64CurTimeSec = COMMON_Type.GetCorrectTimeSec();

        // Example: a completion time of 1000 against a current time of 1200 returns true, and
        // against 900 returns false.
        if (outAgit_Work_Data.i64CompleteTime <= i64CurTimeSec)
        {
            return true;   //     건설중 아님
        }

        return false;
    }

    /// <summary>
    /// Indexes outside the support count are ignored.
    /// </summary>
    public void SetAgitWorkCommunity_UserID(int i32Index, long i64UserID)
    {
        if ((i32Index < 0) || (i32Index >= (int)Teldetec.COMMON.COMMON_Type.SUPPORT.MAX_SUPPORT_CNT))
        {
            return;
        }

        m_i64AgitWorkCommunity_UserID[i32Index] = i64UserID;
    }

    public Int64 GetAgitWorkCommunity_UserID(int i32Index)
    {
        if ((i32Index < 0) || (i32Index >= (int)Teldetec.COMMON.COMMON_Type.SUPPORT.MAX_SUPPORT_CNT))
        {
            return 0;
        }

        return m_i64AgitWorkCommunity_UserID[i32Index];
    }

    /// <summary>
    /// True if any support entry holds a positive user ID.
    /// </summary>
    public bool IsAgitWorkCommunity_UserID()
    {
        for (int i32Index = 0; i32Index < (int)Teldetec.COMMON.COMMON_Type.SUPPORT.MAX_SUPPORT_CNT; ++i32Index)
        {
            if (m_i64AgitWorkCommunity_UserID[i32Index] <= 0)
            {
                continue;
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Clears the entry only when it still holds the given user ID, so a slot already reassigned to
    /// another user is left alone.
    /// </summary>
    public void InitAgitWorkCommunity_UserID(int i32Index, long i64UserID)
    {
        if ((i32Index < 0) || (i32Index >= (int)Teldetec.COMMON.COMMON_Type.SUPPORT.MAX_SUPPORT_CNT))
        {
            return;
        }

        if (i64UserID == m_i64AgitWorkCommunity_UserID[i32Index])
        {
            m_i64AgitWorkCommunity_UserID[i32Index] = 0;
        }
    }
}

/// <summary>
/// One research value; Init zeroes it and Add copies it from another entry.
/// </summary>
public class Agit_Research
{
    public Int16 i16Research;

    public Agit_Research()
    {
    }

    public void Init()
    {
        i16Research = 0;
    }

    public void Add(Agit_Research _Agit_Research)
    {
        i16Research = _Agit_Research.i16Research;
    }
}

public class Agit_Building
{
    public byte byBuildingType;
    public byte byLevel;

    /// <summary>
    /// One research entry per research type, allocated here so Add and OnAcquire can copy into
    /// them.
    /// </summary>
    public Agit_Research[] _Research = new Agit_Research[(int)Teldetec.COMMON.COMMON_Type.BUILDING_RESEARCH_Type.ARRAY_MAX];

    public int i32ItemUnique;
    public long i64ProductionTime;

    public Agit_Building()
    {
        for (int i = 0; i < (int)Teldetec.COMMON.COMMON_Type.BUILDING_RESEARCH_Type.ARRAY_MAX; ++i)
        {
            _Research[i] = new Agit_Research();
        }
    }

    public void OnAcquire()
    {
        byBuildingType = 0;
        byLevel = 0;

        for (int i = 0; i < (int)Teldetec.COMMON.COMMON_Type.BUILDING_RESEARCH_Type.ARRAY_MAX; ++i)
        {
            _Research[i].Init();
        }

        i32ItemUnique = 0;
        i64ProductionTime = 0;
    }

    public void OnRelease()
    {
    }

    /// <summary>
    /// Copies the values of the source. Research entries are copied one by one, so the source needs
    /// a full research array with no null entries.
    /// </summary>
    public void Add(Agit_Building _Agit_Building)
    {
        byBuildingType = _Agit_Building.byBuildingType;
        byLevel = _Agit_Building.byLevel;

        for (int i = 0; i < (int)Teldetec.COMMON.COMMON_Type.BUILDING_RESEARCH_Type.ARRAY_MAX; ++i)
        {
            _Research[i].Add(_Agit_Building._Research[i]);
        }

        i32ItemUnique = _Agit_Building.i32ItemUnique;
        i64ProductionTime = _Agit_Building.i64ProductionTime;
    }
}

/// <summary>
/// Inventory entry reused in place; OnAcquire resets it to the empty state that Agit treats as a
/// free slot.
/// </summary>
public class Agit_Inventory_Item : Core.Memory.IPoolable
{
    public int i32ItemUnique;
    public Int64 i64ItemNum;    //  32bit -> 64bit
    public Int64 i64StateAtb;

    public Agit_Inventory_Item()
    {
    }

    public void OnAcquire()
    {
        i32ItemUnique = 0;
        i64ItemNum = 0;
        i64StateAtb = 0;
    }

    public void OnRelease()
    {
    }

    public void Add(Agit_Inventory_Item _Agit_Inventory_Item)
    {
        i32ItemUnique = _Agit_Inventory_Item.i32ItemUnique;
        i64ItemNum = _Agit_Inventory_Item.i64ItemNum;
        i64StateAtb = _Agit_Inventory_Item.i64StateAtb;
    }

    public void Add(int _i32ItemUnique, long _i64ItemNum, long _i64StateAtb)
    {
        i32ItemUnique = _i32ItemUnique;
        i64ItemNum = _i64ItemNum;
        i64StateAtb = _i64StateAtb;
    }
}

public class Agit_Make_Skill : Core.Memory.IPoolable
{
    public byte byMakeSkillType;
    public byte byMakeSkillLevel;

    public Agit_Make_Skill()
    {
    }

    public void OnAcquire()
    {
        byMakeSkillType = 0;
        byMakeSkillLevel = 0;
    }

    public void OnRelease()
    {
    }

    public void Add(Agit_Make_Skill _Agit_Make_Skill)
    {
        byMakeSkillType = _Agit_Make_Skill.byMakeSkillType;
        byMakeSkillLevel = _Agit_Make_Skill.byMakeSkillLevel;
    }
}

public class Agit_Item_Make
{
    public byte bySlotIndex;
    public int i32ItemUnique;
    public long i64ItemNum;

    public Agit_Item_Make()
    {
    }

    public void OnAcquire()
    {
        bySlotIndex = 0;
        i32ItemUnique = 0;
        i64ItemNum = 0;
    }

    public void OnRelease()
    {
    }

    public void Add(Agit_Item_Make _Agit_Item_Make)
    {
        bySlotIndex = _Agit_Item_Make.bySlotIndex;
        i32ItemUnique = _Agit_Item_Make.i32ItemUnique;
        i64ItemNum = _Agit_Item_Make.i64ItemNum;
    }
}

public class Agit_Strategy_Data : Core.Memory.IPoolable
{
    public byte byAgitStrategyOption;
    public byte byLevel;

    public Agit_Strategy_Data()
    {
    }

    public void OnAcquire()
    {
        byAgitStrategyOption = 0;
        byLevel = 0;
    }

    public void OnRelease()
    {
    }

    public void Add(Agit_Strategy_Data _Agit_Strategy_Data)
    {
        byAgitStrategyOption = _Agit_Strategy_Data.byAgitStrategyOption;
        byLevel = _Agit_Strategy_Data.byLevel;
    }
}

/// <summary>
/// One timed work entry. A positive i64CompleteTime marks work in progress, and
/// IsAgitCompleteBuildingUpgrade compares it with the current time to tell whether the upgrade has
/// finished.
/// </summary>
public class Agit_Work_Data
{
    public Int64 i64WorkID;
    public Int64 i64UserID;
    public byte byWorkType;
    public Int64 i64CompleteTime;
    public Int16 i16SupportCount;

    public Agit_Work_Data()
    {
    }

    /// <summary>
    /// Zeroes every field, which Agit reads as no work running.
    /// </summary>
    public void OnAcquire()
    {
        i64WorkID = 0;
        i64UserID = 0;
        byWorkType = 0;
        i64CompleteTime = 0;
        i16SupportCount = 0;
    }

    public void OnRelease()
    {
    }

    public void Add(Agit_Work_Data _Agit_Work_Data)
    {
        i64WorkID = _Agit_Work_Data.i64WorkID;
        i64UserID = _Agit_Work_Data.i64UserID;
        byWorkType = _Agit_Work_Data.byWorkType;
        i64CompleteTime = _Agit_Work_Data.i64CompleteTime;
        i16SupportCount = _Agit_Work_Data.i16SupportCount;
    }
}
