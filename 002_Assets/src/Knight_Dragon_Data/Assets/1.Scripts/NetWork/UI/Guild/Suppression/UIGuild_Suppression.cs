/*
 * Runs the guild raid preparation form: the player's own two heroes, four party member slots and
 * the start request. SetMapInfo sends the daily reward and battle data requests and resets the
 * slots. SetBattleData, SetGuildMemberList and SetBattleMember take the data that comes back. The
 * two party buttons set _bIsAutoMakeParty and request member heroes. The finished member list then
 * goes either to automatic assignment or to the manual selection list. StartBattle checks the four
 * members, the two own heroes and the battle index, then sends the four user IDs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Teldetec.Memory;
using Core;
using Teldetec.Framework.Stage;
using Teldetec.COMMON;
using foundation;
using MelreLix;
using Protocol;

public class UIGuild_Suppression : UIForm
{
    UIButton btn_MyTeamEdit;
    UIButton btn_AutoMyTeamEdit;
    UIButton btn_TeamSetting;
    UIButton btn_AutoSetting;
    UILabel _lbTeamBattlePower;
    UIButton _btnHelpInfo;

    Transform[] tf_MySolCardParent = new Transform[2];
    /// <summary>
    /// Created in Init. SetMapInfo, SetBattleData, UpdateMyTeamState, SetBattleMember and
    /// StartBattle all use it, so Init must run before them.
    /// </summary>
    UISuppressionInfo _SuppressionInfo = null;

    GUILD_BATTLE_DATA guildBattleData = new GUILD_BATTLE_DATA();
    /// <summary>
    /// Grows across SetGuildMemberList calls. It is cleared in Open and before each member hero
    /// request, so replies always start from an empty list.
    /// </summary>
    List<GUILD_BATTLE_USER_INFO> guildUserList = new List<GUILD_BATTLE_USER_INFO>();
    /// <summary>
    /// The array index of each slot is also its team index, which picks the control names that slot
    /// binds.
    /// </summary>
    UIGuildPeopleInfo[] _GuildPeopleInfo = new UIGuildPeopleInfo[4];
    public UISoldierCard[] _MysolCard = new UISoldierCard[2];
    /// <summary>
    /// Set by the two party buttons. It is read when the member list completes and again in
    /// SetBattleMember.
    /// </summary>
    private bool _bIsAutoMakeParty = false;
    private int _i32FightPower = 0;
    public int i32FightPower { get { return _i32FightPower; } }

    public override void BindUIControls()
    {
        BindControl(ref btn_TeamSetting, "Btn_TeamSetting");
        BindControl(ref btn_AutoSetting, "Btn_TeamAutoSetting");
        BindControl(ref btn_MyTeamEdit, "Btn_TeamEdit");
        BindControl(ref btn_AutoMyTeamEdit, "Btn_TeamEdit_Auto");
        BindControl(ref _lbTeamBattlePower, "Label_All");
        // Card parents are "MySolCard0" and "MySolCard1". A parent that is not found leaves that
        // _MysolCard entry null.
        for (int i = 0; i < 2; i++)
        {
            BindControl(ref tf_MySolCardParent[i], MelreLix.StringBuilder.StringFormat("MySolCard{0}", i));
            if (tf_MySolCardParent[i] != null)
            {
                GameObject go = MelreLix.ResourcesUtility.AddChildPrefab("Mobile/UI/Controls/SolCard", tf_MySolCardParent[i], false);
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                _MysolCard[i] = go.GetComponent<UISoldierCard>();
                _MysolCard[i].Initialize();
                go.SetActive(false);
            }
        }
        for (int i = 0; i < 4; i++)
        {
            _GuildPeopleInfo[i] = new UIGuildPeopleInfo();
            _GuildPeopleInfo[i].Init(this, i);
        }
        BindControl(ref _btnHelpInfo, "Btn_HelpInfo");
    }

    public override void BindUIEvents()
    {
        BindEvent(btn_TeamSetting, BtnClick_ShowGuildParty);
        BindEvent(btn_AutoSetting, BtnClick_AutoMakeParty);
        BindEvent(btn_MyTeamEdit, BtnClick_MyTeamEdit);
        BindEvent(btn_AutoMyTeamEdit, BtnClick_AutoMyTeamEdit);
        BindEvent(_btnHelpInfo, BtnClick_HelpInfo);
    }

    /// <summary>
    /// An existing UISuppressionInfo is reused but initialised again with this form each time.
    /// </summary>
    public override void Init()
    {
        base.Init();

        if (_SuppressionInfo == null)
            _SuppressionInfo = new UISuppressionInfo();
        _SuppressionInfo.Init(this);
    }

    public override void Open()
    {
        base.Open();

        guildUserList.Clear();
        _SetEnablePartyButton(true);
        UIFormManager.Instance.CloseUIForm<UIGuild_Produce_Info>("Guild_Produce_Info");
    }

    public override void Close()
    {
        base.Close();

        User.Instance.ShowGuildProduceInfo();
    }

    public override void CallbackClose()
    {
        BtnClick_Close();
    }

    /// <summary>
    /// Turns off the party buttons and turns them back on after 1 second. The request is sent after
    /// 0.2 seconds. Both steps use Unity's Invoke by method name, so renaming either private method
    /// breaks the call without a compile error.
    /// </summary>
    public void SEND_GS_GUILD_BATTLE_MEMBER_HERO_REQ()
    {
        _SetEnablePartyButton(false);
        Invoke("_ReleasePartyButton", 1.0f);
        Invoke("_SEND_GS_GUILD_BATTLE_MEMBER_HERO_REQ", 0.2f);
    }
    void _SEND_GS_GUILD_BATTLE_MEMBER_HERO_REQ()
    {
        // Shows a progress dialog on devices, or blocks UI touch in the editor; this method does
        // not undo either.
        if (TsPlatform.IsEditor == false)
            TsPlatform.Operator.ShowCircleProgreesDlg(true);
        else
            UIFormManager.Instance.EnableUITouch(false);

        guildUserList.Clear();

        // The people list's selection is reset so the new reply is not mixed with an earlier pick.
        UIGuildBattle_PeopleList guildPeopleListForm = UIFormManager.Instance.GetUIForm<UIGuildBattle_PeopleList>("Guild_PeopleList", "UI Root (2D)", TsLoadRequest.LoadType.None);
        guildPeopleListForm.InitSelectUserList();

        PROTOCOL.GAME.GS_GUILD_BATTLE_MEMBER_HERO_REQ RecvResult = Core.Memory.ObjectPools.Acquire<PROTOCOL.GAME.GS_GUILD_BATTLE_MEMBER_HERO_REQ>();
        RecvResult.i32GuildBattleType = (int)eGuildBattleType.RAID;
        PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_GUILD_BATTLE_MEMBER_HERO_REQ, RecvResult);
        Core.Memory.ObjectPools.Release(RecvResult);
    }

    /// <summary>
    /// Steps in order: open the title, block input, request the daily reward, request battle data,
    /// empty the four slots, reset the people list selection, pass on the map info and refresh the
    /// own team.
    /// </summary>
    public void SetMapInfo(int i32ScenarioID, int i32MapId, int i32Floor)
    {
        UIFormManager.Instance.OpenNewTitle(foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("749"), BtnClick_Close, gameObject.name, "", UIPanelTitle.eNotifyTransformePosition.eLeft);
        if (TsPlatform.IsEditor == false)
            TsPlatform.Operator.ShowCircleProgreesDlg(true);
        else
            UIFormManager.Instance.EnableUITouch(false);

        Send_ONEDAY_REWARD_GET();

        PROTOCOL.GAME.GS_GUILD_BATTLE_DATA_GET_REQ kPacket = Core.Memory.ObjectPools.Acquire<PROTOCOL.GAME.GS_GUILD_BATTLE_DATA_GET_REQ>();
        kPacket.i32GuildBattleType = (int)eGuildBattleType.RAID;
        PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_GUILD_BATTLE_DATA_GET_REQ, kPacket);
        Core.Memory.ObjectPools.Release(kPacket);

        // Emptying the slots (ID -1, name "-") keeps members from an earlier map out of
        // StartBattle.
        for (int i = 0; i < 4; ++i )
        {
            _GuildPeopleInfo[i].InitPeopleInfo();
        }

        UIGuildBattle_PeopleList guildPeopleListForm = UIFormManager.Instance.GetUIForm<UIGuildBattle_PeopleList>("Guild_PeopleList", "UI Root (2D)", TsLoadRequest.LoadType.None);
        guildPeopleListForm.InitSelectUserList();

        _SuppressionInfo.SetMapInfo(i32ScenarioID, i32MapId, i32Floor);
        UpdateMyTeamState();
    }

    void Send_ONEDAY_REWARD_GET()
    {
        PROTOCOL.GAME.GS_ONEDAY_REWARD_GET_REQ kPacket = Core.Memory.ObjectPools.Acquire<PROTOCOL.GAME.GS_ONEDAY_REWARD_GET_REQ>();
        kPacket.OneDayBattleType = (int)DEFINE.ePARAM_TYPE.BattleOP_GuildSub;

        PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_ONEDAY_REWARD_GET_REQ, kPacket);
        Core.Memory.ObjectPools.Release(kPacket);
    }

    public void SetBattleData(GUILD_BATTLE_DATA data)
    {
        guildBattleData.OnAcquire();
        guildBattleData.Set(data);

        //! 첫도전일때 검사
        if (data.ReSetTime <= 0)
            guildBattleData.BattleNum = (int)foundation.NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo(eBattleConstantType.GUILD_BATTLE_CONQUER_MAX_BATTLE_NUM).Value;

        _SuppressionInfo.SetBattleCount(guildBattleData.BattleNum);
    }

    /// <summary>
    /// Non-null entries are copied and appended. A call with isAdd true only appends; a call with
    /// isAdd false appends and then acts on the whole list.
    /// </summary>
    public void SetGuildMemberList(List<GUILD_BATTLE_USER_INFO> list, bool isAdd)
    {
        if (list != null)
        {
            for (int i = 0; i < list.Count; ++i)
            {
                if (list[i] == null)
                    continue;

                GUILD_BATTLE_USER_INFO info = new GUILD_BATTLE_USER_INFO();
                info.Set(list[i]);
                guildUserList.Add(info);
            }
        }

        if (isAdd == false)
        {
            // If the only member in the list is the current user, a notify is shown and no list
            // opens.
            if (guildUserList.Count == 1 && guildUserList[0].UserID == User.Instance.UserID)
            {
                UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("317"), 2.5f, 0.0f);
                return;
            }

            UIGuildBattle_PeopleList guildPeopleListForm = UIFormManager.Instance.GetUIForm<UIGuildBattle_PeopleList>("Guild_PeopleList", "UI Root (2D)", TsLoadRequest.LoadType.None);
            if (guildPeopleListForm != null)
            {
                if (_bIsAutoMakeParty)
                {
                    guildPeopleListForm.SetAutoGuildPeople(guildBattleData, guildUserList);
                }
                else
                {
                    // Manual mode passes the current four slot IDs (-1 for empty slots) together
                    // with the member list.
                    Int64[] guildMemberIDList = new Int64[4];
                    for (int i = 0; i < 4; i++)
                    {
                        guildMemberIDList[i] = _GuildPeopleInfo[i].i64UserID;
                    }

                    guildPeopleListForm.Open();
                    guildPeopleListForm.SetGuildPeopleList(guildBattleData, guildUserList, guildMemberIDList);
                }

            }
        }
    }

    /// <summary>
    /// Reads guild raid battle slots 1 and 2 into one pooled clHeroInfo, which is cleared with Init
    /// before each slot. The fight power sum is rebuilt from zero, and then UISuppressionInfo is
    /// told it changed.
    /// </summary>
    public void UpdateMyTeamState()
    {
        clHeroInfo heroInfo = Core.Memory.ObjectPools.Acquire<clHeroInfo>();

        _i32FightPower = 0;
        for (int i = 0; i < 2; i++)
        {
            heroInfo.Init();
            User.Instance.HerosInvetory.GetHeroInfoByBattleSlot(eBattleStateType.eBattleStateType_GuildRaidBattle, (byte)(i + 1), ref heroInfo);

            if (heroInfo != null && heroInfo.i64HeroID > 0)
            {
                _MysolCard[i].SetCharacter(heroInfo.Kind, heroInfo.i64HeroID, (byte)(i + 1), 0, eUIPanelType.eUIPanelType_UILobbyTeamEdit);
                _MysolCard[i].SetMember(false);

                // The leader's card takes the element of the hero in battle slot 2, not its own. A
                // non-leader card only gets the compare element.
                if (User.Instance.GetLeaderKind() == heroInfo.Kind)
                {
                    clHeroInfo cInfo = Core.Memory.ObjectPools.Acquire<clHeroInfo>();
                    User.Instance.HerosInvetory.GetHeroInfoByBattleSlot(eBattleStateType.eBattleStateType_GuildRaidBattle, 2, ref cInfo);
                    if (cInfo.Kind > 0)
                    {
                        NrTableCharInfo pInfo = foundation.NrTSingleton<TableCharInfo>.Instance.Get(cInfo.Kind);
                        if (pInfo != null)
                        {
                            _MysolCard[i].SetHeroElement(pInfo.ElementType);
                            _MysolCard[i].SetCompareElement(_SuppressionInfo.GetElementType());
                        }
                    }
                    else
                    {
                        _MysolCard[i].SetHeroElement(default(eElementType));
                    }
                    Core.Memory.ObjectPools.Release(cInfo);
                }
                else
                {
                    _MysolCard[i].SetCompareElement(_SuppressionInfo.GetElementType());
                }

                _MysolCard[i].gameObject.SetActive(true);
            }
            else
            {
                _MysolCard[i].Initialize();
                _MysolCard[i].gameObject.SetActive(false);
            }

            // Added for empty slots as well, using the cleared heroInfo.
            _i32FightPower += heroInfo.GetFightPower();
        }
        Core.Memory.ObjectPools.Release(heroInfo);
        _SuppressionInfo.ChangeFightPower();
    }

    public void SetFightPower(string strPower)
    {
        _lbTeamBattlePower.text = strPower;
    }

    /// <summary>
    /// True only when all four slots hold a positive user ID.
    /// </summary>
    bool _CheckBattleMember()
    {
        for (int i = 0; i < 4; ++i)
        {
            if (_GuildPeopleInfo[i].isBattleMember() == false)
                return false;
        }

        return true;
    }

    /// <summary>
    /// Arrays shorter than four are ignored, and entries past the fourth are not used. In auto mode
    /// a notify is shown if fewer than four entries have a positive UserID; for example, 3 members
    /// triggers it.
    /// </summary>
    public void SetBattleMember(GUILD_BATTLE_USER_INFO[] userInfoList)
    {
        if (userInfoList.Length < 4)
            return;

        int members = 0;
        for (int i = 0; i < 4; ++i)
        {
            _GuildPeopleInfo[i].SetSolCard(userInfoList[i], _SuppressionInfo.GetElementType());

            if (userInfoList[i].UserID > 0)
                members++;
        }
        if (_bIsAutoMakeParty && members < 4)
        {
            UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("318"), 2.5f, 0.0f);
        }
    }

    /// <summary>
    /// True only when both guild raid hero IDs are positive. A null state or any empty hero gives
    /// false.
    /// </summary>
    private bool _checkTeamMember()
    {
        cl_BATTLESTATE_HERO pCheckInfo = User.Instance.HerosInvetory.GET_BATTLESTATE_HERO(eBattleStateType.eBattleStateType_GuildRaidBattle);

        if (pCheckInfo != null)
        {
            if (pCheckInfo.i64HeroID[0] > 0 && pCheckInfo.i64HeroID[1] > 0)
                return true;
            else if (pCheckInfo.i64HeroID[0] == 0 || pCheckInfo.i64HeroID[1] == 0)
                return false;
        }

        return false;
    }

    /// <summary>
    /// Checks in order: four party members, then two own heroes, then a non-negative battle index.
    /// The first two failures show a notify and play a fail sound; the third returns false
    /// silently. UI touch is disabled before the packet is sent.
    /// </summary>
    public bool StartBattle()
    {
        if (_CheckBattleMember() == false)
        {
            UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("243"), 2.5f, 0.0f);
            TsAudioManager.Container.RequestAudioClip("UI_COMMON", "FAIL", "COMMON", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
            return false;
        }

		if (_checkTeamMember() == false)
		{
			UIFormManager.Instance.OpenNotify(foundation.NrTSingleton<TableText>.Instance.GetText("notify", "173"), 2.5f, 0.0f);
			TsAudioManager.Container.RequestAudioClip("UI_COMMON", "FAIL", "COMMON", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
			return false;
		}

        if (_SuppressionInfo.GetGuildBattleIndex() < 0)
            return false;

        UIFormManager.Instance.EnableUITouch(false);

        PROTOCOL.GAME.GS_GUILD_BATTLE_START_REQ kPacket = Core.Memory.ObjectPools.Acquire<PROTOCOL.GAME.GS_GUILD_BATTLE_START_REQ>();
        kPacket.GuildID = User.Instance.GetGuildID();
        kPacket.i32GuildBattleType = (int)eGuildBattleType.RAID;
        // The client's current time tick goes out with the request.
        kPacket.ClientNowTimeTick = COMMON_Type.GetNowTimeTicks();

        for (int i = 0; i < 4; ++i)
        {
            kPacket.MatchUserID[i] = _GuildPeopleInfo[i].i64UserID;
        }
        kPacket.BattleIndex = _SuppressionInfo.GetGuildBattleIndex();

        PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_GUILD_BATTLE_START_REQ, kPacket);
        Core.Memory.ObjectPools.Release(kPacket);

        return true;
    }

    public void RevertStartBtn()
    {
        _SuppressionInfo.SetEnableStartButton(true);
    }

    void _ReleasePartyButton()
    {
        _SetEnablePartyButton(true);
    }

    void _SetEnablePartyButton(bool isEnable)
    {
        if (btn_TeamSetting != null)
            btn_TeamSetting.enabled = isEnable;
        if (btn_AutoSetting != null)
            btn_AutoSetting.enabled = isEnable;
    }

    void BtnClick_ShowGuildParty()
    {
        _bIsAutoMakeParty = false;
        SEND_GS_GUILD_BATTLE_MEMBER_HERO_REQ();
    }

    void BtnClick_AutoMakeParty()
    {
        _bIsAutoMakeParty = true;
        SEND_GS_GUILD_BATTLE_MEMBER_HERO_REQ();
    }

    void BtnClick_AutoMyTeamEdit()
    {
        User.clBattleState_Info kPacket = new User.clBattleState_Info();
        kPacket.i32BattleStateType = (int)eBattleStateType.eBattleStateType_GuildRaidBattle;
        // The first pick is chosen by fight power, and its ID is passed into the second call.
        kPacket.arrI64HeroID[0] = User.Instance.HerosInvetory.GetHeroByFightPowerWithoutCamp(0);
        kPacket.arrI64HeroID[1] = User.Instance.HerosInvetory.GetHeroByFightPowerWithoutCamp(kPacket.arrI64HeroID[0]);

        User.Instance.Send_GS_BATTLESTATE_HERO_REQ(kPacket);
    }

    void BtnClick_MyTeamEdit()
    {
        UIBattleTeamEdit2 MyBattleForm = UIFormManager.Instance.OpenUIForm<UIBattleTeamEdit2>("HeroList_TeamEdit2", TsLoadRequest.LoadType.None, "UI Root (2D)");
        if (MyBattleForm != null)
        {
            MyBattleForm.JustShow();
            MyBattleForm.OpenHeroList(eBattleRoomType.GUILD_SUPPRESSION);
        }
    }

    /// <summary>
    /// If the hero management manager allows going back, the form closes and the achievement
    /// content opens with Guild_Suppression set. Otherwise the title's BackClick is cleared and
    /// Closing is reset, which keeps the form open.
    /// </summary>
    public void BtnClick_Close()
    {
        if (foundation.NrTSingleton<UIHeroManagement_Manager>.Instance.IsBackButton() == true)
        {
            UIFormManager.Instance.MoveBackTitle();
            Close();
            User.Instance.ShowGuildProduceInfo();
            User.Instance.ShowQuestComplete();

            User.Instance.ContentsType = Define.eContentsType.Guild_Suppression;
            UIFormManager.Instance.OpenUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement", TsLoadRequest.LoadType.None, "UI Root (2D)");
        }
        else
        {
            UIPanelTitle titleForm = UIFormManager.Instance.FindUIForm<UIPanelTitle>("Lobby_EquipChange_2_MainTitle2");
            if (titleForm != null)
                titleForm.BackClick = false;

            Closing = false;
        }
    }

    void BtnClick_HelpInfo()
    {
        UIHelpInfo helpInfo = UIFormManager.Instance.OpenUIForm<UIHelpInfo>("Help_Info", TsLoadRequest.LoadType.None, "UI Root (2D)");
        if (helpInfo != null)
        {
            // Opens the help page for the guild suppression parameter.
            helpInfo.OpenHelpInfo((int)DEFINE.ePARAM_TYPE.HelpTalk_GuildSub, false);
        }
    }
}
