/*
 * Shows the end-of-battle result screen and sends the player on to their next step. Open hides
 * every section, then turns one on based on the battle type: ranked PVP, PVP practice, guild PVP,
 * hard-mode raid or normal PVE. It also starts a victory or defeat effect. After that, callers
 * fill the screen through SetCharacterInfo, SetAquireItem, SetFinishResult, SetButtonActive and
 * the point setters. UpdateForm polls several delay timers every frame. Together they animate the
 * experience bars, open reward cards automatically, bring back the buttons hidden while cards
 * reveal, and fire repeat battle. The PVE button handlers and Close destroy the reward card
 * objects before handing control to owner delegates or scene singletons.
 */
using foundation;
using Teldetec.COMMON;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIBattleFinishNormal_Renew : UIForm
{
    /// <summary>
    /// Horizontal distance, in UI units, that every reward card slides when the row shifts left in
    /// _CardEnd. The first shift, on the third finished card, uses half of it (85). Later shifts
    /// use the full 170.
    /// </summary>
    private const int CARD_WIDTH = 170;
    /// <summary>
    /// Number of reward cards that open in place. Once this many have finished opening and more
    /// remain, each further finish slides the whole row left so later cards come into view.
    /// </summary>
    private const int SHOW_CARD = 3;
    private const int CHARCOUNT = 4;
    private const int ADDBASEEXP = 2;

    /// <summary>
    /// Set when the one-second start delay ends. While it is true, UpdateForm advances the
    /// experience bars. Each pass clears it and sets it again if any slot still has IsComplete
    /// false.
    /// </summary>
    private bool _bUpdate;

    /// <summary>
    /// Signature of the owner-supplied actions that the PVE buttons run after their own cleanup.
    /// </summary>
    public delegate void DelegateBtnClick();

    /// <summary>
    /// Owner hooks, set only through the write-only properties below. Every handler null-checks
    /// before invoking. Initialize clears the first three but leaves _clickConfirm as it was.
    /// </summary>
    private DelegateBtnClick _clickGoToTown;
    private DelegateBtnClick _clickReBattle;
    private DelegateBtnClick _clickNextBattle;
    private DelegateBtnClick _clickConfirm;
    public DelegateBtnClick ClickGoToTown
    {
        set { this._clickGoToTown = value; }
    }
    public DelegateBtnClick ClickReBattle
    {
        set { this._clickReBattle = value; }
    }
    public DelegateBtnClick ClickNextBattle
    {
        set { this._clickNextBattle = value; }
    }
    public DelegateBtnClick ClickConfirm
    {
        set { this._clickConfirm = value; }
    }

    /// <summary>
    /// Root panels for the three layouts. Open turns all three off and then turns on the one that
    /// matches the battle type.
    /// </summary>
    private Transform _tfMenu_PVE;
    private Transform _tfMenu_PVP;
    private Transform _tfMenu_GuildPVP;

    private Transform _trScoreSlot_PVP;
    /// <summary>
    /// Guild crafting reward row. Open shows it only when m_i64WorkLoad, set earlier by
    /// SetGuildMakeItemInfo, is above zero.
    /// </summary>
    private Transform m_tfGuildMakeItem;
    private UILabel m_lbGuildMakeItemWork;
    private Transform _tfGold;
    private UILabel _labelGold;

    private UILabel _labelTitle_RewardPoint;
    private UILabel _labelTitle_TotalPoint;

    private UIButton _btnGoToTown_PVP;
    private UIButton _btnRebattle_PVP;

    private UILabel _labelTotalPoint_PVP;
    private UILabel _labelRewardPoint_PVP;
    private UILabel _labelWinStreakPoint_PVP;
    private UILabel _labelWinStreak_PVP;
    private UILabel _labelMedalScore_PVP;

    private Transform _tfWinStreak_PVP;

    /// <summary>
    /// Practice-match result banners. Open shows exactly one of them, chosen by
    /// UIBattlePVP.Instance.IsVictory.
    /// </summary>
    private Transform _trPVP_Practice_Win;
    private UILabel _lbPVP_Practice_Win;
    private Transform _trPVP_Practice_Lose;
    private UILabel _lbPVP_Practice_Lose;

    private UIButton _btnGoToTown;
    private UIButton _btnGoToGuildCamp;
    private UIButton _btnRebattle;
    private UIButton _btnNextBattle;
    private UIButton _btn_Confirm;
    private UILabel _labelNextBattle;

    private UILabel _labelRewardInfo;

    private Transform _tfCenter;
    private UILabel _labelRewardPoint;
    private UILabel _labelTotalPoint;

    /// <summary>
    /// Per-slot state for one hero's experience bar: the bound widgets plus the numbers the bar
    /// animation runs on. The animation compares cumulative experience values. i64OldExp is where
    /// the current level starts, i64NextExp is where the next level starts, and i64UpdateExp climbs
    /// toward i64CurrentExp.
    /// </summary>
    public class Character_charExpInfo
    {
        public Transform main;
        public long i64CharUnique;

        public UIProgressBar ProgressbarCharExp;

        public UILabel LabelCharLevel;

        public UILabel LabelCharExp;

        public UILabel LabelCharExp_Plus;

        public UILabel LabelCharName;

        public UISprite SpritePort;

        /// <summary>
        /// Null-safe show or hide for the slot's root object, so a slot whose "ChaInfo_n" object
        /// failed to bind does not throw.
        /// </summary>
        public void SetActive(bool bActive)
        {
            if (this.main != null)
            {
                NGUITools.SetActive(this.main.gameObject, bActive);
            }
        }

        /// <summary>
        /// Hero ID used for table lookups, leader checks and portrait lookup in SetCharacterInfo
        /// and UpdateForm.
        /// </summary>
        public long i64HeroID;

        /// <summary>
        /// Cumulative experience at which i32CurrentLevel begins. It is the zero point of the bar
        /// and of the "cur/total" label.
        /// </summary>
        public long i64OldExp;

        /// <summary>
        /// Final experience after the battle. The animation stops once i64UpdateExp reaches it.
        /// </summary>
        public long i64CurrentExp;

        /// <summary>
        /// Value the bar currently shows. It starts at currentExp minus AddExp and grows by 2 ×
        /// i32RevisionAddExp per tick, clamped to i64CurrentExp.
        /// </summary>
        public long i64UpdateExp;

        public long i64AddExp;

        /// <summary>
        /// Cumulative experience at which the next level begins. At the level cap it is set equal
        /// to i64OldExp.
        /// </summary>
        public long i64NextExp;

        public int i32CurrentLevel;

        public short i16MaxLevel;

        public UpdataTime Updatatime;

        /// <summary>
        /// Step unit of the animation: the ceiling of AddExp/100, so a bar fills in roughly 50
        /// ticks whatever the gain. Example: AddExp 250 gives 3, so each tick adds 6.
        /// BindUIControls starts it at 1.
        /// </summary>
        public int i32RevisionAddExp;

        /// <summary>
        /// Set once i64UpdateExp has reached i64CurrentExp. After that, UpdateForm skips the slot
        /// and stops setting _bUpdate for it.
        /// </summary>
        public bool IsComplete;
    }

    /// <summary>
    /// Hero experience panel, shown only for single-player PVE battles.
    /// </summary>
    private Transform _charInfo;
    /// <summary>
    /// Guild raid point panel, shown only in multiplayer PVE when a guild battle type is set.
    /// </summary>
    private Transform _raidPointInfo;
    private Transform _rewardItemWindow;

    private Transform _depravityTempleInfo;
    private UILabel _lbTime_DT;
    private UILabel _lbClearStage_DT;
    private UILabel _lbBossHP_DT;
    private UISprite _spBossHP_DT;

    private UIButton _btnGoToTown_GuildPVP;
    private UIButton _btnGoToGuildCamp_GuildPVP;
    private UIButton _btnReBattle_GuildPVP;

    private UILabel _lbGuildPVP_GetPoint;
    private UILabel _lbGuildPVP_WeeklyMyPoint;
    private UILabel _lbGuildPVP_WeeklyGuildPoint;

    private UILabel _labelBattleTime;
    private Transform _tfBattleTime;

    private Transform _trRewardItems;
    private UIScrollView _scrollViewRewardItem;
    private UIGrid _gridRewardItem;

    private ITEM_INFO _PackItemInfo = null;

    private Transform _trRewardTitle;
    private Transform _trHardWorldRaidWindow;

    private UILabel _lbHard_Stage;
    private UILabel _lbHard_Point;
    private UILabel _lbHard_WeeklyRecord;

    /// <summary>
    /// Frame-polled timers. _cUpdateTime delays the bar animation by 1s. _cWaitClickTime opens
    /// cards automatically after 0.8s without a click. _cShowBtn brings back the buttons after the
    /// card reveal. _cRepeatBattleDelay fires the next repeat battle. _cSetActiveBtn is a 5s
    /// fallback that brings back the buttons in PVE.
    /// </summary>
    private MelreLix.TimesUtility.CDelayTime _cUpdateTime = new MelreLix.TimesUtility.CDelayTime();
    private MelreLix.TimesUtility.CDelayTime _cWaitClickTime = new MelreLix.TimesUtility.CDelayTime();
    private MelreLix.TimesUtility.CDelayTime _cShowBtn = new MelreLix.TimesUtility.CDelayTime();
    private MelreLix.TimesUtility.CDelayTime _cRepeatBattleDelay = new MelreLix.TimesUtility.CDelayTime();
    private MelreLix.TimesUtility.CDelayTime _cSetActiveBtn = new MelreLix.TimesUtility.CDelayTime();

    /// <summary>
    /// Card content components, kept across SetAquireItem calls and reused by index.
    /// _listItemEffect holds the clickable wrapper created for each drop, and each card is parented
    /// under its wrapper.
    /// </summary>
    private List<UIBattleRewardItem> _listItemTransform = new List<UIBattleRewardItem>();
    private List<UIBattleResult_Reward_Item> _listItemEffect = new List<UIBattleResult_Reward_Item>();
    /// <summary>
    /// Result effect instances, stored when their load callbacks run so _DetachRewardItem can
    /// remove them.
    /// </summary>
    private SFXEffect _battleResult;

    private SFXEffect _starResult;

    /// <summary>
    /// Button captions chosen by Convert.ToInt32(result) in SetFinishResult: index 0 on defeat,
    /// index 1 on victory.
    /// </summary>
    private string[] _strBtnName = new string[2];

    /// <summary>
    /// Counters that _RemoveItemSlot resets on every SetAquireItem call. _dropItemCount excludes
    /// gold entries and sets the button-reveal delay in SetFinishResult.
    /// </summary>
    private int _rewardItemCount = 0;
    private int _itemClickCount = 0;
    private int _dropItemCount = 0;

    /// <summary>
    /// Number of cards whose open animation has finished. _CardEnd compares it to SHOW_CARD to
    /// decide when to slide the row.
    /// </summary>
    private int _finishCardOpenCount = 0;

    /// <summary>
    /// Visibility of each button saved by SetFinishResult before it hides them during the card
    /// reveal. UpdateForm turns back on only the buttons recorded here as visible.
    /// </summary>
    private bool _btnStateGoToTown = false;
    private bool _btnStateReplay = false;
    private bool _btnStateNextBattle = false;
    private bool _btnStateConfirm = false;
    private bool _btnStateGoToGuildCamp = false;
    /// <summary>
    /// One entry per hero slot. Every loop over it uses the literal bound 4.
    /// </summary>
    Character_charExpInfo[] _charExpInfo = new Character_charExpInfo[4];

    public override void Init()
    {
        base.Init();

        // Caption texts looked up by interface ID. SetFinishResult later picks one by win or loss.
        this._strBtnName[0] = NrTSingleton<TableText>.Instance.GetTextByInterface("1070");
        this._strBtnName[1] = NrTSingleton<TableText>.Instance.GetTextByInterface("1071");
        // The auto-open delay is configured once here. It is started only by SetFinishResult when
        // drops exist, and stopped by Open and by any card click.
        this._cWaitClickTime.Set(0.8f);
    }

    public override void BindUIControls()
    {
        // Center anchor. The result effects are created under it and reparented to it.
        base.BindControl(ref this._tfCenter, "Anchor - Center");

        // Binds the four hero slots, whose objects are named with suffixes 1 to 4, so array index
        // i maps to "_{i+1}".
        for (int i = 0; i < 4; i++)
        {
            this._charExpInfo[i] = new Character_charExpInfo();
            string strTmp = MelreLix.StringBuilder.StringFormat("ChaInfo_{0}", i + 1);
            base.BindControl(ref this._charExpInfo[i].main, strTmp);

            strTmp = MelreLix.StringBuilder.StringFormat("Progress Bar_Exp_{0}", i + 1);
            base.BindControl(ref this._charExpInfo[i].ProgressbarCharExp, strTmp);

            strTmp = MelreLix.StringBuilder.StringFormat("Label_Exp_{0}", i + 1);
            base.BindControl(ref this._charExpInfo[i].LabelCharLevel, strTmp);

            strTmp = MelreLix.StringBuilder.StringFormat("Label_ExpNum_{0}", i + 1);
            base.BindControl(ref this._charExpInfo[i].LabelCharExp, strTmp);

            strTmp = MelreLix.StringBuilder.StringFormat("Label_Lv_{0}", i + 1);
            base.BindControl(ref this._charExpInfo[i].LabelCharName, strTmp);

            strTmp = MelreLix.StringBuilder.StringFormat("port_{0}", i + 1);
            base.BindControl(ref this._charExpInfo[i].SpritePort, strTmp);

            strTmp = MelreLix.StringBuilder.StringFormat("Label_PlusExpNum_{0}", i + 1);
            base.BindControl(ref this._charExpInfo[i].LabelCharExp_Plus, strTmp);

            // Each slot gets its own pacing timer. The revision step starts at 1 so the animation
            // arithmetic has a valid step even before SetCharacterInfo runs.
            this._charExpInfo[i].Updatatime = new UpdataTime();
            this._charExpInfo[i].i32RevisionAddExp = 1;
        }

        base.BindControl(ref this._btnGoToTown, "Btn_GoToTown");
        base.BindControl(ref this._btnGoToGuildCamp, "Btn_GoToGuildCamp");
        base.BindControl(ref this._btnRebattle, "Btn_Replay");
        base.BindControl(ref this._btnNextBattle, "Btn_NextBattle");
        base.BindControl(ref this._btn_Confirm, "Btn_Confirm");

        base.BindControl(ref this._labelNextBattle, "Label_NextBattle");

        base.BindControl(ref this._labelRewardInfo, "Label_Reward");

        // Reward card area. Cards are created as children of _gridRewardItem, and the scroll
        // view's content pivot is chosen in SetAquireItem.
        base.BindControl(ref this._trRewardItems, "Reward_Items");
        base.BindControl(ref this._scrollViewRewardItem, "ScrollView_ItemList");
        base.BindControl(ref this._gridRewardItem, "Grid_ItemList");

        base.BindControl(ref this._trRewardTitle, "Reward_Title");
        base.BindControl(ref this._trHardWorldRaidWindow, "Hard_WorldRaid_Window");

        base.BindControl(ref this._lbHard_Stage, "Label_Hard_Graid");
        base.BindControl(ref this._lbHard_Point, "Label_Hard_Point");
        base.BindControl(ref this._lbHard_WeeklyRecord, "Label_Hard_Total_Point");

        base.BindControl(ref this._labelRewardPoint, "Label_Reward_Point");
        base.BindControl(ref this._labelTotalPoint, "Label_Total_Point");

        base.BindControl(ref this._charInfo, "Dlg_ChaInfo");
        base.BindControl(ref this._raidPointInfo, "Dlg_Point");

        base.BindControl(ref this._depravityTempleInfo, "Depravity_Temple_Point");
        // These controls are looked up under the temple panel, not from the form root, so names
        // reused elsewhere do not collide.
        base.BindControl(this._depravityTempleInfo, ref this._lbTime_DT, "Label_Total_Time");
        base.BindControl(this._depravityTempleInfo, ref this._lbClearStage_DT, "Label_Total_Area");
        base.BindControl(this._depravityTempleInfo, ref this._lbBossHP_DT, "Label_BOSS_HP");
        base.BindControl(this._depravityTempleInfo, ref this._spBossHP_DT, "Sprite_HpYL");

        base.BindControl(ref this._tfMenu_PVE, "PVE_Window");
        base.BindControl(ref this._tfMenu_PVP, "PVP_Window");
        base.BindControl(ref this._tfMenu_GuildPVP, "GuildPVP_Window");

        // The reward window is found inside the PVE menu. Open resets its local position because
        // the multiplayer branch moves it.
        base.BindControl(this._tfMenu_PVE, ref this._rewardItemWindow, "Reward_Window");

        base.BindControl(ref this._trScoreSlot_PVP, "AllScore_Slot");
        base.BindControl(ref this.m_tfGuildMakeItem, "Reward_GuildMake");
        base.BindControl(this.m_tfGuildMakeItem, ref this.m_lbGuildMakeItemWork, "GuildMake_Label");

        base.BindControl(ref this._tfGold, "Reward_Gold");
        base.BindControl(this._tfGold, ref this._labelGold, "Gold_Label");

        base.BindControl(ref this._btnGoToTown_PVP, "Btn_GoToTown_PVP");
        base.BindControl(ref this._btnRebattle_PVP, "Btn_Replay_PVP");

        base.BindControl(ref this._labelTotalPoint_PVP, "AllScore_Label");
        base.BindControl(ref this._labelRewardPoint_PVP, "Label_Normal_Score");
        base.BindControl(ref this._labelWinStreakPoint_PVP, "Label_Successive_Score");
        base.BindControl(ref this._labelWinStreak_PVP, "Label_WinStreak");
        base.BindControl(ref this._labelMedalScore_PVP, "Label_Medal_Score");

        base.BindControl(ref this._tfWinStreak_PVP, "PVPReward_Title");

        // The practice win and lose labels are bound under their own banners because both use the
        // generic names "Label_Win" and "Label_Lose".
        base.BindControl(ref this._trPVP_Practice_Win, "Friend_Ship_PVP_Win");
        base.BindControl(this._trPVP_Practice_Win.transform, ref this._lbPVP_Practice_Win, "Label_Win");

        base.BindControl(ref this._trPVP_Practice_Lose, "Friend_Ship_PVP_Lose");
        base.BindControl(this._trPVP_Practice_Lose.transform, ref this._lbPVP_Practice_Lose, "Label_Lose");

        base.BindControl(ref this._labelTitle_RewardPoint, "Title_Reward_Point");
        base.BindControl(ref this._labelTitle_TotalPoint, "Title_Total_Point");

        // The guild PVP buttons share object names with the PVE buttons, so they are bound under
        // the guild PVP panel to get separate instances.
        base.BindControl(this._tfMenu_GuildPVP, ref this._btnGoToTown_GuildPVP, "Btn_GoToTown");
        base.BindControl(this._tfMenu_GuildPVP, ref this._btnGoToGuildCamp_GuildPVP, "Btn_GoToGuildCamp");
        base.BindControl(this._tfMenu_GuildPVP, ref this._btnReBattle_GuildPVP, "Btn_NextBattle");

        base.BindControl(this._tfMenu_GuildPVP, ref this._lbGuildPVP_GetPoint, "Label_Guild_Reward_Point");
        base.BindControl(this._tfMenu_GuildPVP, ref this._lbGuildPVP_WeeklyMyPoint, "Label_Guild_Total_Point");
        base.BindControl(this._tfMenu_GuildPVP, ref this._lbGuildPVP_WeeklyGuildPoint, "Label_Guild_Score");

        base.BindControl(ref this._labelBattleTime, "Label_Time");
        base.BindControl(ref this._tfBattleTime, "Battle_Time");
    }

    public override void BindUIEvents()
    {
        // PVE buttons. Their handlers all destroy the reward cards and then call owner delegates
        // or UIBattle.
        base.BindEvent(this._btnGoToTown, new EventDelegate.Callback(this.BtnClick_GoToTown));
        base.BindEvent(this._btnGoToGuildCamp, new EventDelegate.Callback(this.BtnClick_GoToGuildCamp));
        base.BindEvent(this._btnRebattle, new EventDelegate.Callback(this.BtnClick_ReBattle));
        base.BindEvent(this._btnNextBattle, new EventDelegate.Callback(this.BtnClick_NextBattle));
        base.BindEvent(this._btn_Confirm, new EventDelegate.Callback(this.BtnClick_Confirm));

        // PVP buttons. These handlers do not run any owner delegate; they talk to UIBattlePVP and
        // the network directly.
        base.BindEvent(this._btnGoToTown_PVP, new EventDelegate.Callback(this.BtnClick_GoToLobbyPVP));
        base.BindEvent(this._btnRebattle_PVP, new EventDelegate.Callback(this.BtnClick_RetryPVP));

        // Guild PVP buttons, with their own handlers that check UIBattlePVP.Instance.IsFinish
        // instead of UIBattle's result.
        base.BindEvent(this._btnGoToTown_GuildPVP, new EventDelegate.Callback(this.BtnClick_GoToTown_GuildPVP));
        base.BindEvent(this._btnGoToGuildCamp_GuildPVP, new EventDelegate.Callback(this.BtnClick_GoToGuildCamp_GuildPVP));
        base.BindEvent(this._btnReBattle_GuildPVP, new EventDelegate.Callback(this.BtnClick_ReBattle_GuildPVP));
    }

    private void BtnClick_GoToTown()
    {
        // Destroys the card and effect objects first, so nothing from this result outlives the
        // screen.
        this._DetachRewardItem();

        // Leaving for town ends any repeat-battle loop, so a pending _CheckRepeatBattle finds
        // repeat off.
        if (User.Instance.IsRepeatBattle())
        {
            User.Instance.EnableRepeatBattle(false);
        }

        // Restores normal game speed in case the battle ran with a changed time scale.
        Time.timeScale = 1f;
        User.Instance.EnterLobbyState = Define.eBuildingType.none;

        // The battle-end event is verified only after a won battle, as reported by FinishResult.
        if (UIBattle.Instance != null && UIBattle.Instance.FinishResult)
        {
            EventManager.Instance.EventVerify(typeof(Event_BattleEnd));
        }

        if (this._clickGoToTown != null)
        {
            this._clickGoToTown();
        }

        // Loads nothing (LoadType.None). If the fail popup form already exists it is closed, so it
        // does not stay over the next screen.
        UIBattleFinish_FailPopup uBattleFinish_FailPopup = UIFormManager.Instance.GetUIForm<UIBattleFinish_FailPopup>("Battle_Fail_Result_Dlg", "UI Root (2D)", TsLoadRequest.LoadType.None);
        if(uBattleFinish_FailPopup != null)
        {
            uBattleFinish_FailPopup.Close();
        }
    }

    private void BtnClick_GoToGuildCamp()
    {
        this._DetachRewardItem();

        Time.timeScale = 1f;
        User.Instance.EnterLobbyState = Define.eBuildingType.none;

        // Unlike GoToTown, no owner delegate runs here. Navigation goes through UIBattle's guild
        // conquest UI, followed by any pending quest completion display.
        if (UIBattle.Instance.FinishResult)
        {
            EventManager.Instance.EventVerify(typeof(Event_BattleEnd));
        }

        UIBattle.Instance.OpenGuildConqurUI(false);
        User.Instance.ShowQuestComplete();
    }

    public void BtnClick_ReBattle()
    {
        this._DetachRewardItem();

        // When a repeat loop was running, it is stopped and the repeat counter is reset. Dungeon
        // rooms reset the DREAM action-power type; every other room resets type 0.
        if (User.Instance.IsRepeatBattle())
        {
            User.Instance.EnableRepeatBattle(false);

            UIBattle_Repeat_Info uIBattle_Repeat_Info = UIFormManager.Instance.FindUIForm<UIBattle_Repeat_Info>("Battle_Repeat_Info");
            if (uIBattle_Repeat_Info != null)
            {
                eACTIONPOWER_TYPE actionpower_TYPE = 0;
                if (User.Instance.eRoomType == eBattleRoomType.Dungeon)
                {
                    actionpower_TYPE = eACTIONPOWER_TYPE.DREAM;
                }
                uIBattle_Repeat_Info.ResetRepeatCount(actionpower_TYPE);
            }
        }

        Time.timeScale = 1f;

        if (UIBattle.Instance.FinishResult)
        {
            EventManager.Instance.EventVerify(typeof(Event_BattleEnd));
        }

        // The owner's re-battle action runs only after the time scale and battle-end event are
        // handled.
        if (this._clickReBattle != null)
        {
            this._clickReBattle();
        }

        // Re-equips heroes automatically before the next battle.
        User.Instance.StartAutoEquipHero();

        // Turns off the grayscale shader effect before the next battle. Achieve rooms also move
        // the player's location to MERCENARY.
        MelreLix.ShaderUtility.EnabledGrayScale(false);
        if (User.Instance.eRoomType == eBattleRoomType.Achieve)
        {
            User.Instance.eCurrentLocation = ePlayerLocation.MERCENARY;
        }

        // Stops any forced audio clip still playing from the result screen.
        NrAudioClipDownloaded.OnEventForcedAudioStop();

        UIBattleFinish_FailPopup uBattleFinish_FailPopup = UIFormManager.Instance.GetUIForm<UIBattleFinish_FailPopup>("Battle_Fail_Result_Dlg", "UI Root (2D)", TsLoadRequest.LoadType.None);
        if (uBattleFinish_FailPopup != null)
        {
            uBattleFinish_FailPopup.Close();
        }
    }

    /// <summary>
    /// Same sequence as BtnClick_ReBattle but without the grayscale reset or the location change.
    /// _CheckRepeatBattle also calls it to end a temple repeat loop when heroes died.
    /// </summary>
    private void BtnClick_NextBattle()
    {
        this._DetachRewardItem();

        if (User.Instance.IsRepeatBattle())
        {
            User.Instance.EnableRepeatBattle(false);

            UIBattle_Repeat_Info uIBattle_Repeat_Info = UIFormManager.Instance.FindUIForm<UIBattle_Repeat_Info>("Battle_Repeat_Info");
            if (uIBattle_Repeat_Info != null)
            {
                eACTIONPOWER_TYPE actionpower_TYPE = 0;
                if (User.Instance.eRoomType == eBattleRoomType.Dungeon)
                {
                    actionpower_TYPE = eACTIONPOWER_TYPE.DREAM;
                }
                uIBattle_Repeat_Info.ResetRepeatCount(actionpower_TYPE);
            }
        }

        Time.timeScale = 1f;

        if (UIBattle.Instance.FinishResult)
        {
            EventManager.Instance.EventVerify(typeof(Event_BattleEnd));
        }

        if (this._clickNextBattle != null)
        {
            this._clickNextBattle();
        }

        User.Instance.StartAutoEquipHero();

        NrAudioClipDownloaded.OnEventForcedAudioStop();

        UIBattleFinish_FailPopup uBattleFinish_FailPopup = UIFormManager.Instance.GetUIForm<UIBattleFinish_FailPopup>("Battle_Fail_Result_Dlg", "UI Root (2D)", TsLoadRequest.LoadType.None);
        if (uBattleFinish_FailPopup != null)
        {
            uBattleFinish_FailPopup.Close();
        }
    }

    /// <summary>
    /// Used for the maze confirm flow. It does not touch repeat battle, and it fades the background
    /// music out after the owner callback runs.
    /// </summary>
    private void BtnClick_Confirm()
    {
        this._DetachRewardItem();

        Time.timeScale = 1f;

        if (UIBattle.Instance.FinishResult)
        {
            EventManager.Instance.EventVerify(typeof(Event_BattleEnd));
        }

        if (this._clickConfirm != null)
        {
            this._clickConfirm();
        }

        User.Instance.StartAutoEquipHero();
        NrAudioClipDownloaded.OnEventForcedAudioStop();

        TsAudio.BGMFadeOut();

        UIBattleFinish_FailPopup uBattleFinish_FailPopup = UIFormManager.Instance.GetUIForm<UIBattleFinish_FailPopup>("Battle_Fail_Result_Dlg", "UI Root (2D)", TsLoadRequest.LoadType.None);
        if (uBattleFinish_FailPopup != null)
        {
            uBattleFinish_FailPopup.Close();
        }
    }

    /// <summary>
    /// Destroys every wrapper and every card object and clears both lists. Because the lists end up
    /// empty, the next SetAquireItem builds all cards from fresh prefabs instead of reusing them.
    /// </summary>
    private void _DetachRewardItem()
    {
        int count = 0;

        count = this._listItemEffect.Count;
        for (int i = 0; i < count; i++)
        {
            UIBattleResult_Reward_Item result = this._listItemEffect[i];
            if (null != result)
            {
                UnityEngine.Object.Destroy(result.gameObject);
            }
        }

        count = this._listItemTransform.Count;
        for (int i = 0; i < count; i++)
        {
            UIBattleRewardItem result = this._listItemTransform[i];
            if (null != result)
            {
                UnityEngine.Object.Destroy(result.gameObject);
            }
        }

        // Nulling the effect fields after destroying them makes a second call (Close after a
        // button handler) skip them.
        if(null != this._starResult)
        {
            UnityEngine.Object.Destroy(this._starResult);
            this._starResult = null;
        }

        if(null != this._battleResult)
        {
            UnityEngine.Object.Destroy(this._battleResult);
            this._battleResult = null;
        }

        this._listItemTransform.Clear();
        this._listItemEffect.Clear();
    }

    /// <summary>
    /// Clears battle effects and projectiles, then returns to the PVP entry UI and resets the view
    /// UI to its initial layout.
    /// </summary>
    public void BtnClick_RetryPVP()
    {
        Time.timeScale = 1f;

        EffectManager.Instance.RemoveAll();

        if(UIBattlePVP.Instance != null)
        {
            UIBattlePVP.Instance.OpenPVPEnterUI();
        }

        NrTSingleton<ViewUIManager>.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_Init, null, null);

        BulletManager.Instance.RemoveAll();

        User.Instance.eCurrentLocation = ePlayerLocation.MERCENARY;
        NrAudioClipDownloaded.OnEventForcedAudioStop();
    }

    /// <summary>
    /// Requests the lobby room first, then drops the battle connection right away instead of
    /// through the one-second Invoke used by BattleServerQuit.
    /// </summary>
    public void BtnClick_GoToLobbyPVP()
    {
        User.Instance.Send_GS_LOBBYROOM_MYIN_REQ(false);
        this._BattleServerQuit();
    }

    private void BtnClick_GoToTown_GuildPVP()
    {
        // Stops any repeat battle before leaving, as the PVE town button does.
        if (User.Instance.IsRepeatBattle())
        {
            User.Instance.EnableRepeatBattle(false);
        }

        Time.timeScale = 1f;
        User.Instance.EnterLobbyState = Define.eBuildingType.none;

        if (UIBattlePVP.Instance != null)
        {
            if (UIBattlePVP.Instance.IsFinish)
            {
                EventManager.Instance.EventVerify(typeof(Event_BattleEnd));
            }
        }

        // If verifying the battle-end event activated that event, the method returns here and the
        // event drives what happens next, not this handler.
        if (EventManager.Instance.IsEventActive && EventManager.Instance.ActiveEventType == typeof(Event_BattleEnd))
            return;

        // The loading page is opened only on Android before the scene change.
        if (TsPlatform.IsAndroid)
        { 
            UIFormManager.Instance.OpenUIForm<UILoadingPage>("Loading_Renewal", TsLoadRequest.LoadType.None, "UI Root (2D)");
        }
        TsAudio.BGMFadeOut();
        // Finished battles go back to the lobby room. Battles left before finishing send a
        // room-out request instead.
        if (UIBattlePVP.Instance.IsFinish)
        {
            User.Instance.Send_GS_LOBBYROOM_MYIN_REQ(false);
        }
        else
        {
            User.Instance.Send_GS_BATTLE_ROOM_OUT_REQ(false, false);
        }
    }

    private void BtnClick_GoToGuildCamp_GuildPVP()
    {
        Time.timeScale = 1f;
        User.Instance.EnterLobbyState = Define.eBuildingType.none;

        if (UIBattlePVP.Instance != null)
        {
            if (UIBattlePVP.Instance.IsFinish)
            {
                EventManager.Instance.EventVerify(typeof(Event_BattleEnd));
            }
        }

        // Opens the guild camp in its non-rebattle mode. BtnClick_ReBattle_GuildPVP passes true
        // for the rebattle mode.
        UIBattlePVP.Instance.OpenGuildCampUI(false);
        User.Instance.ShowQuestComplete();
    }

    /// <summary>
    /// Also reached through CallbackClose for guild PVP, so closing the form takes the player back
    /// to the guild camp in rebattle mode.
    /// </summary>
    private void BtnClick_ReBattle_GuildPVP()
    {
        Time.timeScale = 1f;

        EffectManager.Instance.RemoveAll();
        BulletManager.Instance.RemoveAll();

        if (UIBattlePVP.Instance != null)
        {
            UIBattlePVP.Instance.OpenGuildCampUI(true);
        }
        NrAudioClipDownloaded.OnEventForcedAudioStop();
    }

    /// <summary>
    /// Clears the owner hooks so a reused form does not run a previous caller's actions. The
    /// confirm hook is left set.
    /// </summary>
    public void Initialize()
    {
        this._clickGoToTown = null;
        this._clickReBattle = null;
        this._clickNextBattle = null;
    }

    /// <summary>
    /// Fills the four experience slots from the server result and prepares the bar animation that
    /// UpdateForm runs one second later. A null array returns right away, and every slot keeps its
    /// previous state.
    /// </summary>
    public void SetCharacterInfo(clGS_CHAR_BATTLE_FINISH_DATA[] charBattleFinishData)
    {
        if (charBattleFinishData == null)
            return;

        clGS_CHAR_BATTLE_FINISH_DATA charData = null;
        for (int i = 0; i < 4; i++)
        {
            // Slots beyond the data length, or with a null entry, are hidden. They are skipped
            // before IsComplete is reset.
            if (i >= charBattleFinishData.Length)
            {
                this._charExpInfo[i].SetActive(false);
                continue;
            }

            charData = charBattleFinishData[i];
            if (charData == null)
            {
                this._charExpInfo[i].SetActive(false);
                continue;
            }

            this._charExpInfo[i].SetActive(true);

            this._charExpInfo[i].i64CharUnique = charData.CharUnique;
            // The animation starts from the pre-battle experience. Example: currentExp 1200 with
            // AddExp 300 starts the bar at 900.
            this._charExpInfo[i].i64UpdateExp = charData.currentExp - charData.AddExp;
            this._charExpInfo[i].i64AddExp = charData.AddExp;
            this._charExpInfo[i].i64CurrentExp = charData.currentExp;
            this._charExpInfo[i].i64HeroID = charData.i64HeroID;

            // The leader uses the user level table and the MAX_LEADER_LEVEL constant. Other heroes
            // use grade-based tables. If the hero is not found, the level and cap keep whatever
            // the slot held before.
            clHeroInfo hero = User.Instance.HerosInvetory.GetHeroInfoByID(charData.i64HeroID);
            if (hero != null)
            {
                if (User.Instance.HerosInvetory.IsLeader(charData.i64HeroID))
                {
                    this._charExpInfo[i].i16MaxLevel = (short)NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType(eCommonConstantType.MAX_LEADER_LEVEL);
                    this._charExpInfo[i].i32CurrentLevel = NrTSingleton<TableUserLevelExp>.Instance.GetUserLevel(this._charExpInfo[i].i64UpdateExp);
                }
                else
                {
                    this._charExpInfo[i].i16MaxLevel = NrTSingleton<TableHero_Level_Limit>.Instance.GetHero_Level_Limit(hero.GetGrade());
                    this._charExpInfo[i].i32CurrentLevel = NrTSingleton<TableLevel_Exp>.Instance.GetLevelByExp(this._charExpInfo[i].i64UpdateExp, hero.GetGrade());
                }
            }

            // i64OldExp becomes the threshold of the current level: BaseExp for the leader, EXP
            // for other heroes.
            if (User.Instance.HerosInvetory.IsLeader(charData.i64HeroID))
            {
                NrTableUserLevelExp nrTableUserLevelExp2 = NrTSingleton<TableUserLevelExp>.Instance.Get(this._charExpInfo[i].i32CurrentLevel);
                if (nrTableUserLevelExp2 != null)
                {
                    this._charExpInfo[i].i64OldExp = nrTableUserLevelExp2.BaseExp;
                }
            }
            else
            {
                NrTableLevel_Exp nrTableLevel_Exp = NrTSingleton<TableLevel_Exp>.Instance.Get((short)this._charExpInfo[i].i32CurrentLevel);
                if (nrTableLevel_Exp != null)
                {
                    this._charExpInfo[i].i64OldExp = nrTableLevel_Exp.EXP;
                }
            }

            float fExpRatio = 0f;

            // At the cap, the bar is shown full and NextExp equals OldExp, so the "cur/total"
            // arithmetic is not used.
            if (this._charExpInfo[i].i32CurrentLevel == this._charExpInfo[i].i16MaxLevel)
            {
                //Max Level
                this._charExpInfo[i].i64NextExp = this._charExpInfo[i].i64OldExp;
                fExpRatio = 1f;
            }
            else
            {
                // Reads the next level's threshold. Example: with level 5 starting at 800 and
                // level 6 at 1000, an UpdateExp of 900 shows "100/200" and a ratio of 0.5.
                short nextLevel = (short)this._charExpInfo[i].i32CurrentLevel;
                nextLevel++;

                if (User.Instance.HerosInvetory.IsLeader(charData.i64HeroID))
                {
                    NrTableUserLevelExp nrTableUserLevelExp = NrTSingleton<TableUserLevelExp>.Instance.Get(nextLevel);
                    if (nrTableUserLevelExp != null)
                    {
                        this._charExpInfo[i].i64NextExp = nrTableUserLevelExp.BaseExp;
                    }
                }
                else
                {
                    NrTableLevel_Exp nrTableLevel_Exp = NrTSingleton<TableLevel_Exp>.Instance.Get(nextLevel);
                    if (nrTableLevel_Exp != null)
                    {
                        this._charExpInfo[i].i64NextExp = nrTableLevel_Exp.EXP;
                    }
                }

                long totalExp = this._charExpInfo[i].i64NextExp - this._charExpInfo[i].i64OldExp;
                long curExp = this._charExpInfo[i].i64UpdateExp - this._charExpInfo[i].i64OldExp;

                this._charExpInfo[i].LabelCharExp.text = MelreLix.StringBuilder.StringFormat("{0}/{1}", curExp, totalExp);
                fExpRatio = (float)curExp / (float)totalExp;
            }

            this._charExpInfo[i].ProgressbarCharExp.value = fExpRatio;

            // Portrait and name come from the character table by hero kind. The leader shows the
            // account name instead of the table name.
            clHeroInfo pHero = User.Instance.HerosInvetory.GetHeroInfoByID(this._charExpInfo[i].i64HeroID);
            if (pHero != null)
            {
                NrTableCharInfo table = NrTSingleton<TableCharInfo>.Instance.Get(pHero.Kind);
                this._charExpInfo[i].SpritePort.spriteName = table.szPortraitpath;

                string strName = table.strName;
                if (User.Instance.HerosInvetory.IsLeader(this._charExpInfo[i].i64HeroID))
                {
                    strName = User.Instance.Name;
                }

                // At the cap, the exp label is overwritten with a fixed interface text in place of
                // the "cur/total" numbers.
                if (this._charExpInfo[i].i32CurrentLevel == this._charExpInfo[i].i16MaxLevel)
                {
                    this._charExpInfo[i].LabelCharLevel.text = MelreLix.StringBuilder.StringFormat("[90b2ff]Lv.[e3e8ff]{0}", this._charExpInfo[i].i32CurrentLevel);
                    this._charExpInfo[i].LabelCharName.text = MelreLix.StringBuilder.StringFormat("[f5ce89]{0}", strName);
                    this._charExpInfo[i].LabelCharExp.text = NrTSingleton<TableText>.Instance.GetTextByInterface("377");
                }
                else
                {
                    this._charExpInfo[i].LabelCharLevel.text = MelreLix.StringBuilder.StringFormat("[90b2ff]Lv.[e3e8ff]{0}", this._charExpInfo[i].i32CurrentLevel);
                    this._charExpInfo[i].LabelCharName.text = MelreLix.StringBuilder.StringFormat("[f5ce89]{0}", strName);
                }


            }
            else
            {
                Debug.LogError("Actor is null");
            }

            // The "+N" label and the animation pacing are set up only when experience was gained
            // and the hero is below the cap. Example: AddExp 250 gives a step of 3, and cnt =
            // ceil(250/6) = 42 ticks, which is passed to SetTermTime.
            if (this._charExpInfo[i].i64AddExp != 0L && this._charExpInfo[i].i32CurrentLevel != this._charExpInfo[i].i16MaxLevel)
            {
                this._charExpInfo[i].LabelCharExp_Plus.gameObject.SetActive(true);
                this._charExpInfo[i].LabelCharExp_Plus.text = MelreLix.StringBuilder.StringFormat("+{0}", this._charExpInfo[i].i64AddExp);

                this._charExpInfo[i].i32RevisionAddExp = (int)Math.Ceiling(this._charExpInfo[i].i64AddExp / 100f);
                int cnt = (int)Math.Ceiling((float)this._charExpInfo[i].i64AddExp / (float)(2 * this._charExpInfo[i].i32RevisionAddExp));
                this._charExpInfo[i].Updatatime.SetTermTime(cnt);
            }
            else
            {
                this._charExpInfo[i].LabelCharExp_Plus.gameObject.SetActive(false);
            }

            // Re-arms the slot so UpdateForm animates it again after a reused open.
            this._charExpInfo[i].IsComplete = false;
        }

        // The bars wait one second before UpdateForm starts each slot's timer and sets _bUpdate.
        this._cUpdateTime.Set(1f);
        this._cUpdateTime.Play();
    }

    public override void Open()
    {
        base.Open();

        // Clears a leftover auto-open timer. It starts again only when SetFinishResult finds
        // drops.
        this._cWaitClickTime.Stop();

        // Blocks pausing while the result is shown. Close lifts the block.
        UIBattle_Pause uiPause = UIFormManager.Instance.GetUIForm<UIBattle_Pause>("Pause_Popup", "UI Root (2D)", TsLoadRequest.LoadType.None);
        if (uiPause != null)
        {
            uiPause.BlockBattlePause(true);
        }

        if (Battle.Instance != null)
        {
            Battle.Instance.StopTimer = false;
        }

        // Starts the victory or defeat effect. On the victory path the form is hidden until the
        // effect has loaded.
        this._LoadResultEffect();

        NrTSingleton<NrChattingManager>.Instance.SetActiveAllChattingUI(false);

        // Chat UI is turned off and an open community chat window is closed so it does not cover
        // the result.
        UIChattingWindow uiChat = UIFormManager.Instance.FindUIForm<UIChattingWindow>("Lobby_Community_Chatting");
        if (uiChat != null && uiChat.gameObject.activeSelf == true)
        {
            UIFormManager.Instance.CloseUIForm<UIChattingWindow>("Lobby_Community_Chatting");
        }

        UIBattle_Raid_Main_Contribute uiContribute = UIFormManager.Instance.FindUIForm<UIBattle_Raid_Main_Contribute>("Battle_Raid_Main_Contribute");
        if (uiContribute != null && uiContribute.gameObject.activeSelf == true)
        {
            UIFormManager.Instance.CloseUIForm<UIBattle_Raid_Main_Contribute>("Battle_Raid_Main_Contribute");
        }

        // Clears the main battle UI's press state so no held button carries over into the result.
        ActorManager.Instance.GetUIBattle_Main.Btn_press(null, false);

        if (UIBattle.Instance != null)
        {
            if (UIBattle.Instance.FinishResult)
            {
                EventManager.Instance.EventVerify(typeof(Event_BattleFinish));
            }
        }

        // Forgets the previous pack item before SetAquireItem records one from the new drops.
        this._PackItemInfo = null;

        // Puts back the positions that the multiplayer branch moves: the rebattle button over
        // confirm, and the reward window at the origin.
        this._btnRebattle.transform.position = this._btn_Confirm.transform.position;
        this._rewardItemWindow.localPosition = Vector3.zero;

        // Every optional section starts hidden. The branch below turns on only what the current
        // battle type needs.
        this._charInfo.gameObject.SetActive(false);

        this._tfBattleTime.gameObject.SetActive(false);
        this._raidPointInfo.gameObject.SetActive(false);
        this._btnGoToGuildCamp.gameObject.SetActive(false);

        this.m_tfGuildMakeItem.gameObject.SetActive(false);
        this._tfGold.gameObject.SetActive(false);
        this._trRewardItems.gameObject.SetActive(false);
        this._trRewardTitle.gameObject.SetActive(false);
        this._trHardWorldRaidWindow.gameObject.SetActive(false);
        this._tfMenu_PVE.gameObject.SetActive(false);
        this._tfMenu_PVP.gameObject.SetActive(false);
        this._tfMenu_GuildPVP.gameObject.SetActive(false);

        this._trPVP_Practice_Win.gameObject.SetActive(false);
        this._trPVP_Practice_Lose.gameObject.SetActive(false);

        this._trScoreSlot_PVP.gameObject.SetActive(false);
        this._labelRewardPoint_PVP.gameObject.SetActive(false);
        this._labelMedalScore_PVP.gameObject.SetActive(false);
        this._tfWinStreak_PVP.gameObject.SetActive(false);
        this._depravityTempleInfo.gameObject.SetActive(false);

        // Default reward caption. The coop temple branch replaces it.
        this._labelRewardInfo.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2649");

        // Exactly one of four branches runs: ranked PVP, practice PVP, guild PVP, or anything
        // else, which is handled as PVE.
        if (User.Instance.IsBattlePVP() == true)
        {
            this._tfMenu_PVP.gameObject.SetActive(true);

            this._trScoreSlot_PVP.gameObject.SetActive(true);
            this._labelRewardPoint_PVP.gameObject.SetActive(true);
            this._labelMedalScore_PVP.gameObject.SetActive(true);
            this._tfWinStreak_PVP.gameObject.SetActive(true);

            // Closes the in-battle HUD forms so only the result is shown.
            UIFormManager.Instance.CloseUIForm<UIBattle_Main>("Battle_Main");
            UIFormManager.Instance.CloseUIForm<UIBattle_Skill_Message>("Skill_Message");
            UIFormManager.Instance.CloseUIForm<UICharacters>("CHARACTERS");
            UIFormManager.Instance.CloseUIForm<UIRaid_WatchingGame>("Battle_Raid_WatchingGame");
            UIFormManager.Instance.CloseUIForm<UIHeroManagement_HeroInfo>("HeroDetailInfo_dlg_4");
            NrTSingleton<NrChattingManager>.Instance.SetActiveAllChattingUI(false);

            this._SetPvpAddPoint();
        }
        else if (User.Instance.IsBattlePVP_Practice() == true)
        {
            this._tfMenu_PVP.gameObject.SetActive(true);

            // Looks up the matching form without loading it. The opponent name is filled into the
            // @name@ token only when that form exists.
            UIPVP_LobbyBattleMatch uiPVP_Lobby = UIFormManager.Instance.GetUIForm<UIPVP_LobbyBattleMatch>("PVP_LOBBY_BattleMatch", "UI Root (2D)", TsLoadRequest.LoadType.None);

            if (UIBattlePVP.Instance.IsVictory)
            {
                this._trPVP_Practice_Win.gameObject.SetActive(true);
                string winText = NrTSingleton<TableText>.Instance.GetTextByInterface("2407");
                if (uiPVP_Lobby != null)
                {
                    winText = winText.Replace("@name@", uiPVP_Lobby.UserName_PracticeMatching);
                }
                this._lbPVP_Practice_Win.text = winText;
            }
            else
            {
                this._trPVP_Practice_Lose.gameObject.SetActive(true);
                string loseText = NrTSingleton<TableText>.Instance.GetTextByInterface("2408");
                if (uiPVP_Lobby != null)
                {
                    loseText = loseText.Replace("@name@", uiPVP_Lobby.UserName_PracticeMatching);
                }
                this._lbPVP_Practice_Lose.text = loseText;
            }

            UIFormManager.Instance.CloseUIForm<UIBattle_Main>("Battle_Main");
            UIFormManager.Instance.CloseUIForm<UIBattle_Skill_Message>("Skill_Message");
            UIFormManager.Instance.CloseUIForm<UICharacters>("CHARACTERS");
            UIFormManager.Instance.CloseUIForm<UIRaid_WatchingGame>("Battle_Raid_WatchingGame");
            UIFormManager.Instance.CloseUIForm<UIHeroManagement_HeroInfo>("HeroDetailInfo_dlg_4");
            NrTSingleton<NrChattingManager>.Instance.SetActiveAllChattingUI(false);
        }
        else if (User.Instance.IsBattleGuildPVP() == true)
        {
            this._tfMenu_GuildPVP.gameObject.SetActive(true);

            UIFormManager.Instance.CloseUIForm<UIBattle_Main>("Battle_Main");
            UIFormManager.Instance.CloseUIForm<UIBattle_Skill_Message>("Skill_Message");
            UIFormManager.Instance.CloseUIForm<UICharacters>("CHARACTERS");
            UIFormManager.Instance.CloseUIForm<UIRaid_WatchingGame>("Battle_Raid_WatchingGame");
            NrTSingleton<NrChattingManager>.Instance.SetActiveAllChattingUI(false);

            // Guild crafting work is shown only when it was set above zero before Open.
            if (this.m_i64WorkLoad > 0L)
            {
                this.m_tfGuildMakeItem.gameObject.SetActive(true);
                this.m_lbGuildMakeItemWork.text = MelreLix.StringUtility.ConvertStringToMoney(this.m_i64WorkLoad);
            }

            // Clears the buff effects of every fighting unit in command slots 1 to
            // COMMAND_UNIT_MAX_COUNT, so their visuals stop on the result screen.
            for (byte ifor = 0;
                      ifor < (byte)Define.eBattlePlayerSlotType.COMMAND_UNIT_MAX_COUNT;
                      ++ifor)
            {
                byte battleSlot = (byte)(ifor + 1);
                long charUnique = ActorManager.Instance.GetUICharacters.GetCharUniqueBySlot(battleSlot);
                Actor actor = ActorManager.Instance.GetActor(charUnique);

                if (actor == null)
                    continue;

                if (actor.PlayData.IsFighting == false)
                    continue;

                actor.PlayData.DisableAllBuffEffect();
            }
        }
        else
        {
            // Hard-mode maps show only the raid window inside the PVE menu. No reward cards or
            // gold are shown.
            if (COMMON_Type.IsHardMode(SpawnManager.Instance.CurrentBattleMapID))
            {
                this._trHardWorldRaidWindow.gameObject.SetActive(true);
                this._tfMenu_PVE.gameObject.SetActive(true);
            }
            else
            {
                this._tfMenu_PVE.gameObject.SetActive(true);

                this._trRewardItems.gameObject.SetActive(true);
                this._trRewardTitle.gameObject.SetActive(true);

                // Single-player battles show the hero experience panel. The room type then decides
                // the extra content.
                if (User.Instance.IsBattleSingle() == true)
                {
                    this._charInfo.gameObject.SetActive(true);

                    if (COMMON_Type.IsBattletypeScenario(User.Instance.eRoomType))
                    {
                        this._tfBattleTime.gameObject.SetActive(true);

                        // Shows the scenario clear time from CompleteDungeonTime as minutes and
                        // seconds, each padded to two digits and followed by its unit text.
                        DateTime batTime = COMMON_Type.GetDateTimeBySeconds(UIBattle.Instance.CompleteDungeonTime);
                        this._labelBattleTime.text = MelreLix.StringBuilder.StringFormat("{0}{1} {2}{3}",
                            batTime.Minute.ToString("00"), NrTSingleton<TableText>.Instance.GetTextByInterface("537"),
                            batTime.Second.ToString("00"), NrTSingleton<TableText>.Instance.GetTextByInterface("538"));

                        // An ongoing repeat loop stops with a message once the guide quest is
                        // complete. Otherwise it is kept on for _CheckRepeatBattle.
                        if (User.Instance.IsRepeatBattle())
                        {
                            if (User.Instance.GuideQuestManager.GuideQuest.IsComplete == true)
                            {
                                User.Instance.EnableRepeatBattle(false);
                                UIFormManager.Instance.OpenMsgBox(NrTSingleton<TableText>.Instance.GetTextByInterface("1046"),
                                    NrTSingleton<TableText>.Instance.GetTextByInterface("2244"), null);
                            }
                            else
                            {
                                User.Instance.EnableRepeatBattle(true);
                            }
                        }
                    }
                    else if (User.Instance.IsBattleType(eBattleRoomType.Dungeon))
                    {
                        if (User.Instance.IsRepeatBattle())
                        {
                            if (User.Instance.GuideQuestManager.GuideQuest.IsComplete == true)
                            {
                                User.Instance.EnableRepeatBattle(false);
                                UIFormManager.Instance.OpenMsgBox(NrTSingleton<TableText>.Instance.GetTextByInterface("1046"),
                                    NrTSingleton<TableText>.Instance.GetTextByInterface("2244"), null);
                            }
                            else
                            {
                                User.Instance.EnableRepeatBattle(true);
                            }
                        }
                    }
                    else if (User.Instance.IsBattleType(eBattleRoomType.CoopBattleMap))
                    {
                        // Coop temple battles swap the reward caption and show the temple clear
                        // panel filled by SetDepravityTempleClearInfo.
                        this._labelRewardInfo.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2650");

                        this._depravityTempleInfo.gameObject.SetActive(true);
                        this.SetDepravityTempleClearInfo();
                    }
                }
                else
                {
                    // Multiplayer with a guild battle type set: the rebattle button moves to the
                    // next-battle position and the guild camp button and raid points appear.
                    // Without one, the reward window shifts 248 units left.
                    if ((int)User.Instance.GuildBattleType != -1)
                    {
                        this._btnRebattle.transform.position = this._btnNextBattle.transform.position;
                        this._btnGoToGuildCamp.gameObject.SetActive(true);
                        this._raidPointInfo.gameObject.SetActive(true);
                    }
                    else
                    {
                        Vector3 vPos = Vector3.zero;
                        vPos.x = -248f;
                        this._rewardItemWindow.localPosition = vPos;
                    }

                    // Clears the buff effects of every sub-player slot actor, whether or not it is
                    // fighting.
                    for (byte ifor = 0;
                              ifor < (byte)Define.eBattlePlayerSlotType.SUB_PLAYER_MAX_COUNT;
                              ++ifor)
                    {
                        byte battleSlot = (byte)(ifor + 1);
                        long charUnique = ActorManager.Instance.GetUICharacters.GetCharUniqueBySlot(battleSlot);
                        Actor actor = ActorManager.Instance.GetActor(charUnique);

                        if (actor == null)
                            continue;

                        actor.PlayData.DisableAllBuffEffect();
                    }
                }


                // Normal PVE results can also carry guild crafting work, and they always show the
                // gold row.
                if (this.m_i64WorkLoad > 0L)
                {
                    this.m_tfGuildMakeItem.gameObject.SetActive(true);
                    this.m_lbGuildMakeItemWork.text = MelreLix.StringUtility.ConvertStringToMoney(this.m_i64WorkLoad);
                }

                this._tfGold.gameObject.SetActive(true);
            }
        }

        // Closes the pause popup and the settings window in case either was open when the battle
        // ended.
        UIFormManager.Instance.CloseUIForm<UIBattle_Pause>("Pause_Popup");
        UIFormManager.Instance.CloseUIForm<UIOptionControl>("Environment_Setting");

        // Makes sure the leader's model is loaded for the screen that follows.
        this._PreLoadLeader();

        // After 5s, UpdateForm brings back the saved buttons in PVE even if the card reveal timer
        // has not fired.
        this._cSetActiveBtn.Set(5f);
        this._cSetActiveBtn.Play();
    }

    public override void UpdateForm()
    {
        // One-shot: after the 1s delay, each slot's pacing timer starts and the bar animation is
        // switched on.
        if (this._cUpdateTime.CheckTime())
        {
            this._cUpdateTime.Stop();
            this._bUpdate = true;

            for (int i = 0; i < 4; i++)
            {
                this._charExpInfo[i].Updatatime.SetStartTime();
            }
        }

        // If the player has not clicked any card within 0.8s, the first eligible card opens
        // automatically.
        if (this._cWaitClickTime.CheckTime())
        {
            this._cWaitClickTime.Stop();

            if (this._itemClickCount == 0)
            {
                this._ItemCardOpen(false);
            }
        }

        // When the card reveal delay ends, a hero-acquired popup is shown if there was no level-up
        // and a pending condition is set, either on UIBattle or on the user. Then the buttons
        // saved by SetFinishResult are shown again.
        if (this._cShowBtn.CheckTime())
        {
            this._cShowBtn.Stop();

            if(UIBattle.Instance.IsUserLevelUp == false && UIBattle.Instance.i16HeroConditionUnique > 0)
            {
                User.Instance.ShowHeroGet();
            }
            else if (UIBattle.Instance.IsUserLevelUp == false && User.Instance.i16HeroGetConditionUnique > 0)
            {
                User.Instance.ShowHeroGet();
            }

            if (this._btnStateGoToTown == true)
            {
                this._btnGoToTown.gameObject.SetActive(true);
            }

            if (this._btnStateReplay == true)
            {
                this._btnRebattle.gameObject.SetActive(true);
            }

            if (this._btnStateNextBattle == true)
            {
                this._btnNextBattle.gameObject.SetActive(true);
            }

            if (this._btnStateConfirm == true)
            {
                this._btn_Confirm.gameObject.SetActive(true);
            }

            if (this._btnStateGoToGuildCamp == true)
            {
                this._btnGoToGuildCamp.gameObject.SetActive(true);
            }
        }

        // PVE fallback. It brings back the same saved buttons after 5s, so they return even if
        // _cShowBtn never ran.
        if (User.Instance.IsBattleType(eBattleRoomType.eBattleRoomType_PVE) == true)
        {
            if (this._cSetActiveBtn.CheckTime())
            {
                this._cSetActiveBtn.Stop();
                if (this._btnStateGoToTown == true)
                {
                    this._btnGoToTown.gameObject.SetActive(true);
                }

                if (this._btnStateReplay == true)
                {
                    this._btnRebattle.gameObject.SetActive(true);
                }

                if (this._btnStateNextBattle == true)
                {
                    this._btnNextBattle.gameObject.SetActive(true);
                }

                if (this._btnStateConfirm == true)
                {
                    this._btn_Confirm.gameObject.SetActive(true);
                }

                if (this._btnStateGoToGuildCamp == true)
                {
                    this._btnGoToGuildCamp.gameObject.SetActive(true);
                }
            }
        }

        // Checked every frame. It acts only once the repeat delay armed by SetFinishResult
        // expires.
        this._CheckRepeatBattle();

        // The flag is cleared and then set again below for any slot still animating, so the loop
        // keeps running until the slots finish.
        if (this._bUpdate == true)
        {
            this._bUpdate = false;

            for (int i = 0; i < 4; i++)
            {
                if (this._charExpInfo[i].Updatatime.IscheckTime())
                {
                    if (this._charExpInfo[i].IsComplete == true)
                        continue;

                    // Adds one step per tick. Example: a revision of 3 adds 6. Reaching or passing
                    // the final experience clamps the value and marks the slot complete.
                    this._charExpInfo[i].i64UpdateExp += (long)(this._charExpInfo[i].i32RevisionAddExp * 2);
                    if (this._charExpInfo[i].i64UpdateExp >= this._charExpInfo[i].i64CurrentExp)
                    {
                        this._charExpInfo[i].i64UpdateExp = this._charExpInfo[i].i64CurrentExp;
                        this._charExpInfo[i].IsComplete = true;
                    }

                    // At most one level is gained per tick. The bar's thresholds then move to the
                    // new level's range. For non-leader heroes the next threshold is fetched only
                    // below the cap.
                    if (this._charExpInfo[i].i64UpdateExp >= this._charExpInfo[i].i64NextExp &&
                        this._charExpInfo[i].i32CurrentLevel != this._charExpInfo[i].i16MaxLevel)
                    {
                        this._charExpInfo[i].i32CurrentLevel++;

                        if (User.Instance.HerosInvetory.IsLeader(this._charExpInfo[i].i64HeroID))
                        {
                            NrTableUserLevelExp nrTableUserLevelExp2 = NrTSingleton<TableUserLevelExp>.Instance.Get(this._charExpInfo[i].i32CurrentLevel);
                            if (nrTableUserLevelExp2 != null)
                            {
                                this._charExpInfo[i].i64OldExp = nrTableUserLevelExp2.BaseExp;
                            }

                            nrTableUserLevelExp2 = NrTSingleton<TableUserLevelExp>.Instance.Get(this._charExpInfo[i].i32CurrentLevel + 1);
                            if (nrTableUserLevelExp2 != null)
                            {
                                this._charExpInfo[i].i64NextExp = nrTableUserLevelExp2.BaseExp;
                            }
                        }
                        else
                        {
                            NrTableLevel_Exp nrTableLevel_Exp = NrTSingleton<TableLevel_Exp>.Instance.Get((short)this._charExpInfo[i].i32CurrentLevel);
                            if (nrTableLevel_Exp != null)
                            {
                                this._charExpInfo[i].i64OldExp = nrTableLevel_Exp.EXP;

                                short nextLevel = (short)this._charExpInfo[i].i32CurrentLevel;
                                if (nextLevel != this._charExpInfo[i].i16MaxLevel)
                                {
                                    nextLevel++;
                                    nrTableLevel_Exp = NrTSingleton<TableLevel_Exp>.Instance.Get(nextLevel);

                                    this._charExpInfo[i].i64NextExp = nrTableLevel_Exp.EXP;
                                }
                            }
                        }

                        // Plays the level-up effect on the slot's exp label. Its callback places
                        // it in the UI and plays the sound.
                        SFXEffect.BaseData baseData = EffectUtility.MakeEffectBaseData(this._charExpInfo[i].LabelCharExp.gameObject, "FX_UI_GAUGE_LEVELUP");
                        EffectManager.Instance.CreateEffect(baseData, this._LevelUpEffectCallback);

                        this._charExpInfo[i].LabelCharLevel.text = MelreLix.StringBuilder.StringFormat("[90b2ff]Lv.[e3e8ff]{0}", this._charExpInfo[i].i32CurrentLevel);
                    }

                    // A capped slot shows a full bar and the fixed text. Otherwise it shows
                    // progress inside the current level's range.
                    float value = 0f;
                    if (this._charExpInfo[i].i32CurrentLevel == this._charExpInfo[i].i16MaxLevel)
                    {
                        this._charExpInfo[i].LabelCharExp.text = NrTSingleton<TableText>.Instance.GetTextByInterface("377");
                        value = 1f;
                    }
                    else
                    {
                        long totalExp = this._charExpInfo[i].i64NextExp - this._charExpInfo[i].i64OldExp;
                        long curExp = this._charExpInfo[i].i64UpdateExp - this._charExpInfo[i].i64OldExp;

                        value = (float)curExp / (float)totalExp;

                        this._charExpInfo[i].LabelCharExp.text = MelreLix.StringBuilder.StringFormat("{0}/{1}", curExp, totalExp);
                    }

                    this._charExpInfo[i].ProgressbarCharExp.value = value;
                    this._charExpInfo[i].Updatatime.GetSleepTime();
                }

                if (this._charExpInfo[i].IsComplete == false)
                    this._bUpdate = true;
            }
        }
    }

    /// <summary>
    /// Skips the work when the current leader actor already has the user's leader kind. Otherwise
    /// it builds a new leader actor and loads its model asynchronously.
    /// </summary>
    private void _PreLoadLeader()
    {
        Actor leaderActor = ActorManager.Instance.GetLeaderActor();
        if (leaderActor != null)
        {
            if (leaderActor.PlayData.Kind == User.Instance.GetLeaderKind())
                return;
        }

        // The old leader actor is moved to slot 100 so slot 1 is free for the new one.
        if (leaderActor != null)
        {
            leaderActor.PlayData.BattleSlot = 100;
        }

        clHeroInfo leaderHero = User.Instance.GetLeaderHeroInfo();
        // Creates the leader with ID 0 at the origin, as an ally. Its HP is forced to 1/1 and it
        // takes slot 1.
        leaderActor = ActorManager.Instance.CreateActor(0L, leaderHero.Kind, Vector3.zero, User.Instance.UserID, leaderHero.GetLevel(), leaderHero.GetGrade(),
                                                        leaderHero.byRarity, eAllyType.eAllyType_Ally1, false);

        leaderActor.PlayData.BattleSlot = 1;
        leaderActor.PlayData.MAX_HP = 1d;
        leaderActor.PlayData.HP = 1d;

        // The load callback is subscribed before Init and CreateCharacter, so it is in place when
        // the model root arrives and FinalizeLoad3DChar attaches it.
        ActorInstanceCreator charFactoryCallback = leaderActor.gameObject.AddComponent<ActorInstanceCreator>();
        charFactoryCallback.OnCallback += (GameObject root) =>
        {
            leaderActor.FinalizeLoad3DChar(root);
        };

        // The model loads with the leader's equipped items and the BStay1 idle animation.
        clCHAR_EQUIPITEM_DATA pCharEquipData = User.Instance.ItemInventory.GetHeroEquipItemDataByHeroID(leaderHero.i64HeroID);
        charFactoryCallback.Init(NrTSingleton<TableCharInfo>.Instance.Get(leaderActor.PlayData.Kind).szModelpath,
                                    Char_Define.eCharAnimationType.BStay1, false);
        charFactoryCallback.SetCharEquipItemData(pCharEquipData, true, true);
        charFactoryCallback.CreateCharacter();
    }

    /// <summary>
    /// Runs the next repeat battle once its delay expires. Each room type sends the request through
    /// its own entry form, and nothing happens if that form is not found.
    /// </summary>
    private void _CheckRepeatBattle()
    {
        if (this._cRepeatBattleDelay.CheckTime())
        {
            this._cRepeatBattleDelay.Stop();

            if (User.Instance.IsRepeatBattle())
            {
                if (User.Instance.IsBattletypeScenario())
                {
                	UIEnterBattle_Scenario uIEnterBattle_Scenario = UIFormManager.Instance.FindUIForm<UIEnterBattle_Scenario>("Battle_Enter_Select2");
                    if (uIEnterBattle_Scenario != null)
                    {
                        uIEnterBattle_Scenario.SetEnterPath(UIBattleTeamEdit.eEnterPath.eReBattle);
                        uIEnterBattle_Scenario.BtnClick_RepeatBattle();
                    }
                }
                else if (User.Instance.IsBattleType(eBattleRoomType.Dungeon))
                {
                    UIEnterBattle_MazeBattle uIEnterBattle_MazeBattle = UIFormManager.Instance.FindUIForm<UIEnterBattle_MazeBattle>("Maze_Battle_EnterInfo");
                    if (uIEnterBattle_MazeBattle != null)
                    {
                        uIEnterBattle_MazeBattle.BtnClick_RepeatBattle();
                    }
                }
                else if (User.Instance.IsBattleType(eBattleRoomType.CoopBattleMap))
                {
                    UIDepravityTemplePopup uIDepravityTemplePopup = UIFormManager.Instance.FindUIForm<UIDepravityTemplePopup>("Depravity_Temple_Popup");
                    if (uIDepravityTemplePopup != null)
                    {
                        // Temple repeat continues only if the next stage after the current battle
                        // exists and can be played.
                        NrTableDepravity_Temple_Info tableDepravityInfo = NrTSingleton<TableDepravity_Temple_Info>.Instance.GetNextBattleInfoByBattleIndex(SpawnManager.Instance.BattleInfoIndex);
                        if (tableDepravityInfo != null && User.Instance.m_NewDepravityTempleManager.IsPlayStage(tableDepravityInfo.i16AreaID, tableDepravityInfo.i32StageID))
                        {
                            List<long> listDeadHeroID = this.GetDeadHeroID_List(eBattleStateType.eBattleStateType_DepravityTemple);
                            // When the popup's continuous-battle end check is on and any hero
                            // died, repeat is turned off and the player goes to the next battle.
                            // Otherwise the next stage is loaded and continuous battle continues.
                            if (uIDepravityTemplePopup.bContinuousBattleEndCheck && listDeadHeroID.Count > 0)
                            {
                                User.Instance.EnableRepeatBattle(false);
                                this.BtnClick_NextBattle();
                            }
                            else
                            {
                                uIDepravityTemplePopup.SetBattleInfo(tableDepravityInfo.i16BattleIndex);
                                uIDepravityTemplePopup.BtnClick_ContinuousBattle();
                            }
                        }
                    }
                }
            }

            // Runs when the delay expires, whether or not repeat was still on: the background
            // music resumes and forced audio stops.
            TsAudio.BGMRestoreToPlay();
            NrAudioClipDownloaded.OnEventForcedAudioStop();
        }
    }

    /// <summary>
    /// Decides victory from UIBattle and then lets UIBattlePVP override it when that instance
    /// exists. Hard-mode maps always use the victory effect.
    /// </summary>
    private void _LoadResultEffect()
    {
        bool isVictory = false;

        if (UIBattle.Instance != null)
        {
            isVictory = UIBattle.Instance.FinishResult;
        }

        if (UIBattlePVP.Instance != null)
        {
            isVictory = UIBattlePVP.Instance.IsVictory;
        }

        if (isVictory || COMMON_Type.IsHardMode(SpawnManager.Instance.CurrentBattleMapID))
        {
            // The form stays hidden until _VictoryEffectCallback shows it with the effect in
            // place. The defeat path never hides it.
            this.Hide();

            SFXEffect.BaseData victoryBaseData = EffectUtility.MakeEffectBaseData(this._tfCenter.gameObject, "FX_UI_BATTLE_VICTORY_RESULT");
            EffectManager.Instance.CreateEffect(victoryBaseData, this._VictoryEffectCallback);

            // Scenario battles also get the star rating effect.
            if (User.Instance.IsBattletypeScenario())
            {
                SFXEffect.BaseData starBaseData = EffectUtility.MakeEffectBaseData(this._tfCenter.gameObject, "FX_UI_RESULT_STAR");
                EffectManager.Instance.CreateEffect(starBaseData, this._StarEffectCallback);
            }
        }
        else
        {
            SFXEffect.BaseData defeatBaseData = EffectUtility.MakeEffectBaseData(this._tfCenter.gameObject, "FX_UI_BATTLE_DEFEAT_RESULT");
            EffectManager.Instance.CreateEffect(defeatBaseData, this._DefeatEffectCallback);
        }
    }

    /// <summary>
    /// Keeps the effect for later removal, applies the shared UI placement, then raises three child
    /// parts above the base queue of 2990.
    /// </summary>
    private void _VictoryEffectCallback(SFXEffect sfxEffect)
    {
        this._battleResult = sfxEffect;

        this._SetResultEffect(sfxEffect);
        Transform light01 = MelreLix.ScreenUtility.GetChild(sfxEffect.transform, "fx_light01");
        Transform victory_textmask = MelreLix.ScreenUtility.GetChild(sfxEffect.transform, "fx_victory_textmask");
        Transform light03 = MelreLix.ScreenUtility.GetChild(sfxEffect.transform, "fx_light03");

        Renderer renderer1 = light01.gameObject.GetComponent<Renderer>();
        Renderer renderer2 = victory_textmask.gameObject.GetComponent<Renderer>();
        Renderer renderer3 = light03.gameObject.GetComponent<Renderer>();

        // Changing sharedMaterial changes the material asset that every renderer using it shares,
        // not a per-object copy.
        renderer1.sharedMaterial.renderQueue = 3100;
        renderer2.sharedMaterial.renderQueue = 3100;
        renderer3.sharedMaterial.renderQueue = 3102;

        // Shows the form hidden by _LoadResultEffect, then plays the victory sound.
        this.Show();

        TsAudioManager.Container.RequestAudioClip("UI_SFX", "BATTLE", "VICTORY", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
    }

    /// <summary>
    /// Common placement for result effects: parented under the object they were created for, at
    /// unit scale and zero offset, on the UI layer.
    /// </summary>
    private void _SetResultEffect(SFXEffect sfxEffect)
    {
        if (sfxEffect == null)
            return;

        //+------------------------------------------------------------+
        //| 파티클 트랜스폼 재설정
        //+------------------------------------------------------------+
        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
        // Render queue 2990 puts the whole effect in a fixed draw order. The victory callback then
        // raises selected parts above it.
        sfxEffect.transform.localScale = Vector3.one;
        sfxEffect.transform.localPosition = Vector3.zero;
        sfxEffect.gameObject.layer = (int)TsLayer.UI;

        //+------------------------------------------------------------+
        //| 렌더 큐 수정
        //+------------------------------------------------------------+
        MelreLix.ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.gameObject, 2990);
    }

    private void _DefeatEffectCallback(SFXEffect sfxeEffect)
    {
        // Stored so _DetachRewardItem can remove it.
        this._battleResult = sfxeEffect;

        this._SetResultEffect(sfxeEffect);
        TsAudioManager.Container.RequestAudioClip("UI_SFX", "BATTLE", "DEFEAT", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
    }

    /// <summary>
    /// Places the star effect 200 units above the center anchor and plays the rank animation and
    /// sound from the clear time.
    /// </summary>
    private void _StarEffectCallback(SFXEffect sfxEffect)
    {
        this._starResult = sfxEffect;

        //***************************
        //Particle Transform Setting
        //***************************
        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.localScale = Vector3.one;
        sfxEffect.transform.localPosition = new Vector3(0f, 200f, 0f);

        //***************************
        //layer Setting
        //***************************
        sfxEffect.gameObject.layer = (int)TsLayer.UI;

        //***************************
        //Particle Render Setting
        //***************************

        Animator animator = sfxEffect.GetComponentInChildren<Animator>();
        // Rank comes from the battle table entry for the current map and the completion time.
        // Example: rank 3 plays clip "fx_ui_star_03" and sound "VICTORY-03".
        if (animator != null)
        {
            NrTableBattleInfo battleInfo = NrTSingleton<TableBattleInfo>.Instance.Get(SpawnManager.Instance.CurrentScenarioID,
                SpawnManager.Instance.CurrentBattleMapID, SpawnManager.Instance.CurrentFloorUnique, SpawnManager.Instance.CurrentBattleMapDifficultLevel);

            if (battleInfo != null && UIBattle.Instance != null)
            {
                int rank = battleInfo.GetRankPoint(UIBattle.Instance.CompleteDungeonTime);

                string clip = MelreLix.StringBuilder.StringFormat("fx_ui_star_0{0}", rank);
                animator.Play(clip);

                string starSound = MelreLix.StringBuilder.StringFormat("VICTORY-0{0}", rank);
                TsAudioManager.Container.RequestAudioClip("UI_SFX", "BATTLE", starSound, NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
            }
        }

        // Queue 3001 draws the stars above the base result effect at 2990.
        MelreLix.ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.gameObject, 3001);
    }

    private void _LevelUpEffectCallback(SFXEffect sfxEffect)
    {
        //***************************
        //Particle Transform Setting
        //***************************
        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
        // Same placement as the other UI effects. Queue 3004 draws the level-up glow above the
        // result and star effects.
        sfxEffect.transform.localScale = Vector3.one;
        sfxEffect.transform.localPosition = Vector3.zero;

        //***************************
        //layer Setting
        //***************************
        sfxEffect.gameObject.layer = (int)TsLayer.UI;

        //***************************
        //Particle Render Setting
        //***************************
        MelreLix.ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.gameObject, 3004);
        TsAudioManager.Container.RequestAudioClip("UI_SFX", "MERCENARY", "LEVEL-UP", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
    }

    /// <summary>
    /// Plays a world-space level-up effect on the focused actor if its experience gain crossed a
    /// level. The actor's battle slot (1 to 4) picks the slot index. Actors in other slots are
    /// ignored.
    /// </summary>
    public void SetActiveFXLevelUp()
    {
        Actor actor = ActorManager.Instance.GetActor(User.Instance.FocusUnique);
        if (actor == null)
        {
            return;
        }

        int index = actor.PlayData.BattleSlot - 1;
        if (index < 0 || index >= 4)
        {
            return;
        }

        int beforeLevel = 1;
        int afterLevel = 1;

        // Compares the levels before and after the gain, using the same leader and grade tables as
        // SetCharacterInfo.
        if (User.Instance.HerosInvetory.IsLeader(this._charExpInfo[index].i64CharUnique))
        {
            beforeLevel = NrTSingleton<TableUserLevelExp>.Instance.GetUserLevel(this._charExpInfo[index].i64CurrentExp - this._charExpInfo[index].i64AddExp);
            afterLevel = NrTSingleton<TableUserLevelExp>.Instance.GetUserLevel(this._charExpInfo[index].i64CurrentExp);
        }
        else
        {
            beforeLevel = NrTSingleton<TableLevel_Exp>.Instance.GetLevelByExp(this._charExpInfo[index].i64CurrentExp - this._charExpInfo[index].i64AddExp, actor.PlayData.GRADE);
            afterLevel = NrTSingleton<TableLevel_Exp>.Instance.GetLevelByExp(this._charExpInfo[index].i64CurrentExp, actor.PlayData.GRADE);
        }

        if (afterLevel > beforeLevel)
        {
            SFXEffect.BaseData baseData = EffectUtility.MakeEffectBaseData(actor.Position, "FX_UI_LEVEL_UP");
            // Turns the effect to face the main camera.
            baseData.Forward = Camera.main.transform.forward * -1f;
            EffectManager.Instance.CreateEffect(baseData, EffectUtility.OnCallbak);
        }
    }

    /// <summary>
    /// Sets the button caption and the win or lose sound. When drops exist, it also hides the
    /// buttons until the cards have had time to reveal.
    /// </summary>
    public void SetFinishResult(bool result)
    {
        if (result == true)
        {
            this._labelNextBattle.text = this._strBtnName[Convert.ToInt32(result)];
            TsAudioManager.Container.RequestAudioClip("UI_SFX", "VICTORY", "COMMON", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
        }
        else
        {
            this._labelNextBattle.text = this._strBtnName[Convert.ToInt32(result)];
            TsAudioManager.Container.RequestAudioClip("UI_SFX", "BATTLE", "LOSE", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
        }

        // The reveal delay is one second per dropped card, excluding gold.
        float fTimer = (float)this._dropItemCount;
        if (this._dropItemCount > 0)
        {
            // Saves each button's visibility before hiding it, so UpdateForm can bring back only
            // the ones that were showing.
            this._btnStateGoToTown = this._btnGoToTown.gameObject.activeSelf;
            if (this._btnStateGoToTown == true)
            {
                this._btnGoToTown.gameObject.SetActive(false);
            }

            this._btnStateReplay = this._btnRebattle.gameObject.activeSelf;
            if (this._btnStateReplay == true)
            {
                this._btnRebattle.gameObject.SetActive(false);
            }

            this._btnStateNextBattle = this._btnNextBattle.gameObject.activeSelf;
            if (this._btnStateNextBattle == true)
            {
                this._btnNextBattle.gameObject.SetActive(false);
            }

            this._btnStateConfirm = this._btn_Confirm.gameObject.activeSelf;
            if (this._btnStateConfirm == true)
            {
                this._btn_Confirm.gameObject.SetActive(false);
            }

            this._btnStateGoToGuildCamp = this._btnGoToGuildCamp.gameObject.activeSelf;
            if (this._btnStateGoToGuildCamp == true)
            {
                this._btnGoToGuildCamp.gameObject.SetActive(false);
            }

            this._cWaitClickTime.Play();

            // A random pack adds 2s for its reveal, and a single drop adds 0.8s. Example: three
            // plain drops wait 3s, one drop waits 1.8s, and two drops with a random pack wait 4s.
            if (this._IsRewardPackItem() == true)
            {
                fTimer += 2f;
            }
            else if(fTimer == 1)
            {
                fTimer += 0.8f;
            }

            this._cShowBtn.Set(fTimer);
            this._cShowBtn.Play();
        }

        // Scenario, dungeon and temple repeat loops start 3s after the reveal delay. With no drops
        // fTimer is 0, so the wait is 3s.
        if (User.Instance.IsBattletypeScenario() == true || User.Instance.IsBattleType(eBattleRoomType.Dungeon) == true || User.Instance.IsBattleType(eBattleRoomType.CoopBattleMap) == true)
        {
            if (User.Instance.IsRepeatBattle() == true)
            {
                this._cRepeatBattleDelay.Set(fTimer + 3f);
                this._cRepeatBattleDelay.Play();

                // During a temple repeat loop, the team is rebuilt without dead heroes unless the
                // popup's end check is already set.
                if (User.Instance.IsBattleType(eBattleRoomType.CoopBattleMap) == true) // 무저갱인 경우
                {
                    UIDepravityTemplePopup uIDepravityTemplePopup = UIFormManager.Instance.FindUIForm<UIDepravityTemplePopup>("Depravity_Temple_Popup");
                    if (uIDepravityTemplePopup != null && uIDepravityTemplePopup.bContinuousBattleEndCheck == false)
                    {
                        this.ReloadTeamEdit_DT();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Applies the caller's button set. Rebattle is forced off for a player without a guild when a
    /// guild battle type is set. The confirm button is shown only for the maze flow, and it hides
    /// rebattle.
    /// </summary>
    public void SetButtonActive(bool bGoToTown, bool bReBattle, bool bNextBattle, bool bNextMazeBattle = false)
    {
        if (this._btnGoToTown != null)
        {
            NGUITools.SetActive(this._btnGoToTown.gameObject, bGoToTown);
        }

        if (this._btnRebattle != null)
        {
            if (User.Instance.GetGuildID() <= 0 && (int)User.Instance.GuildBattleType != -1)
            {
                NGUITools.SetActive(this._btnRebattle.gameObject, false);
            }
            else
            {
                NGUITools.SetActive(this._btnRebattle.gameObject, bReBattle);
            }
        }

        if (this._btnNextBattle != null)
        {
            NGUITools.SetActive(this._btnNextBattle.gameObject, bNextBattle);
        }

        if (this._btn_Confirm != null)
        {
            this._btn_Confirm.gameObject.SetActive(bNextMazeBattle);
            if (bNextMazeBattle)
            {
                this._btnRebattle.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Rebuilds the reward cards from the drop list. It must run before SetFinishResult, which
    /// reads _dropItemCount to size the reveal delay.
    /// </summary>
    public void SetAquireItem(List<CDropItemInfo> ListDropItem)
    {
        this._RemoveItemSlot();

        // More than three entries align the content to the top-left for scrolling. Three or fewer
        // are centered. This count includes any gold entry.
        if (ListDropItem.Count > 3)
            this._scrollViewRewardItem.contentPivot = UIWidget.Pivot.TopLeft;
        else
            this._scrollViewRewardItem.contentPivot = UIWidget.Pivot.Center;

        if (ListDropItem != null)
        {
            int iAddCount = 0;

            for (int i = 0; i < ListDropItem.Count; i++)
            {
                CDropItemInfo cDropItemInfo = ListDropItem[i];

                // Entries with item unique 999999 are not turned into cards. Their quantity is
                // written to the gold label instead.
                if (cDropItemInfo.tItem.i32ItemUnique == 999999)
                {
                    this._labelGold.text = MelreLix.StringUtility.ConvertStringToMoney(cDropItemInfo.i64ItemNum);
                    continue;
                }

                // iAddCount counts only cards, so it is also the index into the reusable card
                // list.
                this._AddRewardItem(cDropItemInfo, iAddCount);
                iAddCount++;
            }

            // Gold entries are not counted, so gold plus three items gives 3.
            this._dropItemCount = iAddCount;
        }
    }

    /// <summary>
    /// Hooked to the grid's onReposition so the scroll view follows each new card's layout.
    /// </summary>
    public void UpdateScrollView()
    {
        this._scrollViewRewardItem.UpdatePosition();
    }

    /// <summary>
    /// Hides the reused cards and resets the per-result counters and the gold label before new
    /// drops are added.
    /// </summary>
    private void _RemoveItemSlot()
    {
        if (this._listItemTransform.Count > 0)
        {
            for (int i = 0; i < this._listItemTransform.Count; i++)
            {
                if (this._listItemTransform[i] == null)
                    continue;

                this._listItemTransform[i].gameObject.SetActive(false);
            }
        }

        this._finishCardOpenCount = 0;
        this._itemClickCount = 0;
        this._dropItemCount = 0;
        this._rewardItemCount = 0;
        this._labelGold.text = "0";
    }

    private void _AddRewardItem(CDropItemInfo cDropItemInfo, int iAddCount)
    {
        // Remembers a pack-type drop for the random-reveal flow. If several drops are packs, the
        // last one wins.
        ITEM_INFO pItemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo(cDropItemInfo.tItem.i32ItemUnique);
        if (pItemInfo != null)
        {
            if (pItemInfo.IsItemAtb((long)eITEM_ATB.PACK))
            {
                this._PackItemInfo = pItemInfo;
            }
        }

        // Reuses the card at this index when one exists. A missing or destroyed entry falls back
        // to creating a new prefab.
        if (this._listItemTransform.Count >= iAddCount + 1)
        {
            if (this._listItemTransform[iAddCount] != null)
            {
                UIBattleRewardItem uiBattleRewardItem = this._listItemTransform[iAddCount];
                if (uiBattleRewardItem != null)
                {
                    //미리 보여 주네;;
                    uiBattleRewardItem.transform.rotation = Quaternion.identity;
                    // The card is filled, hidden and then turned 180° about Y so it starts
                    // face-down before being attached to a new wrapper.
                    uiBattleRewardItem.SetRewardItem(cDropItemInfo, true);
                    uiBattleRewardItem.gameObject.SetActive(false);

                    //다시 되돌림
                    uiBattleRewardItem.transform.localRotation = Quaternion.AngleAxis(180f, Vector3.up);
                    this._CreateRewardItem(uiBattleRewardItem);

                    this._rewardItemCount++;
                }
            }
            else
            {
                this._CreateRewardPrefab(cDropItemInfo);
            }
        }
        else
        {
            this._CreateRewardPrefab(cDropItemInfo);
        }
    }

    /// <summary>
    /// Creates a new card from its prefab, face-down and hidden, and keeps it for reuse by later
    /// results.
    /// </summary>
    private void _CreateRewardPrefab(CDropItemInfo cDropItemInfo)
    {
        GameObject itemCard = MelreLix.ResourcesUtility.CreatePrefab("Mobile/UI/Controls/BattleRewardItem2", false);
        UIBattleRewardItem uiBattleRewardItem = itemCard.GetComponent<UIBattleRewardItem>();

        if (uiBattleRewardItem != null)
        {
            uiBattleRewardItem.SetRewardItem(cDropItemInfo, true);
            uiBattleRewardItem.gameObject.SetActive(false);
            itemCard.transform.localRotation = Quaternion.AngleAxis(180f, Vector3.up);

            this._listItemTransform.Add(uiBattleRewardItem);
            this._CreateRewardItem(uiBattleRewardItem);
        }
    }

    /// <summary>
    /// Builds the clickable wrapper for one card under the reward grid. It wires the click and
    /// finish callbacks, repositions the grid, and puts the card inside the wrapper 18 units down,
    /// turned face-down.
    /// </summary>
    private void _CreateRewardItem(UIBattleRewardItem tBattleRewardItem)
    {
        GameObject go = MelreLix.ResourcesUtility.CreatePrefab("Mobile/UI/Controls/Result_Reward_Item", false);
        UIBattleResult_Reward_Item cItem = go.GetComponent<UIBattleResult_Reward_Item>();
        cItem.transform.parent = this._gridRewardItem.gameObject.transform;
        cItem.transform.localScale = Vector3.one;
        cItem.transform.localPosition = Vector3.zero;
        cItem.Init(this._EffectClick, this._CardEnd, tBattleRewardItem);
        this._listItemEffect.Add(cItem);

        // Every new card triggers an immediate grid reposition, and the grid's callback updates
        // the scroll view.
        this._gridRewardItem.onReposition = this.UpdateScrollView;
        this._gridRewardItem.repositionNow = true;
        this._gridRewardItem.Reposition();

        Transform tr = tBattleRewardItem.transform;
        tr.parent = go.transform;
        tr.localPosition = new Vector3(0f, -18f, 0f);
        tr.localScale = Vector3.one;
        tr.localRotation = Quaternion.AngleAxis(180f, Vector3.up);

        this._rewardItemCount++;
    }

    /// <summary>
    /// Handles both real clicks and automatic opens: it cancels the auto-open timer, opens and
    /// counts the card, and then schedules the next eligible card.
    /// </summary>
    private void _EffectClick(UIBattleResult_Reward_Item rewardItem)
    {
        this._cWaitClickTime.Stop();

        if (rewardItem != null)
        {
            rewardItem.CardOpen();

            TsAudioManager.Container.RequestAudioClip("UI_SFX", "DIRECTION", "CARD-OPEN", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);

            this._itemClickCount++;

            // In dungeons, opening a card while a random pack is pending starts the random-reveal
            // sequence.
            if (User.Instance.IsBattleType(eBattleRoomType.Dungeon))
            {
                if (this._IsRewardPackItem())
                {
                    this.StartItemRandom();
                }
            }
        }

        // Asks _ItemCardOpen for the next card to open, which makes one click cascade through the
        // first cards.
        this._ItemCardOpen(false);
    }

    /// <summary>
    /// Counts finished card animations. When at least SHOW_CARD have finished and more cards
    /// remain, every wrapper slides left. Example with five cards: the third finish shifts them 85
    /// over 0.5s, the fourth 170 over 0.25s, and the fifth none.
    /// </summary>
    private void _CardEnd()
    {
        this._finishCardOpenCount++;

        int rewardItemCnt = this._listItemEffect.Count;
        if (rewardItemCnt > this._finishCardOpenCount && this._finishCardOpenCount >= SHOW_CARD)
        {
            for (int i = 0; i < rewardItemCnt; ++i)
            {
                UIBattleResult_Reward_Item item = this._listItemEffect[i];

                TweenPosition tTween = item.gameObject.GetComponent<TweenPosition>();
                if (tTween == null)
                {
                    tTween = item.gameObject.AddComponent<TweenPosition>();
                }

                tTween.from = item.transform.localPosition;
                Vector3 to = item.transform.localPosition;
                to.x -= this._finishCardOpenCount == 3 ? CARD_WIDTH / 2 : CARD_WIDTH;
                tTween.to = to;
                tTween.duration = this._finishCardOpenCount == 3 ? 0.5f : 0.25f;
                // When a tween finishes, NGUI sends the "_FinishMoveCard" message to this object
                // by name, so renaming that method breaks the callback.
                tTween.eventReceiver = base.gameObject;
                tTween.callWhenFinished = "_FinishMoveCard";
                tTween.ResetToBeginning();
                tTween.PlayForward();
            }
        }
    }

    /// <summary>
    /// After a slide, the next eligible card anywhere in the row is opened after 0.1s.
    /// </summary>
    private void _FinishMoveCard()
    {
        this._ItemCardOpen(true);
    }

    /// <summary>
    /// Finds the first card whose IsCardOpen returns true. Without open, only the first SHOW_CARD
    /// cards qualify. It schedules that one card and stops looking, with a 0.4s delay (0.1s after a
    /// slide).
    /// </summary>
    private void _ItemCardOpen(bool open)
    {
        int rewardItemCnt = this._listItemEffect.Count;
        for (int i = 0; i < rewardItemCnt; ++i)
        {
            UIBattleResult_Reward_Item item = this._listItemEffect[i];
            if (item != null)
            {
                if ((item.IsCardOpen() && i <= SHOW_CARD-1) ||
                    (item.IsCardOpen() && open))
                {
                    float fTimer = open == true ? 0.1f : 0.4f;
                    StartCoroutine(this._WaitCardOpen(item, fTimer));
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Only RANDOM packs play the reveal cut-scene. MAIL and LOTTERY packs do nothing here.
    /// </summary>
    public void StartItemRandom()
    {
        if (_PackItemInfo != null)
        {
            if (_PackItemInfo.eItemPack_GetType == COMMON_Type.eITEMPACK_GETTPYE.MAIL ||
                _PackItemInfo.eItemPack_GetType == COMMON_Type.eITEMPACK_GETTPYE.LOTTERY)
            {
            }
            else if (_PackItemInfo.eItemPack_GetType == COMMON_Type.eITEMPACK_GETTPYE.RANDOM)
            {
                // The coroutine is started by name, so StartItemRandomEvent must keep that exact
                // name.
                StartCoroutine("StartItemRandomEvent");
            }
        }
    }

    /// <summary>
    /// Delays an open so cards reveal one after another and not all in the same frame.
    /// </summary>
    private IEnumerator _WaitCardOpen(UIBattleResult_Reward_Item rewardItem, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        this._EffectClick(rewardItem);
    }

    /// <summary>
    /// Waits 1.5s so the card opening plays before the cut-scene appears.
    /// </summary>
    IEnumerator StartItemRandomEvent()
    {
        yield return new WaitForSeconds(1.5f);
        ShowItemRandomEvent();
    }

    /// <summary>
    /// Opens the random-item cut-scene with the result reserved on the user. A reserved item ID of
    /// zero or below is logged and skipped.
    /// </summary>
    public void ShowItemRandomEvent()
    {
        if (User.Instance.m_ReserveItemRandomEffect._Item.i64ItemID <= 0)
        {
            Debug.LogError("ShowItemRandomEvent ItemID:" + User.Instance.m_ReserveItemRandomEffect._Item.i64ItemID);
            return;
        }

        UICutScene_ItemRandom uiItemDrictRandom = UIFormManager.Instance.OpenUIForm<UICutScene_ItemRandom>("Lobby_Direct_ItemRandom", TsLoadRequest.LoadType.None, "UI Root (2D)");
        if (null != uiItemDrictRandom)
        {
            uiItemDrictRandom.StartDirectRandom(User.Instance.m_ReserveItemRandomEffect._Item, User.Instance.m_ReserveItemRandomEffect.bSendGiftMail,
                                                User.Instance.m_ReserveItemRandomEffect.bShowDirect, User.Instance.m_ReserveItemRandomEffect.strNotify);
            uiItemDrictRandom.SetShowEffect();
        }

    }

    /// <summary>
    /// Passes the rolled item to the cards in order. The first card that accepts it stops the loop.
    /// </summary>
    public void SetFinishItemRandomEvent(ITEM _Item)
    {
        for (int i = 0; i < this._listItemTransform.Count; ++i)
        {
            if (this._listItemTransform[i] == null)
                continue;

            UIBattleRewardItem uiBattleRewardItem = this._listItemTransform[i].GetComponent<UIBattleRewardItem>();
            if (uiBattleRewardItem == null)
                continue;

            if (uiBattleRewardItem.SetFinishItemRandomEvent(this._PackItemInfo, _Item))
                break;
        }
    }

    /// <summary>
    /// True only when the recorded pack item uses the RANDOM get type. Reveal timing and dungeon
    /// card clicks use this test.
    /// </summary>
    private bool _IsRewardPackItem()
    {
        if (this._PackItemInfo != null)
        {
            if (this._PackItemInfo.eItemPack_GetType == COMMON_Type.eITEMPACK_GETTPYE.RANDOM)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Fills the "stage" parameter of the interface text with the phase number.
    /// </summary>
    public void SetRaidPhase(int phaseIndex)
    {
        string strPhase = string.Empty;

        NrTSingleton<TextParser>.Instance.ReplaceParam(ref strPhase, NrTSingleton<TableText>.Instance.GetTextByInterface("2569"),
                                "stage", phaseIndex);

        this._lbHard_Stage.text = strPhase;
    }

    public void SetRaidPoint(long thisBattlePoint, long highestBattlePoint)
    {
        // The weekly record shown is never below this battle's score. Example: 1200 this battle
        // against a stored 1000 shows 1200 on both labels.
        if (thisBattlePoint > highestBattlePoint)
        {
            highestBattlePoint = thisBattlePoint;
        }

        string strPoint = string.Empty;
        NrTSingleton<TextParser>.Instance.ReplaceParam(ref strPoint, NrTSingleton<TableText>.Instance.GetTextByInterface("2570"),
                                "num", MelreLix.StringUtility.ConvertStringToMoney(thisBattlePoint));
        this._lbHard_Point.text = strPoint;

        NrTSingleton<TextParser>.Instance.ReplaceParam(ref strPoint, NrTSingleton<TableText>.Instance.GetTextByInterface("2571"),
                                "num", MelreLix.StringUtility.ConvertStringToMoney(highestBattlePoint));
        this._lbHard_WeeklyRecord.text = strPoint;
    }

    /// <summary>
    /// Sets the guild conquest point captions and values, each formatted as "{n} Point".
    /// </summary>
    public void SetGuildConqurPoint(long i64Add, long i64Total)
    {
        this._labelTitle_RewardPoint.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1146");
        this._labelTitle_TotalPoint.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1147");

        this._labelRewardPoint.text = MelreLix.StringBuilder.StringFormat("{0} Point", i64Add);
        this._labelTotalPoint.text = MelreLix.StringBuilder.StringFormat("{0} Point", i64Total);
    }

    /// <summary>
    /// The weekly guild score goes through a parameterized interface text. The other two values are
    /// plain "{n} Point" strings.
    /// </summary>
    public void SetGuildPVPPoint(long i64Point, long i64WeeklyMyPoint, long i64WeeklyGuildPoint)
    {
        this._lbGuildPVP_GetPoint.text = MelreLix.StringBuilder.StringFormat("{0} Point", i64Point);
        this._lbGuildPVP_WeeklyMyPoint.text = MelreLix.StringBuilder.StringFormat("{0} Point", i64WeeklyMyPoint);

        string strPoint = string.Empty;
        NrTSingleton<TextParser>.Instance.ReplaceParam(ref strPoint, NrTSingleton<TableText>.Instance.GetTextByInterface("2324"),
                                "score", i64WeeklyGuildPoint);
        this._lbGuildPVP_WeeklyGuildPoint.text = strPoint;
    }

    /// <summary>
    /// Collects the hero IDs of dead, non-summon ally actors with a battle slot. Each slot number
    /// is mapped to its stored hero ID at index slot-1 for the given battle state.
    /// </summary>
    public List<long> GetDeadHeroID_List(eBattleStateType stateType)
    {
        List<long> returnValue = new List<long>();

        cl_BATTLESTATE_HERO tBattleState = User.Instance.HerosInvetory.GET_BATTLESTATE_HERO(stateType);
        List<Actor> listActor = ActorManager.Instance.GetActorList(User.Instance.MyAllyType);
        for (int i = 0; i < listActor.Count; ++i)
        {
            Actor actor = listActor[i];
            if (actor == null)
                continue;

            if (actor.PlayData.CharInfo.IsSummonType())
                continue;

            if (actor.PlayData.BattleSlot - 1 < 0)
                continue;

            if (actor.PlayData.isDie())
            {
                returnValue.Add(tBattleState.i64HeroID[actor.PlayData.BattleSlot - 1]);
            }
        }

        return returnValue;
    }

    /// <summary>
    /// Rebuilds the temple team from living heroes only and sends it to the server. Callers rely on
    /// this to replace the dead before the next repeat battle.
    /// </summary>
    public void ReloadTeamEdit_DT()
    {
        List<long> listExceptHero = this.GetDeadHeroID_List(eBattleStateType.eBattleStateType_DepravityTemple);
        List<clHeroInfo> listNewHero = new List<clHeroInfo>();
        // Scans inventory indexes 0 to 99 and skips empty entries, heroes dead in this battle or
        // in the temple, heroes wearing items the temple disables, and any hero whose position
        // type is not NORMAL.
        for (short i = 0; i < 100; i++)
        {
            clHeroInfo heroInfo = User.Instance.HerosInvetory.GetHeroInfoByIndex(i);
            if (heroInfo == null)
            {
                continue;
            }

            if (heroInfo.Kind == 0)
            {
                continue;
            }

            if (heroInfo.i64HeroID == 0)
            {
                continue;
            }

            if (listExceptHero.Contains(heroInfo.i64HeroID) == true)
                continue;

            if (User.Instance.m_NewDepravityTempleManager.IsDeadHero(heroInfo.i64HeroID) == true)
                continue;

            if (User.Instance.m_NewDepravityTempleManager.IsEquipDisableItem(heroInfo.i64HeroID))
                continue;

            if (heroInfo.GetHeroPosType() == eHEROPOSTYPE.NORMAL)
            {
                listNewHero.Add(heroInfo);
            }
        }

        // The strongest heroes come first, by temple fight power.
        if (listNewHero.Count > 1)
        {
            listNewHero.Sort(MelreLix.SortUtility.SortByHeroInfoByFightPower_DepravityTemple);
        }

        User.clBattleState_Info battleStateInfo = new User.clBattleState_Info();
        battleStateInfo.i32BattleStateType = (int)eBattleStateType.eBattleStateType_DepravityTemple;
        battleStateInfo.AddHeroID(listNewHero);
        // Only the first three hero IDs are kept. Every later entry is zeroed before the request
        // is sent.
        for (int i = 0; i < battleStateInfo.arrI64HeroID.Length; i++)
        {
            if (i < 3)
            {
                continue;
            }
            battleStateInfo.arrI64HeroID[i] = 0L;
        }

        User.Instance.Send_GS_BATTLESTATE_HERO_REQ(battleStateInfo);
    }

    /// <summary>
    /// Fills the temple panel with the cleared area and stage, the boss HP and the play time. It
    /// returns early when the current battle has no temple table entry.
    /// </summary>
    public void SetDepravityTempleClearInfo()
    {
        NrTableDepravity_Temple_Info nrTableDepravity_Temple_Info = NrTSingleton<TableDepravity_Temple_Info>.Instance.GetByBattleIndex(SpawnManager.Instance.BattleInfoIndex);
        if (nrTableDepravity_Temple_Info == null)
        {
            return;
        }

        string strClearStage = string.Empty;
        NrTSingleton<TextParser>.Instance.ReplaceParam(ref strClearStage, NrTSingleton<TableText>.Instance.GetTextByInterface("2648"), "zonenum", nrTableDepravity_Temple_Info.i16AreaID, "stage", nrTableDepravity_Temple_Info.i32StageID);
        this._lbClearStage_DT.text = strClearStage;

        long nowBossHP = 0L;
        long maxBossHP = (long)WaveManager.Instance.GetWaveBossHP(SpawnManager.Instance.BattleInfoIndex);
        bool findBoss = false;

        // A live boss in the enemy list supplies the current HP. Otherwise the temple manager's
        // stored HP is used, and a stored value of zero or below is shown as full HP.
        List<Actor> enemyList = ActorManager.Instance.GetEnemyActorList(User.Instance.MyAllyType);
        for (int i = 0; i < enemyList.Count; i++)
        {
            if (enemyList[i] == null)
            {
                continue;
            }

            if (enemyList[i].PlayData.CharInfo.IsBoss())
            {
                nowBossHP = (long)enemyList[i].PlayData.HP;
                findBoss = true;
                break;
            }
        }

        if (findBoss == false)
        {
            nowBossHP = User.Instance.m_NewDepravityTempleManager.GetBossHP(nrTableDepravity_Temple_Info.i16AreaID, nrTableDepravity_Temple_Info.i32StageID);
            if (nowBossHP <= 0)
            {
                nowBossHP = maxBossHP;
            }
        }

        this._lbBossHP_DT.text = MelreLix.StringBuilder.StringFormat("{0} / {1}", nowBossHP, maxBossHP);
        // The bar fill is current over max. Example: 3000 / 12000 gives 0.25.
        this._spBossHP_DT.fillAmount = (nowBossHP * 1f) / (maxBossHP * 1f);

        if (Battle.Instance != null)
        {
            DateTime dclDate = COMMON_Type.GetDateTimeBySeconds(Battle.Instance.PlayTimeSec);
            this._lbTime_DT.text = MelreLix.StringBuilder.StringFormat("{0}:{1}", dclDate.Minute.ToString("00"), dclDate.Second.ToString("00"));
        }
    }

    /// <summary>
    /// Starts from "-" and writes the total PVP points into the interface text's "point" parameter.
    /// </summary>
    public void SetPvpPoint(long battlePoint)
    {
        string pvpText = "-";

        NrTSingleton<TextParser>.Instance.ReplaceParam(ref pvpText, NrTSingleton<TableText>.Instance.GetTextByInterface("878"),
                                "point", battlePoint);
        this._labelTotalPoint_PVP.text = pvpText;
    }

    public void SetMedalPoint(long addMedalPoint)
    {
        this._labelMedalScore_PVP.text = MelreLix.StringBuilder.StringFormat("+{0}", addMedalPoint);
    }

    /// <summary>
    /// Writes the base win or loss points. On a win streak of two or more, it also shows the streak
    /// and its bonus.
    /// </summary>
    private void _SetPvpAddPoint()
    {
        bool isVictory = false;

        if (UIBattlePVP.Instance != null)
        {
            isVictory = UIBattlePVP.Instance.IsVictory;
        }

        this._tfWinStreak_PVP.gameObject.SetActive(false);

        string setText = string.Empty;

        if (isVictory)
        {
            setText = MelreLix.StringBuilder.StringFormat("+{0}", NrTSingleton<TableBattle_ConstantInfo>.Instance.GetValue(eBattleConstantType.PVP_VICTORY_POINT_BASE));

            int winCnt = User.Instance.Rank_BattleInfo[0].SuccessiveVictorCnt;

            // Bonus = the constant offset from PVP_VICTORY_POINT_BASE by streak minus one, capped
            // at 9, minus the base. Example: a streak of 4 reads the constant three steps past
            // BASE. The range check keeps the offset within BASE to PVP_VICTORY_POINT_9.
            if (winCnt > 1)
            {
                winCnt--;

                this._tfWinStreak_PVP.gameObject.SetActive(true);

                string pvpText = string.Empty;

                NrTSingleton<TextParser>.Instance.ReplaceParam(ref pvpText, NrTSingleton<TableText>.Instance.GetTextByInterface("883"),
                                        "winnum", User.Instance.Rank_BattleInfo[0].SuccessiveVictorCnt);
                this._labelWinStreak_PVP.text = pvpText;

                winCnt = Math.Min(winCnt, 9);

                eBattleConstantType addMedal = (eBattleConstantType)((int)eBattleConstantType.PVP_VICTORY_POINT_BASE + winCnt);
                if (addMedal >= eBattleConstantType.PVP_VICTORY_POINT_BASE &&
                   addMedal <= eBattleConstantType.PVP_VICTORY_POINT_9)
                {
                    long addWin = NrTSingleton<TableBattle_ConstantInfo>.Instance.GetValue(addMedal) -
                                    NrTSingleton<TableBattle_ConstantInfo>.Instance.GetValue(eBattleConstantType.PVP_VICTORY_POINT_BASE);

                    this._labelWinStreakPoint_PVP.text = MelreLix.StringBuilder.StringFormat("+{0}", addWin);
                }
            }
        }
        else
        {
            long point = NrTSingleton<TableBattle_ConstantInfo>.Instance.GetValue(eBattleConstantType.PVP_LOSE_POINT);

            // Loss points above zero get a "+" sign. Zero or negative values are written as they
            // are.
            if (point > 0)
            {
                setText = MelreLix.StringBuilder.StringFormat("+{0}", point);
            }
            else
            {
                setText = MelreLix.StringBuilder.StringFormat("{0}", point);
            }
        }

        this._labelRewardPoint_PVP.text = setText;
    }

    #region 길드 제작 획득량 정보

        /// <summary>
        /// Guild crafting work to display. It must be set before Open, which reads it, and Close
        /// resets it to zero.
        /// </summary>
        private long m_i64WorkLoad;

        public void SetGuildMakeItemInfo(long i64WorkLoad)
        {
            m_i64WorkLoad = i64WorkLoad;
        }
    #endregion

    /// <summary>
    /// Cancels a repeat battle still waiting on its delay, so the next battle does not start after
    /// the form closes. It also unblocks pause, destroys the reward objects and closes the item
    /// detail popup.
    /// </summary>
    public override void Close()
    {
        base.Close();

        if(this._cRepeatBattleDelay.isPlay())
        {
            this._cRepeatBattleDelay.Stop();
            User.Instance.EnableRepeatBattle(false);
        }

        m_i64WorkLoad = 0L;

        UIBattle_Pause uiPause = UIFormManager.Instance.GetUIForm<UIBattle_Pause>("Pause_Popup", "UI Root (2D)", TsLoadRequest.LoadType.None);
        if(uiPause != null)
        {
            uiPause.BlockBattlePause(false);
        }

        this._DetachRewardItem();
        UIFormManager.Instance.CloseUIForm<UIItemDetailViewManager>("Popup_ItemDetailView");
    }

    /// <summary>
    /// Multiplayer only. The disconnect runs one second later through Invoke, by method name.
    /// </summary>
    public void BattleServerQuit()
    {
        if (User.Instance.IsBattleMulti())
            Invoke("_BattleServerQuit", 1f);
    }

    /// <summary>
    /// Closes the battle socket and its check if it is connected. If the game socket is down, the
    /// game network check is flagged to update.
    /// </summary>
    private void _BattleServerQuit()
    {
        if (PROTOCOL.BaseNet_Battle.GetInstance().IsSocketConnected() == true)
        {
            NrTSingleton<PROTOCOL.Net_BattleCheck>.Instance.NetCheckSTOP();
            PROTOCOL.BaseNet_Battle.GetInstance().Quit();
        }

        if (PROTOCOL.BaseNet_Game.GetInstance().IsSocketConnected() == false)
        {
            NrTSingleton<PROTOCOL.Net_GameCheck>.Instance.IsNetCheckUpdate = true;
        }
    }

    /// <summary>
    /// Called when the form is closed from outside. Guild PVP goes back to the camp in rebattle
    /// mode. Otherwise the close is refused while cards are still revealing, and after that it acts
    /// like the town button.
    /// </summary>
    public override void CallbackClose()
	{
		if (User.Instance.IsBattleGuildPVP())
        {
            this.BtnClick_ReBattle_GuildPVP();
        }
        else
        {
            if (this._dropItemCount > 0 && _cShowBtn.isPlay() == true)
            {
                // Setting Closing to false cancels this close request while the reveal timer still
                // runs, so the cards are not destroyed mid-animation.
                this.Closing = false;
                return;
            }

            this.BtnClick_GoToTown();
        }
	}
}
