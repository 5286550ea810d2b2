/*
 * Shows the defense stage list: SetStageInfo, called after the form is opened, clears the grid and
 * adds one Defense_Stage_Slot child per row of the defense stage table, then lays out the grid and
 * scroll view again. Open marks the user's content as Barracks_Defence. The close button and
 * framework close requests both run Click_Close, which pops the title, restores the barracks
 * bottom menu when that form is visible and sets the content back to None. The send flag is
 * cleared both when the list is filled and when it closes.
 */
using System.Collections.Generic;
using UnityEngine;
using MelreLix;
using Teldetec.Framework.Stage;
using Teldetec.Framework;
using Teldetec.Memory;
using foundation;

public class UIDefense_Stage_Info : UIForm
{
    UIButton m_btClose;
    UIScrollView m_svStageInfo;
    UIGrid m_grStageInfo;

    bool m_bSendPacket = false;

    public bool SendPacket
    {
        get { return m_bSendPacket; }
        set { m_bSendPacket = value; }
    }

    public override void BindUIControls()
    {
        BindControl(ref m_btClose, "btn_Close");
        BindControl(ref m_svStageInfo, "Stage_List");
        BindControl(ref m_grStageInfo, "Grid_Stage");
    }

    public override void BindUIEvents()
    {
        BindEvent(m_btClose, Click_Close);
    }

    public override void Init()
    {
    }

    public override void Open()
    {
        base.Open();

        User.Instance.ContentsType = Define.eContentsType.Barracks_Defence;
    }

    public override void Close()
    {
        base.Close();
    }

    public void Click_Close()
    {
        UIFormManager.Instance.MoveBackTitle();

        m_bSendPacket = false;//Close할떄 초기화.

        //Indoor_Barracks로 돌아가기.
        UIIndoorBarracks uiIndoorBarracks = UIFormManager.Instance.FindUIForm<UIIndoorBarracks>("Lobby_InDoor_Barracks");
        if (uiIndoorBarracks != null && uiIndoorBarracks.Visible)
        {
            uiIndoorBarracks.SetBottomMenuOnOff(true, true);

            NrTSingleton<NrChattingManager>.Instance.SetActiveAllChattingUI(false);
        }

        User.Instance.ContentsType = Define.eContentsType.None;
        Close();
    }

    public override void CallbackClose()
    {
        // Routes the framework close into Click_Close, so the barracks menu and content type are
        // restored whichever way the form is closed.
        Click_Close();
    }

    public void SetStageInfo()
    {
        m_bSendPacket = false;//Open할떄 초기화.

        UIFormManager.Instance.OpenNewTitle(NrTSingleton<TableText>.Instance.GetTextByInterface("49"), Click_Close, string.Empty);
        
        // Old slots are removed first, so calling SetStageInfo again does not duplicate rows; with
        // an empty table the grid is simply left empty.
        NGUITools.RemoveSlot(m_grStageInfo);

        List<NrTableDefense_StageInfo> listDefenseStageInfo = NrTSingleton<TableDefense_StageInfo>.Instance.GetDefenseStageInfoList();
        for (int i = 0; i < listDefenseStageInfo.Count; ++i)
        {
            AddDefenseStageInfo(listDefenseStageInfo[i]);
        }
        // The grid is repositioned before the scroll view is reset, so the scroll view works from
        // the new slot layout.
        m_grStageInfo.repositionNow = true;
        m_grStageInfo.Reposition();
        m_svStageInfo.ResetPosition();
        m_svStageInfo.UpdatePosition();
    }

    public void AddDefenseStageInfo(NrTableDefense_StageInfo _DefenseStageInfo)
    {
        GameObject goSlot = NGUITools.AddChild(m_grStageInfo.gameObject, "Mobile/UI/Controls/Defense_Stage_Slot");
        goSlot.GetComponent<UIDefense_Stage_Slot>().SetDefenseStageInfo(_DefenseStageInfo);
    }
}
