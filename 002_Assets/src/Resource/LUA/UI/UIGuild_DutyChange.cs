/*
 * Shows a dialog for changing one guild member's grade. SetMemberInfo stores the member, fills the
 * prompt and enables the grade buttons from that member's current grade. The master button asks
 * for confirmation first and sends from ChangeMaster. The sub-master and normal buttons send at
 * once. After any successful send every button is disabled and a one-second coroutine turns them
 * back on through SetButtonState, so the stored grade decides which buttons return. SetMemberInfo
 * should run before Open, because Open rebuilds the button states from the stored grade.
 */
using UnityEngine;
using System.Collections;
using System;
using Teldetec.Memory;
using MelreLix;
using foundation;

public class UIGuild_DutyChange : UIForm
{
    //==============> variable define area <==============//
    private Transform m_tfAnchor_Center;

    private UIButton m_btClose;
    private UIButton m_btMaster;
    private UIButton m_btSubMaster;
    private UIButton m_btNormal;

    private UILabel m_lbText;

    /// <summary>
    /// Working buffer for prompt text, rewritten by SetMemberInfo and again by OnClick_Master
    /// before it is passed to the message box.
    /// </summary>
    private string m_strText = string.Empty;

    /// <summary>
    /// The one member record this dialog acts on; SetMemberInfo fills it and each button handler
    /// reads its user ID, name and grade from it.
    /// </summary>
    private cl_GuildMemberInfo m_GuildMemberInfo = new cl_GuildMemberInfo();

    public override void BindUIControls()
    {
        BindControl(ref m_tfAnchor_Center, "Anchor_Center");

        BindControl(m_tfAnchor_Center, ref m_btClose, "Btn_Exit");
        BindControl(m_tfAnchor_Center, ref m_btMaster, "Btn_GuildMaster");
        BindControl(m_tfAnchor_Center, ref m_btSubMaster, "Btn_GuildMaster2");
        BindControl(m_tfAnchor_Center, ref m_btNormal, "Btn_GuildPeoPle");

        BindControl(m_tfAnchor_Center, ref m_lbText, "Label_Text");
    }

    public override void BindUIEvents()
    {
        BindEvent(m_btClose, OnClick_Close);
        BindEvent(m_btMaster, OnClick_Master);
        BindEvent(m_btSubMaster, OnClick_SubMaster);
        BindEvent(m_btNormal, OnClick_Normal);
    }


    public override void Init()
    {
    }

    public override void Open()
    {
        base.Open();

        // Passing true calls SetButtonState, so the enabled buttons match the grade stored by the
        // last SetMemberInfo call, or the default record if none was set.
        SetButtonEnable(true);
    }

    public void SetMemberInfo(cl_GuildMemberInfo _GuildMemberInfo)
    {
        // The member is stored before SetButtonState runs because that method reads the grade from
        // the stored record, not from the argument.
        m_GuildMemberInfo.AddInfo(_GuildMemberInfo);

        SetButtonState();

        m_strText = NrTSingleton<TableText>.Instance.GetTextByInterface("475");
        // The name is converted with TKString.NEWString before it replaces the @UserName@ token in
        // the table text.
        m_strText = m_strText.Replace("@UserName@", TKString.NEWString(_GuildMemberInfo.strName));

        m_lbText.text = m_strText;
    }

    /// <summary>
    /// Enables the grade buttons from the stored grade: a master gets all three, a sub-master loses
    /// only the sub-master button and a normal member loses only the normal button. A grade outside
    /// these three leaves every button as it was.
    /// </summary>
    private void SetButtonState()
    {
        byte byGrade = m_GuildMemberInfo.byGrade;

        switch ((Teldetec.COMMON.COMMON_Type.eGUILD_MEMBER_GRADE)byGrade)
        {
            case Teldetec.COMMON.COMMON_Type.eGUILD_MEMBER_GRADE.eGUILD_MEMBER_GRADE_MASTER:
                {
                    m_btMaster.isEnabled = true;
                    m_btSubMaster.isEnabled = true;
                    m_btNormal.isEnabled = true;
                }
                break;
            case Teldetec.COMMON.COMMON_Type.eGUILD_MEMBER_GRADE.eGUILD_MEMBER_GRADE_SUBMASTER:
                {
                    m_btMaster.isEnabled = true;
                    m_btSubMaster.isEnabled = false;
                    m_btNormal.isEnabled = true;
                }
                break;
            case Teldetec.COMMON.COMMON_Type.eGUILD_MEMBER_GRADE.eGUILD_MEMBER_GRADE_NORMAL:
                {
                    m_btMaster.isEnabled = true;
                    m_btSubMaster.isEnabled = true;
                    m_btNormal.isEnabled = false;
                }
                break;
        }
    }

    //==============> button event area <==============//

    private void OnClick_Close()
    {
        Close();    
    }

    private void OnClick_Master()
    {
        // Both tokens are filled from the stored record, so the confirmation names the member and
        // shows their current grade name, not the new one.
        m_strText = StringBuilder.Replace(NrTSingleton<TableText>.Instance.GetTextByInterface("2204"),
                                                            "@UserName@", TKString.NEWString(m_GuildMemberInfo.strName),
                                                            "@Duty@", User.Instance.GetGuildGradeName(m_GuildMemberInfo.byGrade));
        UIFormManager.Instance.OpenMsgBox(
            NrTSingleton<TableText>.Instance.GetTextByInterface("509"),
            m_strText,
            ChangeMaster,
            null
        );
    }

    /// <summary>
    /// Confirmation callback from the message box; the GameObject argument is not used. If the
    /// request reports false, the buttons stay as they are.
    /// </summary>
    public void ChangeMaster(GameObject obj)
    {
        if (User.Instance.Send_GS_GUILD_MEMBER_GRADE_CHANGE_REQ(m_GuildMemberInfo.i64UserID, (byte)Teldetec.COMMON.COMMON_Type.eGUILD_MEMBER_GRADE.eGUILD_MEMBER_GRADE_MASTER
                                                                                            ) == true)
        {
            SetButtonEnable(false);
            // The coroutine is started by its name as a string, so renaming ButtonEnable stops the
            // buttons from being enabled again. The 1f argument becomes fDelayTime.
            StartCoroutine("ButtonEnable", 1f);
        }
    }

    private void OnClick_SubMaster()
    {
        if (User.Instance.Send_GS_GUILD_MEMBER_GRADE_CHANGE_REQ(m_GuildMemberInfo.i64UserID, (byte)Teldetec.COMMON.COMMON_Type.eGUILD_MEMBER_GRADE.eGUILD_MEMBER_GRADE_SUBMASTER
                                                                                            ) == true)
        {
            SetButtonEnable(false);
            StartCoroutine("ButtonEnable", 1f);
        }
    }

    private void OnClick_Normal()
    {
        if (User.Instance.Send_GS_GUILD_MEMBER_GRADE_CHANGE_REQ(m_GuildMemberInfo.i64UserID, (byte)Teldetec.COMMON.COMMON_Type.eGUILD_MEMBER_GRADE.eGUILD_MEMBER_GRADE_NORMAL
                                                                                            ) == true)
        {

            SetButtonEnable(false);
            StartCoroutine("ButtonEnable", 1f);
        }
    }

    public override void CallbackClose()
    {
        OnClick_Close();
    }

    IEnumerator ButtonEnable(float fDelayTime)
    {
        yield return new WaitForSeconds(fDelayTime);

        SetButtonEnable(true);
    }

    /// <summary>
    /// False turns off the close button and all grade buttons together. True turns the close button
    /// on and leaves the grade buttons to SetButtonState, so re-enabling never turns on the button
    /// for the grade the member already holds.
    /// </summary>
    void SetButtonEnable(bool bEnable)
    {
        m_btClose.isEnabled = bEnable;

        if (bEnable == false)
        {
            m_btMaster.isEnabled = false;
            m_btSubMaster.isEnabled = false;
            m_btNormal.isEnabled = false;
        }
        else
        {
            SetButtonState();
        }
    }
}
