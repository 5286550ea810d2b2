/*
 * Drives one row of the help title list, a reusable prefab that holds both a main-title and a
 * sub-title variant. The grid passes each row its title data through SetGridData. SetHelpTitle
 * then activates the matching variant, hides the other, fills its label and sets the highlight
 * from UIHelpInfo's current selection. A click on either variant sends the row's stored index to
 * UIHelpInfo.SelectHelpTitle, and UIHelpInfo calls SetToggle on every row after each selection.
 */
using UnityEngine;
using Teldetec.COMMON;

public class UIHelpInfoList : MonoBehaviour
{    
    [SerializeField]   UILabel                      m_MainTitleName  = null;
    [SerializeField]   UIButton                     m_MainTitleBtn   = null;
    [SerializeField]   GameObject                   m_MainTitleToggle  = null;

    [SerializeField]   UILabel                      m_SubTitleName   = null;
    [SerializeField]   UIButton                     m_SubTitleBtn    = null;
    [SerializeField]   GameObject                   m_SubTitleToggle   = null;

    /// <summary>
    /// Whichever variant the last successful SetHelpTitle chose; it stays null until then, so
    /// SetToggle does nothing on a row that has not been filled.
    /// </summary>
    UILabel                         m_CurTitleName = null;
    UIButton                        m_CurTitleBtn = null;
    GameObject                      m_CurTitleToggle = null;

    UIHelpInfo                      m_UIHelpInfo = null;

    int                             m_nUniqueIdx;

    void Awake()
    {
        if (m_MainTitleBtn != null)
        {
            // Clearing first leaves Click_Select as the only click handler on each button.
            m_MainTitleBtn.onClick.Clear();
            m_MainTitleBtn.onClick.Add(new EventDelegate(Click_Select));
        }

        if (m_SubTitleBtn != null)
        {
            m_SubTitleBtn.onClick.Clear();
            m_SubTitleBtn.onClick.Add(new EventDelegate(Click_Select));
        }

        // Looked up once by form name; if it is not found, the row neither fills nor reacts to
        // clicks.
        m_UIHelpInfo = UIFormManager.Instance.FindUIForm<UIHelpInfo>("Help_Info");
    }

    // 선택한 목록 실행
    public void Click_Select()
    {
        SelectHelpTitle();
    }

    //---------------------
    // Title Set.
    public void SetGridData(object[] obj)
    {
        // The title data is expected at index 1 of the array the grid passes in.
        UIHelpTitleData_Info titleInfo = (UIHelpTitleData_Info)obj[1];
        SetHelpTitle(ref titleInfo);
    }

    void SetHelpTitle(ref UIHelpTitleData_Info TitleInfo)
    {
        if (m_UIHelpInfo == null)
            return;

        if (m_MainTitleBtn == null || m_SubTitleBtn == null)
            return;

        if (m_MainTitleName == null || m_SubTitleName == null)
            return;

        if (m_MainTitleToggle == null || m_SubTitleToggle == null)
            return;

        m_nUniqueIdx = TitleInfo.nUniqueIdx;

        // Rows are reused for both types, so this only hides the other variant; the chosen one is
        // switched back on after the switch.
        switch(TitleInfo.HelpType)
        {
            case eHELP_TYPE.MAIN:
                // 서브버튼 OFF
                m_SubTitleBtn.gameObject.SetActive(false); 

                m_CurTitleBtn = m_MainTitleBtn;
                m_CurTitleName = m_MainTitleName;
                m_CurTitleToggle = m_MainTitleToggle;
            break;
            case eHELP_TYPE.SUB:
                // 메인버튼 OFF
                m_MainTitleBtn.gameObject.SetActive(false); 

                m_CurTitleBtn = m_SubTitleBtn;
                m_CurTitleName = m_SubTitleName;
                m_CurTitleToggle = m_SubTitleToggle;
            break;
        }

        m_CurTitleBtn.gameObject.SetActive(true);
        m_CurTitleName.text = TitleInfo.strTitle;

        SetToggle(m_UIHelpInfo.GetSelectUniqueIdx());
    }

    // 타이틀 설정(설명) 보여주기
    void SelectHelpTitle()
    {
        if (m_UIHelpInfo == null)
            return;

        m_UIHelpInfo.SelectHelpTitle(m_nUniqueIdx);
    }

    public void SetToggle(int nUniqueIdx)
    {
        if (m_CurTitleToggle == null)
            return;

        // Only the row whose index equals the selection shows its highlight; every other row
        // switches it off.
        if (m_nUniqueIdx == nUniqueIdx)
            m_CurTitleToggle.SetActive(true);
        else
            m_CurTitleToggle.SetActive(false);
    }
}
