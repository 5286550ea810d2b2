/*
 * Renders one row of the guild history list. The grid passes a row object through SetGridData, and
 * the row shows the entry's registration time and a sentence built from a text-table template
 * chosen by the entry type. Each template's tokens are filled from the entry's names or its
 * numeric parameter. A crafted-item entry unpacks its parameter into an item ID and an enhancement
 * level, then builds a colored item name. An unknown type, or an item ID with no item info, gives
 * an empty line.
 */
using UnityEngine;
using Core.Memory;
using System;
using MelreLix;
using foundation;

public class UIGuild_History_List : MonoBehaviour
{
    [SerializeField]
    private UILabel m_lbDate;

    [SerializeField]
    private UILabel m_lbInfo;

    [SerializeField]
    private UISprite m_spNew;

    /// <summary>
    /// Reused buffer for the colored item name built in the crafted-item case.
    /// </summary>
    String m_strText = string.Empty;

    /// <summary>
    /// Payload the history window creates for each row; it only carries the history entry.
    /// </summary>
    public class clGuild_History_List
    {
        public cl_GuildHistoryInfo _GuildHistoryInfo;
    }

    public void SetGridData(object[] obj)
    {
        // The row object is read from index 1 of the grid's array; anything that is not a
        // clGuild_History_List makes the row return without changing its labels.
        clGuild_History_List _HistoryList = obj[1] as clGuild_History_List;

        if (_HistoryList == null || _HistoryList._GuildHistoryInfo == null)
            return;

        SetGuildInfo(_HistoryList._GuildHistoryInfo);
    }

    public void SetGuildInfo(cl_GuildHistoryInfo _GuildHistoryInfo)
    {
        // The stored date is used as DateTime ticks (100-nanosecond units from year 1) and
        // formatted as 24-hour time.
        DateTime date = new DateTime(_GuildHistoryInfo.i64RegDate);

        m_lbDate.text = date.ToString("yyyy-MM-dd HH:mm:ss");
        m_lbInfo.text = GetHistoryInfo(_GuildHistoryInfo);
    }

    public string GetHistoryInfo(cl_GuildHistoryInfo _GuildHistoryInfo)
    {
        switch(_GuildHistoryInfo.byType)
        {
            case (byte)Teldetec.COMMON.eGUILD_HISTORY_TYPE.CHANGE_GRADE  :
                {
                    return MelreLix.StringBuilder.Replace(NrTSingleton<TableText>.Instance.GetTextByInterface("2101"), 
                        "@name@", TKString.NEWString(_GuildHistoryInfo.strName), 
                        "@target@", TKString.NEWString(_GuildHistoryInfo.strTargetName),
                        "@duty@", User.Instance.GetGuildGradeName((byte)_GuildHistoryInfo.i64Param));
                }
            case(byte)Teldetec.COMMON.eGUILD_HISTORY_TYPE.FORCE_MEMBER_DELETE      :
                {
                    return MelreLix.StringBuilder.Replace(NrTSingleton<TableText>.Instance.GetTextByInterface("2102"),
                        "@name@", TKString.NEWString(_GuildHistoryInfo.strName),
                        "@target@", TKString.NEWString(_GuildHistoryInfo.strTargetName));
                }
            case(byte)Teldetec.COMMON.eGUILD_HISTORY_TYPE.MEMBER_JOIN         :
                {
                    return MelreLix.StringBuilder.Replace(NrTSingleton<TableText>.Instance.GetTextByInterface("2103"),
                        "@target@", TKString.NEWString(_GuildHistoryInfo.strTargetName));
                }
            case (byte)Teldetec.COMMON.eGUILD_HISTORY_TYPE.MEMBER_DELETE     :
                {
                    return MelreLix.StringBuilder.Replace(NrTSingleton<TableText>.Instance.GetTextByInterface("2104"), 
                        "@name@", TKString.NEWString(_GuildHistoryInfo.strName), 
                        "@target@", TKString.NEWString(_GuildHistoryInfo.strTargetName));
                }
            case (byte)Teldetec.COMMON.eGUILD_HISTORY_TYPE.MAKE_ITEM:
                {
                    Teldetec.COMMON.SUBDATA_UNION kSubValue = ObjectPools.Acquire<Teldetec.COMMON.SUBDATA_UNION>();
                    // The 64-bit parameter is set through the union so its two 32-bit halves can
                    // be read separately: half 0 is the item ID and half 1 is the enhancement
                    // level.
                    kSubValue.nSubData = _GuildHistoryInfo.i64Param;

                    Teldetec.COMMON.ITEM_INFO kItemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(kSubValue.n32SubData_0);
                    byte i8Grade = (byte)kSubValue.n32SubData_1;

                    // The pooled union goes back to the pool after both halves are copied into
                    // locals, so nothing below reads it.
                    ObjectPools.Release(kSubValue);

                    if (kItemInfo != null)
                    {
                        string strColor = NrTSingleton<ItemManager>.Instance.GetEquipItemGradeColorCode(kItemInfo.byItemGrade);
                        if (0 < i8Grade)
                        {
                            // A level above zero is written before the name, for example level 3
                            // gives color code, then +3, then the item name.
                            m_strText = StringBuilder.StringFormat("{0}+{1} {2}", strColor, i8Grade, kItemInfo.strName);
                        }
                        else
                        {
                            m_strText = StringBuilder.StringFormat("{0} {1}", strColor, kItemInfo.strName);
                        }
                        return StringBuilder.Replace(NrTSingleton<TableText>.Instance.GetTextByInterface("2130"),
                            "@name@", TKString.NEWString(_GuildHistoryInfo.strName),
                            "@target@", m_strText);
                    }
                }
                // Reached only when the item info is missing; it falls through to the empty string
                // below.
                break;
            case (byte)Teldetec.COMMON.eGUILD_HISTORY_TYPE.CREATE:
                {
                    return StringBuilder.Replace(NrTSingleton<TableText>.Instance.GetTextByInterface("2248"),
                                "@target@", TKString.NEWString(_GuildHistoryInfo.strTargetName));
                }
        }

        return string.Empty;
    }
}
