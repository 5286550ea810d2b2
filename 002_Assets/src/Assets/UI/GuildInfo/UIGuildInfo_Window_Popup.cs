/*
 * Runs the guild settings popup: auto-join on or off, minimum leader level and fight power for
 * joining, and buttons that open the introduction editor, guild mail and the invite window. Open
 * enables every button, then SetButtonState reflects the guild's auto-join flag and SetJoinInfo
 * fills both inputs from the guild base info on User. Every setting change goes through
 * Send_GS_GUILD_AUTO_JOIN_REQ, which carries the flag, fight power and level together. Each
 * handler therefore sends the current guild values for the fields it does not change. After a
 * successful level or fight-power send, all buttons are locked and re-enabled one second later.
 */
using UnityEngine;
using foundation;
using Teldetec.Framework;
using MelreLix;
using Teldetec.COMMON;
using PROTOCOL.GAME;
using System.Collections;

public class UIGuildInfo_Window_Popup : UIForm
{
    /// <summary>
    /// ON and OFF index the two-element sprite arrays, and MAX is their length.
    /// </summary>
    public enum eSTATE
    {
        ON = 0,
        OFF,
        MAX,
    }

    //--------------
    // 팝업창
    //--------------
    private Transform m_tfAnchor_Center;
    private Transform m_tfGuild_Join_Select;
    private Transform m_tfAuto_Agree;

    private UIButton m_btClose;

    /// <summary>
    /// Index ON holds the Auto_On_On sprite and OFF holds Auto_On_Off. Only the ON entries are
    /// switched in SetButtonState.
    /// </summary>
    private UISprite[] m_spAutoJoin = new UISprite[(int)eSTATE.MAX];
    private UISprite[] m_spJoinOn = new UISprite[(int)eSTATE.MAX];
    private UIButton m_btAutoJoin;
    private UIButton m_btJoin;
    private UIButton m_btIntroduce;
    private UIButton m_btPostSendAll;

    private UIInput m_ipJoinLevel;
    private UIButton m_btSaveJoinLevel;

    private UIInput m_ipJoinFightPower;
    private UIButton m_btSaveJoinFightPower;

    private UIButton m_btInvite;

    /// <summary>
    /// Values loaded by SetJoinInfo. The save handlers skip a send when the input equals them, and
    /// they change only when SetJoinInfo runs again.
    /// </summary>
    private short m_i16JoinLevel = 1;
    private int m_i32JoinFightPower = 1;

    private string m_strText = string.Empty;

    public override void BindUIControls()
    {
        // Parents are bound before the controls looked up under them, so Auto_Agree and the
        // sprites depend on the earlier lines.
        BindControl(ref m_tfAnchor_Center, "Anchor_Center");
        BindControl(m_tfAnchor_Center, ref m_tfGuild_Join_Select, "Guild_Join_Select");
        BindControl(m_tfGuild_Join_Select, ref m_tfAuto_Agree, "Auto_Agree");

        BindControl(m_tfAnchor_Center, ref m_btClose, "Btn_Exit");
        BindControl(m_tfAuto_Agree, ref m_btAutoJoin, "Btn_Auto");
        BindControl(m_btAutoJoin.transform, ref m_spAutoJoin[(int)eSTATE.ON], "Auto_On_On");
        BindControl(m_btAutoJoin.transform, ref m_spAutoJoin[(int)eSTATE.OFF], "Auto_On_Off");
        BindControl(m_tfAuto_Agree, ref m_btJoin, "Btn_Agree");
        BindControl(m_btJoin.transform, ref m_spJoinOn[(int)eSTATE.ON], "Agree_Off_On");
        BindControl(m_btJoin.transform, ref m_spJoinOn[(int)eSTATE.OFF], "Agree_Off_Off");

        BindControl(m_tfAnchor_Center, ref m_btIntroduce, "Btn_GuildIntroduce");
        BindControl(m_tfAnchor_Center, ref m_btPostSendAll, "Btn_SendMail");

        BindControl(m_tfAnchor_Center, ref m_ipJoinLevel, "Leader_Level_Input");
        BindControl(m_tfAnchor_Center, ref m_btSaveJoinLevel, "Btn_Level_Apply");
        BindControl(m_tfAnchor_Center, ref m_ipJoinFightPower, "Leader_Efficiency_Input");
        BindControl(m_tfAnchor_Center, ref m_btSaveJoinFightPower, "Btn_Efficiency_Apply");
        BindControl(m_tfAnchor_Center, ref m_btInvite, "Btn_Invite");
    }

    public override void BindUIEvents()
    {
        BindEvent(m_btClose, OnClick_Close);
        BindEvent(m_btAutoJoin, OnClick_AutoJoin);
        BindEvent(m_btJoin, OnClick_Join);
        BindEvent(m_btIntroduce, OnClick_Introduce);
        BindEvent(m_btPostSendAll, OnClick_PostSendAll);
        BindEvent(m_btSaveJoinLevel, OnClick_SaveJoinLevel);
        BindEvent(m_btSaveJoinFightPower, OnClick_SaveJoinFightPower);
        BindEvent(m_btInvite, OnClick_Invite);
    }

    public override void Init()
    {
        // Both join conditions are numbers, so the inputs open a number pad.
        m_ipJoinLevel.keyboardType = UIInput.KeyboardType.NumberPad;
        m_ipJoinFightPower.keyboardType = UIInput.KeyboardType.NumberPad;
    }
    
    public override void Show()
    {
        base.Show();
        UIFormManager.Instance.AddUIPopupList(this, true);
    }

    public override void Open()
    {
        base.Open();

        // 버튼상태 초기화
        SetButtonEnable(true);

        // SetButtonState must run after SetButtonEnable(true), which enables both auto-join
        // buttons. In the other order, the disabled state chosen by SetButtonState would be
        // overwritten.
        SetButtonState();
        SetJoinInfo();
    }

    /// <summary>
    /// With a flag of 1, Btn_Auto is disabled with its ON sprite shown, and Btn_Agree is clickable
    /// with its ON sprite hidden. Any other value gives the reverse, so only the setting not in
    /// effect can be chosen.
    /// </summary>
    private void SetButtonState()
    {

        // 자동가입
        if (User.Instance.GuildInfo.m_GuildBaseInfo.byGuildAutoJoin == 1)
        {
            m_btAutoJoin.isEnabled = false;
            m_spAutoJoin[(int)eSTATE.ON].gameObject.SetActive(true);

            m_btJoin.isEnabled = true;
            m_spJoinOn[(int)eSTATE.ON].gameObject.SetActive(false);
        }
        else
        {
            m_btAutoJoin.isEnabled = true;
            m_spAutoJoin[(int)eSTATE.ON].gameObject.SetActive(false);

            m_btJoin.isEnabled = false;
            m_spJoinOn[(int)eSTATE.ON].gameObject.SetActive(true);
        }
    }

    // 길드의 가입조건 정보
    public void SetJoinInfo()
    {
        // 가입 레벨 정보
        m_i16JoinLevel = User.Instance.GuildInfo.m_GuildBaseInfo.i16JoinLevel;
        m_i32JoinFightPower = User.Instance.GuildInfo.m_GuildBaseInfo.i32JoinFightPower;

        // 길드 가입 조건 레벨 설정
        m_strText = StringUtility.ConvertStringToMoney(m_i16JoinLevel);
        // The formatted text is both the placeholder and the current value, so the field shows the
        // saved condition.
        m_ipJoinLevel.defaultText = m_strText;
        m_ipJoinLevel.value = m_strText;

        // 길드 가입 조건 전투력 설정
        m_strText = StringUtility.ConvertStringToMoney(m_i32JoinFightPower);
        // Formatted the same way; OnClick_SaveJoinFightPower strips commas from this input before
        // parsing it back.
        m_ipJoinFightPower.defaultText = m_strText;
        m_ipJoinFightPower.value = m_strText;
    }

    //--------------
    // UI EVENT
    //--------------

    // 닫기
    private void OnClick_Close()
    {
        Close();
    }

    public override void CallbackClose()
    {
        OnClick_Close();
    }

    // 가입자동수락 O 설정
    private void OnClick_AutoJoin()
    {
        // Sends flag 1 with the guild's stored fight power and level. The popup closes only when
        // the send reports success.
        if( User.Instance.Send_GS_GUILD_AUTO_JOIN_REQ(1,User.Instance.GuildInfo.m_GuildBaseInfo.i32JoinFightPower, User.Instance.GuildInfo.m_GuildBaseInfo.i16JoinLevel))
        {
            OnClick_Close();
        }
    }

    // 가입자동수락 X 설정
    private void OnClick_Join()
    {
        // Same request with flag 0.
        if ( User.Instance.Send_GS_GUILD_AUTO_JOIN_REQ(0,User.Instance.GuildInfo.m_GuildBaseInfo.i32JoinFightPower, User.Instance.GuildInfo.m_GuildBaseInfo.i16JoinLevel))
        {
            OnClick_Close();
        }
    }

    // 길드 소개글 작성창 열기
    private void OnClick_Introduce()
    {
        UIFormManager.Instance.OpenUIForm<UIGuildIntroduce_Write>("GuildIntroduce_Write");
    }

    // 우편으로 길드원에 전체 공지발송
    private void OnClick_PostSendAll()
    {
        // The mail form is set up for a guild-wide mail with target text 2219 before it opens.
        // Nothing opens when the form is not found.
        UIMailInfo mailInfo = UIFormManager.Instance.GetUIForm<UIMailInfo>("Lobby_Community_MailInfo");

        if (mailInfo != null)
        {
            mailInfo.SetMailInfo(eMailInfoType.WriteMail_Guild, null);
            mailInfo.SetSendTarget(NrTSingleton<TableText>.Instance.GetTextByInterface("2219"));

            UIFormManager.Instance.OpenUIForm<UIMailInfo>("Lobby_Community_MailInfo");
        }
    }

    // 길드의 가입조건 설정
    private void OnClick_SaveJoinLevel()
    {
        // Empty or non-numeric text, or a value outside the short range, fails TryParse and
        // returns without sending.
        short i16Level = (short)1;

        // 요청 길드 레벨
        if (!short.TryParse(m_ipJoinLevel.value, out i16Level))
        {
            return;
        }

        // MAX 레벨 체크
        if (i16Level > NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType(eCommonConstantType.MAX_GUILD_LEVEL))
        {
            // Levels above MAX_GUILD_LEVEL are clamped. With a maximum of 30, an input of 45
            // becomes 30, and if 30 is already the saved level nothing is sent.
            i16Level = (short)NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType(eCommonConstantType.MAX_GUILD_LEVEL);
        }

        // 입력한 값이 0이거나, 기존값과 동일하면 리턴.
        if ( (i16Level == m_i16JoinLevel ) || ( i16Level <=0 ))
        {
            // Zero and negative levels pass the clamp unchanged and stop here.
            return;
        }

        // Only the level changes; the current auto-join flag and fight power from the guild info
        // go with it. SetButtonEnable(false) then locks the buttons and schedules them to return
        // after one second.
        if ( User.Instance.Send_GS_GUILD_AUTO_JOIN_REQ(User.Instance.GuildInfo.m_GuildBaseInfo.byGuildAutoJoin, User.Instance.GuildInfo.m_GuildBaseInfo.i32JoinFightPower, i16Level) )
        {
            // 중복 처리를 피하기위해 버튼을 비활 처리후, 결과값이 오면 복구
            SetButtonEnable(false);
        }
    }

    // 길드의 가입조건 설정
    private void OnClick_SaveJoinFightPower()
    {
        // Removes separators, so "1,500,000" parses as 1500000.
        m_strText = m_ipJoinFightPower.value.Replace(",", string.Empty);

        int i32FightPower = 1;

        // 요청 전투력
        if (!int.TryParse(m_strText, out i32FightPower))
        {
            // Values beyond the int range fail to parse and return here, so the clamp below sees
            // at most int.MaxValue.
            return;
        }

        // MAX 전투력 체크
        if (i32FightPower > 99999999)
        {
            // For example, 150000000 becomes 99999999.
            i32FightPower = 99999999;
        }

        // 입력한 값이 0이거나, 기존값과 동일하면 리턴.
        if ((i32FightPower == m_i32JoinFightPower) || (i32FightPower <= 0))
        {
            return;
        }

        // Only the fight power changes; the current flag and level are sent with it.
        if ( User.Instance.Send_GS_GUILD_AUTO_JOIN_REQ(User.Instance.GuildInfo.m_GuildBaseInfo.byGuildAutoJoin, i32FightPower, User.Instance.GuildInfo.m_GuildBaseInfo.i16JoinLevel))
        {
            // 중복 처리를 피하기위해 버튼을 비활 처리후, 결과값이 오면 복구
            SetButtonEnable(false);
        }
    }

    // 길드원 초대창
    private void OnClick_Invite()
    {
        UIGuildPeople_Invite guildPeopleInvite = UIFormManager.Instance.OpenUIForm<UIGuildPeople_Invite>("GuildPeople_Invite");
        if (guildPeopleInvite != null)
        {
            // Rebuilds the invite window's grid, right after opening, from the list that window
            // currently holds.
            guildPeopleInvite.SetInviteInfo();
        }
    }

    private IEnumerator ButtonEnable(float fDelayTime)
    {
        yield return new WaitForSeconds(fDelayTime);

        SetButtonEnable(true);
    }

    private void SetButtonEnable(bool bEnable)
    {
        // Includes Close, so the popup cannot be closed during the one-second lock. Enabling turns
        // on both auto-join buttons, whatever state SetButtonState chose.
        m_btClose.isEnabled = bEnable;
        m_btAutoJoin.isEnabled = bEnable;
        m_btJoin.isEnabled = bEnable;
        m_btPostSendAll.isEnabled = bEnable;
        m_btIntroduce.isEnabled = bEnable;

        m_btSaveJoinFightPower.isEnabled = bEnable;
        m_btSaveJoinLevel.isEnabled = bEnable;
        
        m_btInvite.isEnabled = bEnable;

        if (false == bEnable)
        {
            // Started by method name; ButtonEnable calls back here with true after one second.
            StartCoroutine("ButtonEnable", 1.0f);
        }
    }
}
