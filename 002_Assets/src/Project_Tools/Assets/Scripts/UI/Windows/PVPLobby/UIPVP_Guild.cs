/*
 * Shows the guild PvP lobby panel: the guild crest and stats, a three-step daily reward track, the
 * seven-slot guild PvP party and the controls to edit that party and start a match. Open fills the
 * panel from local user state and sends a daily-reward request, while SetInfo sends a
 * guild-battle-data request; SetBattleData, SetGuildMemberList, InitOneDayRewardData and
 * SetSoldierInfo are public entry points that fill the panel with data from outside. Starting a
 * battle runs checks first. If heroes have gaps between them, the party is compacted and re-sent,
 * and the m_bStartBattleAfterSortHero flag makes the next SetSoldierInfo call start the match.
 * UIGuildPVP_RewardInfo binds and draws one reward step, whose 1-based index selects its prefab
 * anchor, table row and claim flag.
 */
using System;
using System.Collections.Generic;
using Teldetec.Framework;
using Teldetec.Memory;
using Teldetec.Framework.Stage;
using MelreLix;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using UnityEngine;
using foundation;

/// <summary>
/// Lobby form for normal-type guild PvP. Fields are bound once in BindUIControls and refreshed on
/// Open and by the public setters.
/// </summary>
public class UIPVP_Guild : UIForm
{
    public UIPVP_Guild() {}
    //==============================================================================
    // 외부 데이터
    //==============================================================================
    private const byte m_byteRewardCount = 3;
    
    /// <summary>
    /// Sum of GetFightPower over all party slots, rebuilt from zero on every SetSoldierInfo call.
    /// </summary>
    private int m_i32MyFightPower = 0;
    /// <summary>
    /// Set by InitRewardButton when at least one reward step is both reached and unclaimed;
    /// BtnClick_Reward sends nothing while it is false.
    /// </summary>
    private bool m_bRewardButtonActive = false;
    /// <summary>
    /// Set after a compacted party is sent, so that the next SetSoldierInfo starts the match;
    /// cleared there and at the end of Open.
    /// </summary>
    private bool m_bStartBattleAfterSortHero = false;
    
    #region Window Object

    private UISprite m_spMark = null;
    private UISprite m_spOutline = null;
    private UISprite m_spBackPattern = null;
    
    private UILabel m_lbGuildLevel = null;
    private UILabel m_lbGuildName = null;
    private UILabel m_lbGuildRanking = null;
    private UILabel m_lbGuildScore = null;
    private UILabel m_lbMyCountWin = null;
    private UILabel m_lbBattleCount = null;

    private UIGuildPVP_RewardInfo[] m_RewardInfo = new UIGuildPVP_RewardInfo[m_byteRewardCount];
    
    private UISlider m_spRewardProgress = null;
    private UILabel m_lbRewardProgress = null;
    private UIButton m_btnReward = null;
    private UILabel m_lbReward = null;
    
    private UILabel m_lbMyTeamFightPower = null;
    private UIButton m_btnStartBattle = null;
    private UIButton m_btnTeamEdit = null;
    private UIButton m_btnTeamEditAuto = null;

    private UIButton m_btnHelpInfo = null;
    #endregion
    
    #region UI_Soldier
    /// <summary>
    /// Slot 0 is the leader card and slots 1 to 6 are supporter cards; the server-side battle slot
    /// is always the array index plus one.
    /// </summary>
    private const int MaxSoldier = 7;

    private Transform[] m_tfSoldier = new Transform[MaxSoldier];
    private UISoldierCard[] m_uiSoldierCard = new UISoldierCard[MaxSoldier];

    #endregion
    
    
    /// <summary>
    /// Holds the latest guild battle data from SetBattleData; its BattleNum gates starting a battle
    /// in _CheckStartBattle.
    /// </summary>
    Teldetec.COMMON.GUILD_BATTLE_DATA       m_GuildBattleData = new Teldetec.COMMON.GUILD_BATTLE_DATA();
    /// <summary>
    /// Collects guild members across SetGuildMemberList calls until a call with isAdd false;
    /// cleared in Open.
    /// </summary>
    List<Teldetec.COMMON.GUILD_BATTLE_USER_INFO> guildUserList = new List<Teldetec.COMMON.GUILD_BATTLE_USER_INFO>();    
    
    /// <summary>
    /// Battle count threshold used by _IsFullBattleCount.
    /// </summary>
    short    m_i16MaxBattleCount = 7;
    //==============================================================================
    // 함수: UI 바인딩
    //==============================================================================
    public override void BindUIControls()
    {
        BindControl(ref m_spMark,"Sprite_Mark");
        BindControl(ref m_spOutline,"Sprite_Outline");
        BindControl(ref m_spBackPattern,"Sprite_BackPattern");
        
        BindControl(ref m_lbGuildLevel,"Label_Level");
        BindControl(ref m_lbGuildName,"Label_GuildName");
        BindControl(ref m_lbGuildRanking,"Label_Ranking");
        BindControl(ref m_lbGuildScore,"Label_Score");
        BindControl(ref m_lbMyCountWin,"Label_MyRecord");
        BindControl(ref m_lbBattleCount,"Label_MyWin");
        
        //One Day Reward Info
        for (int i = 0; i < m_byteRewardCount; i++)
        {
            // Each step binds to the anchor named after its 1-based index, so i = 0 maps to
            // "1_Inning".
            m_RewardInfo[i] = new UIGuildPVP_RewardInfo();
            // The cast is safe because i + 1 never goes past m_byteRewardCount.
            m_RewardInfo[i].Init(this, (byte)(i + 1));
        }
        
        BindControl(ref m_spRewardProgress,"Progress Bar_Exp_1");
        BindControl(ref m_lbRewardProgress, "Label_ExpNum_1");
        BindControl(ref m_btnReward, "Reward_Button");
        BindControl(ref m_lbReward, "Label_Get");
        
        BindControl(ref m_lbMyTeamFightPower, "Label_Efficiency");
        BindControl(ref m_btnTeamEdit, "Btn_TeamEdit");
        BindControl(ref m_btnTeamEditAuto, "Btn_TeamEdit_Auto");
        BindControl(ref m_btnStartBattle, "Btn_StartBattle");

        BindControl(ref m_btnHelpInfo, "Btn_HelpInfo");

        for (int i = 0; i < MaxSoldier; i++)
        {
            // The leader anchor has its own name. Supporters use their slot index, so i = 3 binds
            // "Suporter3_Solcard".
            if (i == 0)
            {
                BindControl(ref m_tfSoldier[i], MelreLix.StringBuilder.StringFormat("Leader_Solcard"));
            }
            else
            {
                BindControl(ref m_tfSoldier[i], MelreLix.StringBuilder.StringFormat("Suporter{0}_Solcard", i));
            }
            
            // A SolCard prefab is added under each anchor and starts hidden; it stays null if the
            // anchor was not found.
            m_uiSoldierCard[i] = AddUISoldierCard(m_tfSoldier[i]);
        }
    }
    //==============================================================================
    // 함수: UI 이벤트 연결
    //==============================================================================
    public override void BindUIEvents ()
    {
        // Each button maps to its handler; the reward handler still checks m_bRewardButtonActive
        // before sending anything.
        BindEvent(m_btnReward, BtnClick_Reward);
        BindEvent(m_btnTeamEdit, BtnClick_TeamEdit);
        BindEvent(m_btnTeamEditAuto, BtnClick_TeamEditAuto);
        BindEvent(m_btnStartBattle, BtnClick_StartBattle);
        BindEvent(m_btnHelpInfo, BtnClick_HelpInfo);
    }
    //==============================================================================
    // 함수: 초기화
    //==============================================================================
    public override void Init()
    {
        base.Init();
    }
    #region Open / Close
    //==============================================================================
    // 함수: Open
    //==============================================================================
    public override void Open()
    {
        base.Open();
        
        // Crest and labels come from the cached guild info, so they can be drawn at once, before
        // any server reply.
        _SetGuildInfo();
        // Only sends the request; the reward progress and button are refreshed later through
        // InitOneDayRewardData.
        _InitOneDayReward();
        
        // Draws the party from the current inventory before the reward button is reset to its
        // current claim state.
        SetSoldierInfo();
        InitRewardButton();
        // Clears the member list so a new round of SetGuildMemberList pages starts from empty.
        guildUserList.Clear();

        UIFormManager.Instance.CloseUIForm<UIGuild_Produce_Info>("Guild_Produce_Info");
        // Reset after SetSoldierInfo, so a pending start flag does not carry over to later party
        // updates in this session.
        m_bStartBattleAfterSortHero = false;
    }
    #endregion
    #region Create Slot Card
    /// <summary>
    /// Adds one soldier card prefab under the given slot anchor, centred at unit scale and hidden
    /// until SetSoldierInfo fills it. Returns null if there is no anchor.
    /// </summary>
    private UISoldierCard AddUISoldierCard(Transform parent)
    {   
        if (parent == null)
        {
            return null;
        }
        
        GameObject uiSoldierCardObject = MelreLix.ResourcesUtility.AddChildPrefab("Mobile/UI/Controls/SolCard", parent );
        uiSoldierCardObject.transform.localPosition = Vector3.zero;
        uiSoldierCardObject.transform.localScale = Vector3.one;

        UISoldierCard uiSoldierCard = uiSoldierCardObject.GetComponent<UISoldierCard>();
        // The card is set up while its object is still active, and hidden only afterwards.
        uiSoldierCard.Initialize();

        uiSoldierCardObject.SetActive(false);
        
        return uiSoldierCard;
    }
    #endregion

    #region Guild Info
    /// <summary>
    /// Draws the crest, level, name, ranking and contribution score from User.Instance.GuildInfo.
    /// </summary>
    private void _SetGuildInfo()
    {
        _SetGuildSymbol ();

        string stUIMessage = string.Empty;
        NrTSingleton<TextParser>.Instance.ReplaceParam(ref stUIMessage,
                                               NrTSingleton<TableText>.Instance.GetTextByInterface("1935"),
                                               "number",
                                               User.Instance.GuildInfo.GetGuildLevel().ToString());
        m_lbGuildLevel.text = stUIMessage;
        m_lbGuildName.text = User.Instance.GuildInfo.GetGuildName();

        //Ranking Label
        stUIMessage = "-";
        if (User.Instance.GuildInfo.GetRanking() > 0 && User.Instance.GuildInfo.GetGuildContribute() > 0)
        {
            NrTSingleton<TextParser>.Instance.ReplaceParam(ref stUIMessage,
                                                   NrTSingleton<TableText>.Instance.GetTextByInterface("1936"),
                                                   "rank",
                                                   User.Instance.GuildInfo.GetRanking().ToString());
        }
        m_lbGuildRanking.text = stUIMessage;

        NrTSingleton<TextParser>.Instance.ReplaceParam(ref stUIMessage,
                                               NrTSingleton<TableText>.Instance.GetTextByInterface("1933"),
                                               "score",
                                               User.Instance.GuildInfo.GetGuildContribute().ToString());

        m_lbGuildScore.text = stUIMessage;
    }

    //==============================================================================
    // 함수: 문장 UI 
    //==============================================================================
    private void _SetGuildSymbol()
    {
        var tableSymbol = NrTSingleton<TableGuildSymbol>.Instance;
        if (tableSymbol == null)
        {
            return;
        }

        if (m_spMark == null || m_spOutline == null || m_spBackPattern == null)
        {
            return;
        }

        //Guild Info
        cl_GuildBaseInfo info = User.Instance.GuildInfo.m_GuildBaseInfo;

        m_spMark.spriteName = tableSymbol.GetData(
            TableGuildSymbol.GuildSymbolType.ST_Mark,
            info.byGuildMark);
        // The colour entry is a hex string turned into a Color with alpha 255.
        m_spMark.color = MelreLix.StringUtility.GetColorToHex(
            NrTSingleton<TableGuildSymbol>.Instance.GetData(TableGuildSymbol.GuildSymbolType.ST_MarkColor,
                                                            info.byGuildMarkColor),
            255);

        m_spOutline.spriteName = tableSymbol.GetData(
            TableGuildSymbol.GuildSymbolType.ST_Outline,
            info.byGuildOutline);
        m_spOutline.color = MelreLix.StringUtility.GetColorToHex(
            NrTSingleton<TableGuildSymbol>.Instance.GetData(TableGuildSymbol.GuildSymbolType.ST_OutlineColor,
                                                            info.byGuildOutlineColor),
            255);

        m_spBackPattern.spriteName = tableSymbol.GetData(
            TableGuildSymbol.GuildSymbolType.ST_Pattern,
            info.byGuildPattern);
        m_spBackPattern.color = MelreLix.StringUtility.GetColorToHex(
            NrTSingleton<TableGuildSymbol>.Instance.GetData(TableGuildSymbol.GuildSymbolType.ST_PatternColor,
                                                            info.byGuildPatternColor),
            255);
    }
    #endregion
    
    /// <summary>
    /// Asks the server for the guild PvP daily reward state. The pooled packet is filled, sent and
    /// only then returned to the pool.
    /// </summary>
    private void _InitOneDayReward()
    {
        GS_ONEDAY_REWARD_GET_REQ sendPacket = Core.Memory.ObjectPools.Acquire<GS_ONEDAY_REWARD_GET_REQ>();
        sendPacket.OneDayBattleType = (byte)Teldetec.COMMON.eONEDAY_BATTLE_TYPE.eGUILD_PVP;
        
        SendPacket.GetInstance().SendObject( PROTOCOL.GAME.ID.ePACKET_ID.GS_ONEDAY_REWARD_GET_REQ, sendPacket );
        Core.Memory.ObjectPools.Release(sendPacket);
    }

    /// <summary>
    /// Opens the panel title bar; its back button goes to BtnClick_Close.
    /// </summary>
    private void SetPanelTitle()
    {
        // 판테온
        UIFormManager.Instance.OpenNewTitle(NrTSingleton<TableText>.Instance.GetTextByInterface("1955"),
                                            new UIPanelTitle.ClickDelegateBack(BtnClick_Close),
                                            gameObject.name,
                                            string.Empty,
                                            UIPanelTitle.eNotifyTransformePosition.eLeft);
    }

    /// <summary>
    /// True once today's guild PvP battle count reaches m_i16MaxBattleCount. With the default of 7,
    /// a count of 7 or 8 gives true and 6 gives false.
    /// </summary>
    private bool _IsFullBattleCount()
    {
        // OneDay_BattleRewardInfo is indexed by battle type minus one, so the enum value 1 maps to
        // element 0.
        if (User.Instance.OneDay_BattleRewardInfo[(byte)Teldetec.COMMON.eONEDAY_BATTLE_TYPE.eGUILD_PVP - 1].BattleCnt >= m_i16MaxBattleCount)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Asks the server to mail the pending daily rewards; this is ignored unless InitRewardButton
    /// found a claimable step.
    /// </summary>
    private void   BtnClick_Reward()
    {
        if (m_bRewardButtonActive == false)
        {
            return;
        }
        
        GS_ONEDAY_REWARD_SEND_MAIL_REQ sendPacket = Core.Memory.ObjectPools.Acquire<GS_ONEDAY_REWARD_SEND_MAIL_REQ>();
        sendPacket.OneDayBattleType = (byte)Teldetec.COMMON.eONEDAY_BATTLE_TYPE.eGUILD_PVP;
        
        SendPacket.GetInstance().SendObject( PROTOCOL.GAME.ID.ePACKET_ID.GS_ONEDAY_REWARD_SEND_MAIL_REQ, sendPacket );
        Core.Memory.ObjectPools.Release(sendPacket);
    }
    
    /// <summary>
    /// Redraws every reward step and then decides whether the claim button is live. A step counts
    /// as claimable when its table row exists, today's battle count has reached its challenge
    /// count, and its claim flag is not yet set.
    /// </summary>
    public void InitRewardButton()
    {
        //Set Default
        for (int i = 0; i < m_RewardInfo.Length; i++)
        {
            // Steps that were never built by BindUIControls are skipped.
            UIGuildPVP_RewardInfo rewardInfo = m_RewardInfo[i];
            if (rewardInfo == null)
            {
                continue;
            }
            
            rewardInfo.InitRewardInfo();
        }

        Teldetec.COMMON.eONEDAY_BATTLE_TYPE eBattleType 
            = Teldetec.COMMON.COMMON_Type.GetGuildOneDayBattleTypeByMapID(Teldetec.COMMON.eGuildBattleType.NORMAL);
        //Get Reward Count
        int nRewardCount = NrTSingleton<TableGuildContentsReward>.Instance.GetGuildOneDay_RewardCount(eBattleType);
        // Reset before the loop, so the button turns active only if this pass finds a claimable
        // step.
        m_bRewardButtonActive = false;
        
        for (int i = 0; i < nRewardCount; i++)
        {
            Teldetec.COMMON.eONEDAY_REWARD_INDEX eOneDayReward = NrTSingleton<TableGuildContentsReward>.Instance.GetGuildOneDay_RewardATB(eBattleType, i);
            
            NrTableGuildContentsReward guildRewardInfo = NrTSingleton<TableGuildContentsReward>.Instance.GetGuildOneDay_RewardInfoByAtb(eBattleType, (int)eOneDayReward);
            if (guildRewardInfo == null)
            {
                continue;
            }
            
            // Skips steps not yet reached. For example, with challenge counts 1, 3 and 5 and a
            // battle count of 3, only the third step is skipped here.
            if (guildRewardInfo.i32Chanllenge_Cnt > (short)User.Instance.OneDay_BattleRewardInfo[(int)eBattleType - 1].BattleCnt)
            {
                continue;
            }
            
            // The claim flag is looked up by 1-based step number, i + 1, while the table lookups
            // above use the 0-based i.
            Int64 i64OneDayRewardATB = (Int64)Teldetec.COMMON.COMMON_Type.GetOneDayRewardByIndex((byte)(i + 1));
            if (User.Instance.IsOnedayRewardCheckATB(i64OneDayRewardATB, eBattleType) == true)
            {
                continue;
            }

            // One claimable step is enough. With steps 1 and 2 reached and only step 1 claimed,
            // step 2 turns the button on.
            m_bRewardButtonActive = true;
        }

        //Set Button Active State
        if (m_bRewardButtonActive)
        {
            // Active look: a white tint on every button state with the "_n" sprite, and a
            // near-white label.
            Color rewardButtonColor = new Color(255 / 255.0f, 255 / 255.0f, 255 / 255.0f, 255 / 255.0f);
            Color rewardLabelColor = new Color(250 / 255.0f, 250 / 255.0f, 250 / 255.0f, 255 / 255.0f);
            m_btnReward.defaultColor = rewardButtonColor;
            m_btnReward.hover = rewardButtonColor;
            m_btnReward.pressed = rewardButtonColor;
            
            m_btnReward.normalSprite = "Win_B_BasicBtn01_n";
            m_btnReward.hoverSprite = "Win_B_BasicBtn01_n";
            m_btnReward.pressedSprite = "Win_B_BasicBtn01_n";
            
            m_lbReward.color = rewardLabelColor;
        }
        else
        {
            // Inactive look: a grey tint with the "_d" sprite and a light grey label. The button
            // keeps its events, which BtnClick_Reward ignores through the flag.
            Color rewardButtonColor = new Color(159 / 255.0f, 159 / 255.0f, 159 / 255.0f, 255 / 255.0f);
            Color rewardLabelColor = new Color(210 / 255.0f, 210 / 255.0f, 210 / 255.0f, 255 / 255.0f);
            m_btnReward.defaultColor = rewardButtonColor;
            m_btnReward.hover = rewardButtonColor;
            m_btnReward.pressed = rewardButtonColor;
            
            m_btnReward.normalSprite = "Win_B_BasicBtn02_d";
            m_btnReward.hoverSprite = "Win_B_BasicBtn02_d";
            m_btnReward.pressedSprite = "Win_B_BasicBtn02_d";

            m_lbReward.color = rewardLabelColor;
        }
    }

    /// <summary>
    /// Opens the manual team editor in guild PvP room mode.
    /// </summary>
    private void BtnClick_TeamEdit()
    {
        var heroListTeamEdit = UIFormManager.Instance.OpenUIForm<UIBattleTeamEdit2>("HeroList_TeamEdit2");
        if (heroListTeamEdit != null)
        {
            heroListTeamEdit.JustShow();
            heroListTeamEdit.OpenHeroList(Teldetec.COMMON.eBattleRoomType.eBattleRoomType_PVP_GUILD);
        }
    }

    /// <summary>
    /// Builds a party from the first 100 inventory indices. It skips empty or unset heroes and
    /// heroes whose position type is not NORMAL, orders the rest with the team-edit fight power
    /// comparer, and sends them as the guild PvP battle state.
    /// </summary>
    private void BtnClick_TeamEditAuto()
    {

        List<Teldetec.COMMON.clHeroInfo> returnList = new List<Teldetec.COMMON.clHeroInfo>();
        for (short i = 0; i < 100; i++)
        {
            Teldetec.COMMON.clHeroInfo tmpInfo = User.Instance.HerosInvetory.GetHeroInfoByIndex(i);

            if (tmpInfo == null) continue;
            if (tmpInfo.Kind == 0) continue;
            if (tmpInfo.i64HeroID == 0) continue;
            if (tmpInfo.GetHeroPosType() != Teldetec.COMMON.eHEROPOSTYPE.NORMAL) continue;

            returnList.Add(tmpInfo);
        }

        // Sorting only matters when there are at least two heroes.
        if (returnList.Count > 1)
        {
            returnList.Sort(MelreLix.SortUtility.SortByHeroInfoByFightPower_TeamEdit);
        }

        User.clBattleState_Info newBattleStateInfo = new User.clBattleState_Info();
        newBattleStateInfo.i32BattleStateType = (int)Teldetec.COMMON.eBattleStateType.eBattleStateType_GuildPVPBattle;
        // The whole sorted list is passed on; how many heroes fit into the slots is left to
        // AddHeroID.
        newBattleStateInfo.AddHeroID(returnList);

        User.Instance.Send_GS_BATTLESTATE_HERO_REQ(newBattleStateInfo);
    }

    /// <summary>
    /// Message box callback for a party with gaps between heroes. It removes the empty slots, sends
    /// the compacted party, and sets m_bStartBattleAfterSortHero so the next SetSoldierInfo call
    /// starts the match.
    /// </summary>
    private void _StartAfterSortSlot(GameObject go)
    {
        cl_BATTLESTATE_HERO battleHeroData = User.Instance.HerosInvetory.GET_BATTLESTATE_HERO(Teldetec.COMMON.eBattleStateType.eBattleStateType_GuildPVPBattle);
        if (battleHeroData == null)
        {
            // No guild PvP party exists, so nothing is sent and no start is queued.
            return;
        }

        //Remove Empty Slot
        battleHeroData.RemoveEmptySlot();

        User.clBattleState_Info newBattleStateInfo = new User.clBattleState_Info();
        newBattleStateInfo.i32BattleStateType = (int)Teldetec.COMMON.eBattleStateType.eBattleStateType_GuildPVPBattle;
        newBattleStateInfo.AddHeroID(battleHeroData);

        User.Instance.Send_GS_BATTLESTATE_HERO_REQ(newBattleStateInfo);

        m_bStartBattleAfterSortHero = true;
    }

    /// <summary>
    /// Runs the start checks in order: guild battle rank, remaining BattleNum, party existence, at
    /// least three heroes, and no gaps between heroes. Each failure shows its own notice and
    /// returns false; the gap case passes the callback to the message box so the player can compact
    /// the party and go on.
    /// </summary>
    private bool _CheckStartBattle(System.Action<GameObject> callback)
    {
        if (User.Instance.IsGuildBattleRank() == false)
        {
            UIFormManager.Instance.OpenNotify(
                                              NrTSingleton<TableText>.Instance.GetTextByNotify("345"),
                                              2.5f,
                                              0.0f);
                    
            // The rank failure also plays the common fail sound, loaded from its bundle and played
            // when ready.
            TsAudioManager.Container.RequestAudioClip("UI_COMMON", "FAIL", "COMMON",
                     new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
            return false;
        }
        
        // BattleNum comes from the last SetBattleData call; before any data arrives the new
        // object's default decides.
        if (m_GuildBattleData.BattleNum <= 0)
        {
            UIFormManager.Instance.OpenNotify(
                                              NrTSingleton<TableText>.Instance.GetTextByNotify("244"),
                                              2.5f,
                                              0.0f);
            return false;
        }

        cl_BATTLESTATE_HERO battleHeroData = User.Instance.HerosInvetory.GET_BATTLESTATE_HERO(Teldetec.COMMON.eBattleStateType.eBattleStateType_GuildPVPBattle);
        if (battleHeroData == null)
        {
            Debug.LogError("Not Exist GuildPVP Party!!");
            return false;
        }
        
        // Two or fewer heroes is rejected, so a party needs at least three.
        if (battleHeroData.GetHeroCount() <= 2)
        {
            UIFormManager.Instance.OpenMsgBox(
                NrTSingleton<TableText>.Instance.GetTextByInterface("1046"),
                NrTSingleton<TableText>.Instance.GetTextByInterface("126"),
                null);
            return false;
        }

        // The box gets the callback and two button labels; the callback takes the matching
        // GameObject, as _StartAfterSortSlot does.
        if (battleHeroData.IsEmptySlotBetweenHero() == true)
        {
            UIFormManager.Instance.OpenMsgBox(
                NrTSingleton<TableText>.Instance.GetTextByInterface("1046"),
                NrTSingleton<TableText>.Instance.GetTextByInterface("125"),
                callback,
                null,
                NrTSingleton<TableText>.Instance.GetTextByInterface("1482"),
                NrTSingleton<TableText>.Instance.GetTextByInterface("394"));
            return false;
        }

        return true;
    }
    
    private void BtnClick_StartBattle()
    {
        // The abuse check runs on every press, before any start check.
        NrTSingleton<AbuseManager>.Instance.SearchAbuse();

        // When this returns false, the start is either refused or left to the message box
        // callback.
        if (_CheckStartBattle(_StartAfterSortSlot) == false)
        {
           return;
        }
        
        _StartBattle();
    }

    private void BtnClick_HelpInfo()
    {
        UIHelpInfo helpInfo = UIFormManager.Instance.OpenUIForm<UIHelpInfo>("Help_Info");
        if (helpInfo != null)
        {
            // Opens help page 305 with its second argument false.
            helpInfo.OpenHelpInfo(305, false);
        }
    }
    
    /// <summary>
    /// Switches the view camera to depth-only clearing, turns off guild camp camera rotation,
    /// brings up the battle-match form, and asks the server for a normal guild PvP match.
    /// </summary>
    private void _StartBattle()
    {
        // 카메라를 방구석 모드로 전환시킨다.
        NrTSingleton<ViewUIManager>.Instance.ViewCamera.clearFlags = CameraClearFlags.Depth;
        NrTSingleton<ViewUIManager>.Instance.OnOffRotation(Define.eViewUICameraPosition.GuildCamp, false);

        // D. Game Stage : 길드전 전투  
        UIPVP_GuildBattleMatch uiGuildPVP = UIFormManager.Instance.GetUIForm<UIPVP_GuildBattleMatch>("Guild_PVP_BattleMatch");
        
        // The match form is opened, and this form and the guild camp lobby are closed, only if the
        // match form is not already active. The match request below is sent in both cases.
        if (uiGuildPVP.isActiveAndEnabled == false)
        {
            uiGuildPVP.Open();
            
            Close();
            UIFormManager.Instance.FindUIForm<UIIndoorGuildCamp>("Lobby_InDoor_GuildCamp").Close();
        }

        GS_GUILD_PVP_MATCH_GET_REQ sendPacket = Core.Memory.ObjectPools.Acquire<GS_GUILD_PVP_MATCH_GET_REQ>();
        sendPacket.i32GuildBattleType = (byte)Teldetec.COMMON.eGuildBattleType.NORMAL;
        
        SendPacket.GetInstance().SendObject( PROTOCOL.GAME.ID.ePACKET_ID.GS_GUILD_PVP_MATCH_GET_REQ, sendPacket );
        Core.Memory.ObjectPools.Release(sendPacket);
    }

    /// <summary>
    /// Finds a guild battle index through two table lookups; returns -1 if either lookup finds
    /// nothing.
    /// </summary>
    private Int16 GetGuildBattleIndex()
    {
        NrTableBattleInfo battleInfo = NrTSingleton<TableBattleInfo>.Instance.Get(0, 2001, 1, 1);
        if (battleInfo == null)
        {
            return -1;
        }

        // The battle table row's own index is the key into the guild battle table.
        NrTableGuildBattleInfo guildBattleInfo = NrTSingleton<TableGuildBattleInfo>.Instance.Get_TableGuildBattleInfo(battleInfo.i16Index);
        if (guildBattleInfo == null)
        {
            return -1;
        }

        return guildBattleInfo.i16BattleIndex;
    }
    //==============================================================================
    // 함수: 우측 상단 솔져 셋팅
    //==============================================================================
    public void SetSoldierInfo()
    {
        m_i32MyFightPower = 0;
        
        // One pooled hero info is reused for all slots; OnAcquire clears it before each lookup so
        // no data carries over from the previous slot.
        Teldetec.COMMON.clHeroInfo clHeroInfo = Core.Memory.ObjectPools.Acquire<Teldetec.COMMON.clHeroInfo>();
        for (int i = 0; i < (int)MaxSoldier; ++i)
        {
            clHeroInfo.OnAcquire();

            // Battle slots are 1-based, so card index i reads slot i + 1.
            User.Instance.HerosInvetory.GetHeroInfoByBattleSlot(Teldetec.COMMON.eBattleStateType.eBattleStateType_GuildPVPBattle, (byte)(i + 1), ref clHeroInfo);
            
            if (clHeroInfo != null && clHeroInfo.i64HeroID > 0)
            {
                m_uiSoldierCard[i].gameObject.SetActive(true);
                
                m_uiSoldierCard[i].SetMember(false);
                
                if (i == 0)
                {
                    // The leader card gets 0 in the third argument, while supporters get their
                    // 1-based slot number.
                    m_uiSoldierCard[i].SetCharacter(clHeroInfo.Kind, clHeroInfo.i64HeroID, 0, 0, eUIPanelType.eUIPanelType_UILobbyTeamEdit);
                }
                else
                {
                    m_uiSoldierCard[i].SetCharacter(clHeroInfo.Kind, clHeroInfo.i64HeroID, (byte)(i + 1), 0, eUIPanelType.eUIPanelType_UILobbyTeamEdit);
                }
            }  
            else if (i > 0)
            {
                m_uiSoldierCard[i].Initialize();
                m_uiSoldierCard[i].gameObject.SetActive(false);
            }

            // Runs for every slot, filled or empty, so the total is the sum of all seven lookups.
            m_i32MyFightPower += clHeroInfo.GetFightPower();
        }
        Core.Memory.ObjectPools.Release(clHeroInfo);

        string stUIMessage = string.Empty;
        NrTSingleton<TextParser>.Instance.ReplaceParam(ref stUIMessage,
            NrTSingleton<TableText>.Instance.GetTextByInterface("2328"),
            "battlepower",
            MelreLix.StringUtility.ConvertStringToMoney(m_i32MyFightPower));

        m_lbMyTeamFightPower.text = stUIMessage;

        // The flag is cleared before _StartBattle so the match is requested once for a single
        // queued start.
        if (m_bStartBattleAfterSortHero == true)
        {
            m_bStartBattleAfterSortHero = false;
            _StartBattle();
        }
    }
    

    /// <summary>
    /// Opens the title bar and asks the server for normal guild battle data, which comes back
    /// through SetBattleData.
    /// </summary>
    public void SetInfo()
    {
        SetPanelTitle();

        GS_GUILD_BATTLE_DATA_GET_REQ sendPacket = Core.Memory.ObjectPools.Acquire<GS_GUILD_BATTLE_DATA_GET_REQ>();
        sendPacket.i32GuildBattleType = (Byte)Teldetec.COMMON.eGuildBattleType.NORMAL;
        
        SendPacket.GetInstance().SendObject( PROTOCOL.GAME.ID.ePACKET_ID.GS_GUILD_BATTLE_DATA_GET_REQ, sendPacket );
        Core.Memory.ObjectPools.Release(sendPacket);
    }
    
    /// <summary>
    /// Copies the incoming guild battle data into the held instance and fills the remaining-battles
    /// and record labels.
    /// </summary>
    public void SetBattleData(Teldetec.COMMON.GUILD_BATTLE_DATA data)
    {
        // Clears the held instance before copying, so no field from earlier data is kept.
        m_GuildBattleData.OnAcquire();
        m_GuildBattleData.Set(data);

        // A reset time of zero or less means the remaining battle count is set to the table
        // maximum, ignoring the value sent.
        if (data.ReSetTime <= 0)
            m_GuildBattleData.BattleNum = (Int32)NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo( Teldetec.COMMON.eBattleConstantType.GUILD_BATTLE_CONQUER_MAX_BATTLE_NUM ).Value;

        string stUIMessage = string.Empty;
        NrTSingleton<TextParser>.Instance.ReplaceParam(ref stUIMessage,
                                               NrTSingleton<TableText>.Instance.GetTextByInterface("1958"),
                                               "num",
                                               m_GuildBattleData.BattleNum);
        m_lbBattleCount.text = stUIMessage;

        stUIMessage = string.Empty;
        NrTSingleton<TextParser>.Instance.ReplaceParam(ref stUIMessage,
                                               NrTSingleton<TableText>.Instance.GetTextByInterface("1934"),
                                               "count",
                                               m_GuildBattleData.BattleCnt,
                                               "win",
                                               m_GuildBattleData.VictorCnt);
        m_lbMyCountWin.text = stUIMessage;
    }
    
    /// <summary>
    /// Adds the non-null entries of list to guildUserList, each as a new copy, so later pages
    /// append to earlier ones. When isAdd is false the list is complete, and a list holding only
    /// the current user shows a notice and returns.
    /// </summary>
    public void SetGuildMemberList(List<Teldetec.COMMON.GUILD_BATTLE_USER_INFO> list, bool isAdd)
    {
        if(list != null)
        {
            for(int i = 0; i < list.Count; ++i)
            {
                if (list[i] == null) continue;
                
                Teldetec.COMMON.GUILD_BATTLE_USER_INFO userInfo = new Teldetec.COMMON.GUILD_BATTLE_USER_INFO();
                userInfo.Set(list[i]);
                guildUserList.Add(userInfo);
            }
        }
        
        if (isAdd == false)
        {
            Int32 fighterCount = guildUserList.Count;
            // Checked after the append, so a final page with no entries still tests the whole
            // gathered list.
            if (fighterCount == 1 && guildUserList[0].UserID == User.Instance.UserID)
            {
                UIFormManager.Instance.OpenNotify( NrTSingleton<TableText>.Instance.GetTextByNotify("317"),
                        2.5f,
                        0.0f);

                return;
            }
            
            UIGuildBattle_PeopleList uiGuildPeopleList = UIFormManager.Instance.GetUIForm<UIGuildBattle_PeopleList>("Guild_PeopleList");
            if(uiGuildPeopleList != null)
            {
            }
        }
    }

    /// <summary>
    /// Fills the daily reward progress bar and label from today's battle count, clamped to the
    /// table maximum, then redraws the reward steps and button.
    /// </summary>
    public void InitOneDayRewardData()
    {
        int i32BattleCount = User.Instance.OneDay_BattleRewardInfo[(byte)Teldetec.COMMON.eONEDAY_BATTLE_TYPE.eGUILD_PVP - 1].BattleCnt;
        int i32MaxBattleCount = (int)NrTSingleton<TableGuildContentsReward>.Instance.GetMaxWinByBattleType(Teldetec.COMMON.eONEDAY_BATTLE_TYPE.eGUILD_PVP);

        // Counts above the maximum are capped. A count of 9 with a maximum of 7 shows "7 / 7" and
        // a full bar, while 3 of 7 gives about 0.43.
        if (i32BattleCount > i32MaxBattleCount)
        {
            i32BattleCount = i32MaxBattleCount;
        }
        
        m_spRewardProgress.value = ((float)i32BattleCount / (float)i32MaxBattleCount );
        m_lbRewardProgress.text = MelreLix.StringBuilder.StringFormat("{0} / {1}", i32BattleCount, i32MaxBattleCount);
        InitRewardButton();
    }

    /// <summary>
    /// Returns the title bar to the previous title, closes this form, and asks User to show the
    /// guild produce info and quest completion.
    /// </summary>
    public void BtnClick_Close()
    {
        UIFormManager.Instance.MoveBackTitle();
        
        Close();
        User.Instance.ShowGuildProduceInfo();
        User.Instance.ShowQuestComplete();
        User.Instance.ShowGuildProduceInfo();
    }

    /// <summary>
    /// A close from the framework takes the same path as the title back button.
    /// </summary>
    public override void CallbackClose()
    {
        BtnClick_Close();
    }
}

/// <summary>
/// One step of the daily reward track: binds its own prefab under the form's "{index}_Inning"
/// anchor and draws the reward icon, amount, required challenge count and claimed stamp.
/// </summary>
public class UIGuildPVP_RewardInfo
{
    /// <summary>
    /// 1-based step number. It names the anchor, picks the claim flag, and minus one gives the
    /// reward table row.
    /// </summary>
    private byte m_byteRewardIndex = 0;

    private Transform m_trRewardItemParent = null;
    private UILabel m_lbRewardCount = null;
    private UILabel m_lbMatchCount = null;
    private UISprite m_spRewardIcon = null;
    private UISprite m_spRewardComplete = null;
    
    public byte RewardIndex
    {
        get { return m_byteRewardIndex;}
    }
    
    public void Init(UIForm form, byte index)
    {
        m_byteRewardIndex = index;
        // Controls are bound before events, and both use the owning form's binding.
        _bindUIControls(form);
        _bindUIEvents(form);
    }
    
    private void _bindUIControls(UIForm form)
    {
        // When the anchor is missing, no prefab is added and all four controls stay null.
        form.BindControl(ref m_trRewardItemParent, MelreLix.StringBuilder.StringFormat("{0}_Inning", m_byteRewardIndex));
        if (m_trRewardItemParent != null)
        {
            GameObject rewardObject = 
                MelreLix.ResourcesUtility.AddChildPrefab("Mobile/UI/Controls/RewardItem_Inning", m_trRewardItemParent);

            rewardObject.transform.localPosition = Vector3.zero;
            rewardObject.transform.localScale = Vector3.one;

            // Children are looked up under the step's own anchor, so the three steps' same-named
            // labels do not clash.
            form.BindControl(m_trRewardItemParent, ref m_lbRewardCount, "Label_Num");
            form.BindControl(m_trRewardItemParent, ref m_lbMatchCount, "Label_Win");
            form.BindControl(m_trRewardItemParent, ref m_spRewardIcon, "Sprite_Reward");
            form.BindControl(m_trRewardItemParent, ref m_spRewardComplete, "Sprite_Checkstemp");
        }
    }

    #region Bind UI Events

    private void _bindUIEvents(UIForm form)
    {
    }

    #endregion
    
    /// <summary>
    /// Updates the claimed state first, then fills icon, amount and challenge text from the step's
    /// reward row. When no row is found, those three keep their previous values.
    /// </summary>
    public void InitRewardInfo()
    {
        CheckGetReward();

        //BattleCount
        Teldetec.COMMON.eONEDAY_REWARD_INDEX eOneDayReward = NrTSingleton<TableGuildContentsReward>.Instance.GetGuildOneDay_RewardATB(Teldetec.COMMON.eONEDAY_BATTLE_TYPE.eGUILD_PVP, m_byteRewardIndex - 1);
        NrTableGuildContentsReward guildRewardInfo = NrTSingleton<TableGuildContentsReward>.Instance.GetGuildOneDay_RewardInfoByAtb(Teldetec.COMMON.eONEDAY_BATTLE_TYPE.eGUILD_PVP, (int)eOneDayReward);
        
        if (guildRewardInfo != null)
        {
            //Icon
            Teldetec.COMMON.ITEM_INFO itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(guildRewardInfo.i32item_unique[0]);
            if (itemInfo != null)
            {
                // The icon changes only if the first reward item is found in the item table.
                m_spRewardIcon.spriteName = itemInfo.strIconFile;
            }
            
            //Count
            m_lbRewardCount.text = guildRewardInfo.i64Item_num[0].ToString();
            
            //Match
            string stUIMessage = string.Empty;
            NrTSingleton<TextParser>.Instance.ReplaceParam(ref stUIMessage,
                                                           NrTSingleton<TableText>.Instance.GetTextByInterface("1993"),
                                                           "number",
                                                           guildRewardInfo.i32Chanllenge_Cnt.ToString());

            m_lbMatchCount.text = stUIMessage;
        }
    }

    /// <summary>
    /// Shows a step as claimed, with a dimmed icon and a visible stamp, when its claim flag for
    /// guild PvP is set; otherwise it restores full colour and hides the stamp.
    /// </summary>
    public void CheckGetReward()
    {
        // The flag value comes from the 1-based step number, the same mapping InitRewardButton
        // uses with i + 1.
        Int64 i64OneDayRewardATB = (Int64)Teldetec.COMMON.COMMON_Type.GetOneDayRewardByIndex(m_byteRewardIndex);
        if (User.Instance.IsOnedayRewardCheckATB(i64OneDayRewardATB, Teldetec.COMMON.eONEDAY_BATTLE_TYPE.eGUILD_PVP))
        {
            m_spRewardIcon.color = new Color(118 / 255.0f, 118 / 255.0f, 118 / 255.0f, 255 / 255.0f);
            m_spRewardComplete.gameObject.SetActive(true);           
            
        }
        else
        {
            m_spRewardIcon.color = new Color(255 / 255.0f, 255 / 255.0f, 255 / 255.0f, 255 / 255.0f);
            m_spRewardComplete.gameObject.SetActive(false);
        }
    }
}
