/*
 * Shows a single mail for reading, or a compose panel for writing one, and sends the composed
 * mail. SetMailInfo resets the form and picks a mode: a read panel filled from a clMailInfo, or a
 * write panel in normal or guild form. When a read mail has subtype 1, the guild invite button
 * group replaces the reply button. Reply moves from the read panel to the write panel with the
 * receiver filled in, and _IsReply lets Close put the read panel back. Sending checks and filters
 * the inputs, packs them into a GS_MAIL_SEND_REQ packet and sends it; SendMailResult then shows
 * the outcome and closes the form.
 */
using UnityEngine;
using Teldetec.Framework.Stage;
using ICSharpCode.SharpZipLib.GZip;
using foundation;
using Teldetec.Memory;
using Teldetec.COMMON;
using Teldetec.Framework;

public class UIMailInfo : UIForm
{
    public UIMailInfo() : base()
    {

    }

    public override void BindUIControls()
    {
        BindControl<UIButton>(ref _btnClose, "Btn_Close");

        // Read/Write Title Parent
        BindControl<Transform>(ref _trRead, "ReceiveMail");
        BindControl<UILabel>(ref _labelUserName, "Label_UserName");
        BindControl<UILabel>(ref _labelMessage, "Label_MMSText");
        BindControl<UIButton>(ref _btnReply, "Btn_Reply");

        BindControl<Transform>(ref _trWrite, "SendMail");
        BindControl<UIInput>(ref _inputUserName, "TextInput_UserName");
        BindControl<UIInput>(ref _inputMessage, "TextInput_MMSText");
        BindControl<UIButton>(ref _btnSendMessage, "Btn_Send");

        // 길드 초청
        BindControl<Transform>(ref m_tfGuildInvite, "Guild_Invite_Button");
        // The guild invite button and its reply button are bound with m_tfGuildInvite as the
        // parent, so this Btn_Reply is kept apart from the one bound to _btnReply, which uses the
        // same name.
        BindControl<UIButton>(m_tfGuildInvite, ref m_btGuildInvite, "Btn_Guild");
        BindControl<UIButton>(m_tfGuildInvite, ref m_btReply, "Btn_Reply");
    }

    public override void BindUIEvents()
    {
        BindEvent(_btnReply, new EventDelegate.Callback(this.BtnClick_Reply));
        BindEvent(_btnClose, new EventDelegate.Callback(this.BtnClick_Close));

        // Write
        BindEvent(_btnSendMessage, new EventDelegate.Callback(this.BtnClick_SendMessage));

        // 길드 초청
        BindEvent(m_btGuildInvite, new EventDelegate.Callback(BtnClick_GuildInvite));
        // Both reply buttons go to BtnClick_Reply, so a reply works the same from either button
        // group.
        BindEvent(m_btReply, new EventDelegate.Callback(BtnClick_Reply));
    }

    public override void Init()
    {
        // Init and the event bindings use fields set in BindUIControls, so that binding has to run
        // first.
        string text = NrTSingleton<TableText>.Instance.GetTextByInterface("435");
        _inputUserName.defaultText = text;
        text = NrTSingleton<TableText>.Instance.GetTextByInterface("436");
        _inputMessage.defaultText = text;
    }

    public override void Open()
    {
        base.Open();
    }
    /// <summary>
    /// mailInfo may be null for the write modes. For a type other than the three handled here, only
    /// the reset and the button toggles run, so both panels stay hidden. Example: ReadMail with
    /// i16MailSubType 1 hides _btnReply and shows the guild invite group.
    /// </summary>
    public void SetMailInfo(eMailInfoType type, clMailInfo mailInfo = null)
    {
        InitializeMailInfo();

        m_eMailInfoType = type;

        _btnReply.gameObject.SetActive(true);
        m_tfGuildInvite.gameObject.SetActive(false);

        if(mailInfo != null && mailInfo.BaseData.i16MailSubType == 1)
        {
            _btnReply.gameObject.SetActive(false);
            m_tfGuildInvite.gameObject.SetActive(true);
        }

        if (type == eMailInfoType.ReadMail)
        {
            _SetMailInfo_Read(mailInfo);
        }
        else if (type == eMailInfoType.WriteMail)
        {
            _SetMailInfo_Write();
        }
        else if (type == eMailInfoType.WriteMail_Guild)
        {
            _SetMailInfo_WriteMail_Guild();
        }
    }

    public void SendMailResult(eRESULT result)
    {
        if (result == eRESULT.R_OK)
        {
            string strNotify = NrTSingleton<TableText>.Instance.GetTextByInterface("442");
            strNotify = strNotify.Replace("@targetname@", _inputUserName.value);
            UIFormManager.Instance.OpenNotify(strNotify, 2.5f, 0);
        }
        else
        {
            UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByInterface("443"), 2.5f, 0);
        }

        BtnClick_Close();
    }

    /// <summary>
    /// Clears the held mail and both text labels, makes the receiver input editable again and hides
    /// both panels, so every mode starts from the same blank state.
    /// </summary>
    void InitializeMailInfo()
    {
        this._clMailInfo = null;
        _labelUserName.text = string.Empty;
        _inputUserName.enabled = true;
        _labelMessage.text = string.Empty;
        if(_trRead != null)
            _trRead.gameObject.SetActive(false);
        if(_trWrite != null)
            _trWrite.gameObject.SetActive(false);
    }
    #region Bind
    UIButton				_btnClose;
    Transform				_trRead;
    //
    UILabel					_labelUserName;
    UILabel					_labelMessage;
    UIButton				_btnReply;
    //
    Transform				_trWrite;
    UIInput					_inputUserName;
    UIInput					_inputMessage;
    UIButton				_btnSendMessage;
    #endregion

    /// <summary>
    /// Sent as i16MailInfoType in the mail packet, so the mode chosen here travels with the send
    /// request.
    /// </summary>
    eMailInfoType						m_eMailInfoType         = eMailInfoType.MIT_NONE;
    string								m_strText               = string.Empty;
	/// <summary>
	/// Holds the mail being read; the guild invite and delete handlers need it and do nothing
	/// useful while it is null.
	/// </summary>
	clMailInfo							_clMailInfo;
    /// <summary>
    /// Set by BtnClick_Reply and cleared by BtnClick_Close once the read panel is back.
    /// </summary>
    bool								_IsReply                = false;

    void _SetMailInfo_Read(clMailInfo mailInfo)
    {
        InitializeMailInfo();

        if (mailInfo != null)
        {
            this._clMailInfo = mailInfo;

            // A SenderIndex of 0 means the mail holds its own sender name in raw form. Any other
            // index is looked up as a title text in TableMail_Title.
            if (mailInfo.BaseData.SenderIndex == 0)
            {
                _labelUserName.text = TKMarshal.NEWString(mailInfo.BaseData.SenderName);
            }
            else
            {
                _labelUserName.text = NrTSingleton<TableMail_Title>.Instance.GetTitleText(mailInfo.BaseData.SenderIndex);
            }

            _labelMessage.text = User.Instance.GetMailMessage(mailInfo);
        }

        if (_trRead != null)
            _trRead.gameObject.SetActive(true);
    }

	void BtnClick_Delete()
    {
		if( this._clMailInfo != null )
		{
			//! 메일 삭제 요청. 
			User.Instance.MailManager.Request_MailDelete(_clMailInfo.BaseData.MailID, eMailType.MT_NORMAL);
		}
	}

    void BtnClick_OK()
    {
        UIFormManager.Instance.CloseUIForm<UIMailInfo>("Lobby_Community_MailInfo");
    }
    
    /// <summary>
    /// Clearing the inputs in _SetMailInfo_Write has to happen before SetSendTarget, or the sender
    /// name just filled in would be wiped. The receiver is taken from the displayed label, so it is
    /// a title text when the mail came from a SenderIndex.
    /// </summary>
    void BtnClick_Reply()
    {
        _btnReply.gameObject.SetActive(true);
        m_tfGuildInvite.gameObject.SetActive(false);

        _IsReply = true;
        _trRead.gameObject.SetActive(false);

        _SetMailInfo_Write();

        SetSendTarget(_labelUserName.text);
    }

    /// <summary>
    /// The log labels i64Param as the guild id. It must be positive, and it is sent together with
    /// the mail id.
    /// </summary>
    void BtnClick_GuildInvite()
    {
        if (_clMailInfo == null)
        {
            Debug.LogError(MelreLix.StringBuilder.StringFormat("BtnClick_GuildInvite == null"));
            return;
        }

        if (_clMailInfo.BaseData.i64Param <= 0)
        {
            Debug.LogError(MelreLix.StringBuilder.StringFormat("BtnClick_GuildInvite i64GuildID:{0}", _clMailInfo.BaseData.i64Param));
            return;
        }

        User.Instance.Send_GS_GUILD_INVITE_JOIN_REQ(_clMailInfo.BaseData.i64Param, _clMailInfo.BaseData.MailID);
    }

    void _SetMailInfo_Write()
    {
        if (_inputUserName != null)
        {
            _inputUserName.value = string.Empty;
            _inputUserName.enabled = true;
        }
        if (_inputMessage != null)
        {
            _inputMessage.value = string.Empty;
        }

        if (_trWrite != null)
            _trWrite.gameObject.SetActive(true);
    }

    /// <summary>
    /// Same as _SetMailInfo_Write, except the receiver input is disabled so no name can be typed in
    /// guild mode.
    /// </summary>
    void _SetMailInfo_WriteMail_Guild()
    {
        if (_inputUserName != null)
        {
            _inputUserName.value = string.Empty;
            _inputUserName.enabled = false;
        }
        if (_inputMessage != null)
        {
            _inputMessage.value = string.Empty;
        }

        if (_trWrite != null)
            _trWrite.gameObject.SetActive(true);
    }

    /// <summary>
    /// Does nothing if the receiver input is not bound.
    /// </summary>
    public void SetSendTarget(string name)
    {
        if (_inputUserName == null)
        {
            return;
        }
        _inputUserName.value = name;
    }
    /// <summary>
    /// A missing input plays a failure sound, while an empty name or message shows a notice; each
    /// case returns before any packet is built.
    /// </summary>
    void BtnClick_SendMessage()
    {
        if (_inputUserName == null || _inputMessage == null)
        {
            TsAudioManager.Container.RequestAudioClip("UI_COMMON", "FAIL", "COMMON", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
            return;
        }

        if (_inputUserName.value.Equals(string.Empty))
        {
            UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("261"), 2.5f, 0);
            return;
        }
        if (_inputMessage.value.Equals(string.Empty))
        {
            UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("262"), 2.5f, 0);
            return;
        }

        string FilteringMessage = string.Empty;
        // 메일정보 세팅
        PROTOCOL.GAME.GS_MAIL_SEND_REQ sp = NkSendPacketMemoryUtility.MailSend;
        sp.i16MailInfoType = (short)this.m_eMailInfoType;
        TKMarshal.StringChar(_inputUserName.value, ref sp.ReceiveUserName);
        // Only the message goes through the word filter; the receiver name is packed as typed.
        FilteringMessage = NrTSingleton<TableFiltering_Word>.Instance.CheckFilteringMessage(_inputMessage.value);
        TKMarshal.StringChar(FilteringMessage, ref sp.Message);
        
        PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_MAIL_SEND_REQ, sp);

        // 길드 초대쪽지 보냈을 경우의 처리
        UIGuildInfo_Window_Popup comp = UIFormManager.Instance.FindUIForm<UIGuildInfo_Window_Popup>("GuildInfo_Window_Popup");
        // The popup is closed whenever it is found, whatever m_eMailInfoType is.
        if (comp != null)
        {
            comp.CallbackClose();
        }
    }
    /// <summary>
    /// Restoring the panels before the form closes means a reply in progress does not leave the
    /// write panel showing in place of the read one.
    /// </summary>
    void BtnClick_Close()
    {
        if (_IsReply)
        {
            if (_trRead != null)
                _trRead.gameObject.SetActive(true);
            if (_trWrite != null)
                _trWrite.gameObject.SetActive(false);

            _IsReply = false;
        }

        UIFormManager.Instance.CloseUIForm<UIMailInfo>("Lobby_Community_MailInfo");
    }

    #region 길드 초청쪽지 관련
    /// <summary>
    /// The guild invite group and its two buttons; SetMailInfo and BtnClick_Reply switch it on and
    /// off opposite _btnReply.
    /// </summary>
    Transform m_tfGuildInvite = null;
    UIButton m_btGuildInvite = null;
    UIButton m_btReply = null;
    #endregion 길드 초청쪽지 관련
}
