/*
 * Shows a two-sided guild battle matching screen: index 0 is the local user's guild, leader and
 * seven battle-slot heroes, and index 1 is the opponent taken from a match acknowledgement packet.
 * Open resets the screen, hides lobby panels, fills the local side and starts loading its leader
 * model; SetEnemyData fills the opponent side and loads that model. Each model finishes
 * asynchronously and sets its m_isCharLoad flag. Once both flags are set,
 * _SetCompleteMatching(true) places the models and starts a timed chain None → SocialState →
 * MoveUI → StartDelay, which UpdateForm advances by polling m_cMatchingStateWaitTime. The chain
 * ends by sending the battle start request. A character kind missing from the table closes the
 * form through _onClose.
 */
using foundation;
using Teldetec.COMMON;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIPVP_GuildBattleMatch : UIForm
{
    /// <summary>
    /// Steps of the post-load presentation. Each value maps to a handler in
    /// DyCheckMatchingStateFuns, which runs when the wait timer fires and then moves the state to
    /// the next value.
    /// </summary>
    private enum eMatchingState
    {
        eNone,
        eSocialState,
        eMoveUI,
        eStartDelay
    }

    /// <summary>
    /// eSubHeroIdx_MAX equals seven, the same slot count written as the literal 7 in
    /// clSubHeroInfo's array sizes and loops.
    /// </summary>
    private enum eSubHeroIdx
    {
        eSubHeroIdx_SUB1,
        eSubHeroIdx_SUB2,
        eSubHeroIdx_SUB3,
        eSubHeroIdx_SUB4,
        eSubHeroIdx_SUB5,
        eSubHeroIdx_SUB6,
        eSubHeroIdx_SUB7,
        eSubHeroIdx_MAX
    }

    /// <summary>
    /// Holds the widgets of one side's seven hero slots. The form creates one instance per side and
    /// binds it with that side's index.
    /// </summary>
    public class clSubHeroInfo
    {
        /// <summary>
        /// All seven-element arrays here are parallel and indexed by UI slot 0 to 6.
        /// </summary>
        private Transform[] m_tfParent = new Transform[7];

        private UILabel[] m_lbLevel = new UILabel[7];

        private UISprite[] m_spRank = new UISprite[7];

        private UISprite[] m_spSolIcon = new UISprite[7];

        private UISprite[] m_spSolIconSlot = new UISprite[7];

        private UISprite[] m_spClassMark = new UISprite[7];

        private UISprite[] m_spMemberMark = new UISprite[7];

        /// <summary>
        /// Side index cast to eMATCHING_SLOT; its value plus one is the side number used in control
        /// names.
        /// </summary>
        private eMATCHING_SLOT m_eSlot;

        /// <summary>
        /// Character kind of the side's leader, read by _SetWaitAnimation to find its table entry.
        /// InitHeroInfoData resets it to -1, so a value assigned before that call does not survive
        /// it.
        /// </summary>
        public int i32LeaderKind;

        /// <summary>
        /// Controls are bound before InitHeroInfoData runs, because the reset writes to the bound
        /// widgets.
        /// </summary>
        public void BindUIControls(UIForm form, int selectSlot)
        {
            m_eSlot = (eMATCHING_SLOT)selectSlot;
            _bindUIControls(form);
            InitHeroInfoData();
        }

        private void _bindUIControls(UIForm form)
        {
            // Names combine a 1-based side number with a 0-based slot; for side 0 and slot 3 the
            // parent is "Sol_1_3" and the level label is "Label_SolLv_1_3".
            int num = (int)(m_eSlot + 1);
            for (int i = 0; i < 7; i++)
            {
                form.BindControl(ref m_tfParent[i], MelreLix.StringBuilder.StringFormat("Sol_{0}_{1}", num, i));
                form.BindControl(ref m_lbLevel[i], MelreLix.StringBuilder.StringFormat("Label_SolLv_{0}_{1}", num, i));
                form.BindControl(ref m_spRank[i], MelreLix.StringBuilder.StringFormat("Sprite_Rank_{0}_{1}", num, i));
                form.BindControl(ref m_spSolIcon[i], MelreLix.StringBuilder.StringFormat("Sprite_SolIcn_{0}_{1}", num, i));
                form.BindControl(ref m_spSolIconSlot[i], MelreLix.StringBuilder.StringFormat("Sprite_SolIcnSlot_{0}_{1}", num, i));
                form.BindControl(ref m_spClassMark[i], MelreLix.StringBuilder.StringFormat("Sprite_Class_Mark_{0}_{1}", num, i));
                form.BindControl(ref m_spMemberMark[i], MelreLix.StringBuilder.StringFormat("Sprite_Member_{0}_{1}", num, i));
            }
        }

        /// <summary>
        /// Puts all seven slots back to the empty look: the level, class mark and member mark are
        /// hidden, and the rank, portrait and portrait frame use the empty sprite.
        /// </summary>
        public void InitHeroInfoData()
        {
            i32LeaderKind = -1;
            for (int i = 0; i < 7; i++)
            {
                m_spClassMark[i].gameObject.SetActive(false);
                m_lbLevel[i].gameObject.SetActive(false);
                m_spMemberMark[i].gameObject.SetActive(false);
                m_spRank[i].spriteName = "Win_T_Empty";
                m_spSolIcon[i].spriteName = "Win_T_Empty";
                m_spSolIconSlot[i].spriteName = "Win_T_Empty";
            }
        }

        /// <summary>
        /// A slot outside 0 to 6 or a null hero is ignored. If the hero's kind has no character
        /// table entry, the slot keeps the empty look left by InitHeroInfoData.
        /// </summary>
        public void SetSubHeroData(clHeroInfo heroInfo, int slot)
        {
            int num = slot;
            if (num < 0 || num >= 7)
            {
                return;
            }
            if (heroInfo == null)
            {
                return;
            }
            NrTableCharInfo nrTableCharInfo = NrTSingleton<TableCharInfo>.Instance.Get(heroInfo.Kind);
            if (nrTableCharInfo != null)
            {
                m_spClassMark[num].gameObject.SetActive(true);
                m_lbLevel[num].gameObject.SetActive(true);
                m_spMemberMark[num].gameObject.SetActive(true);
                // For example, level 35 gives "Lv.35", and grade 4 selects rank sprite
                // "Win_I_WorrGradeS4".
                m_lbLevel[num].text = MelreLix.StringBuilder.StringFormat("Lv.{0}", heroInfo.GetLevel());
                m_spRank[num].spriteName = MelreLix.StringBuilder.StringFormat("Win_I_WorrGradeS{0}", heroInfo.GetGrade());
                m_spSolIcon[num].spriteName = nrTableCharInfo.szPortraitpath;
                // The frame sprite comes from rarity and the class mark from the table's weapon
                // type, so two heroes of the same kind can differ only in frame.
                m_spSolIconSlot[num].spriteName = Define_Item.GetPortraitBGNameByHeroRarity(heroInfo.byRarity);
                m_spClassMark[num].spriteName = NrTSingleton<ItemManager>.Instance.GetWeaponTypeByIconName(nrTableCharInfo.eWeaponType);
            }
        }
    }

    /// <summary>
    /// Signature of the per-state handlers stored in DyCheckMatchingStateFuns.
    /// </summary>
    private delegate void UpdateMatchingStateDelegate();

    /// <summary>
    /// Dispatch table from state to handler. Init builds it, and _CheckMatchingState reads it each
    /// time the state timer fires.
    /// </summary>
    private Dictionary<eMatchingState, UpdateMatchingStateDelegate> DyCheckMatchingStateFuns;

    private UILabel m_lbLoading;

    private Transform m_goMatchingInfo;

    private Transform m_goStartMessage;

    /// <summary>
    /// All two-element arrays below are indexed by side: 0 for the local user, 1 for the opponent.
    /// </summary>
    private Transform[] m_tfGuildPVPInfo = new Transform[2];

    private UILabel[] m_lbGuildLevel = new UILabel[2];

    private UILabel[] m_lbGuildName = new UILabel[2];

    private UILabel[] m_lbGuildRankPoint = new UILabel[2];

    private UILabel[] m_lbUserLevel = new UILabel[2];

    private UILabel[] m_lbUserName = new UILabel[2];

    private UILabel[] m_lbUserTeamFightPower = new UILabel[2];

    private UISprite[] m_spMark = new UISprite[2];

    private UISprite[] m_spOutline = new UISprite[2];

    private UISprite[] m_spBackPattern = new UISprite[2];

    private clSubHeroInfo[] m_clSubHeroInfo = new clSubHeroInfo[2];

    /// <summary>
    /// Hidden positions sit off-screen at x = ±970. Shown positions sit at about ±373 on the same
    /// y; the MoveUI step tweens the panels between them.
    /// </summary>
    private Vector3[] m_v3HideUserInfoPosition = new Vector3[2];

    private Vector3[] m_v3ShowUserInfoPosition = new Vector3[2];

    /// <summary>
    /// World positions and Y rotations applied to each model when matching completes. The two
    /// angles of 130 and -130 mirror each other.
    /// </summary>
    private Vector3[] m_v3ModelPosition = new Vector3[2];

    private float[] m_f3ModelRotY = new float[2];

    /// <summary>
    /// Loaded model per side. It is null until loading starts and is destroyed on Close and before
    /// a reload of the same side.
    /// </summary>
    private GameObject[] m_go3DModel = new GameObject[2];

    /// <summary>
    /// Loader component attached to a leader model's root object by _LoadModel.
    /// </summary>
    private ActorPartLoad[] m_partLoad = new ActorPartLoad[2];

    /// <summary>
    /// Ten-second timer started when the start request is sent. When it fires, UpdateForm dismisses
    /// the platform progress dialog, or in the editor re-enables UI touch.
    /// </summary>
    private MelreLix.TimesUtility.CDelayTime _circleProgressWaitTime = new MelreLix.TimesUtility.CDelayTime();

    /// <summary>
    /// When true at completion, a notify text is shown for 2.5 seconds. It is cleared in Open and
    /// again at completion.
    /// </summary>
    private bool m_bIsReMatch;

    /// <summary>
    /// Per-side flag set by _SetFinishLoadChar. Completion needs both flags, and
    /// _CompleteDownloadCallback uses them to choose which side a downloaded mesh belongs to.
    /// </summary>
    private bool[] m_isCharLoad = new bool[2];

    /// <summary>
    /// Drives the state chain. Every handler except StartDelay sets and plays it again for the next
    /// step.
    /// </summary>
    private MelreLix.TimesUtility.CDelayTime m_cMatchingStateWaitTime = new MelreLix.TimesUtility.CDelayTime();

    private eMatchingState m_eCurMatchingState;

    private SFXEffect m_fxVS;

    private SFXEffect m_fxVS_Back;

    /// <summary>
    /// Binds the shared widgets, then each side's panel and hero slots using 1-based names such as
    /// "Label_GuildName1", and fills in the fixed positions and angles.
    /// </summary>
    public override void BindUIControls()
    {
        BindControl(ref m_lbLoading, "Label_Loading");
        BindControl(ref m_goMatchingInfo, "MatchingInfo");
        BindControl(ref m_goStartMessage, "Sprite_MainInfo_BG");
        for (int i = 0; i < 2; i++)
        {
            BindControl(ref m_tfGuildPVPInfo[i], MelreLix.StringBuilder.StringFormat("DLG_Guild_PVP_Info{0}", i + 1));
            BindControl(ref m_lbGuildLevel[i], MelreLix.StringBuilder.StringFormat("Label_GuildLevel{0}", i + 1));
            BindControl(ref m_lbGuildName[i], MelreLix.StringBuilder.StringFormat("Label_GuildName{0}", i + 1));
            BindControl(ref m_lbGuildRankPoint[i], MelreLix.StringBuilder.StringFormat("Label_GuildRankPoint{0}", i + 1));
            BindControl(ref m_lbUserLevel[i], MelreLix.StringBuilder.StringFormat("Label_UserLevel{0}", i + 1));
            BindControl(ref m_lbUserName[i], MelreLix.StringBuilder.StringFormat("Label_UserName{0}", i + 1));
            BindControl(ref m_lbUserTeamFightPower[i], MelreLix.StringBuilder.StringFormat("Label_UserTeamFightPower{0}", i + 1));
            BindControl(ref m_spMark[i], MelreLix.StringBuilder.StringFormat("Sprite_Mark{0}", i + 1));
            BindControl(ref m_spOutline[i], MelreLix.StringBuilder.StringFormat("Sprite_Outline{0}", i + 1));
            BindControl(ref m_spBackPattern[i], MelreLix.StringBuilder.StringFormat("Sprite_BackPattern{0}", i + 1));
            m_clSubHeroInfo[i] = new clSubHeroInfo();
            m_clSubHeroInfo[i].BindUIControls(this, i);
        }
        m_v3HideUserInfoPosition[0] = new Vector3(-970f, -188f, 0f);
        m_v3HideUserInfoPosition[1] = new Vector3(970f, -188f, 0f);
        m_v3ShowUserInfoPosition[0] = new Vector3(-373f, -188f, 0f);
        m_v3ShowUserInfoPosition[1] = new Vector3(372.7f, -188f, 0f);
        m_v3ModelPosition[0] = new Vector3(48.068f, 36.36f, -128.66f);
        m_v3ModelPosition[1] = new Vector3(49.36f, 36.36f, -128.66f);
        m_f3ModelRotY[0] = 130f;
        m_f3ModelRotY[1] = -130f;
    }

    /// <summary>
    /// The form registers no UI event handlers.
    /// </summary>
    public override void BindUIEvents()
    {
    }

    /// <summary>
    /// Must run before the state timer first fires, because _CheckMatchingState reads the dispatch
    /// table without a null check.
    /// </summary>
    public override void Init()
    {
        _InitCheckMatchingStateFunc();
    }

    /// <summary>
    /// Open stops the state timer and sets state None, so no handler runs until
    /// _SetCompleteMatching(true) calls the None handler directly.
    /// </summary>
    public override void Open()
    {
        base.Open();
        m_cMatchingStateWaitTime.Stop();
        m_eCurMatchingState = eMatchingState.eNone;
        LightProbeSwitcher.Instance.SwitchProbe(LightProbeSwitcher.LightProbeMapKey.eLightProbeMapKey_Char_View);
        if (User.Instance.Map_Char != null)
        {
            User.Instance.Map_Char.SetActive(true);
        }
        // Shows the loading label, hides the matching info, moves both panels to their hidden
        // positions and parks any existing model far away.
        _SetCompleteMatching(isComplete: false);
        m_bIsReMatch = false;
        m_goStartMessage.gameObject.SetActive(false);
        // Both flags are cleared so each side must finish a fresh load before completion. The
        // local side loads in SetMyData, and the opponent waits for SetEnemyData.
        for (int i = 0; i < 2; i++)
        {
            m_isCharLoad[i] = false;
        }
        UIFormManager.Instance.CloseUIForm<UILobbyUserInfo>("Lobby_UserInfo");
        UIFormManager.Instance.CloseUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
        // Hides the lobby title; _onClose shows it again when returning to the main lobby.
        UIPanelTitle title = UIFormManager.Instance.GetUIForm<UIPanelTitle>("Lobby_EquipChange_2_MainTitle2", "UI Root (2D)", TsLoadRequest.LoadType.None);
        if (title != null)
        {
            title.Hide();
        }
        NrTSingleton<UIHeroManagement_Manager>.Instance.InitManager();
        SetMyData();
        _SetEffect();
    }

    /// <summary>
    /// Stopping the progress timer first keeps UpdateForm from acting on it after the form is gone.
    /// Models are destroyed, and their slots are nulled so a later Open starts clean.
    /// </summary>
    public override void Close()
    {
        _circleProgressWaitTime.Stop();
        for (int i = 0; i < 2; i++)
        {
            if (m_go3DModel[i] != null)
            {
                UnityEngine.Object.Destroy(m_go3DModel[i]);
                m_go3DModel[i] = null;
            }
        }
        if (m_fxVS_Back != null)
        {
            m_fxVS_Back.SetActive(false);
        }
        NrTSingleton<QualityManager>.Instance.ShowEnvironmentShadow(QualityManager.eShadow.GUILD_CAMP, false);
        base.Close();
    }

    /// <summary>
    /// Runs every frame. It first handles the progress timeout, then the state chain.
    /// </summary>
    public override void UpdateForm()
    {
        if (_circleProgressWaitTime.CheckTime())
        {
            _circleProgressWaitTime.Stop();
            // On a device the platform progress dialog is dismissed; in the editor touch is
            // restored instead, which the StartDelay step had disabled.
            if (!TsPlatform.IsEditor)
            {
                TsPlatform.Operator.DismissCircleProgreesDlg();
            }
            else
            {
                UIFormManager.Instance.EnableUITouch(enable: true);
            }
        }
        _CheckMatchingState();
    }

    public override void CallbackClose()
    {
    }

    /// <summary>
    /// On the first call, each effect is created asynchronously, and its callback stores and hides
    /// it. Later calls only hide the existing effects. The VS effect is shown by the None handler
    /// and the back plane at completion.
    /// </summary>
    private void _SetEffect()
    {
        if (m_fxVS == null)
        {
            SFXEffect.BaseData baseData = EffectUtility.MakeEffectBaseData(base.gameObject, "FX_UI_VERSUS");
            m_fxVS = EffectManager.Instance.CreateEffect(baseData, _EffectVSCallback);
        }
        else
        {
            m_fxVS.SetActive(false);
        }
        if (m_fxVS_Back == null)
        {
            SFXEffect.BaseData baseData2 = EffectUtility.MakeEffectBaseData(base.gameObject, "FX_UI_VERSUSBACK_NIGHT");
            m_fxVS_Back = EffectManager.Instance.CreateEffect(baseData2, _EffectBackPlaneCallback);
        }
        else
        {
            m_fxVS_Back.SetActive(false);
        }
    }

    /// <summary>
    /// The timer is stopped before the handler runs, so the handler can arm it again with a new
    /// delay.
    /// </summary>
    private void _CheckMatchingState()
    {
        if (m_cMatchingStateWaitTime.CheckTime())
        {
            m_cMatchingStateWaitTime.Stop();
            if (DyCheckMatchingStateFuns.ContainsKey(m_eCurMatchingState))
            {
                UpdateMatchingStateDelegate updateMatchingStateDelegate = DyCheckMatchingStateFuns[m_eCurMatchingState];
                updateMatchingStateDelegate();
            }
        }
    }

    /// <summary>
    /// With isComplete false, the loading view is shown and models are hidden. With true, the
    /// matching view is shown, models are placed and the state chain starts. Panels go to their
    /// hidden positions in both cases, ready for the MoveUI tween.
    /// </summary>
    private void _SetCompleteMatching(bool isComplete)
    {
        m_lbLoading.gameObject.SetActive(!isComplete);
        m_goMatchingInfo.gameObject.SetActive(isComplete);
        for (int i = 0; i < 2; i++)
        {
            m_tfGuildPVPInfo[i].localPosition = m_v3HideUserInfoPosition[i];
            // A side can have no model yet, for example the opponent before SetEnemyData.
            if (!(m_go3DModel[i] == null))
            {
                if (isComplete)
                {
                    m_go3DModel[i].transform.position = m_v3ModelPosition[i];
                    m_go3DModel[i].transform.rotation = Quaternion.AngleAxis(m_f3ModelRotY[i], Vector3.up);
                }
                else
                {
                    // Moving the model to (10000, 10000, 10000) hides it without deactivating it.
                    m_go3DModel[i].transform.position = Vector3.one * 10000f;
                }
            }
        }
        if (!isComplete)
        {
            return;
        }
        if (m_bIsReMatch)
        {
            UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("222"), 2.5f, 0f);
        }
        m_bIsReMatch = false;
        if (m_fxVS_Back != null)
        {
            m_fxVS_Back.SetActive(true);
        }
        // Calls the None handler directly rather than waiting for the timer, because Open left the
        // timer stopped.
        _CheckMatchingStateFunc_None();
    }

    /// <summary>
    /// Crossfades the side's model into a randomly chosen clip over 0.2 seconds. Nothing happens if
    /// the slot is out of range, the model is missing or the leader kind has no table entry.
    /// </summary>
    private void _SetWaitAnimation(int slot)
    {
        if (slot < 0 || slot >= 2)
        {
            return;
        }
        if (m_go3DModel[slot] == null)
        {
            return;
        }
        NrTableCharInfo nrTableCharInfo = NrTSingleton<TableCharInfo>.Instance.Get(m_clSubHeroInfo[slot].i32LeaderKind);
        if (nrTableCharInfo == null)
        {
            return;
        }
        string text = "change_helmet1";
        // Unity's integer Random.Range excludes the upper bound, so num is -1 or 0. 0 keeps
        // "change_helmet1"; -1 picks "change_armor1" when the character has the tested attribute
        // flag, otherwise "change_armor2".
        int num = UnityEngine.Random.Range(-1, 1);
        bool hasCharAtb = nrTableCharInfo.IsCharAtb(4398046511104L);
        if (num < 0)
        {
            if (hasCharAtb)
            {
                text = "change_armor1";
            }
            else
            {
                text = "change_armor2";
            }
        }
        // Only the first Animator found under the model is driven.
        Animator componentInChildren = m_go3DModel[slot].GetComponentInChildren<Animator>();
        if (componentInChildren != null)
        {
            componentInChildren.CrossFade(text, 0.2f);
        }
    }

    /// <summary>
    /// Fills side 0 from the local user's data: guild symbol, guild level, name and rank, leader
    /// name and level, the leader model, the seven guild PVP battle-slot heroes and their summed
    /// fight power.
    /// </summary>
    private void SetMyData()
    {
        TableGuildSymbol instance = NrTSingleton<TableGuildSymbol>.Instance;
        // The symbol is applied only when the symbol table and all three side-0 sprites exist; the
        // other fields are filled regardless.
        if (instance != null && m_spMark[0] != null && m_spOutline[0] != null && m_spBackPattern[0] != null)
        {
            cl_GuildBaseInfo guildBaseInfo = User.Instance.GuildInfo.m_GuildBaseInfo;
            m_spMark[0].spriteName = instance.GetData(TableGuildSymbol.GuildSymbolType.ST_Mark, guildBaseInfo.byGuildMark);
            m_spMark[0].color = MelreLix.StringUtility.GetColorToHex(NrTSingleton<TableGuildSymbol>.Instance.GetData(TableGuildSymbol.GuildSymbolType.ST_MarkColor, guildBaseInfo.byGuildMarkColor), 255);
            m_spOutline[0].spriteName = instance.GetData(TableGuildSymbol.GuildSymbolType.ST_Outline, guildBaseInfo.byGuildOutline);
            m_spOutline[0].color = MelreLix.StringUtility.GetColorToHex(NrTSingleton<TableGuildSymbol>.Instance.GetData(TableGuildSymbol.GuildSymbolType.ST_OutlineColor, guildBaseInfo.byGuildOutlineColor), 255);
            m_spBackPattern[0].spriteName = instance.GetData(TableGuildSymbol.GuildSymbolType.ST_Pattern, guildBaseInfo.byGuildPattern);
            m_spBackPattern[0].color = MelreLix.StringUtility.GetColorToHex(NrTSingleton<TableGuildSymbol>.Instance.GetData(TableGuildSymbol.GuildSymbolType.ST_PatternColor, guildBaseInfo.byGuildPatternColor), 255);
        }
        string empty = string.Empty;
        // Interface text "1935" is a template whose "number" parameter is replaced by the guild
        // level.
        NrTSingleton<TextParser>.Instance.ReplaceParam(ref empty, NrTSingleton<TableText>.Instance.GetTextByInterface("1935"), "number", User.Instance.GuildInfo.GetGuildLevel());
        m_lbGuildLevel[0].text = empty;
        m_lbGuildName[0].text = User.Instance.GuildInfo.GetGuildName();
        // The rank shows "-" unless both the ranking and the guild contribution are positive.
        empty = "-";
        if (User.Instance.GuildInfo.GetRanking() > 0 && User.Instance.GuildInfo.GetGuildContribute() > 0)
        {
            NrTSingleton<TextParser>.Instance.ReplaceParam(ref empty, NrTSingleton<TableText>.Instance.GetTextByInterface("1936"), "rank", User.Instance.GuildInfo.GetRanking());
        }
        m_lbGuildRankPoint[0].text = empty;
        m_lbUserName[0].text = User.Instance.Name;
        m_lbUserLevel[0].text = MelreLix.StringBuilder.StringFormat("Lv.{0}", User.Instance.GetLeaderLevel());
        m_clSubHeroInfo[0].i32LeaderKind = User.Instance.GetLeaderKind();
        clCHAR_EQUIPITEM_DATA equipData = User.Instance.ItemInventory.GetHeroEquipItemDataByHeroID(User.Instance.GetLeaderHeroID());
        // If the leader kind has no character table entry, the form closes and returns to the
        // lobby.
        bool flag = _LoadModel(User.Instance.GetLeaderKind(), equipData, 0, isShowCap: true, isShowDress: true);
        if (!flag)
        {
            _onClose();
        }
        int num = 0;
        m_clSubHeroInfo[0].InitHeroInfoData();
        NrTableCharInfo nrTableCharInfo = null;
        // One pooled hero object is reused for all seven slots. Init clears it before each fetch,
        // and it goes back to the pool after the loop.
        clHeroInfo clHeroInfo = Core.Memory.ObjectPools.Acquire<clHeroInfo>();
        for (byte b = 0; b < 7; b = (byte)(b + 1))
        {
            clHeroInfo.Init();
            // Battle slots are 1-based while UI slots are 0-based, so battle slot 1 fills UI slot
            // 0.
            User.Instance.HerosInvetory.GetHeroInfoByBattleSlot(eBattleStateType.eBattleStateType_GuildPVPBattle, (byte)(b + 1), ref clHeroInfo);
            nrTableCharInfo = NrTSingleton<TableCharInfo>.Instance.Get(clHeroInfo.Kind);
            if (nrTableCharInfo != null)
            {
                m_clSubHeroInfo[0].SetSubHeroData(clHeroInfo, b);
                // Only heroes with a table entry add to the total. For example, powers 1200, 900
                // and 1500 sum to 3600, which is money-formatted into template "1931".
                num += clHeroInfo.i32FightPower;
            }
        }
        Core.Memory.ObjectPools.Release(clHeroInfo);
        string empty2 = string.Empty;
        NrTSingleton<TextParser>.Instance.ReplaceParam(ref empty2, NrTSingleton<TableText>.Instance.GetTextByInterface("1931"), "number", MelreLix.StringUtility.ConvertStringToMoney(num));
        m_lbUserTeamFightPower[0].text = empty2;
    }

    /// <summary>
    /// Fills side 1 from the match acknowledgement. The model uses _Hero_Leader's kind, while the
    /// level label and i32LeaderKind use the first AI hero entry. If the model cannot load, the
    /// form closes and the level and hero slots stay unset.
    /// </summary>
    public void SetEnemyData(GS_GUILD_PVP_MATCH_GET_ACK enemyData)
    {
        GUILD_RANK_SCORES_DATA_INFO rankInfo = enemyData.RANK_GUILD_BATTLEDATA_INFO;
        AI_HERO_DATA enemyHeroData = enemyData.PvP_AI_ENEMY_HERO_DATA;
        TableGuildSymbol instance = NrTSingleton<TableGuildSymbol>.Instance;
        if (instance != null && m_spMark[1] != null && m_spOutline[1] != null && m_spBackPattern[1] != null)
        {
            m_spMark[1].spriteName = instance.GetData(TableGuildSymbol.GuildSymbolType.ST_Mark, enemyData.byGuildMark);
            m_spMark[1].color = MelreLix.StringUtility.GetColorToHex(NrTSingleton<TableGuildSymbol>.Instance.GetData(TableGuildSymbol.GuildSymbolType.ST_MarkColor, enemyData.byGuildMarkColor), 255);
            m_spOutline[1].spriteName = instance.GetData(TableGuildSymbol.GuildSymbolType.ST_Outline, enemyData.byGuildOutline);
            m_spOutline[1].color = MelreLix.StringUtility.GetColorToHex(NrTSingleton<TableGuildSymbol>.Instance.GetData(TableGuildSymbol.GuildSymbolType.ST_OutlineColor, enemyData.byGuildOutlineColor), 255);
            m_spBackPattern[1].spriteName = instance.GetData(TableGuildSymbol.GuildSymbolType.ST_Pattern, enemyData.byGuildPattern);
            m_spBackPattern[1].color = MelreLix.StringUtility.GetColorToHex(NrTSingleton<TableGuildSymbol>.Instance.GetData(TableGuildSymbol.GuildSymbolType.ST_PatternColor, enemyData.byGuildPatternColor), 255);
        }
        string empty = string.Empty;
        NrTSingleton<TextParser>.Instance.ReplaceParam(ref empty, NrTSingleton<TableText>.Instance.GetTextByInterface("1935"), "number", enemyData.byGuildLevel);
        m_lbGuildLevel[1].text = empty;
        // Guild and user names arrive as packet data and are converted with TKMarshal.NEWString.
        m_lbGuildName[1].text = TKMarshal.NEWString(rankInfo.GuildName);
        // The same string variable is reused. The opponent's rank is always formatted, with no "-"
        // fallback.
        NrTSingleton<TextParser>.Instance.ReplaceParam(ref empty, NrTSingleton<TableText>.Instance.GetTextByInterface("1936"), "rank", rankInfo.Rank);
        m_lbGuildRankPoint[1].text = empty;
        m_lbUserName[1].text = TKMarshal.NEWString(enemyData.name);
        int num = 0;
        m_clSubHeroInfo[1].InitHeroInfoData();
        // Assigned after InitHeroInfoData, so the value survives for _SetWaitAnimation.
        m_clSubHeroInfo[1].i32LeaderKind = enemyHeroData._Hero[0].Kind;
        bool flag = _LoadModel(enemyData._Hero_Leader.Kind, enemyData._HeroEquipItemData_Leader, 1, enemyData.IsShowCostumCap, enemyData.IsShowCostumDress);
        if (!flag)
        {
            _onClose();
            return;
        }
        m_lbUserLevel[1].text = MelreLix.StringBuilder.StringFormat("Lv.{0}", enemyHeroData._Hero[0].GetLevel());
        // Null hero entries are skipped. Index b maps straight to UI slot b, with no battle-slot
        // offset.
        for (byte b = 0; b < 7; b = (byte)(b + 1))
        {
            if (enemyHeroData._Hero[b] != null)
            {
                num += enemyHeroData._Hero[b].i32FightPower;
                m_clSubHeroInfo[1].SetSubHeroData(enemyHeroData._Hero[b], b);
            }
        }
        string empty2 = string.Empty;
        NrTSingleton<TextParser>.Instance.ReplaceParam(ref empty2, NrTSingleton<TableText>.Instance.GetTextByInterface("1931"), "number", MelreLix.StringUtility.ConvertStringToMoney(num));
        m_lbUserTeamFightPower[1].text = empty2;
    }

    /// <summary>
    /// Applies guild mark, outline and pattern sprites, each with its colour at alpha 255, to the
    /// side given by index. It returns early if the symbol table or any of the three sprite arrays
    /// is null.
    /// </summary>
    private void SetGuildSymbol(int index, byte byGuildMark, byte byGuildMarkColor, byte byGuildOutline, byte byGuildOutlineColor, byte byGuildPattern, byte byGuildPatternColor)
    {
        TableGuildSymbol instance = NrTSingleton<TableGuildSymbol>.Instance;
        if (instance == null)
        {
            return;
        }
        if (m_spMark == null || m_spOutline == null || m_spBackPattern == null)
        {
            return;
        }
        m_spMark[index].spriteName = instance.GetData(TableGuildSymbol.GuildSymbolType.ST_Mark, byGuildMark);
        m_spMark[index].color = MelreLix.StringUtility.GetColorToHex(NrTSingleton<TableGuildSymbol>.Instance.GetData(TableGuildSymbol.GuildSymbolType.ST_MarkColor, byGuildMarkColor), 255);
        m_spOutline[index].spriteName = instance.GetData(TableGuildSymbol.GuildSymbolType.ST_Outline, byGuildOutline);
        m_spOutline[index].color = MelreLix.StringUtility.GetColorToHex(NrTSingleton<TableGuildSymbol>.Instance.GetData(TableGuildSymbol.GuildSymbolType.ST_OutlineColor, byGuildOutlineColor), 255);
        m_spBackPattern[index].spriteName = instance.GetData(TableGuildSymbol.GuildSymbolType.ST_Pattern, byGuildPattern);
        m_spBackPattern[index].color = MelreLix.StringUtility.GetColorToHex(NrTSingleton<TableGuildSymbol>.Instance.GetData(TableGuildSymbol.GuildSymbolType.ST_PatternColor, byGuildPatternColor), 255);
    }

    /// <summary>
    /// Replaces the model for one side and returns false only when the kind has no character table
    /// entry. Leader kinds are built through ActorPartLoad; other kinds are downloaded as an asset
    /// bundle.
    /// </summary>
    private bool _LoadModel(int kind, clCHAR_EQUIPITEM_DATA equipData, int selectEnemy, bool isShowCap, bool isShowDress)
    {
        if (m_go3DModel[selectEnemy] != null)
        {
            UnityEngine.Object.Destroy(m_go3DModel[selectEnemy]);
            m_go3DModel[selectEnemy] = null;
        }
        NrTableCharInfo nrTableCharInfo = NrTSingleton<TableCharInfo>.Instance.Get(kind);
        if (nrTableCharInfo == null)
        {
            UnityEngine.Debug.LogError($"### UIPVP_GuildBattleMatch._LoadModel charinfo(kind : {kind}) for is null!!");
            return false;
        }
        bool flag = true;
        bool isLeader = nrTableCharInfo.IsLeader();
        if (isLeader)
        {
            m_go3DModel[selectEnemy] = new GameObject();
            m_partLoad[selectEnemy] = m_go3DModel[selectEnemy].AddComponent<ActorPartLoad>();
            // The lambda captures selectEnemy so the load callback reaches the right side's
            // _SetFinishLoadChar.
            m_partLoad[selectEnemy].OnCallback += delegate(GameObject root, object obj)
            {
                _PartLoadCallBack(root, selectEnemy);
            };
            // A pooled copy of the equipment data is filled only when equipData is non-null and is
            // returned to the pool right after LoadLobbyChar returns.
            clCHAR_EQUIPITEM_DATA clCHAR_EQUIPITEM_DATA = Core.Memory.ObjectPools.Acquire<clCHAR_EQUIPITEM_DATA>();
            if (equipData != null)
            {
                clCHAR_EQUIPITEM_DATA.Set(equipData);
            }
            bool isSelectHero = false;
            // Only the local side (0) is loaded with isSelectHero true.
            if (selectEnemy == 0)
            {
                isSelectHero = true;
            }
            m_partLoad[selectEnemy].LoadLobbyChar(kind, true, isSelectHero, isShowCap, isShowDress, clCHAR_EQUIPITEM_DATA);
            Core.Memory.ObjectPools.Release(clCHAR_EQUIPITEM_DATA);
        }
        else
        {
            // The download request carries no side index; the side is decided when the bundle
            // arrives.
            flag = _LoadMeshModel(kind);
        }
        return flag;
    }

    /// <summary>
    /// The root passed by the loader is not used; the stored model for the side is finished
    /// instead.
    /// </summary>
    private void _PartLoadCallBack(GameObject rootPart, int selectEnemy)
    {
        _SetFinishLoadChar(m_go3DModel[selectEnemy], selectEnemy);
    }

    /// <summary>
    /// Builds the bundle path as the model path plus "_mobile", the platform suffix and
    /// ".assetbundle", then queues a download whose callback instantiates the object. Once the
    /// table lookup succeeds it returns true, before the download completes.
    /// </summary>
    private bool _LoadMeshModel(int kind)
    {
        NrTableCharInfo nrTableCharInfo = NrTSingleton<TableCharInfo>.Instance.Get(kind);
        if (nrTableCharInfo == null)
        {
            UnityEngine.Debug.LogError($"### UIPVP_GuildBattleMatch._LoadMeshModel charinfo(kind : {kind}) for is null!!");
            return false;
        }
        string text = nrTableCharInfo.szModelpath;
        text = MelreLix.StringBuilder.StringFormat("{0}_mobile{1}.assetbundle", text, TsPlatform.GetPlatformfixByLeader());
        TsBundle.WWWItem downloadItem = TsBundle.Holder.TryGetOrCreateBundle(text, TsBundle.Option.defaultStackName);
        downloadItem.SetCallback(_CompleteDownloadCallback, null);
        downloadItem.SetItemType(TsBundle.ItemType.GAMEOBJECT);
        TsImmortal.bundleService.RequestDownloadCoroutine(downloadItem, TsBundle.DownGroup.Default, true);
        return true;
    }

    /// <summary>
    /// If the bundle cannot be accessed or instantiation yields null, no load flag is set, so
    /// completion is not reached through this path.
    /// </summary>
    private void _CompleteDownloadCallback(TsBundle.IDownloadedItem wItem, object obj)
    {
        if (!wItem.canAccessAssetBundle)
        {
            return;
        }
        GameObject gameObject = UnityEngine.Object.Instantiate(wItem.mainAsset) as GameObject;
        if (!(gameObject == null))
        {
            // The model goes to the first side whose load flag is unset and whose model slot is
            // empty. A leader side is skipped because its GameObject is created at request time.
            for (int i = 0; i < 2; i++)
            {
                if (!m_isCharLoad[i] && m_go3DModel[i] == null)
                {
                    m_go3DModel[i] = gameObject;
                    _SetFinishLoadChar(gameObject, i);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Parks the model out of view, adjusts fake shadow height and shaders, and marks the side
    /// loaded. Only when both flags are set does matching complete; the first side to finish just
    /// waits.
    /// </summary>
    private void _SetFinishLoadChar(GameObject model, int selectEnemy)
    {
        model.transform.position = Vector3.one * 10000f;
        FakeShadowMesh[] componentsInChildren = model.GetComponentsInChildren<FakeShadowMesh>();
        for (int num = 0; num < componentsInChildren.Length; num++)
        {
            componentsInChildren[num].SetShadowHeightOffset(0.01f);
        }
        if (TsPlatform.IsEditor)
        {
            // The editor-only shader setup is applied before the hero-management shader
            // properties.
            MelreLix.ShaderUtility.SetShaderSetting<Renderer>(model);
        }
        MelreLix.ShaderUtility.SetShaderProperty_InHeroManagement(model);
        m_isCharLoad[selectEnemy] = true;
        bool flag = true;
        for (int i = 0; i < 2; i++)
        {
            if (!m_isCharLoad[i])
            {
                flag = false;
                break;
            }
        }
        if (flag)
        {
            _SetCompleteMatching(isComplete: true);
        }
    }

    /// <summary>
    /// Reparents the VS effect under the form's object with unit scale at the origin, stores it and
    /// hides it until the None step.
    /// </summary>
    private void _EffectVSCallback(SFXEffect sfxEffect)
    {
        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.localScale = Vector3.one;
        sfxEffect.transform.localPosition = Vector3.zero;
        m_fxVS = sfxEffect;
        m_fxVS.SetActive(false);
    }

    /// <summary>
    /// The back-plane effect is stored and hidden the same way, but placed at a fixed local offset,
    /// and is shown when matching completes.
    /// </summary>
    private void _EffectBackPlaneCallback(SFXEffect sfxEffect)
    {
        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.localScale = Vector3.one;
        sfxEffect.transform.localPosition = new Vector3(17531f, 13763f, -45778f);
        m_fxVS_Back = sfxEffect;
        m_fxVS_Back.SetActive(false);
    }

    /// <summary>
    /// Restores the default light probe, camera, field of view and fog that this screen changed.
    /// With backToMain true it also reopens the lobby user info and shows the title hidden in Open,
    /// then closes the form.
    /// </summary>
    public void _onClose(bool backToMain = true)
    {
        LightProbeSwitcher.Instance.SwitchDefaultProbe();
        NrTSingleton<ViewUIManager>.Instance.SetEnable_Camera(false);
        if (UILobby.Instance != null)
        {
            UILobby.Instance.SetMainCamera(true);
        }
        NrTSingleton<ViewUIManager>.Instance.InitFOV();
        RenderSettings.fog = true;
        if (backToMain)
        {
            UILobbyUserInfo lobbyUserInfo = UIFormManager.Instance.OpenUIForm<UILobbyUserInfo>("Lobby_UserInfo", TsLoadRequest.LoadType.None, "UI Root (2D)");
            if (lobbyUserInfo != null)
            {
                lobbyUserInfo.SetActionPower(eACTIONPOWER_TYPE.PVP, false);
            }
            UIPanelTitle uIForm = UIFormManager.Instance.GetUIForm<UIPanelTitle>("Lobby_EquipChange_2_MainTitle2", "UI Root (2D)", TsLoadRequest.LoadType.None);
            if (uIForm != null)
            {
                uIForm.Show();
            }
        }
        Close();
    }

    /// <summary>
    /// Each handler sets the next state and, except the last, arms the timer, so completion to
    /// start request takes 0.5 + 1 + 1 = 2.5 seconds.
    /// </summary>
    private void _InitCheckMatchingStateFunc()
    {
        DyCheckMatchingStateFuns = new Dictionary<eMatchingState, UpdateMatchingStateDelegate>();
        DyCheckMatchingStateFuns.Add(eMatchingState.eNone, _CheckMatchingStateFunc_None);
        DyCheckMatchingStateFuns.Add(eMatchingState.eSocialState, _CheckMatchingStateFunc_SocialState);
        DyCheckMatchingStateFuns.Add(eMatchingState.eMoveUI, _CheckMatchingStateFunc_MoveUI);
        DyCheckMatchingStateFuns.Add(eMatchingState.eStartDelay, _CheckMatchingStateFunc_StartDelay);
    }

    /// <summary>
    /// Shows the VS effect and plays its sound, then waits 0.5 seconds before SocialState. If the
    /// effect has not finished creating, the step proceeds without it.
    /// </summary>
    private void _CheckMatchingStateFunc_None()
    {
        if (m_fxVS != null)
        {
            m_fxVS.gameObject.SetActive(true);
            TsAudioManager.Container.RequestAudioClip("UI_SFX", "BATTLE", "VERSUS", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
        }
        m_eCurMatchingState = eMatchingState.eSocialState;
        m_cMatchingStateWaitTime.Set(0.5f);
        m_cMatchingStateWaitTime.Play();
    }

    /// <summary>
    /// Starts a wait animation on both models, then waits 1 second before MoveUI.
    /// </summary>
    private void _CheckMatchingStateFunc_SocialState()
    {
        for (int i = 0; i < 2; i++)
        {
            _SetWaitAnimation(i);
        }
        m_eCurMatchingState = eMatchingState.eMoveUI;
        m_cMatchingStateWaitTime.Set(1f);
        m_cMatchingStateWaitTime.Play();
    }

    /// <summary>
    /// Slides both info panels from their hidden to their shown positions over 0.2 seconds with
    /// ease-out, then waits 1 second before StartDelay.
    /// </summary>
    private void _CheckMatchingStateFunc_MoveUI()
    {
        for (int i = 0; i < 2; i++)
        {
            TweenPosition tweenPosition = TweenPosition.Begin(m_tfGuildPVPInfo[i].gameObject, 0.2f, m_v3ShowUserInfoPosition[i]);
            tweenPosition.method = UITweener.Method.EaseOut;
        }
        m_eCurMatchingState = eMatchingState.eStartDelay;
        m_cMatchingStateWaitTime.Set(1f);
        m_cMatchingStateWaitTime.Play();
    }

    /// <summary>
    /// Final step: shows the start message, blocks touch, starts the 10-second progress timeout and
    /// sends the start request. The state timer is not armed again, so the chain stops here.
    /// </summary>
    private void _CheckMatchingStateFunc_StartDelay()
    {
        m_goStartMessage.gameObject.SetActive(true);
        UIFormManager.Instance.EnableUITouch(enable: false);
        _circleProgressWaitTime.Set(10f);
        _circleProgressWaitTime.Play();
        GS_GUILD_BATTLE_START_REQ gS_GUILD_BATTLE_START_REQ = Core.Memory.ObjectPools.Acquire<GS_GUILD_BATTLE_START_REQ>();
        gS_GUILD_BATTLE_START_REQ.i32GuildBattleType = 1;
        gS_GUILD_BATTLE_START_REQ.GuildID = User.Instance.GuildInfo.GetGuildID();
        // The client's current local time is sent as DateTime ticks.
        gS_GUILD_BATTLE_START_REQ.ClientNowTimeTick = DateTime.Now.Ticks;
        gS_GUILD_BATTLE_START_REQ.BattleIndex = 2001;
        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_GUILD_BATTLE_START_REQ, gS_GUILD_BATTLE_START_REQ);
        // The pooled request object goes back to the pool right after SendObject returns.
        Core.Memory.ObjectPools.Release(gS_GUILD_BATTLE_START_REQ);
    }
}
