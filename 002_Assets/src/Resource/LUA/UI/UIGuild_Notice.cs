/*
 * Edits the guild notice in a popup with a text input. Init keeps the label's built-in text as the
 * placeholder, and Open fills the input and label from the guild's current notice, or the
 * placeholder when the notice is empty. Pressing OK sends the input only if it differs from both
 * the current notice and the placeholder. The dialog closes either way. Sending is gated per
 * packet ID, and the text goes through the word filter before it is packed.
 */
using UnityEngine;
using PROTOCOL;
using PROTOCOL.GAME;
using ID = PROTOCOL.GAME.ID;
using MelreLix;
using Core.Memory;
using foundation;

public class UIGuild_Notice : UIForm
{
    private UIButton        m_CloseBtn  = null;
    private UIButton        m_OkBtn     = null;

    private UILabel         m_Notice    = null;
    private UIInput         m_Input     = null;

    private string          m_GuildNotice   = string.Empty;
    private string          m_DefaultNotice = string.Empty;

    public override void BindUIControls()
    {
        BindControl(ref m_CloseBtn, "Btn_Close");
        BindControl(ref m_OkBtn,   "Btn_OK");
        BindControl(ref m_Notice,   "Label_Text_Input");
        BindControl(ref m_Input,    "Input");
    }

    public override void BindUIEvents()
    {
        BindEvent(m_CloseBtn, BtnClick_Close);
        BindEvent(m_OkBtn, BtnClick_Ok);
    }

    public override void Init()
    {
        // The label's design-time text is kept before anything overwrites it, because it serves as
        // the placeholder and as a value CheckFilterNotice rejects.
        m_DefaultNotice = m_Notice.text;
        base.Init();
    }

    public override void Open()
    {
        base.Open();
        GuildNoticeInit();
    }

    public override void CallbackClose()
    {
        CloseGuildNotice();
    }

    void BtnClick_Close()
    {
        CloseGuildNotice();
    }

    void BtnClick_Ok()
    {
        OkGuildNotice();
    }

    void CloseGuildNotice()
    {
        Close();        
    }

    void OkGuildNotice()
    {
        string Notice = m_Input.value;

        if(CheckFilterNotice(Notice))
        {            
            Send_GuildNoticeWrite(Notice);
        }

        // The popup closes whether or not a request was sent.
        Close();        
    }

    void GuildNoticeInit()
    {        
        m_GuildNotice = TKString.NEWString(User.Instance.GuildInfo.m_GuildBaseInfo.strGuildNotice);

        // With no notice set, the input starts empty with the placeholder as hint; otherwise it
        // starts with the current notice as its value.
        if(m_GuildNotice == string.Empty)
        {
            m_Input.defaultText = m_DefaultNotice;
            m_Notice.text = m_DefaultNotice;
            m_Input.value = string.Empty;
        }
        else
        {
            m_Input.defaultText = m_GuildNotice;
            m_Notice.text = m_GuildNotice;
            m_Input.value = m_GuildNotice;
        }
    }

    public bool Send_GuildNoticeWrite(string Notice)
    {
        // Returns false without sending when the packet manager reports this request ID as not
        // enabled.
        if (!NrTSingleton<CheckPacketManager>.Instance.CheckPacketEnable(ID.ePACKET_ID.GS_GUILD_NOTICE_WRITE_REQ))
            return false;

        GS_GUILD_NOTICE_REQ kGS_GUILD_NOTICE_WRITE_REQ = ObjectPools.Acquire<GS_GUILD_NOTICE_REQ>();

        string FilterMessage = NrTSingleton<TableFiltering_Word>.Instance.CheckFilteringMessage(Notice);
        // Filtered words are replaced before the text is copied into the packet's character field.
        TKString.StringChar(FilterMessage, ref kGS_GUILD_NOTICE_WRITE_REQ.strGuildNotice);

        SendPacket.GetInstance().SendObject(ID.ePACKET_ID.GS_GUILD_NOTICE_WRITE_REQ, kGS_GUILD_NOTICE_WRITE_REQ);

        // The pooled packet returns to the pool only after SendObject has been handed it.
        ObjectPools.Release(kGS_GUILD_NOTICE_WRITE_REQ);

        // After sending, the request ID is marked as not enabled in the packet manager.
        NrTSingleton<CheckPacketManager>.Instance.SetPacketEnable(ID.ePACKET_ID.GS_GUILD_NOTICE_WRITE_REQ, false);

        return true;
    }

    /// <summary>
    /// Accepts the text only if it changes something. Empty input with no current notice, input
    /// equal to the placeholder, or input equal to the current notice (for example "Hello" when the
    /// notice is already "Hello") all return false.
    /// </summary>
    bool CheckFilterNotice(string Notice)
    {
        if(m_GuildNotice == string.Empty && Notice == string.Empty)
        {
            return false;
        }

        if (Notice == m_DefaultNotice)
        {
            return false;
        }

        if (Notice == m_GuildNotice)
        {
            return false;
        }

        return true;
    }
}
