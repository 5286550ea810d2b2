/*
 * Raid entry form that serves both day raids and world raids. Init creates the rank, info,
 * week-boss and world-boss sub-panels and initialises them against this form, and most public
 * methods forward to one of them. SetMapInfo is the hub: the boss lists call it when a boss is
 * picked. It toggles the panels by hard mode, records the map type from the battle map table and
 * opens the matching title bar. That stored map type later decides the title text, the help text
 * and where _onClose returns. Entry buttons are re-enabled by a two-second coroutine, and the
 * matching button by a one-second timer checked in UpdateForm.
 */
using System.Collections;
using System.Collections.Generic;

public class UIEnterBattle_Raid : UIForm
{

    public bool IsWorldRaid()
    {
        return m_eBATTLE_MAPTYPE == Teldetec.COMMON.eBATTLE_MAPTYPE.worldraid;
    }

    public enum eMatchingState
    {
        eMatching_Random = 0,
        eMatching_Make,
        eMax
    };

    UnityEngine.Transform m_tfWeeklyReward;
    UIButton m_btnWeeklyReward;
    UISprite m_spWeekFinalGradeMark;
    UILabel m_lbWeekFinalGradeName;
    UILabel m_lbWeekFinalRank;
    UIButton _btnHelpInfo;

    /// <summary>
    /// Starts at MAX, meaning no map type is known yet. With MAX, AddBackButton adds no title, help
    /// opens with ID 0, and _onClose takes the non-world-raid path.
    /// </summary>
    Teldetec.COMMON.eBATTLE_MAPTYPE m_eBATTLE_MAPTYPE = Teldetec.COMMON.eBATTLE_MAPTYPE.MAX;

    UIRaidRank _uiRaidRank;
    UIRaidInfo _uiRaidInfo;
    UIWeekBossList _uiWeekBossList;
    UIWorldBossList _uiWorldBossList;

    // 입장 버튼 등 UI 관련 지연시간 체크
    MelreLix.TimesUtility.CDelayTime _cButtomTime = new MelreLix.TimesUtility.CDelayTime();

    public override void BindUIControls()
    {
        // binding
        BindControl(ref m_tfWeeklyReward, "Weekly_Reward");
        BindControl(ref m_btnWeeklyReward, "Btn_Weekly_Reward");
        BindControl(ref m_spWeekFinalGradeMark, "Sprite_GradeMark_Last");
        BindControl(ref m_lbWeekFinalGradeName, "Label_Grade_Last");
        BindControl(ref m_lbWeekFinalRank, "Label_Grade_Last_Detail");
        BindControl(ref _btnHelpInfo, "Btn_HelpInfo");
    }   // BindUIControls()

    public override void BindUIEvents()
    {
        // event
        BindEvent(m_btnWeeklyReward, _onWeeklyReeard);
        BindEvent(_btnHelpInfo, BtnClick_HelpInfo);

    }   // BindUIEvents()    

    /// <summary>
    /// The sub-panels are created only once, but every Init call runs their Init again against this
    /// form, reloading prefabs and rebinding controls.
    /// </summary>
    public override void Init()
    {
        base.Init();

        if (_uiRaidRank == null)
        {
            _uiRaidRank = new UIRaidRank();
        }

        if (_uiRaidInfo == null)
        {
            _uiRaidInfo = new UIRaidInfo();
        }

        if (_uiWeekBossList == null)
        {
            _uiWeekBossList = new UIWeekBossList();
        }
        if (_uiWorldBossList == null)
        {
            _uiWorldBossList = new UIWorldBossList();
        }
        _uiRaidRank.Init(this);
        _uiRaidInfo.Init(this);
        _uiWeekBossList.Init(this);
        _uiWorldBossList.Init(this);
    }   // Init()

    public override void UpdateForm()
    {
        // 지연 초기화
        if (_cButtomTime.isPlay() && _cButtomTime.CheckTime() == true)
        {
            // Stopping the timer here ends the wait, so the matching button is re-enabled once for
            // each SetButtonEnableTime call.
            _uiRaidInfo.SetMatchingButton(true);
            _cButtomTime.Stop();
        }
    }
    /// <summary>
    /// Arms a one-second delay that UpdateForm polls each frame.
    /// </summary>
    public void SetButtonEnableTime()
    {
        _cButtomTime.Set(1.0f);
        _cButtomTime.Play();
    }

    public override void Open()
    {
        base.Open();

        // The next two steps switch the user-info bar to raid action power and hide the
        // achievement side menu. _onClose restores both when leaving.
        User.Instance.ShowQuestComplete();

        UILobbyUserInfo uiLobbyUserInfo = UIFormManager.Instance.OpenUIForm<UILobbyUserInfo>("Lobby_UserInfo");
        if (uiLobbyUserInfo != null)
        {
            uiLobbyUserInfo.SetActionPower(Teldetec.COMMON.eACTIONPOWER_TYPE.RAID, false);
        }

        UILobbyContent_Achievement pUILobbyContent_Achievement = UIFormManager.Instance.FindUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
        if(pUILobbyContent_Achievement != null)
        {
            pUILobbyContent_Achievement.SetLeftMenu(false);
        }

        // Requests the one-day raid reward data, enables the entry buttons and opens the rank
        // panel. Any button disable still pending from a coroutine is overridden here.
        _InitOneDayReward();
        SetButtonEnable(true);
        _uiRaidRank.Open();

    }   // Open()

    public override void Close()
    {
        base.Close();

    }   // Close()

    void _InitOneDayReward()
    {
        // The pooled request is released straight after sending. The weekly reward request and the
        // buy request follow the same acquire, send and release pattern.
        PROTOCOL.GAME.GS_ONEDAY_REWARD_GET_REQ pSendPacket = Core.Memory.ObjectPools.Acquire<PROTOCOL.GAME.GS_ONEDAY_REWARD_GET_REQ>();
        pSendPacket.OneDayBattleType = (int)Teldetec.COMMON.eONEDAY_BATTLE_TYPE.eRAID;
        PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_ONEDAY_REWARD_GET_REQ, pSendPacket);
        Core.Memory.ObjectPools.Release(pSendPacket);
    }
    /// <summary>
    /// A scenario map gets the day-raid title and a world raid gets the world-raid title, each with
    /// a back button wired to _onClose. Nothing is added if a title for this game object already
    /// exists or if the type is anything else.
    /// </summary>
    public void AddBackButton()
    {
        if (m_eBATTLE_MAPTYPE == Teldetec.COMMON.eBATTLE_MAPTYPE.scenario)
        {
            if (UIFormManager.Instance.IsTitleGameObjectData(this.gameObject.name) == false)
            {
                UIFormManager.Instance.OpenNewTitle(foundation.NrTSingleton<TableText>.Instance.GetTextByInterface(foundation.ConstString.TEXT_ID.DAY_RAID), new UIPanelTitle.ClickDelegateBack(_onClose), this.gameObject.name, string.Empty, UIPanelTitle.eNotifyTransformePosition.eLeft);
            }
        }
        else if (m_eBATTLE_MAPTYPE == Teldetec.COMMON.eBATTLE_MAPTYPE.worldraid)
        {
            if (UIFormManager.Instance.IsTitleGameObjectData(this.gameObject.name) == false)
            {
                UIFormManager.Instance.OpenNewTitle(foundation.NrTSingleton<TableText>.Instance.GetTextByInterface(foundation.ConstString.TEXT_ID.WORLD_RAID), new UIPanelTitle.ClickDelegateBack(_onClose), this.gameObject.name, string.Empty, UIPanelTitle.eNotifyTransformePosition.eLeft);
            }
        }
    }
    /// <summary>
    /// Closes the form and steps the title stack back before the lobby state is restored.
    /// </summary>
    void _onClose()
    {

        this.Close();
        UIFormManager.Instance.MoveBackTitle();

        UILobbyUserInfo pUILobbyUserInfo = UIFormManager.Instance.FindUIForm<UILobbyUserInfo>("Lobby_UserInfo");
        if (pUILobbyUserInfo != null)
        {
            pUILobbyUserInfo.SetActionPower(Teldetec.COMMON.eACTIONPOWER_TYPE.NONE, true);
        }
        // World raids return to the world select form. It is only shown again when a title for
        // text "114" is still registered, otherwise it is closed and reopened. Every other map
        // type reopens the achievement content with its side menu.
        if (m_eBATTLE_MAPTYPE == Teldetec.COMMON.eBATTLE_MAPTYPE.worldraid)
        {
            if (UIFormManager.Instance.IsTitleData(foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("114")))
                UIFormManager.Instance.ShowUIForm<UIRaid_WorldSelect>("WorldRaid_Select");
            else
            {
                UIFormManager.Instance.CloseUIForm<UIRaid_WorldSelect>("WorldRaid_Select");
                UIFormManager.Instance.OpenUIForm<UIRaid_WorldSelect>("WorldRaid_Select");
            }
        }
        else
        {
            UILobbyContent_Achievement pUILobbyContent_Achievement = UIFormManager.Instance.OpenUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
            if(pUILobbyContent_Achievement != null)
            {
                pUILobbyContent_Achievement.SetLeftMenu(true);
            }
        }

        // The challenge lobby's alarm is refreshed only while that form is visible.
        UILobbyChallenge lobbyChallenge = UIFormManager.Instance.FindUIForm<UILobbyChallenge>("Lobby_Challenge");
        if (lobbyChallenge != null && lobbyChallenge.Visible == true)
        {
            lobbyChallenge.UpdateNotifyAlarm();
        }
    }   // _onClose()

    /// <summary>
    /// Needs Init to have created the rank and week-boss panels first.
    /// </summary>
    public void Initialize()
    {
        _uiRaidRank.InitRankingList();
        _uiWeekBossList.SetUsePointCnt();
    }
    /// <summary>
    /// Rank arrays are indexed by RankType minus one, so DAY_RAID reads the slot one below its enum
    /// value. The mail request is sent only when the previous grade is above 0 and the check flag
    /// is not 1.
    /// </summary>
    void _GetWeeklyReward_REQ()
    {
        if (0 >= User.Instance.Rank_BattleInfo[(int)Teldetec.COMMON.COMMON_Type.RankType.DAY_RAID - 1].PreviousGrade)
        {
            return;
        }

        if (1 == User.Instance.m_RANKREARD_CHECK_DATA[(int)Teldetec.COMMON.COMMON_Type.RankType.DAY_RAID - 1].Check)
        {
            return;
        }

        PROTOCOL.GAME.GS_RANK_WEEKLY_REWARD_SEND_MAIL_REQ pSendPacket = Core.Memory.ObjectPools.Acquire<PROTOCOL.GAME.GS_RANK_WEEKLY_REWARD_SEND_MAIL_REQ>();
        pSendPacket.RankType = (int)Teldetec.COMMON.COMMON_Type.RankType.DAY_RAID;
        PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_RANK_WEEKLY_REWARD_SEND_MAIL_REQ, pSendPacket);
        Core.Memory.ObjectPools.Release(pSendPacket);
    }

    void _onWeeklyReeard()
    {
        // Only hides the weekly reward panel; no request is sent from here.
        m_tfWeeklyReward.gameObject.SetActive(false);
    }


    void BtnClick_HelpInfo()
    {
        // Any map type other than world raid or day raid opens help with ID 0.
        int nNotifyID = 0;
        if (m_eBATTLE_MAPTYPE == Teldetec.COMMON.eBATTLE_MAPTYPE.worldraid)
        {
            nNotifyID = (int)eTEXTID.HELP_WORLD_RAID;
        }
        else if (m_eBATTLE_MAPTYPE == Teldetec.COMMON.eBATTLE_MAPTYPE.dayraid)
        {
            nNotifyID = (int)eTEXTID.HELP_DAY_RAID;
        }

        UIHelpInfo helpInfo = UIFormManager.Instance.OpenUIForm<UIHelpInfo>("Help_Info");
        if (helpInfo != null)
        {
            helpInfo.OpenHelpInfo(nNotifyID);
        }
    }


    public void SetMapInfo(int i32ScenarioID, int i32MapId, int i32Floor)
    {
        // 몬스터 정보 표시UI OFF
        _uiWeekBossList.SetActiveUI(false);
        // Both boss lists are hidden first, and only the one matching the map type is shown again,
        // and then only for normal-mode maps. Example: a normal world-raid map hides the rank and
        // info panels and shows the world-boss list. A hard-mode map shows rank and info but
        // neither list.
        _uiWorldBossList.SetActiveUI(false);

        if (Teldetec.COMMON.COMMON_Type.IsHardMode(i32MapId))
        {
            // weekly reward
            _GetWeeklyReward_REQ();
            _uiRaidRank.SetActiveUI(true);
            _uiRaidInfo.SetActiveUI(true);
        }
        else
        {
            _uiRaidRank.SetActiveUI(false);
            _uiRaidInfo.SetActiveUI(false);
        }

        _uiRaidInfo.Initialize();
        _uiRaidInfo.SetMapInfo(i32ScenarioID, i32MapId, i32Floor);



        // The map type is updated only when the table has this scenario and map pair. Otherwise
        // the previous m_eBATTLE_MAPTYPE decides the branch below.
        NrTableBattle_Map_Info pTable = foundation.NrTSingleton<TableBattle_Map_Info>.Instance.Get(i32ScenarioID, i32MapId);
        if (pTable != null)
            m_eBATTLE_MAPTYPE = pTable.eMapType;

        if (m_eBATTLE_MAPTYPE == Teldetec.COMMON.eBATTLE_MAPTYPE.worldraid)
        {
            if (Teldetec.COMMON.COMMON_Type.IsHardMode(i32MapId) == false)
            {
                _uiWorldBossList.SetActiveUI(true);
            }

            if (UIFormManager.Instance.IsTitleGameObjectData(this.gameObject.name) == false)
            {
                UIFormManager.Instance.OpenNewTitle(foundation.NrTSingleton<TableText>.Instance.GetTextByInterface(foundation.ConstString.TEXT_ID.WORLD_RAID), new UIPanelTitle.ClickDelegateBack(_onClose), this.gameObject.name, string.Empty, UIPanelTitle.eNotifyTransformePosition.eLeft);
            }
        }
        else
        {
            // On the day-raid path, the action-power display is hidden if the user-info bar is
            // active.
            UILobbyUserInfo UserInfo = UIFormManager.Instance.FindUIForm<UILobbyUserInfo>("Lobby_UserInfo");
            if (UserInfo != null && UserInfo.gameObject.activeInHierarchy)
            {
                UserInfo.ShowActionPower(false);
            }

            if (Teldetec.COMMON.COMMON_Type.IsHardMode(i32MapId) == false)
            {
                _uiWeekBossList.SetActiveUI(true);
            }

            if (UIFormManager.Instance.IsTitleGameObjectData(this.gameObject.name) == false)
            {
                UIFormManager.Instance.OpenNewTitle(foundation.NrTSingleton<TableText>.Instance.GetTextByInterface(foundation.ConstString.TEXT_ID.DAY_RAID), new UIPanelTitle.ClickDelegateBack(_onClose), this.gameObject.name, string.Empty, UIPanelTitle.eNotifyTransformePosition.eLeft);
            }
        }
    }

    public override void CallbackClose()
    {
        _onClose();
    }

    public void SetRaidTeamInfo()
    {
        _uiRaidInfo.SetRaidTeamInfo();
    }

    public void SetEnterNeedPower()
    {
        _uiRaidInfo.SetEnterNeedPower();
    }


    /// <summary>
    /// Disabling starts ButtonEnable by name with a two-second delay, and it calls back here with
    /// true. Enabling starts nothing.
    /// </summary>
    public void SetButtonEnable(bool bEnable)
    {
        _uiRaidInfo.SetButtonEnable(bEnable);
        if (bEnable == false)
        {
            // Starting the coroutine by name passes the delay as its single float argument.
            StartCoroutine("ButtonEnable", 2.0f);
        }
    }
    IEnumerator ButtonEnable(float fDelayTime)
    {
        yield return new UnityEngine.WaitForSeconds(fDelayTime);
        SetButtonEnable(true);
    }

    public void SetBattleMapType(Teldetec.COMMON.eBATTLE_MAPTYPE eBattleMapType)
    {
        m_eBATTLE_MAPTYPE = eBattleMapType;
    }
    public void AddRankingList(List<Teldetec.COMMON.RANK_USER_BATTLEDATA_INFO> data, Teldetec.COMMON.COMMON_Type.RankType rankingType, int page = 1)
    {
        _uiRaidRank.AddRankingList(data, rankingType, page);
    }

    public void AddWeekRaidList(int[] weeklyMapID, bool[] isRaidOpen)
    {
        _uiWeekBossList.AddWeekRaidList(weeklyMapID, isRaidOpen);
    }
    public void AddWorldRaidList()
    {
        _uiWorldBossList.AddWorldRaidList();
    }
    public void SetDayRaidUsePointCnt()
    {
        _uiWeekBossList.SetUsePointCnt();
    }
    /// <summary>
    /// 루비 소비 보상 버튼 상태 초기화 해주기
    /// </summary>
    public void InitRewardButton()
    {
        _uiRaidInfo.InitRewardButton();
    }

    public void InitOneDayRewardData()
    {
        _uiRaidInfo.InitOneDayRewardData();
    }
}
