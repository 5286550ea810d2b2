/*
 * Runs the PVP lobby screen. On opening it resets the ranking grids and sends requests for the
 * one-day reward state, the player's own ranking slice and the first page of the overall ranking.
 * It also requests a weekly reward mail when the stored rank data allows it. Data handed back
 * through the public methods AddRankingList, SetMyPvpBattleData and InitOneDayRewardData fills two
 * scroll grids, the rank and point labels and the reward progress bar. Scrolling to the rear of
 * the overall grid asks for the next page. The page counter, the backing row lists and the
 * load-complete flag are shared by the request and response paths, and Close resets them so the
 * next Open starts from page 1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Teldetec.Memory;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using Teldetec.COMMON;
using MelreLix;
using foundation;
using Core.Memory;

/// <summary>
/// A UIForm that binds its controls and events through the overridden hooks. Init needs the four
/// card slots bound in BindUIControls, because it creates the soldier cards under them.
/// </summary>
public class UIPVP_LobbyMain : UIForm
{
    #region UIForm_Inheritance

    #region Var
    /// <summary>
    /// Reward tiers are numbered 1 through this count, and the same numbers are used as ids for the
    /// reward info objects and the PvP reward table.
    /// </summary>
    public byte RewardCount { get { return UI_REWARD_COUNT; } }
    /// <summary>
    /// Sizes m_RewardInfo and bounds the tier scan in InitRewardButton.
    /// </summary>
    const byte UI_REWARD_COUNT = 5;

    //<-- UI Control
    //Common UI
    UIButton m_btnRankReward; //랭킹보상
    UIButton m_btnTeamEdit; //팀편성
    UIButton m_btnStartMatching; //대전시작
    UISprite m_spGradeMark; //등급 마크

    //Lobby UI
    UILabel m_lbOnedayReward; //Get 
    UILabel m_lbSeasonTime; //시즌 표시
    UILabel m_lbRank; //순위
    UILabel m_lbPoint; // PVP 점수
    UILabel m_lbNoRankMessage; // 순위정보가 없습니다.

    //Reward Progress Bar
    UISlider m_spRewardProgress; //출전보상 진행바
    UILabel m_lbRewardProgress; //출전보상 텍스트
    UIButton m_btnOndayReward;

    //Rank Button
    UIToggle[] m_tgRanking = new UIToggle[2];
    /// <summary>
    /// The ranking toggle, button, label, grid and row-list arrays have two slots each and are
    /// indexed by the int value of COMMON_Type.RankType.All or .Me, so both values must fall within
    /// 0..1.
    /// </summary>
    UIButton[] m_btnRanking = new UIButton[2];
    UILabel[] m_lbRanking = new UILabel[2];

    //Team Info
    Transform[] _tfSoldierCard = new Transform[4];
    /// <summary>
    /// Filled by _CreateSoldierCard with the card component instantiated under the matching slot in
    /// _tfSoldierCard.
    /// </summary>
    UISoldierCard[] _uiSoldierCard = new UISoldierCard[4];
    UILabel _lbTeamBattlePower;

    UIButton _btnHelpInfo;
    //-->

    UIPVP_RewardInfo[] m_RewardInfo = new UIPVP_RewardInfo[UI_REWARD_COUNT];
    /// <summary>
    /// Set by InitRewardButton when at least one tier can be claimed. It is cleared on the first
    /// click so that further clicks send nothing until InitRewardButton runs again.
    /// </summary>
    bool m_bRewardButtonActive = false;
    /// <summary>
    /// Stays false from _Initialize until an own-rank (Me) response passes through AddRankingList,
    /// and keeps the no-rank message hidden until then.
    /// </summary>
    bool m_bCompleteLoad_RankingList = false;

    /// <summary>
    /// One grid per ranking tab, shown or hidden to match that tab's toggle.
    /// </summary>
    ScrollGrid.CustomGrid[] m_grRankingList = new ScrollGrid.CustomGrid[2];
    GameObject m_objRankItem = null;
    /// <summary>
    /// Row data behind each grid. Its Count is the removal count in _InitGrid and the insertion
    /// offset when AddRankingList appends rows.
    /// </summary>
    List<object>[] m_listRankInfo = new List<object>[2];
    /// <summary>
    /// Last overall-ranking page accepted. It starts at 1, is reset by _InitGrid, and the rear
    /// callback requests the page after it.
    /// </summary>
    int m_i32Page = 1;
    #endregion

    #region event
    public override void BindUIControls()
    {
        // The toggle and the button of each tab come from the same object name, so a click on
        // either refers to the same tab.
        BindControl(ref m_tgRanking[(int)COMMON_Type.RankType.All], "Btn_Ranking_All");
        BindControl(ref m_tgRanking[(int)COMMON_Type.RankType.Me], "Btn_Ranking_User");
        BindControl(ref m_btnRanking[(int)COMMON_Type.RankType.All], "Btn_Ranking_All");
        BindControl(ref m_btnRanking[(int)COMMON_Type.RankType.Me], "Btn_Ranking_User");
        // Each tab label is searched under its toggle's transform, so the toggles must already be
        // bound above.
        BindControl(m_tgRanking[(int)COMMON_Type.RankType.All].transform, ref m_lbRanking[(int)COMMON_Type.RankType.All], "Label_AddFriend");
        BindControl(m_tgRanking[(int)COMMON_Type.RankType.Me].transform, ref m_lbRanking[(int)COMMON_Type.RankType.Me], "Label_AddFriend");
        BindControl(ref m_btnRankReward, "Btn_RankReward");
        BindControl(ref m_btnTeamEdit, "Btn_TeamSetting");
        BindControl(ref m_btnStartMatching, "Btn_StartBattle");
        BindControl(ref m_lbOnedayReward, "Label_Get");
        BindControl(ref m_lbSeasonTime, "Label_SeasonInfo");
        BindControl(ref m_lbRank, "Label_Rank");
        BindControl(ref m_lbPoint, "Label_Point");
        BindControl(ref m_lbNoRankMessage, "Label_NoRank");
        BindControl(ref m_spGradeMark, "Sprite_GradeMark");

        // Builds the five reward info objects with ids 1..5, matching the table ids that
        // InitRewardButton reads.
        for (int i = 0; i < UI_REWARD_COUNT; ++i)
        {
            m_RewardInfo[i] = new UIPVP_RewardInfo();
            m_RewardInfo[i].Init(this, (byte)(i + 1));
        }

        BindControl(ref m_spRewardProgress, "Progress Bar_Exp_1");
        BindControl(ref m_lbRewardProgress, "Label_ExpNum_1");
        BindControl(ref m_btnOndayReward, "Reward_Button");
        BindControl(ref m_grRankingList[(int)COMMON_Type.RankType.All], "Grid_RankingList_AllRank");
        BindControl(ref m_grRankingList[(int)COMMON_Type.RankType.Me], "Grid_RankingList_MyRank");

        // Slots that _CreateSoldierCard fills with card prefabs during Init.
        BindControl(ref _tfSoldierCard[0], "SolCard_Slot1");
        BindControl(ref _tfSoldierCard[1], "SolCard_Slot2");
        BindControl(ref _tfSoldierCard[2], "SolCard_Slot3");
        BindControl(ref _tfSoldierCard[3], "SolCard_Slot4");
        BindControl(ref _lbTeamBattlePower, "Label_CurrentAp");

        BindControl(ref _btnHelpInfo, "Btn_HelpInfo");
    }

    public override void BindUIEvents()
    {
        BindEvent(m_btnRanking[(int)COMMON_Type.RankType.Me], BtnClick_Ranking_My);
        BindEvent(m_btnRanking[(int)COMMON_Type.RankType.All], BtnClick_Ranking_All);
        BindEvent(m_btnRankReward, BtnClick_OpenRankReward);
        BindEvent(m_btnTeamEdit, BtnClick_TeamEdit);
        BindEvent(m_btnStartMatching, BtnClick_StartMatching);
        BindEvent(m_btnOndayReward, BtnClick_OnedayReward);
        BindEvent(_btnHelpInfo, BtnClick_HelpInfo);
    }

    /// <summary>
    /// Loads the ranking row prefab and allocates both row lists once. _InitGrid in Open and Close
    /// dereferences these lists, so Init must run before either.
    /// </summary>
    public override void Init()
    {
        base.Init();

        const string RESOURECE_PATH_UI_LEAF_RANK = "Mobile/UI/Controls/PVP_Ranking_List";
        // The cast with as gives null when the loaded resource is not a GameObject.
        m_objRankItem = ResourceCache.LoadFromResources(RESOURECE_PATH_UI_LEAF_RANK) as GameObject;
        for (int i = 0; i < 2; ++i)
            m_listRankInfo[i] = new List<object>();

        _CreateSoldierCard();
    }

    /// <summary>
    /// Sends all lobby requests through _Initialize, then adjusts the neighbouring lobby forms. It
    /// then asks for the weekly reward and redraws the team cards from the stored PvP battle slots.
    /// </summary>
    public override void Open()
    {
        base.Open();

        User.Instance.ShowQuestComplete();          //업적 팝업 완료 표시

        _Initialize();//순위 보상 데이터 요청

        UILobbyUserInfo uiLobbyUserInfo = UIFormManager.Instance.OpenUIForm<UILobbyUserInfo>("Lobby_UserInfo", TsLoadRequest.LoadType.None, "UI Root (2D)");
        // Switches the shared user info bar to show PVP action power while this form is open.
        if (uiLobbyUserInfo != null)
            uiLobbyUserInfo.SetActionPower(eACTIONPOWER_TYPE.PVP, false);

        UILobbyContent_Achievement uiLobbyContent_Achievement = UIFormManager.Instance.FindUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
        if (uiLobbyContent_Achievement != null)
            uiLobbyContent_Achievement.SetLeftMenu(false);

        // Sends a request only when the player had a previous grade and the weekly reward is not
        // already flagged as received.
        _GetWeeklyReward_REQ();
        SetPVPTeamInfo();
    }

    /// <summary>
    /// Reverses Open. It clears the grids and restores battle-matching action power on the user
    /// info bar, then reactivates the challenge lobby and the achievement side menu.
    /// </summary>
    public override void Close()
    {
        base.Close();

        // Empties both grids and resets the page to 1, so rows from this visit are not appended to
        // on the next Open.
        _InitGrid();

        UILobbyUserInfo uiLobbyUserInfo = UIFormManager.Instance.FindUIForm<UILobbyUserInfo>("Lobby_UserInfo");
        if (uiLobbyUserInfo != null)
            uiLobbyUserInfo.SetActionPower(eACTIONPOWER_TYPE.eACTIONPOWER_BATTLE_MATCHING, true);

        UILobbyChallenge uiLobbyChallenge = UIFormManager.Instance.FindUIForm<UILobbyChallenge>("Lobby_Challenge");
        if (uiLobbyChallenge != null && uiLobbyChallenge.Visible)
        {
            uiLobbyChallenge.SetNonClickCollider(false);
            uiLobbyChallenge.UpdateNotifyAlarm();
        }

        UILobbyContent_Achievement uiLobbyContent_Achievement = UIFormManager.Instance.FindUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
        if (uiLobbyContent_Achievement != null)
            uiLobbyContent_Achievement.SetLeftMenu(true);
    }

    /// <summary>
    /// Routes the framework close through BtnClick_Close, so the title also moves back.
    /// </summary>
    public override void CallbackClose()
    {
        BtnClick_Close();
    }
    #endregion event
    #endregion UIForm_Inheritance

    #region SetTitle
    /// <summary>
    /// Opens a title bar whose close action is BtnClick_Close, unless a parent form already owns
    /// the title for this form.
    /// </summary>
    public void SetPanelTitle()
    {
        // 현재 상위 폼에서 이 폼에 대한 제목을 관리 중이면 제목을 갱신시키지 않는다.
        if (UIFormManager.Instance.IsTitleGameObjectData(this.gameObject.name) == true)
            return;

        UIFormManager.Instance.OpenNewTitle(NrTSingleton<TableText>.Instance.GetTextByInterface("876"), BtnClick_Close, gameObject.name, string.Empty, UIPanelTitle.eNotifyTransformePosition.eLeft);
    }
    #endregion SetTitle

    #region UI init
    /// <summary>
    /// Fills placeholder labels and requests reward state, then resets the grids before requesting
    /// rankings, so responses append to empty lists. The overall page request uses m_i32Page, which
    /// _InitGrid has just reset to 1.
    /// </summary>
    void _Initialize()
    {
        _InitMyPvpBattleData();
        _InitOneDayReward();
        _InitGrid();

        // Hides the no-rank message until the own-rank response has arrived.
        m_bCompleteLoad_RankingList = false;

        User.Instance.SetToggleLabel(m_tgRanking, m_lbRanking, (int)COMMON_Type.RankType.All);
        // Only a rear callback is registered, and only on the overall grid, so paging happens only
        // there.
        m_grRankingList[(int)COMMON_Type.RankType.All].SetLimitOverCallback(null, _CallbackRear_AllRank);
        _SendRankingListREQ_MyRank();
        _SendRankingListREQ_AllRank(m_i32Page);
    }

    /// <summary>
    /// Asks for the player's PVP one-day reward state. The packet object comes from the pool and is
    /// released right after it is sent.
    /// </summary>
    void _InitOneDayReward()
    {
        var sendData = ObjectPools.Acquire<GS_ONEDAY_REWARD_GET_REQ>();
        sendData.OneDayBattleType = (byte)eONEDAY_BATTLE_TYPE.ePVP;
        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_ONEDAY_REWARD_GET_REQ, sendData);
        ObjectPools.Release(sendData);
    }

    /// <summary>
    /// Removes as many rows as each backing list holds, then reinitializes the grid with that list
    /// and the row prefab and scrolls it to the first item.
    /// </summary>
    void _InitGrid()
    {
        m_i32Page = 1;
        for (int i = 0; i < 2; ++i)
        {
            m_grRankingList[i].RemoveRange(0, m_listRankInfo[i].Count);
            m_grRankingList[i].Init(m_listRankInfo[i], m_objRankItem);
            m_grRankingList[i].CenterOnTarget(0, true);
        }
    }

    /// <summary>
    /// Clamps the day's battle count to the table maximum before drawing the bar. For example, 7
    /// battles against a maximum of 5 gives a full bar and the text "5 / 5". It then refreshes the
    /// reward buttons.
    /// </summary>
    public void InitOneDayRewardData()
    {
        // Init
        int battleCount = User.Instance.OneDay_BattleRewardInfo[0].BattleCnt;
        int maxBattleCount = NrTSingleton<TablePvPRewardInfo>.Instance.GetMaxBattleCount();

        if (battleCount > maxBattleCount)
            battleCount = maxBattleCount;

        m_spRewardProgress.value = (float)battleCount / (float)maxBattleCount;
        m_lbRewardProgress.text = StringBuilder.StringFormat("{0} / {1}", battleCount, maxBattleCount);

        InitRewardButton();
    }

    /// <summary>
    /// 유저 전적 정보 셋팅
    /// </summary>
    public void SetMyPvpBattleData(List<RANK_USER_BATTLEDATA_INFO> data)
    {
        // Only the entry whose UserID matches the player is used. Its battle data and rank are
        // copied into the user state before the labels are built.
        for (int i = 0; i < data.Count; ++i)
        {
            RANK_USER_BATTLEDATA_INFO rankData = data[i];
            if (rankData.UserID == User.Instance.UserID)
            {
                User.Instance.Rank_BattleInfo[0].Set(rankData.BATTLEDATA);
                User.Instance.i32AIPVP_Rank = rankData.Rank;

                string msg;
                // "-" stays when the PVP ranking list is not to be shown.
                msg = @"-";
                if (User.Instance.IsShowRankingList(eBattleRANK_Type.eRANK_Type_PVP))
                {
                    // Rounds the rank percentage up to one decimal. For rank 37 of 1000 users,
                    // 37/1000*1000 = 37, and ceil times 0.1 gives 3.7. For rank 1 of 3000, 0.33
                    // rounds up to 1, giving 0.1.
                    float i32Percent = ((float)rankData.Rank / (float)User.Instance.i32MaxAIPVP_UserNum) * 1000.0f;
                    i32Percent = Mathf.Ceil(i32Percent) * 0.1f;
                    // {rank}등 {rankPercent}% 
                    NrTSingleton<TextParser>.Instance.ReplaceParam(ref msg, NrTSingleton<TableText>.Instance.GetTextByInterface("923"), "rank", rankData.Rank, "rankpercent", i32Percent.ToString("N1"));
                }
                m_lbRank.text = msg;

                // "1000" is shown while the battle point is zero or below; otherwise the point
                // goes into the text template.
                msg = @"1000";
                if (rankData.BATTLEDATA.BattlePoint > 0)
                {
                    NrTSingleton<TextParser>.Instance.ReplaceParam(ref msg, NrTSingleton<TableText>.Instance.GetTextByInterface("878"), "point", rankData.BATTLEDATA.BattlePoint);
                }
                m_lbPoint.text = msg;

                // Redraws the progress bar with the same clamp as InitOneDayRewardData.
                int battleCount = User.Instance.OneDay_BattleRewardInfo[0].BattleCnt;
                int maxBattleCount = NrTSingleton<TablePvPRewardInfo>.Instance.GetMaxBattleCount();

                if (battleCount > maxBattleCount)
                    battleCount = maxBattleCount;

                m_spRewardProgress.value = (float)battleCount / (float)maxBattleCount;
                m_lbRewardProgress.text = StringBuilder.StringFormat("{0} / {1}", battleCount, maxBattleCount);

                // Stops at the first entry for the player.
                break;
            }
        }

        // 등급 SPRITE 셋팅        
        NrTablePvPRankInfo rankInfo = NrTSingleton<TablePvPRankInfo>.Instance.Get(User.Instance.Rank_BattleInfo[0].Grade);
        // The grade mark uses the grade stored in the user state. That value is refreshed above
        // only when the player's entry was in the data, and when the table has no row for the
        // grade the mark is left unchanged.
        if (rankInfo != null)
        {
            if (!User.Instance.IsShowRankingList(eBattleRANK_Type.eRANK_Type_PVP))
            {
                m_spGradeMark.gameObject.SetActive(false);
            }
            else
            {
                m_spGradeMark.gameObject.SetActive(true);
                m_spGradeMark.spriteName = rankInfo.strGradeMarkSpriteName;
            }
        }
    }

    /// <summary>
    /// Sets placeholder point, rank and grade mark values, then writes the countdown to the
    /// season's weekly repeat time. All three countdown values stay 0 when the schedule is
    /// inactive.
    /// </summary>
    void _InitMyPvpBattleData()
    {
        string msg = "1000";
        if (User.Instance.Rank_BattleInfo[0].BattlePoint > 0)
        {
            NrTSingleton<TextParser>.Instance.ReplaceParam(ref msg, NrTSingleton<TableText>.Instance.GetTextByInterface("878"), "point", User.Instance.Rank_BattleInfo[0].BattlePoint);
        }
        m_lbPoint.text = msg;

        m_lbRank.text = "-";
        m_spGradeMark.spriteName = "Win_T_Empty";

        int i32Day = 0;
        int i32Hour = 0;
        int i32Min = 0;
        string outStr = string.Empty;

        NrTableEvent_Schedule_Info repeatWeekInfo = NrTSingleton<TableEvent_Schedule_Info>.Instance.GetByEventName(COMMON_Type.eEVENT_REPEAT_WEEK_NAME.ePVP_AI_SEASON_ID);
        if (repeatWeekInfo.bActive)
        {
            DateTime today = DateTime.Now;

            // The target weekday minus today's DayOfWeek (Sunday = 0), wrapped into 0..6.
            i32Day = (int)repeatWeekInfo.eEventRepeatWeekType - (int)today.DayOfWeek;
            if (i32Day < 0)
            {
                i32Day = 7 + i32Day;
            }

            // Traced example: the target is Monday (1), now is Wednesday (3) at 10:20, and the
            // hour is 5. The day difference -2 becomes 5. Since 10 >= 5, hours = 14 + 5 - 1 = 18,
            // days drop to 4 and minutes = 40, giving 4 days, 18 hours and 40 minutes.
            if (today.Hour >= repeatWeekInfo.i16Repeat_Hours_value)
            {
                // On the target day but past the hour, the countdown wraps to next week: 7, then 6
                // after the decrement below.
                if (i32Day == 0)
                {
                    i32Day = 7 + i32Day;
                }
                i32Hour = (24 - today.Hour) + repeatWeekInfo.i16Repeat_Hours_value - 1;
                if (i32Day > 0)
                    i32Day--;
            }
            else
            {
                // Before the hour, the day count is kept. On Monday at 03:15 with hour 5, the
                // result is 0 days, 1 hour and 45 minutes.
                i32Hour = (repeatWeekInfo.i16Repeat_Hours_value - today.Hour) - 1;
            }
            i32Min = (60 - today.Minute);
        }
        // 시즌 시간   		
        NrTSingleton<TextParser>.Instance.ReplaceParam(ref outStr,
                NrTSingleton<TableText>.Instance.GetTextByInterface("788"), "Day", i32Day.ToString(),
                                                                            "Hour", i32Hour.ToString(),
                                                                            "Min", i32Min.ToString());
        m_lbSeasonTime.text = outStr;

        // The message stays hidden here; ShowNoRankMessage decides later.
        m_lbNoRankMessage.gameObject.SetActive(false);
    }

    // 팀 편성의 첫 두 슬롯에 캐릭터가 있는지 확인
    bool _checkTeamMember()
    {
        // True only when the PvP battle team exists and its first two hero ids are both positive.
        bool bHas = false;
        cl_BATTLESTATE_HERO currentTeam = User.Instance.HerosInvetory.GET_BATTLESTATE_HERO(eBattleStateType.eBattleStateType_PvPBattle);
        if (currentTeam != null && currentTeam.i64HeroID[0] > 0 && currentTeam.i64HeroID[1] > 0)
        {
            bHas = true;
        }
        return bHas;
    }

    /// <summary>
    /// Resets every reward info and then scans tiers 1..5. A tier counts as claimable when its
    /// table row exists, today's battle count has reached its requirement and its received flag is
    /// not set. One claimable tier is enough to activate the button.
    /// </summary>
    public void InitRewardButton()
    {
        m_bRewardButtonActive = false;

        for (int i = 0; i < m_RewardInfo.Length; ++i)
        {
            if (m_RewardInfo[i] == null)
                continue;

            m_RewardInfo[i].InitRewardInfo();
        }

        for (int i = 0; i < RewardCount; ++i)
        {
            NrTablePvPRewardInfo pvpRewardInfo = NrTSingleton<TablePvPRewardInfo>.Instance.Get(i + 1);
            if (pvpRewardInfo == null)
                continue;

            // For example, a tier that needs 3 battles is skipped while the count is 2.
            if (pvpRewardInfo.i32BattleCount > User.Instance.OneDay_BattleRewardInfo[0].BattleCnt)
                continue;

            // The value for tier i+1 is tested against the user's PVP one-day flags; when the test
            // is true the tier is skipped.
            long i64RewardCheck = COMMON_Type.GetOneDayRewardByIndex((byte)(i + 1));
            if (User.Instance.IsOnedayRewardCheckATB(i64RewardCheck, eONEDAY_BATTLE_TYPE.ePVP))
                continue;

            m_bRewardButtonActive = true;
        }

        // The active and inactive states differ only in the button's sprites. The click handler
        // checks m_bRewardButtonActive itself.
        if (m_bRewardButtonActive == true)
        {
            m_btnOndayReward.normalSprite = "btn_general_normal";

            m_btnOndayReward.hoverSprite = "btn_general_normal";
            m_btnOndayReward.pressedSprite = "btn_general_press";
        }
        else
        {
            m_btnOndayReward.normalSprite = "btn_general_gray";

            m_btnOndayReward.hoverSprite = "btn_general_gray";
            m_btnOndayReward.pressedSprite = "btn_general_gray";
        }

    }
    #endregion UI init

    #region UI_callback
    /// <summary>
    /// Scrolls the overall grid to the top, recomputes the no-rank message and switches the tab
    /// label to All.
    /// </summary>
    public void BtnClick_Ranking_All()
    {
        m_grRankingList[(int)COMMON_Type.RankType.All].CenterOnTarget(0, true);
        ShowNoRankMessage();
        User.Instance.SetToggleLabel(m_tgRanking, m_lbRanking, (int)COMMON_Type.RankType.All);
    }

    /// <summary>
    /// Does the same as BtnClick_Ranking_All, but for the own-rank tab.
    /// </summary>
    public void BtnClick_Ranking_My()
    {
        m_grRankingList[(int)COMMON_Type.RankType.Me].CenterOnTarget(0, true);
        ShowNoRankMessage();
        User.Instance.SetToggleLabel(m_tgRanking, m_lbRanking, (int)COMMON_Type.RankType.Me);
    }
    public void BtnClick_OpenRankReward()
    {
        UIPVP_Weekly_RankingReward uiPVP_Weekly_RankingReward = UIFormManager.Instance.OpenUIForm<UIPVP_Weekly_RankingReward>("PVP_Weekly_Rewards", TsLoadRequest.LoadType.None, "UI Root (2D)");
        uiPVP_Weekly_RankingReward.SetPVPReward();
    }

    /// <summary>
    /// Opens the team editor with its hero list set to the AI PVP room type.
    /// </summary>
    public void BtnClick_TeamEdit()
    {
        UIBattleTeamEdit2 uiBattleTeamEdit2 = UIFormManager.Instance.OpenUIForm<UIBattleTeamEdit2>("HeroList_TeamEdit2", TsLoadRequest.LoadType.None, "UI Root (2D)");
        if (uiBattleTeamEdit2 != null)
        {
            uiBattleTeamEdit2.JustShow();
            uiBattleTeamEdit2.OpenHeroList(eBattleRoomType.eBattleRoomType_AI_PVP);
        }
    }

    /// <summary>
    /// Runs three guards in order: PVP rank eligibility, the first two team slots, and PVP action
    /// power. Each failing guard shows its notice and the fail sound and returns before any
    /// matching request is sent.
    /// </summary>
    public void BtnClick_StartMatching()
    {
        NrTSingleton<AbuseManager>.Instance.SearchAbuse();	//욕설감지!

        // 배경 변경
        NrTSingleton<ViewUIManager>.Instance.ViewCamera.clearFlags = CameraClearFlags.Depth;

        if (!User.Instance.IsBattleRank(eBattleRANK_Type.eRANK_Type_PVP))
        {
            UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("345"), 2.5f);
            TsAudioManager.Container.RequestAudioClip("UI_COMMON", "FAIL", "COMMON", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
            return;
        }

        if (!_checkTeamMember())
        {
            UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("207"), 2.5f);
            TsAudioManager.Container.RequestAudioClip("UI_COMMON", "FAIL", "COMMON", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
            return;
        }

        if (User.Instance.GetActionPower(eACTIONPOWER_TYPE.PVP) <= 0)
        {
            UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("76"), 2.5f);
            TsAudioManager.Container.RequestAudioClip("UI_COMMON", "FAIL", "COMMON", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
            return;
        }


        // The match form is opened and this form closed only if the match form is not already
        // active. The matching request below is sent in both cases.
        UIPVP_LobbyBattleMatch playBattleMatch = UIFormManager.Instance.GetUIForm<UIPVP_LobbyBattleMatch>("PVP_LOBBY_BattleMatch", "UI Root (2D)");
        if (playBattleMatch.isActiveAndEnabled == false)
        {
            playBattleMatch.Open();
            this.Close();
        }

        var sendData = ObjectPools.Acquire<GS_AI_PVP_BATTLE_MATCHING_REQ>();
        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_AI_PVP_BATTLE_MATCHING_REQ, sendData);
        ObjectPools.Release(sendData);
    }

    /// <summary>
    /// The flag is cleared before sending, so repeated taps produce one mail request until
    /// InitRewardButton re-evaluates the tiers.
    /// </summary>
    public void BtnClick_OnedayReward()
    {
        if (m_bRewardButtonActive == false)
            return;

        m_bRewardButtonActive = false;

        var sendData = ObjectPools.Acquire<GS_ONEDAY_REWARD_SEND_MAIL_REQ>();
        sendData.OneDayBattleType = (byte)eONEDAY_BATTLE_TYPE.ePVP;
        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_ONEDAY_REWARD_SEND_MAIL_REQ, sendData);
        ObjectPools.Release(sendData);
    }

    /// <summary>
    /// Moves the title back before closing; Close then restores the other lobby forms.
    /// </summary>
    public void BtnClick_Close()
    {
        UIFormManager.Instance.MoveBackTitle();
        Close();
    }

    private void BtnClick_HelpInfo()
    {
        UIHelpInfo uiHelpInfo = UIFormManager.Instance.OpenUIForm<UIHelpInfo>("Help_Info", TsLoadRequest.LoadType.None, "UI Root (2D)");
        if (uiHelpInfo != null)
        {
            uiHelpInfo.OpenHelpInfo(203, false);
        }
    }
    #endregion UI_callback

    #region request
    /// <summary>
    /// Requests one page of the PVP overall ranking; AddRankingList receives the matching page
    /// number.
    /// </summary>
    void _SendRankingListREQ_AllRank(int page)
    {
        var sendData = ObjectPools.Acquire<GS_RANK_PAGE_REQ>();
        sendData.Page = page;
        sendData.RankType = (byte)eBattleRANK_Type.eRANK_Type_PVP;
        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_RANK_PAGE_REQ, sendData);
        ObjectPools.Release(sendData);
    }

    /// <summary>
    /// Sends the own-rank request with range 2, and its result is expected back in AddRankingList
    /// as RankType.Me.
    /// </summary>
    void _SendRankingListREQ_MyRank()
    {
        var sendData = ObjectPools.Acquire<GS_RANK_BY_MYRANK_REQ>();
        sendData.range = 2;
        sendData.RankType = (byte)COMMON_Type.RankType.Me;
        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_RANK_BY_MYRANK_REQ, sendData);
        ObjectPools.Release(sendData);
    }

    /// <summary>
    /// Skips the request when there was no previous grade or when the reward check already equals
    /// eRANKREARD_GET.
    /// </summary>
    void _GetWeeklyReward_REQ()
    {
        if (User.Instance.Rank_BattleInfo[0].PreviousGrade <= 0)
        {
            return;
        }

        if (User.Instance.m_RANKREARD_CHECK_DATA[0].Check == (int)eRANKREARD_CHECK.eRANKREARD_GET)
        {
            return;
        }

        var sendData = ObjectPools.Acquire<GS_RANK_WEEKLY_REWARD_SEND_MAIL_REQ>();
        sendData.RankType = (byte)eBattleRANK_Type.eRANK_Type_PVP;
        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_RANK_WEEKLY_REWARD_SEND_MAIL_REQ, sendData);
        ObjectPools.Release(sendData);
    }
    #endregion request

    #region Reponse_UI
    /// <summary>
    /// Shows the message when the PVP ranking list is hidden, or when the Me tab is active and its
    /// list is empty. The text follows the active tab. Everything stays hidden until the own-rank
    /// data has loaded, and the point label gets the same visibility.
    /// </summary>
    void ShowNoRankMessage()
    {
        bool bShow = false;
        if (!User.Instance.IsShowRankingList(eBattleRANK_Type.eRANK_Type_PVP))
        {
            bShow = true;
        }
        if(m_tgRanking[(int)COMMON_Type.RankType.All].value)
        {
            m_lbNoRankMessage.text = NrTSingleton<TableText>.Instance.GetTextByInterface("921");
        }
        else if(m_tgRanking[(int)COMMON_Type.RankType.Me].value)
        {
            m_lbNoRankMessage.text = NrTSingleton<TableText>.Instance.GetTextByInterface("922");
            if (m_listRankInfo[(int)COMMON_Type.RankType.Me].Count == 0)
            {
                bShow = true;
            }
        }
        if (!m_bCompleteLoad_RankingList)
        {
            bShow = false;
        }
        m_lbNoRankMessage.gameObject.SetActive(bShow);
        m_lbPoint.gameObject.SetActive(bShow);
    }

    /// <summary>
    /// Me data goes through SetMyPvpBattleData, and All data goes through the page bookkeeping.
    /// Rows are then appended when not skipped and the ranking list may be shown.
    /// </summary>
    public void AddRankingList(List<RANK_USER_BATTLEDATA_INFO> data, COMMON_Type.RankType rankingType, int page = 1)
    {
        bool bSkip = false;

        if (rankingType == COMMON_Type.RankType.Me)
        {
            SetMyPvpBattleData(data);
        }
        else if (rankingType == COMMON_Type.RankType.All)
        {
            User.Instance.SetToggleLabel(m_tgRanking, m_lbRanking, (int)COMMON_Type.RankType.All);

            // Drops a repeat of the last accepted page. For example, with m_i32Page at 3 an
            // incoming page 3 is skipped, but page 1 is never treated as a repeat. An empty page
            // does not advance m_i32Page, so the next rear request asks for the same page again.
            if ((m_i32Page != 1) && (m_i32Page == page))        //중복된 페이지 처리
            {
                bSkip = true;
            }
            else if (data.Count != 0)
            {
                m_i32Page = page;	//다음 페이지 처리
            }
        }

        if (!bSkip && User.Instance.IsShowRankingList(eBattleRANK_Type.eRANK_Type_PVP))
        {
            // Rows are copied into a List<object> because the grid takes untyped items.
            List<object> listRankInfo = new List<object>();
            for(int i = 0; i < data.Count; ++i)
            {
                listRankInfo.Add(data[i]);
            }

            m_grRankingList[(int)rankingType].gameObject.SetActive(true);
            // Appends after the rows already held, so paged results accumulate in order.
            m_grRankingList[(int)rankingType].InsertRange(m_listRankInfo[(int)rankingType].Count, listRankInfo);
            if (page == 1)
            {
                m_grRankingList[(int)rankingType].CenterOnTarget(0, true);
            }
            // The grid is activated for the insert, then set to its toggle's state so that an
            // inactive tab stays hidden.
            m_grRankingList[(int)rankingType].gameObject.SetActive(m_tgRanking[(int)rankingType].value);
        }

        if (rankingType == COMMON_Type.RankType.Me)
        {
            // Set after any Me response, including skipped or hidden ones, so the no-rank message
            // can appear.
            m_bCompleteLoad_RankingList = true;
        }

        ShowNoRankMessage();
    }
    #endregion

    /// <summary>
    /// Asks for the page after the last accepted one; m_i32Page moves only when a non-empty page
    /// arrives.
    /// </summary>
    void _CallbackRear_AllRank()
    {
        _SendRankingListREQ_AllRank(m_i32Page + 1);
    }

    /// <summary>
    /// Instantiates a card prefab in each of the four slots and resets its local position and scale
    /// so it sits on the slot.
    /// </summary>
    void _CreateSoldierCard()
    {
        for (int i = 0; i < 4; ++i)
        {
            GameObject newObj = ResourcesUtility.AddChildPrefab("Mobile/UI/Controls/SolCard", _tfSoldierCard[i], false);
            newObj.transform.localPosition = Vector3.zero;
            newObj.transform.localScale = Vector3.one;
            _uiSoldierCard[i] = newObj.GetComponent<UISoldierCard>();
        }
    }

    /// <summary>
    /// Reuses one pooled hero info for battle slots 1..4 and calls Init on it before each lookup.
    /// Filled slots show a card and empty slots hide theirs. The fight power of every slot is added
    /// to the total.
    /// </summary>
    public void SetPVPTeamInfo()
    {
        var info = ObjectPools.Acquire<clHeroInfo>();
        int totalBP = 0;
        for (byte i = 0; i < 4; ++i)
        {
            info.Init();

            User.Instance.HerosInvetory.GetHeroInfoByBattleSlot(eBattleStateType.eBattleStateType_PvPBattle, (byte)(i + 1), ref info);
            if ((info != null) && (info.i64HeroID > 0))
            {
                _uiSoldierCard[i].SetCharacter(info.Kind, info.i64HeroID, (byte)(i + 1), 0, eUIPanelType.eUIPanelType_UILobbyTeamEdit);
                _uiSoldierCard[i].SetMember(false);
                // When the slot holds the leader kind, the card's element comes from the hero in
                // battle slot 2, or NONE when that slot's kind is zero.
                if (User.Instance.GetLeaderKind() == info.Kind)
                {
                    clHeroInfo pSaveInfo = ObjectPools.Acquire<clHeroInfo>();
                    User.Instance.HerosInvetory.GetHeroInfoByBattleSlot(eBattleStateType.eBattleStateType_PvPBattle, 2, ref pSaveInfo);
                    if (pSaveInfo.Kind > 0)
                    {
                        NrTableCharInfo pCharInfo = NrTSingleton<TableCharInfo>.Instance.Get(pSaveInfo.Kind);
                        if (pCharInfo != null)
                        {
                            _uiSoldierCard[i].SetHeroElement(pCharInfo.ElementType);
                        }
                    }
                    else
                    {
                        _uiSoldierCard[i].SetHeroElement(eElementType.NONE);
                    }
                    ObjectPools.Release(pSaveInfo);
                }
                _uiSoldierCard[i].gameObject.SetActive(true);
            }
            else
            {
                _uiSoldierCard[i].Initialize();
                _uiSoldierCard[i].gameObject.SetActive(false);
            }
            totalBP += info.GetFightPower();
        }
        ObjectPools.Release(info);
        // Formats the total with ConvertStringToMoney after the text from the table.
        _lbTeamBattlePower.text = MelreLix.StringBuilder.StringFormat("{0} : {1}", NrTSingleton<TableText>.Instance.GetTextByInterface("1756"), StringUtility.ConvertStringToMoney(totalBP));
    }

    /// <summary>
    /// Enables or disables all five action buttons together.
    /// </summary>
    public void SettingButtons(bool isable)
    {
        m_btnRankReward.enabled = isable;
        m_btnTeamEdit.enabled = isable;
        m_btnStartMatching.enabled = isable;
        m_btnOndayReward.enabled = isable;
        _btnHelpInfo.enabled = isable;
    }
}
