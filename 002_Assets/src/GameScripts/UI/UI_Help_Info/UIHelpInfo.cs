/*
 * Drives a help window that pairs a scrolling list of main and sub titles with one explanation
 * label. OpenHelpInfo, or a row click through SelectHelpTitle, loads an entry's text with
 * SetHelpInfo, which also records that entry as the selection. RefreshTitle then rebuilds the list
 * with one main title's sub titles expanded, and ResetToggle updates the highlight on every pooled
 * UIHelpInfoList row. These calls share three pieces of state: the selected index, the parent main
 * index and the expand flag. Open resets that state, so OpenHelpInfo must be called after Open.
 */
using UnityEngine;

using System.Collections.Generic;

using foundation;
using Teldetec.COMMON;

public class UIHelpInfo : UIForm
{
    // Variable

    UILabel                         m_InfoLB = null;
    UIButton                        m_ExitBtn = null;
    ScrollGrid.CustomGrid           m_ProductsCG = null;

    GameObject                      m_Title = null;
    /// <summary>
    /// Backing list handed to the grid in RefreshTitle together with the m_Title row prefab.
    /// </summary>
    List<object>                    m_ListTitle = new List<object>();

    /// <summary>
    /// Index of the first help entry, read from the help table once in Init; it is the default
    /// parent and the fallback used by OpenHelpInfo.
    /// </summary>
    int                             m_nFirstUniqueIdx = 0;

    /// <summary>
    /// Entry whose text is shown; 0 means nothing is selected yet, and RefreshTitle does nothing in
    /// that case.
    /// </summary>
    int                             m_nSelectUniqueIdx = 0;
    int                             m_nSelectParentIdx = 0;

    /// <summary>
    /// While false, RefreshTitle lists the sub titles under m_nSelectParentIdx; while true, they
    /// are left out.
    /// </summary>
    bool                            m_bIsOpenMain = false;
    /// <summary>
    /// Set when the window was opened from the environment settings form, so that closing shows
    /// that form again.
    /// </summary>
    bool                            m_bIsEnvironment = false;


    public UIHelpInfo()
    {
    }

    // NGUI
    public override void BindUIControls()
    {
        BindControl(ref m_InfoLB,        "Label_Content");
        BindControl(ref m_ExitBtn,       "Btn_Exit");        
        BindControl(ref m_ProductsCG,    "Grid_Products");
    }

    public override void BindUIEvents()
    {
        // Button Click Events
        BindEvent(m_ExitBtn, BtnClick_Exit);
    }

    public override void Init()
    {
        // UIHelpInfoList Prefab
        m_Title = Teldetec.Memory.ResourceCache.LoadFromResources("Mobile/UI/Controls/HelpInfo_Title") as UnityEngine.GameObject;

        m_nFirstUniqueIdx = NrTSingleton<TableHelp_Info>.Instance.FirstUniqueIdx();

        base.Init();
    }

    public override void Open()
    {
        base.Open();

        // Init
        HelpInfoInit();
    }

    public override void CallbackClose()
    {
        ExitHelpInfo();
    }

    void BtnClick_Exit()
    {
        ExitHelpInfo();
    }

    void ExitHelpInfo()
    {
        Close();

        if(m_bIsEnvironment == true)
        {
            UIFormManager.Instance.ShowUIForm<UIOptionControl>("Environment_Setting");
        }
    }

    //------------------------------------------------------------------------
    void HelpInfoInit()
    {
        // 전체 초기화
        m_nSelectUniqueIdx = 0;
        // The first main title becomes the parent, and because m_bIsOpenMain is false its sub
        // titles start expanded.
        m_nSelectParentIdx = m_nFirstUniqueIdx;

        m_bIsOpenMain = false;
        m_bIsEnvironment = false;
    }

    //------------------------------------------------------------------------
    // Select

    // 메인 선택
    public void SelectHelpTitle(int nUniqueIdx)
    {
        NrTableHelp_Info HelpData = null;
        // SetHelpInfo fails without changing anything for index 0 or a missing label; for an
        // unknown index it writes placeholder text and still fails, so nothing below runs.
        if(SetHelpInfo(nUniqueIdx, ref HelpData) == false)
                return;

        // 서브메뉴일 경우에는 펼쳐있는 메인메뉴를 접도록 한다.
        if (HelpData.HelpType == eHELP_TYPE.MAIN)
        {
            // 같은 메인메뉴면 리스트를 펼친 상태에 따라 펼치거나 접어준다.
            if (m_nSelectParentIdx != nUniqueIdx ||
                m_nSelectParentIdx == nUniqueIdx && m_bIsOpenMain == true)
                m_bIsOpenMain = false;
            else
                m_bIsOpenMain = true;

            m_nSelectParentIdx = nUniqueIdx;

            RefreshTitle();
        }

        // A sub title skips the list rebuild; only the highlight moves to the new selection.
        ResetToggle();
    }

    // 서브 선택
    public void SelectHelpInfo(int nUniqueIdx)
    {
        NrTableHelp_Info HelpData = null;
        if (SetHelpInfo(nUniqueIdx, ref HelpData) == false)
                return;

        // Picks the main title to expand but leaves m_bIsOpenMain alone, so the parent opens only
        // while the flag is false, as it is right after Open. A SUB entry finds its parent from
        // its nSort.
        switch (HelpData.HelpType)
        {
            case eHELP_TYPE.MAIN:
                m_nSelectParentIdx = HelpData.nUniqueIdx;
                break;
            case eHELP_TYPE.SUB:
                m_nSelectParentIdx = NrTSingleton<TableHelp_Info>.Instance.GetParentUniqueIdx(HelpData.nSort);
                break;
        }

        RefreshTitle();
        ResetToggle();
    }

    // 설명 내용을 표시
    bool SetHelpInfo(int nUniqueIdx, ref NrTableHelp_Info HelpData)
    {
        // Returning false here leaves both the label and the selection unchanged, so callers stop
        // before rebuilding the list.
        if (null == m_InfoLB || nUniqueIdx == 0)
            return false;

        HelpData = NrTSingleton<TableHelp_Info>.Instance.GetData(nUniqueIdx);
        if (HelpData == null)
        {
            m_InfoLB.text = "HelpInfo - SetLabel";
            return false;
        }
        // Text comes from the text table by the entry's group and key. Only after a successful
        // lookup does the selection change, and RefreshTitle, ResetToggle and every row read that
        // selection.
        m_InfoLB.text = NrTSingleton<TableText>.Instance.GetText(HelpData.strExplainGroup, HelpData.strExplainKey);
        
        // Index Setting
        m_nSelectUniqueIdx = nUniqueIdx;

        // 선택된 인포에 맞게 스크롤 리셋
        UIScrollView scrollView = NGUITools.FindInParents<UIScrollView>(m_InfoLB.transform);
        // Resets the enclosing scroll view, if the label has one, so the new text shows from its
        // start.
        if (scrollView != null)
            scrollView.ResetPosition();

        return true;
    }

    //------------------------------------------------------------------------
    // Refresh

    //---------------------------------
    // Title
    void RefreshTitle()
    {
        if (m_ProductsCG == null)
            return;

        if (m_nSelectUniqueIdx == 0)
            return;

        List<object> listTemp = new List<object>();

        NrTableHelp_Info HelpData;
        UIHelpTitleData_Info titleInfo = new UIHelpTitleData_Info();

        int Count = 0;
        // Visits the table positions in order. Count advances through GetTitleData(Count++) and
        // also jumps past an expanded block.
        int Max = NrTSingleton<TableHelp_Info>.Instance.GetHelpInfoCount();

        while (Count < Max)
        {
            // Switched back to the main-title filter on every pass because the expanded block
            // below changes it to the sub-title filter.
            NrTSingleton<TableHelp_Info>.Instance.TitleSearch = NrTSingleton<TableHelp_Info>.Instance.CheckMainTitle;

            // 설명 타이틀 정보 가져오기
            if (NrTSingleton<TableHelp_Info>.Instance.GetTitleData(Count++, ref titleInfo) == true)
            { 
                listTemp.Add(titleInfo);

                // 오픈하고있는 메인메뉴 펼치기
                if (m_bIsOpenMain == false && titleInfo.nUniqueIdx == m_nSelectParentIdx)

                // 서브 설명 조건걸어 검사하여 표시
                {
                    // If the parent has no data, continue is still safe because Count was already
                    // advanced.
                    HelpData = NrTSingleton<TableHelp_Info>.Instance.GetData(m_nSelectParentIdx);
                    if (HelpData == null)
                        continue;

                    NrTSingleton<TableHelp_Info>.Instance.TitleSearch = NrTSingleton<TableHelp_Info>.Instance.CheckSubTitle;

                    // The sub titles of this main lie at positions nMainEndPos up to, but not
                    // including, nSubEndPos. For example, 3 to 6 adds positions 3, 4 and 5, then
                    // Count jumps to 6 so the main pass skips them.
                    for (int i = HelpData.nMainEndPos; i < HelpData.nSubEndPos; i++)
                    {
                        // 설명 타이틀 정보 가져오기
                        if (NrTSingleton<TableHelp_Info>.Instance.GetTitleData(i, ref titleInfo) == true)
                        {
                            listTemp.Add(titleInfo);
                        }
                    }
                    Count = HelpData.nSubEndPos;
                }
            }
        }

        // Save ScrollGrid List.
        m_ProductsCG.RemoveRange(0, m_ListTitle.Count);
        // Clears the grid's previous rows, reinitialises the grid with the backing list and row
        // prefab, then inserts the new titles from the top.
        m_ProductsCG.Init(m_ListTitle, m_Title);
        m_ProductsCG.InsertRange(0, listTemp);

        // 선택된 항목으로 스크롤 이동(센터)
        int nSelectData = listTemp.FindIndex(TitleInfo =>
        {
            if (((UIHelpTitleData_Info)TitleInfo).nUniqueIdx == m_nSelectParentIdx)
                return true;

            return false;
        });

        // If the parent is not in the list, FindIndex returns -1 and the view centres on the first
        // row.
        if (nSelectData < 0)
            nSelectData = 0;

        m_ProductsCG.CenterOnTarget(nSelectData, m_bIsOpenMain);
    }

    public int GetSelectUniqueIdx()
    {
        return m_nSelectUniqueIdx;
    }

    //------------------------------------------------------------------------
    // 전체 초기화.
    void ResetToggle()
    {
        if (m_ProductsCG == null)
            return;

        // Walks the grid's pooled row objects. Any missing manager, list or object, and any row
        // without UIHelpInfoList, is skipped without error.
        ScrollGrid.RollingObjManager rollingObjManager = m_ProductsCG._rollingObjManager;
        if (rollingObjManager == null)
            return;

        System.Collections.Generic.List<ScrollGrid.RollingObject> RollingObjList = rollingObjManager._rollingObjList;
        if (RollingObjList == null)
            return;

        UnityEngine.GameObject obj = null;
        UIHelpInfoList HelpObj = null;

        for (int i = 0; i < RollingObjList.Count; i++)
        {
            obj = RollingObjList[i]._obj;
            if (obj == null)
                continue;

            HelpObj = obj.GetComponent<UIHelpInfoList>();
            if (HelpObj != null)
                HelpObj.SetToggle(m_nSelectUniqueIdx);
        }
    }

    //------------------------------------------------------------------------
    // Contents Open
    public void OpenHelpInfo(int nUniqueIdx, bool bIsEnvironment = false)
    {
        // Stored before the selection so that ExitHelpInfo knows to show the settings form again
        // after Close.
        m_bIsEnvironment = bIsEnvironment;

        if (m_bIsEnvironment == true)
        {
            UIFormManager.Instance.HideUIForm<UIOptionControl>("Environment_Setting");
        }

        // Zero or a negative index falls back to the first entry cached in Init.
        if (nUniqueIdx > 0)
            SelectHelpInfo(nUniqueIdx);
        else
            SelectHelpInfo(m_nFirstUniqueIdx);
    }
}
