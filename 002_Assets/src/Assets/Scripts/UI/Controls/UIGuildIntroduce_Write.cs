/*
 * Edit dialog for the guild introduction text. On each open it loads the stored introduction from
 * the user's guild info into the input and label. When none is stored, it shows the label's
 * design-time text as a placeholder. On OK it sends the typed text only if it differs from both
 * the placeholder and the stored text and is not empty when nothing was stored before. The dialog
 * closes either way.
 */
using UnityEngine;
using foundation;
using Teldetec.Framework.Stage;
using Teldetec.Memory;
using Teldetec.COMMON;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;

public class UIGuildIntroduce_Write : UIForm {

    UIButton m_CloseBtn;
    UIButton m_OkBtn;
    UILabel m_lbIntroduce;
    UIInput m_Input;

    string m_Introduce = string.Empty;
    string m_DefaultNotice = string.Empty;

    public override void BindUIControls ()
    {
        BindControl <UIButton>(ref m_CloseBtn, "Btn_Close");
        BindControl <UIButton>(ref m_OkBtn, "Btn_OK");
        BindControl <UILabel>(ref m_lbIntroduce, "Label_Text_Input");
        BindControl <UIInput>(ref m_Input, "Input");
    }

    public override void BindUIEvents ()
    {
        BindEvent (m_CloseBtn, this.BtnClick_Close);
        BindEvent (m_OkBtn, this.BtnClick_Ok);
    }

    public override void Init ()
    {
        // Captures the label text before GuildIntroduceInit overwrites it, so it serves as the
        // placeholder; this must happen before the first Open.
        m_DefaultNotice = m_lbIntroduce.text;

        base.Init ();
    }

    public override void Open ()
    {
        base.Open ();
        GuildIntroduceInit();
    }

    public override void CallbackClose ()
    {
        CloseGuildNotice();
    }
	
	void BtnClick_Close ()
    {
        CloseGuildNotice();
    }

	void BtnClick_Ok ()
    {
        OkGuildNotice();
    }

    void CloseGuildNotice()
    {
        Close();
    }

    void OkGuildNotice()
    {
        string _buf = m_Input.value;

        // The form closes below even when the text is rejected or the send is throttled, and the
        // user sees no message.
        if ( CheckFilterNotice(_buf) == true )
        {
            Send_GuildNoticeWrite(_buf);
        }

        Close();
    }

    //길드 소개하기 
    void GuildIntroduceInit()
    {
       // Read fresh on every Open, so CheckFilterNotice always compares against the latest stored
       // text.
       m_Introduce = TKString.NEWString(User.Instance.GuildInfo.m_GuildBaseInfo.strIntroduce);

       if ( m_Introduce == string.Empty)
        {
            m_Input.defaultText = m_DefaultNotice;
            m_lbIntroduce.text = m_DefaultNotice;
            m_Input.value = string.Empty;
        }
        else
        {
            m_Input.defaultText = m_Introduce;
            m_lbIntroduce.text = m_Introduce;
            m_Input.value = m_Introduce;
        }
    }


    //길드 소개 저장 패킷
    
    public bool Send_GuildNoticeWrite(string Notice)
    {
        // The send is gated on the timer for GS_GUILD_ADVANCE_REQ, and that same id is re-armed
        // below with a value of 0.5 after sending.
        if (User.Instance.IsSendPacket(ePACKET_ID.GS_GUILD_ADVANCE_REQ) == false)
            return false;

        GS_GUILD_INTRODUCE_REQ binfo = Core.Memory.ObjectPools.Acquire<GS_GUILD_INTRODUCE_REQ>();

        // The text passes through the word filter before it is copied into the pooled packet, and
        // the packet is released right after sending.
        string Buf = NrTSingleton<TableFiltering_Word>.Instance.CheckFilteringMessage(Notice);

        TKString.StringChar(Buf, ref binfo.strIntroduce);
        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_GUILD_INTRODUCE_REQ, binfo);
        Core.Memory.ObjectPools.Release(binfo);
        User.Instance.SetSendPacket(ePACKET_ID.GS_GUILD_ADVANCE_REQ, (float)1/2);
        return true;
    }
    
    /// <summary>
    /// Example: stored "Hi" with input "Hi" gives false; nothing stored with empty input gives
    /// false; input equal to the placeholder gives false; any other text gives true.
    /// </summary>
    bool CheckFilterNotice( string Notice)
    {
        if ( m_Introduce == string.Empty && Notice == string.Empty)
            return false;

        if (Notice == m_DefaultNotice )
            return false;

        if ( Notice == m_Introduce)
            return false;
        

        return true;
    }

}
