using System;
using Teldetec.COMMON;

// The part of the player that holds his agit: its buildings, resources, inventory, skills, strategies and works
// (the Agit class keeps them; the agit methods of the other User files read and write them through m_Agit).
public partial class User
{
    public Agit m_Agit = new Agit();
    private int m_i32AgitWorkSupportStartIndex = 0;

    /// <summary>One change of a currency counted in the agit (eITEM_ADD_DEL_TYPE says which and which way).</summary>
    public class AgitItemLog
    {
        public int i32ItemUnique;
        public long i64ItemNum;
        public sbyte byAddDelType;
    }

    public System.Collections.Generic.List<AgitItemLog> m_AgitItemLog = new System.Collections.Generic.List<AgitItemLog>();

    public void AddAgitItemLog(int i32ItemUnique, long i64ItemNum, sbyte byAddDelType)
    {
        AgitItemLog log = new AgitItemLog();
        log.i32ItemUnique = i32ItemUnique;
        log.i64ItemNum = i64ItemNum;
        log.byAddDelType = byAddDelType;
        m_AgitItemLog.Add(log);
    }

    /// <summary>The server sends the whole agit again: what was kept is forgotten first.</summary>
    public void InitAgit()
    {
        m_Agit.Init();
        m_i32AgitWorkSupportStartIndex = 0;
    }

    public void SetAgitBuding(Agit_Building _Agit_Building)
    {
        m_Agit.SetAgitBuding(_Agit_Building);
    }

    public Agit_Building GetAgitBuilding(byte byBuildingType)
    {
        return m_Agit.GetAgitBuilding(byBuildingType);
    }

    public void SetAgitBuildingSendPacketCoolTime(byte byBuildingType, long coolTime)
    {
        m_Agit.SetAgitBuildingSendPacketCoolTime(byBuildingType, coolTime);
    }

    public long GetAgitBuildingSendPacketCoolTime(byte byBuildingType)
    {
        return m_Agit.GetAgitBuildingSendPacketCoolTime(byBuildingType);
    }

    public void SetAgitInventoryItem(Agit_Inventory_Item _Agit_Inventory_Item)
    {
        m_Agit.SetAgitInventoryItem(_Agit_Inventory_Item);
    }

    public void SetAgitInventoryItem(int i32ItemUnique, long i64ItemNum, long i64StateAtb)
    {
        m_Agit.SetAgitInventoryItem(i32ItemUnique, i64ItemNum, i64StateAtb);
    }

    public void SetAgitInventoryItemNum(int i32ItemUnique, long i64ItemNum)
    {
        m_Agit.SetAgitInventoryItemNum(i32ItemUnique, i64ItemNum);
    }

    /// <summary>The research that follows the one a building has reached (the first one when none is done yet).</summary>
    public short GetNextResearchUnique(byte byResearchType, short i16Research, byte byBuildingType)
    {
        if (i16Research <= 0)
        {
            return 1;
        }
        return (short)(i16Research + 1);
    }
}
