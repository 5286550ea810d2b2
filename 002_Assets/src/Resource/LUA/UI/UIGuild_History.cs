/*
 * Fills the guild history window with a scrolling list of history entries. Each time it opens, it
 * takes the non-empty entries from the user's history slots, sorts them newest first and wraps
 * each one in a row object for the grid. It then clears the history flag and asks the guild info
 * window, if it is open, to refresh its history notice. Init loads the row prefab and must run
 * before Open.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MelreLix;
public class UIGuild_History : UIForm
{
    //==============> variable define area <==============//
    private Transform m_tfRightWindow;

    private UIScrollViewEx m_svHistory;
    private ScrollGrid.CustomGrid m_cgHistory;
    private UIButton m_btClose;

    private GameObject m_goHistory;

    private List<object> m_ListHistory = new List<object>();
    private List<cl_GuildHistoryInfo> m_ListGuildHistoryInfo = new List<cl_GuildHistoryInfo>();

    //==============> inherit interface area <==============//
    public override void BindUIControls()
    {
        BindControl(ref m_tfRightWindow, "Right_Window");

        BindControl(m_tfRightWindow, ref m_svHistory, "Scroll View_History_List");
        BindControl(m_svHistory.transform, ref m_cgHistory, "History_Grid");

        BindControl(m_tfRightWindow, ref m_btClose, "Btn_Exit");
    }

    public override void BindUIEvents()
    {
        BindEvent(m_btClose, OnClick_Close);
    }


    public override void Init()
    {
        // The row prefab is loaded once here, and each later grid Init uses it as the template.
        m_goHistory = Teldetec.Memory.ResourceCache.LoadFromResources("Mobile/UI/Controls/Guild_History_List") as GameObject;
    }

    public override void Open()
    {
        base.Open();

        SetGuildHistoryInfo();

        // The flag is cleared before the guild info window is asked to refresh, so that window
        // sees the history as already read.
        User.Instance.GuildInfo.GuildHistory = false;

        UIGuildInfo_Window uiGuildInfo = UIFormManager.Instance.FindUIForm<UIGuildInfo_Window>("GuildInfo_Window");
        if (uiGuildInfo != null)
        {
            uiGuildInfo.CheckGuildHistoryNotice();
        }
    }


    public void SetGuildHistoryInfo()
    {
        if (m_cgHistory != null)
        {
            // Removes the rows from the previous opening, counted from m_ListHistory, which is why
            // that list is cleared only after this call.
            m_cgHistory.RemoveRange(0, m_ListHistory.Count);
        }

        List<object> _List = new List<object>();

        m_ListHistory.Clear();

        m_ListGuildHistoryInfo.Clear();
        // Scans a fixed 50 slots, skipping any slot whose registration date is zero or negative as
        // empty.
        for (int i = 0; i < 50; ++i)
        {
            if (User.Instance.GuildInfo.m_GuildHistoryInfo[i].i64RegDate <= 0)
                continue;
            m_ListGuildHistoryInfo.Add(User.Instance.GuildInfo.m_GuildHistoryInfo[i]);
        }

        m_ListGuildHistoryInfo.Sort(SortGuildHistory);

        for (int i = 0; i < m_ListGuildHistoryInfo.Count; ++i)
        {
            UIGuild_History_List.clGuild_History_List _HistoryList = new UIGuild_History_List.clGuild_History_List();

            _HistoryList._GuildHistoryInfo = m_ListGuildHistoryInfo[i];

            _List.Add(_HistoryList);
        }

        if (m_cgHistory != null)
        {
            // The grid is bound to the now-empty m_ListHistory and then given the new rows by
            // InsertRange at index 0.
            m_cgHistory.Init(m_ListHistory, m_goHistory);
            m_cgHistory.InsertRange(0, _List);

            m_cgHistory.CenterOnTarget(0);
        }

        m_svHistory.ResetPosition();
    }
    //==============> button event area <==============//
    private void OnClick_Close()
    {
        Close();
    }
    public override void CallbackClose()
    {
        OnClick_Close();
    }

    /// <summary>
    /// Compares B with A to sort newest first: for A = 100 and B = 200, 200.CompareTo(100) is
    /// positive, so A goes after B.
    /// </summary>
    public int SortGuildHistory(cl_GuildHistoryInfo _A, cl_GuildHistoryInfo _B)
    {
        return _B.i64RegDate.CompareTo(_A.i64RegDate);
    }
}
