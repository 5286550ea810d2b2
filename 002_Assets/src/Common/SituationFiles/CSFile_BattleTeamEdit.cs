/*
 * Drives the battle team-edit screen. It places the player's heroes as 3D models on up to ten
 * floor surfaces, lets the player pick, swap and clear slots, and sends each changed lineup to the
 * game server before starting PVE, PVP, raid, defense, guild or temple battles. An InitTeamEdit*
 * entry point sets _eBattleType and the map fields; InitSurface binds the surfaces from the edit
 * map, Load3DModeling fills them from the hero inventory, Init3DCamera moves the view, and
 * SetTeamEditState picks which anchors show. Slot clicks flow through SelectSlotToClick, and
 * lineup edits go out as battle-state requests. Raid parties keep four parallel entries of member
 * data, ready flags and matching widgets, where member i owns surfaces 2(i+1) and 2(i+1)+1.
 * UpdateForm polls three timers every frame: per-slot animation delays, the one-second
 * start-button lock and the matching countdown.
 */
using Teldetec.COMMON;
using UnityEngine;
using foundation;
using System;
using System.Collections;
using MelreLix;
using PROTOCOL;
using PROTOCOL.GAME;
using Core.Memory;
using InHouse.Framework;

/// <summary>
/// Form-level state is shared by every entry point, so each Init* call must set _eBattleType before
/// InitSurface, Load3DModeling or GetBattleMaxHeroCount run. Those methods read it to pick slot
/// counts and position tables, and most button handlers branch on it again later.
/// </summary>
public class UIBattleTeamEdit : UIForm
{
    /// <summary>
    /// Panel states of the form. SetAnchorsActiveState switches on this value to decide which
    /// anchors are visible, and SetTeamEditStateFromBackButton switches on it to decide where the
    /// back button leads.
    /// </summary>
    public enum eStateTeamEditPanel
    {
        eMain,
        eHeroAllocate,
        eHeroDetailInfo,
        eItemEquip,
        eEventRaid,
        eHeroTeamBattle,
        eDepravityTemple,
        eGuildSuppression,
        eGuildRaid,
        eGuildPVP
    }
    /// <summary>
    /// Values 1 to 6 are one-based slot numbers and eNone (0) means no slot is focused. Callers
    /// subtract 1 to index _Surface, so eMember2 refers to _Surface[1].
    /// </summary>
    public enum eCameraPosBySelectedSlot
    {
        eNone = 0,
        eMember1 = 1,
        eMember2 = 2,
        eMember3 = 3,
        eMember4 = 4,
        eMember5 = 5,
        eMember6 = 6,
        /// <summary>
        /// eMax aliases eMember4, which is 4. Loops bounded by eMax visit slots 0 to 3, and Init's
        /// bound of eMax + 6 creates ten attribute widgets.
        /// </summary>
        eMax = eMember4,
    }

    /// <summary>
    /// Chooses the label, click handler and collider state that SetStartButton gives the start
    /// button.
    /// </summary>
    public enum eStartButtonState
    {
        eStartBattle,
        eCancelMacthing,
        eGuildWarMatching
    }

    /// <summary>
    /// Records which list the detail panel was opened from, so the back button can return to the
    /// same list.
    /// </summary>
    public enum eDetailInfoState
    {
        eHeroList,
        eItemList,
    }

    /// <summary>
    /// Set by the Init paths and read on back navigation and in StartBattle: eReBattle reloads the
    /// stage or returns to stage select, while eUIBattleStage may reopen the stage entry and the
    /// lobby.
    /// </summary>
    public enum eEnterPath
    {
        eUIBattleStage,
        eReBattle,
        eNextBattle,
    }

    /// <summary>
    /// eOne and ePartyMaker share the value 0, so the first party entry belongs to the party maker.
    /// </summary>
    public enum eMatchingUser
    {
        eOne = 0,
        ePartyMaker = 0,
        eTwo = 1,
        eThree = 2,
        eFour = 3,
        eMax = 4,
    }

    /// <summary>
    /// Tween length in seconds, used by every panel slide and camera tween in this form.
    /// </summary>
    private const float TWEENER_DURATION = 0.5f;

    // battle info.
    private bool _bPlayButtonActiveState;
    /// <summary>
    /// Map key fields filled by InitMapInfo. They are copied into SpawnManager before each battle
    /// request and are reused when an Init call passes negative values.
    /// </summary>
    private int _iScenarioID;
    private int _iBattleMapID;
    private int _iFloor;
    private short _iDifficultLevel;
    /// <summary>
    /// Stops a second create-battle request or a second stage move from repeated presses. Open
    /// resets it to false each time the form is shown.
    /// </summary>
    private bool m_bSendCreateBattle;

    /// <summary>
    /// Default type until an Init call overwrites it. Almost every branch in this form keys off
    /// this value.
    /// </summary>
    private eBattleRoomType _eBattleType = eBattleRoomType.EVENT_STAGE;

    // selected panel state.
    public eStateTeamEditPanel _eStateTeamEditPanel;
    /// <summary>
    /// Remembers whether the detail panel came from the hero list or the item list, so the back
    /// button returns to the matching panel.
    /// </summary>
    private eDetailInfoState _eDetailInfoState;
    /// <summary>
    /// The soldier card selected last. Equip handlers prefer its serial over _selectedSerialNumber.
    /// </summary>
    private UISoldierCard _selectedSoldierCard;
    /// <summary>
    /// Serial of the hero chosen last, by card or by slot. Zero means none, and the equip handlers
    /// then exit without doing anything.
    /// </summary>
    private long _selectedSerialNumber;
    /// <summary>
    /// Optional extra surfaces that SetSurfaceColiderBox toggles together with the slot surfaces.
    /// They are skipped while null.
    /// </summary>
    private UIDragDropSoldierCardSurface_TeamEdit _CancelTouchTeamEditSurface2D;
    private UIDragDropSoldierCardSurface_TeamEdit _CancelTouchTeamEditSurface3D;

    // surface obj array.
    private UIDragDropSoldierCardSurface_TeamEdit[] _Surface = new UIDragDropSoldierCardSurface_TeamEdit[10];

    // surface postion data array.
    private Vector3[] _vecAttributePos = new Vector3[10] 
    {
        new Vector3(-380f, 220f, 0f),
        new Vector3(-377f, -180f, 0f),
        new Vector3(-74.51f, -180f, 0f),
        new Vector3(255f, -121f, 0f),
        new Vector3(429f, -121f, 0f),
        new Vector3(336f, 181f, 0f),
        new Vector3(512.6f, 181f, 0f),
        new Vector3(0, 0, 0),
        new Vector3(0, 0, 0),
        new Vector3(0, 0, 0),
    };

    /// <summary>
    /// UI positions of the hero attribute widgets in a multi-player raid. SetCharacterAttribute
    /// reads entry slot + 1, so slot 0 is placed at (10, -225) and slot 1 at (215, -185).
    /// </summary>
    private Vector3[] _vecAttributePosMulti = new Vector3[10]
    {
        new Vector3(0f, 0f, 0f), 
        new Vector3(10f, -225f, 0f),
        new Vector3(215f, -185f, 0f),
        new Vector3(-483.2f, 144f, 0f),
        new Vector3(-331.7f, 144f, 0f),
        new Vector3(336f, 181f, 0f),
        new Vector3(512.6f, 181f, 0f),
        new Vector3(0f, 0f, 0f),
        new Vector3(0f, 0f, 0f),
        new Vector3(0f, 0f, 0f),
    };
    /// <summary>
    /// Attribute widget positions for a solo raid, also read at slot + 1. Slot 0 gets (-158, -145)
    /// and slot 1 gets (177.03, -145).
    /// </summary>
    private Vector3[] _vecAttributePosRaid = new Vector3[10]
    {
        new Vector3(0f, 0f, 0f), 
        new Vector3(-158f, -145f, 0f),
        new Vector3(177.03f, -145f, 0f),
        new Vector3(0f, 0f, 0f),
        new Vector3(0f, 0f, 0f),
        new Vector3(0f, 0f, 0f),
        new Vector3(0f, 0f, 0f),
        new Vector3(0f, 0f, 0f),
        new Vector3(0f, 0f, 0f),
        new Vector3(0f, 0f, 0f),
    };
    /// <summary>
    /// Attribute widget positions for the seven-slot temple and guild defence layouts. Unlike the
    /// other tables it is indexed by the slot itself, so slot 0 uses (-500, -157).
    /// </summary>
    private Vector3[] _vecAttributePos_7Slot = new Vector3[10] 
    {
        new Vector3(-500, -157, 0),
        new Vector3(-279f, -110f, 0f),
        new Vector3(-112f, -110f, 0f),
        new Vector3(55f, -110f, 0f),
        new Vector3(222f, -110f, 0f),
        new Vector3(389, -110, 0f),
        new Vector3(556f, -110f, 0f),
        new Vector3(0, 0, 0),
        new Vector3(0, 0, 0),
        new Vector3(0, 0, 0),
    };

    /// <summary>
    /// Attribute widget scale, read at slot + 1. The table has nine entries, so
    /// SetCharacterAttribute applies it only to slots 0 to 7; slot 0 gets 1.0 and slot 2 gets 0.8.
    /// </summary>
    private Vector3[] _vecAttributeScale = new Vector3[9] 
    {
        new Vector3(1.0f, 1.0f, 1.0f),
        new Vector3(1.0f, 1.0f, 1.0f),
        new Vector3(1.0f, 1.0f, 1.0f),
        new Vector3(0.8f, 0.8f, 0.8f),
        new Vector3(0.8f, 0.8f, 0.8f),
        new Vector3(0.8f, 0.8f, 0.8f),
        new Vector3(0.8f, 0.8f, 0.8f),
        new Vector3(0.8f, 0.8f, 0.8f),
        new Vector3(0.8f, 0.8f, 0.8f),
    };

    /// <summary>
    /// World positions for the default four-slot layout. InitSurface copies only x and z from each
    /// entry and keeps the surface's own y.
    /// </summary>
    private Vector3[] _vecSurfacePos = new Vector3[10] 
    {
        new Vector3(92.653f, 36.121f, 89.11f),
        new Vector3(94.5f, 36.121f, 89.11f),
        new Vector3(96.851f, 36.121f, 91.30f),
        new Vector3(98.537f, 36.121f, 91.30f),
        new Vector3(0, 0, 0),
        new Vector3(0, 0, 0),
        new Vector3(0, 0, 0),
        new Vector3(0, 0, 0),
        new Vector3(0, 0, 0),
        new Vector3(0, 0, 0)
    };

    /// <summary>
    /// Ten world positions for a multi-player raid. Consecutive pairs hold the two heroes of the
    /// local player (0 and 1) and of each party member (2 and 3, 4 and 5, and so on).
    /// </summary>
    private Vector3[] _vecSurfacePosMulti = new Vector3[10] 
    {
        new Vector3(94.92f, 36.121f, 87.65f),
        new Vector3(97.08f, 36.121f, 87.65f),
        new Vector3(90.03f, 36.121f, 89.39f),
        new Vector3(92.02f, 36.121f, 89.39f),
        new Vector3(93.41f, 36.121f, 92.55f),
        new Vector3(95.50f, 36.121f, 92.55f),
        new Vector3(98.39f, 36.121f, 91.83f),
        new Vector3(100.47f, 36.121f, 91.83f),
        new Vector3(100.92f, 36.121f, 88.77f),
        new Vector3(103.02f, 36.121f, 88.77f),
    };

    /// <summary>
    /// Solo raid layout, in which only the first two surfaces get real positions.
    /// </summary>
    private Vector3[] _vecSurfacePosRaid = new Vector3[10] 
    {
        new Vector3(93.86f, 36.121f, 89.74f),
        new Vector3(96.11f, 36.121f, 89.74f),
        new Vector3(0, 0, 0),
        new Vector3(0, 0, 0),
        new Vector3(0, 0, 0),
        new Vector3(0, 0, 0),
        new Vector3(0, 0, 0),
        new Vector3(0, 0, 0),
        new Vector3(0, 0, 0),
        new Vector3(0, 0, 0)
    };

    /// <summary>
    /// World positions for the seven-slot layout used by the temple and guild defence battle types.
    /// </summary>
    private Vector3[] _vecSurfacePos_7Slot = new Vector3[10] 
    {
        new Vector3(91.64f, 36.121f, 89.67f),
        new Vector3(92.46f, 36.121f, 92.00f),
        new Vector3(93.77f, 36.121f, 92.00f),
        new Vector3(95.46f, 36.121f, 92.00f),
        new Vector3(96.97f, 36.121f, 92.00f),
        new Vector3(98.47f, 36.121f, 92.00f),
        new Vector3(99.98f, 36.121f, 92.00f),
        new Vector3(130.7f, 36.121f, 154.5f),
        new Vector3(0, 0, 0),
        new Vector3(0, 0, 0)
    };

    // 효과 위치
    private Vector3[] _vecTeamEffect = new Vector3[10] 
    {
        new Vector3(94.11f, 36.121f, 88.45f),
        new Vector3(96.08f, 36.121f, 88.54f),
        new Vector3(91.9f, 36.121f, 90.54f),
        new Vector3(98.71f, 36.121f, 90.72f),
        new Vector3(130.7f, 36.121f, 149.5f),

        new Vector3(130.7f, 36.121f, 154.5f),
        new Vector3(130.7f, 36.121f, 154.5f),
        new Vector3(130.7f, 36.121f, 154.5f),
        new Vector3(141.58f, 36.121f, 140.9f),
        new Vector3(91.9f, 36.121f, 90.54f)
    };

    /// <summary>
    /// Floor ring positions that _InitFloorFX uses instead of _vecTeamEffect when the battle type
    /// is raid, one entry per effect index.
    /// </summary>
    private Vector3[] _vecTeamEffectRaid = new Vector3[10] 
    {
        new Vector3(94.92f, 36.121f, 87.65f),
        new Vector3(97.08f, 36.121f, 87.65f),
        new Vector3(90.03f, 36.121f, 89.39f),
        new Vector3(92.02f, 36.121f, 89.39f),
        new Vector3(93.41f, 36.121f, 92.55f),
        new Vector3(95.50f, 36.121f, 92.55f),
        new Vector3(98.39f, 36.121f, 91.83f),
        new Vector3(100.47f, 36.121f, 91.83f),
        new Vector3(100.92f, 36.121f, 88.77f),
        new Vector3(103.02f, 36.121f, 88.77f),
    };

    /// <summary>
    /// Fixed local positions of the four party-member info widgets that InitTeamEdit creates, one
    /// entry per widget.
    /// </summary>
    private Vector3[] _vecMatchingUserState = new Vector3[4]
    {
        new Vector3(-468.7f, 60.13f, 0f),
        new Vector3(-179f, 239.3f, 0f),
        new Vector3(177.8f, 275.9f, 0f),
        new Vector3(478.1f, 210.9f, 0f),
    };

    /// <summary>
    /// Material tints for the 3D heroes. Set3DCharacterColor gives the focused slot
    /// MAIN_COLOR_CHARACTER and the other slots the dark variant; Init3DCharactersColor restores
    /// the normal tint on all of them.
    /// </summary>
    public Color MAIN_COLOR_CHARACTER = ShaderUtility.NewHSV(200, 200, 200, 255);
    public Color MAIN_COLOR_CHARACTER_DARK = ShaderUtility.NewHSV(99, 99, 99, 255);

    public Color SELECT_COLOR_PLAYER = ShaderUtility.NewHSV(255, 143, 0, 255);
    public Color SELECT_COLOR_PLAYER_DARK = ShaderUtility.NewHSV(126, 98, 64, 255);

    public Color SELECT_COLOR_NOTPLAYER = ShaderUtility.NewHSV(0, 128, 255, 255);
    public Color SELECT_COLOR_NOTPLAYER_DARK = ShaderUtility.NewHSV(71, 92, 105, 255);

    /// <summary>
    /// One attribute widget per surface slot, built in Init and addressed by the same index as
    /// _Surface.
    /// </summary>
    private UIHeroAttribute[] _uiHeroAttribute = new UIHeroAttribute[10];
    /// <summary>
    /// Per-slot timers that run for the length of a victory animation. When one expires, UpdateForm
    /// switches that model back to its stay loop.
    /// </summary>
    private TimesUtility.CDelayTime[] _tAniTime = new TimesUtility.CDelayTime[10];

    /// <summary>
    /// Floor ring effect transforms. _FloorFxCallback fills the first null entry as each
    /// asynchronously created effect arrives, and Init clears them all.
    /// </summary>
    private Transform[] _trTeamEffect = new Transform[10];

    /// <summary>
    /// When false, StartBattle takes its multi-player PVE branch instead of the single-player
    /// paths.
    /// </summary>
    private bool _bIsSingle = true;
    /// <summary>
    /// When false, CallbackClose refuses to close the form. SetTimer clears it while the battle
    /// countdown runs, and Open sets it back.
    /// </summary>
    private bool m_bCallbackClose = true;

    private UIBattleTeamEdit.eEnterPath _eEnterPath = UIBattleTeamEdit.eEnterPath.eUIBattleStage;

    private eCameraPosBySelectedSlot _eCameraPosBySelectedSlot = UIBattleTeamEdit.eCameraPosBySelectedSlot.eNone;


    // rune 관련
    private string[] _strRunePageName;
    /// <summary>
    /// Index of the rune page in use. InitRunePageInfo loads it and Open selects the matching popup
    /// entry, so it must stay below _strRunePageName.Length.
    /// </summary>
    private short _siRunePageNum = 0;
    /// <summary>
    /// Allows only one rune page change request until InitRunePageInfo or the
    /// SendChangeCurUseRunePage setter clears it again.
    /// </summary>
    private bool m_bSendChangeCurUseRunePageIndex = false;

    private UIPanelTitle _tPanelTitle;

    private Transform _viewportTopLeft;
    private Transform _viewportBottomRight;

    private Transform _trAnchorBottom;
    private Transform _trAnchorBottomLeft;
    private Transform _trAnchorBottomRight;
    private Transform _trAnchorLeft;

    private UIButton _btnPlaceToHero;
    private UIButton _btnBattleStart;
    private UILabel _labelStart;
    private UISprite _spriteBattleReady;
    private UIButton _btnSingleStart;
    private UIButton _btnGuildStart;
    private UIButton _btnInviteFriend;
    private Transform _trStageInfo;
    private UILabel _labelStageInfo;
    private Transform _trCharAttribute;
    private UILabel _labelMultiStart;

    private Transform m_RunePageSelect;
    private UIButton m_btRuneDetailInfo;
    private UIPopupList m_puRunePage;
    private BoxCollider m_BoxcolliderMatching;
    private UILabel _labelMatchingTime;
    private Transform _trNonClickBG;

    /// <summary>
    /// One-second lock started when the start button switches to cancel-matching. UpdateForm
    /// re-enables the button when it expires.
    /// </summary>
    private TimesUtility.CDelayTime m_cButtonClickTime = new TimesUtility.CDelayTime();

    // raid
    private bool[] _bIsPartyMemberReady = new bool[4];
    /// <summary>
    /// Server id of the current raid party. Zero or less means there is no party, which most raid
    /// handlers test before they send anything.
    /// </summary>
    private long _raidPartyUnique = 0;
    private bool _isRaidPartyMaker = false;
    private bool _isRaidMultiMode = false;
    private bool _isRaidInvite = false;
    private bool _isRaidTeamEdit = false;
    /// <summary>
    /// Local member's ready state. SetReadyState sets it and BtnClick_BattleReady reads it to
    /// choose the next request.
    /// </summary>
    private eRaidPartyMemberState_Type _eRaidReadyState = eRaidPartyMemberState_Type.eNONE;
    /// <summary>
    /// Party member records, one per matching widget. Index i pairs with _uiMatchingUserInfo[i] and
    /// with surfaces 2(i+1) and 2(i+1)+1; for example, member 1 uses surfaces 4 and 5.
    /// </summary>
    private cl_RAIDPARTY_MEMBER_DATA[] _tRaidPartyMemberData = new cl_RAIDPARTY_MEMBER_DATA[4];
    /// <summary>
    /// Member picked for removal in _onClickUserOut, used once the confirmation box calls
    /// _onUserOut.
    /// </summary>
    private cl_RAIDPARTY_MEMBER_DATA _outRaidMemberData;
    private UIMatchingUserInfo[] _uiMatchingUserInfo = new UIMatchingUserInfo[4];
    /// <summary>
    /// True while the player is choosing a new slot for a hero. SelectSlotToClick then builds a
    /// swap instead of focusing the slot.
    /// </summary>
    private bool _bChangePosition = false;
    /// <summary>
    /// Matching countdown timer. Its dot interval drives the mm : ss label in UpdateForm, and
    /// whether it is running decides how removed members are shown.
    /// </summary>
    private TimesUtility.CDelayTime _cTime = new TimesUtility.CDelayTime();
    /// <summary>
    /// Tick time at which the countdown started. UpdateForm subtracts it from the corrected current
    /// time.
    /// </summary>
    private long _i64MatchStartTime = 0;
    /// <summary>
    /// Countdown length in ticks: a table constant in seconds multiplied by 10,000,000.
    /// </summary>
    private long _i64StandardTime = 0;
    /// <summary>
    /// Zero turns the reconnect check off. BattleServerConnectCheck resets it to the current ticks
    /// on each retry and counts the retries in BattleServerConnectCnt.
    /// </summary>
    public long BattleServerConnectStartTime = 0;
    public int BattleServerConnectCnt = 0;

    // change position setting.
    private int _iChangePositionSlot;
    /// <summary>
    /// Read on back navigation; when set, the stage select form re-enters the stage entry for the
    /// stored map key.
    /// </summary>
    private bool _isOpenEnterSelect;
    /// <summary>
    /// Set only while the hero management menu opens from a slot. Close passes it to Remove3DModel
    /// and, while it is true, leaves the environment shadows and wind alone.
    /// </summary>
    private bool _isOpenManagement;

    // guild
    private cl_GuildWar_Defense _clGuildWarDefense;
    /// <summary>
    /// Slot picked for a direct replacement from the hero list. Values of 0 or less make
    /// SetChangePositionDirect do nothing and make SetChangePosition enter swap mode instead.
    /// </summary>
    private short _i16ChangeDirectSlot;
    /// <summary>
    /// Hero being moved while _bChangePosition is true. SelectSlotToClick places it into the
    /// clicked slot.
    /// </summary>
    private Int64 _i64ChangeHeroID;

    /// <summary>
    /// True for six seconds after BtnEnabledBattleStart. Closing and back navigation are refused
    /// during that window.
    /// </summary>
    private bool _isBattleServerMove;

    public eBattleRoomType eBattleType
    {
        get { return _eBattleType; }
    }

    public bool SendCreateBattle
    {
        get { return m_bSendCreateBattle; }
        set { m_bSendCreateBattle = value; }
    }

	public eEnterPath EnterPath
    { 
        get { return _eEnterPath; }
    }

    public bool SendChangeCurUseRunePage
    {
        get { return m_bSendChangeCurUseRunePageIndex; }
        set { m_bSendChangeCurUseRunePageIndex = value; }
    }

    public long RaidPartyUnique
    {
        get { return _raidPartyUnique; }
    }

    public bool IsRaidPartyMaker
    {
        get { return _isRaidPartyMaker; }
        set { _isRaidPartyMaker = value; }
    }

    public bool IsRaidMultiMode
    {
        set { _isRaidMultiMode = value; }
    }

    public bool IsRaidInvite
    {
        set { _isRaidInvite = value; }
    }

    public bool IsChangePosition
    {
        get { return _bChangePosition; }
    }

    public bool IsOpenEnterSelect
    {
        get { return _isOpenEnterSelect; }
        set { _isOpenEnterSelect = value; }
    }

    /// <summary>
    /// Runs once per form instance. It fetches the panel title, creates ten attribute widgets under
    /// _trCharAttribute, builds the rune page list and clears the effect and reconnect state.
    /// _trCharAttribute and m_puRunePage must already be bound by BindUIControls.
    /// </summary>
    public override void Init()
    {
        if(null == _tPanelTitle)
        {
            _tPanelTitle = UIFormManager.Instance.GetUIForm<UIPanelTitle>("Lobby_EquipChange_2_MainTitle2", "UI Root (2D)", TsLoadRequest.LoadType.None);
        }

        // eMax (4) + 6 gives ten, one widget for each _uiHeroAttribute entry.
        for (int i = 0; i < (int)UIBattleTeamEdit.eCameraPosBySelectedSlot.eMax + 6; i++)
        {
            GameObject obj = null;
            obj = ResourcesUtility.AddChildPrefab("Mobile/UI/Controls/Hero_Attribute_1", _trCharAttribute.transform, false);
            if (null != obj)
            {
                _uiHeroAttribute[i] = obj.GetComponent<UIHeroAttribute>();
                // Widgets start hidden; SetCharacterAttribute shows them once a surface finishes
                // loading its model.
                _uiHeroAttribute[i].gameObject.SetActive( false );
            }
        }

        InitRunePageInfo();

        // Forgets the effect transforms so _InitFloorFX creates fresh effects.
        for (int i = 0; i < _trTeamEffect.Length; i++)
        {
            _trTeamEffect[i] = null;
        }

        BattleServerConnectStartTime = 0;
        BattleServerConnectCnt = 0;
    }
    
    public override void SetControl()
    {
    }

    /// <summary>
    /// Resets party and focus state each time the form is shown and hides lobby forms that would
    /// overlap the team edit view. InitRunePageInfo must have run first, so _strRunePageName has an
    /// entry at _siRunePageNum.
    /// </summary>
    public override void Open() 
    {
        base.Open();
        LightProbeSwitcher.Instance.SwitchProbe(LightProbeSwitcher.LightProbeMapKey.eLightProbeMapKey_TeamEdit);

        // A party from an earlier opening is forgotten; the raid entry points set these values
        // again after Open.
        _raidPartyUnique = 0;
        _isRaidPartyMaker = false;
        _eRaidReadyState = eRaidPartyMemberState_Type.eNONE;
        _eCameraPosBySelectedSlot = eCameraPosBySelectedSlot.eNone;

        NrTSingleton<NrChattingManager>.Instance.SetActiveAllChattingUI(false);

        // Shows the page in use as the chosen popup entry.
        m_puRunePage.value = _strRunePageName[ _siRunePageNum ];

        _bChangePosition = false;
        m_bSendCreateBattle = false;

        UIFormManager.Instance.CloseUIForm<UILobbyUserInfo>("Lobby_UserInfo");
        UIFormManager.Instance.CloseUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");

        UIBattleStageSelect uiBattleStageSelect = UIFormManager.Instance.FindUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect");
        if (uiBattleStageSelect != null)
        {
            if (uiBattleStageSelect.Visible)
                uiBattleStageSelect.Hide();
        }

        UILobbyChallenge uiLobbyChallenge = UIFormManager.Instance.FindUIForm<UILobbyChallenge>("Lobby_Challenge");
        if (uiLobbyChallenge != null)
        {
            if (uiLobbyChallenge.gameObject.activeSelf)
                uiLobbyChallenge.Hide();
        }

        // Re-allows back-button closing that SetTimer may have blocked during an earlier
        // countdown.
        m_bCallbackClose = true;

        Camera viewCamera = NrTSingleton<ViewUIManager>.Instance.ViewCamera;
        if (viewCamera != null)
        {
            RotateCamera rotateCamera = viewCamera.GetComponent<RotateCamera>();
            if (rotateCamera != null)
            {
                // The lobby rotate-camera component is turned off so touches do not spin the view
                // camera while the team edit is shown.
                rotateCamera.enabled = false;
            }
        }
    }

    /// <summary>
    /// Undoes Open. It hides the surfaces, removes the models and attribute widgets, reattaches the
    /// audio listener, closes the hero list and, for raids closed while still on the lobby stage,
    /// restores the lobby UI for players who joined someone else's party.
    /// </summary>
    public override void Close()
    {
        base.Close();
        LightProbeSwitcher.Instance.SwitchDefaultProbe();

        // Open surfaces are hidden before their models are removed.
        SetSurfaceColiderBox(false);

        for (int i = 0; i < _Surface.Length; i++)
        {
            UIDragDropSoldierCardSurface_TeamEdit surface = _Surface[i];
            if (surface == null)
                continue;

            surface.Remove3DModel(_isOpenManagement);
        }

        for (int i = 0; i < _uiHeroAttribute.Length; i++)
        {
            UIHeroAttribute attribute = _uiHeroAttribute[i];
            if (attribute == null)
                continue;

            NGUITools.SetActive(attribute.gameObject, false);
        }

        for (int i = 0; i < _trTeamEffect.Length; i++)
        {
            if (null != _trTeamEffect[i])
            {
                NGUITools.SetActive(_trTeamEffect[i].gameObject, false);
            }
        }

        // The audio listener follows the lobby character if one exists and is detached otherwise;
        // Init3DCamera had parented it to the view camera.
        Actor MyActor = ActorManager.Instance.GetActor(User.Instance.LobbyCharacterUnique);
        if (MyActor != null)
        {
            if (null != TsAudioManager.Instance.CurrentAudioListener)
            {
                TsAudioManager.Instance.CurrentAudioListener.transform.parent = MyActor.transform;
                TsAudioManager.Instance.CurrentAudioListener.transform.localPosition = Vector3.zero;
            }
        }
        else
        {
            if (null != TsAudioManager.Instance.CurrentAudioListener)
            {
                TsAudioManager.Instance.CurrentAudioListener.transform.parent = null;
                TsAudioManager.Instance.CurrentAudioListener.transform.localPosition = Vector3.zero;
            }
        }

        UIFormManager.Instance.CloseUIForm<UIHeroList_TeamEdit>("HeroList_TeamEdit");

        // Only raids closed while still on the lobby stage need the lobby views restored here.
        if (StageSystem.GetCurrentStageID() == (int)Stage.eSTAGELIST.Lobby && _eBattleType == eBattleRoomType.eBattleRoomType_RAID)
        {
            if (null != User.Instance.Map_Char && User.Instance.Map_Char.activeInHierarchy)
            {
                // Members who are not the maker, or who came by invitation, go back to the lobby
                // view rather than to the raid entry screen.
                if ((_raidPartyUnique > 0 && !_isRaidPartyMaker) || _isRaidInvite)
                {
                    // 10 맵에 입장해 있을 경우.
                    // 초대받아 가는 거임.
                    NrTSingleton<ViewUIManager>.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_Lobby);
                    UILobby.Instance.SetMainCamera(true);

                    UILobbyMain uiLobbyMain = UIFormManager.Instance.GetUIForm<UILobbyMain>("Lobby_Main3", "UI Root (2D)", TsLoadRequest.LoadType.None);
                    if (null != uiLobbyMain)
                    {
                        uiLobbyMain.Open();
                        uiLobbyMain.SwitchUI_PlayerLocation(ePlayerLocation.Location_Lobby);

                        uiLobbyMain.SetBottomRightMenu(true, 0f);

                        // The location switches to lobby first and then to agit, so the main form
                        // ends in the agit layout with its bottom-right menu shown.
                        uiLobbyMain.SwitchUI_PlayerLocation(ePlayerLocation.Location_Agit);

                        UILobbyUserInfo statusUI = UIFormManager.Instance.OpenUIForm<UILobbyUserInfo>("Lobby_UserInfo", TsLoadRequest.LoadType.None, "UI Root (2D)");

                        if (statusUI != null)
                        {
                            statusUI.SetActionPower(eACTIONPOWER_TYPE.SCENARIO, false);
                        }

                        UIFormManager.Instance.ShowUIForm<UIContentsNotification>("ContentsNotification");
                    }
                }
            }
            else
            {
                // Without an active map character, only a member of someone else's party gets the
                // lobby view and main camera back.
                if (_raidPartyUnique > 0 && !_isRaidPartyMaker)
                {
                    NrTSingleton<ViewUIManager>.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_Lobby);
                    UILobby.Instance.SetMainCamera(true);
                }
            }
        }
        
		// Stops the matching countdown so UpdateForm stops writing the label.
		_cTime.Stop();

		// Skipped while the hero management menu is opening from a slot, which keeps the team edit
		// lighting and environment in place.
		if (!_isOpenManagement)
		{
			NrTSingleton<QualityManager>.Instance.ShowEnvironmentShadow(QualityManager.eShadow.TEAM_EDIT, false);
			NrTSingleton<QualityManager>.Instance.ShowEnvironmentWind(QualityManager.eWind.TEAM_EDIT, false);

			NrTSingleton<QualityManager>.Instance.ShowEnvironmentShadow(QualityManager.eShadow.LOBBY, true);
			NrTSingleton<QualityManager>.Instance.ShowEnvironmentWind(QualityManager.eWind.LOBBY, true);

			NrTSingleton<ViewUIManager>.Instance.EnablePostShader();
		}
	}

	/// <summary>
	/// Back-close callback. Each refusing path still clears Closing so the form can be closed
	/// later. It refuses while SetTimer's countdown has blocked closing, when the hero management
	/// manager does not allow the back button (the title's BackClick is also cleared), and during
	/// the battle server move window.
	/// </summary>
	public override void CallbackClose()
    {
        if (!m_bCallbackClose)
        {
            Closing = false;
            return;
        }

        if (!NrTSingleton<UIHeroManagement_Manager>.Instance.IsBackButton())
        {
            UIPanelTitle panel = UIFormManager.Instance.FindUIForm<UIPanelTitle>("Lobby_EquipChange_2_MainTitle2");
            if (null != panel)
            {
                panel.BackClick = false;
            }
            Closing = false;
            return;
        }

        if (_isBattleServerMove)
        {
            Closing = false;
            return;
        }

        _onCloseTeamEdit();
        _isRaidInvite = false;
        Closing = false;
    }

    public void SetOpenManagement(bool open)
    {
        _isOpenManagement = open;
    }

    /// <summary>
    /// Polled reconnect to the battle server. Once a start time is set and the user has a non-zero
    /// battle server connection value, it waits five seconds between attempts and gives up after
    /// five. Example: started at T and checked at T+6 s with the socket down, it reconnects, sets
    /// the start time to T+6 s and the count to 1.
    /// </summary>
    public void BattleServerConnectCheck()
    {
        if (BattleServerConnectStartTime != 0 && BattleServerConnectCnt < 5 && User.Instance._ConnectBattleServer != 0)
        {
            Int64 ticksNow = COMMON_Type.GetNowTimeTicks();
            // Five seconds is 50,000,000 ticks; the check passes only after that much time since
            // the last attempt.
            if (BattleServerConnectStartTime + System.TimeSpan.TicksPerSecond * 5 < ticksNow)
            {
                if (false == BaseNet_Battle.GetInstance().IsSocketConnected())
                {
                    Debug.LogError(StringBuilder.StringFormat("BattleServerConnectCheck - IP : {0} ,Port : {1} ", User.Instance.BattleServerIP.ToString(), User.Instance.BattleServerPort));
                    BaseNet_Battle.GetInstance().ConnectBattleServer(User.Instance.BattleServerIP, User.Instance.BattleServerPort);

                    BattleServerConnectStartTime = ticksNow;
                    BattleServerConnectCnt++;
                }
            }
        }
    }

    /// <summary>
    /// Per-frame polling of three timers: the animation delays for slots 0 to 3, the start-button
    /// lock, and the matching countdown label.
    /// </summary>
    public override void UpdateForm() 
    {
        // eMax is 4, so only the first four slots return to their stay animation here.
        for (int i = 0; i < (int)UIBattleTeamEdit.eCameraPosBySelectedSlot.eMax; i++)
        {
            if (_tAniTime[i] != null && _tAniTime[i].CheckTime())
            {
                _tAniTime[i].Stop();
                SetStayAnimationFromSelectedModel(i);
            }    
        }

        // After the one-second lock set by SetStartButton(eCancelMacthing), the button is
        // re-enabled; if it was hidden, it is shown again and bound to cancel matching.
        if(m_cButtonClickTime.isPlay() && m_cButtonClickTime.CheckTime())
        {
            m_cButtonClickTime.Stop();

            if (!_btnBattleStart.gameObject.activeInHierarchy)
            {
                _labelStart.text = NrTSingleton<TableText>.Instance.GetTextByInterface("107");
                _btnBattleStart.onClick.Clear();
                BindEvent(_btnBattleStart, this.BtnClick_CancelMatching);
                _btnBattleStart.gameObject.SetActive(true);
            }
            _btnBattleStart.isEnabled = true;
            
        }

        // Countdown: remaining = standard - (now - start), shown as mm : ss. Example: a 60 s
        // standard with 15 s elapsed leaves 45 s, shown as 00 : 45; at exactly 0 the timer stops.
        if(_cTime.CheckDotInterval())
        {
            Int64 ticksNow = COMMON_Type.GetCorrectTimeTicks();

            Int64 ticksDelta = ticksNow - _i64MatchStartTime;

            ticksDelta = _i64StandardTime - ticksDelta;

            if(ticksDelta >= 0)
            {
                // Ticks are turned into whole seconds before the minute and second split.
                ticksDelta /= System.TimeSpan.TicksPerSecond;

                _labelMatchingTime.text = StringBuilder.StringFormat("{0:00} : {1:00}", ticksDelta / 60, ticksDelta % 60);

                if(ticksDelta/60 == 0 && ticksDelta%60 == 0)
                {
                    _cTime.Stop();
                }
            }
            else
            {
                // Once the remaining time is negative, the label stays at 00 : 00 on every tick.
                _labelMatchingTime.text = StringBuilder.StringFormat("00 : 00");
            }
        }
    }

    
    /// <summary>
    /// Binds child controls by name. Init, BindUIEvents and every later method use these
    /// references, so they are null until this has run.
    /// </summary>
    public override void BindUIControls()
    {
        BindControl(ref _viewportTopLeft, "Viewport_TopLeft");
        BindControl(ref _viewportBottomRight, "Viewport_BottomRight");

        BindControl(ref _trAnchorBottom, "Anchor_Bottom");
        BindControl(ref _trAnchorBottomLeft, "Anchor_BottomLeft");
        BindControl(ref _trAnchorBottomRight, "Anchor_BottomRight");

        BindControl(ref _btnPlaceToHero, "Btn_SettingHero");
        BindControl(ref _btnBattleStart, "Btn_Start");
        BindControl(ref _labelStart, "Label_Start");
        BindControl(ref _spriteBattleReady, "Background_Btn_ReadyBg");
        BindControl(ref _labelMultiStart, "Label_MultiStart");
        BindControl(ref _btnSingleStart, "Btn_Single_Start");
        BindControl(ref _btnGuildStart, "Btn_Guild_Start");
        BindControl(ref _btnInviteFriend, "Btn_Invite_Friend");

        BindControl(ref _trStageInfo, "Dlg_Stageinfo");
        BindControl(ref _labelStageInfo, "Label_Name");
        BindControl(ref _trCharAttribute, "trCharacterAttribute");

        // rune
        BindControl(ref m_RunePageSelect, "Runepage_Select");
        BindControl(ref m_btRuneDetailInfo, "Button_Detailinfo");
        BindControl(ref m_puRunePage, "Page");

        BindControl(ref m_BoxcolliderMatching, "Background_Btn_StartBg");
        BindControl(ref _labelMatchingTime, "Label_MatchingTime");
        BindControl(ref _trNonClickBG, "Sprite_NonClickBG");
    }

    /// <summary>
    /// Initial click handlers. SetStartButton later clears and rebinds _btnBattleStart according to
    /// its state.
    /// </summary>
    public override void BindUIEvents()
    {
        BindEvent(_btnPlaceToHero, this.BtnClick_PlaceToHero);
        BindEvent(_btnBattleStart, this.BtnClick_BattleStart);
        BindEvent(_btnSingleStart, this.BtnClick_SingleStart);
        BindEvent(_btnGuildStart, this.BtnClick_GuildPVPStart);
        BindEvent(_btnInviteFriend, this.BtnClick_InviteFriend);

        BindEvent(m_btRuneDetailInfo, this.BtnClick_RuneDetailInfo);

        // The rune popup reports selection changes to OnChangeRunePage.
        m_puRunePage.onChange.Add(new EventDelegate(this.OnChangeRunePage));
    }

    /// <summary>
    /// The slot is one-based: slot 1 returns the model on _Surface[0]. Slot 10 or more returns
    /// null, as does a surface that has not been bound.
    /// </summary>
    public GameObject GetSlotObject(int slot)
    {
        if (slot >= 10)
            return null;

        if (_Surface[slot-1] == null)
            return null;

        return _Surface[slot-1].Character3DModel;
    }
    
    // 팀 편성 열려있는 상태에서 뒤로가기로 로비나 게이트웨이 메뉴로 가기 위함
    private void _onCloseTeamEdit()
    {
        // Same gates as CallbackClose: the back button must be allowed and no battle server move
        // may be in progress.
        if (!NrTSingleton<UIHeroManagement_Manager>.Instance.IsBackButton())
            return;

        if (_isBattleServerMove)
            return;


        // While the start-button lock runs, back is ignored and the title's BackClick flag is
        // cleared.
        if (m_cButtonClickTime.isPlay())
        {
            UIPanelTitle panel = UIFormManager.Instance.FindUIForm<UIPanelTitle>("Lobby_EquipChange_2_MainTitle2");
            if (null != panel)
            {
                panel.BackClick = false;
            }

            return;
        }
        // Navigation is decided before MoveBackTitle, which closes the panel title per the note
        // below.
        SetTeamEditStateFromBackButton();
        // MoveBackTitle에서 UIPanelTitle가 닫힌다.
        UIFormManager.Instance.MoveBackTitle();
        _isRaidInvite = false;
    }

    /// <summary>
    /// Light raid entry. It marks the form as editing the raid team, hides the blocking background
    /// and single-start button, and opens the hero list over the current surfaces without reloading
    /// the map or the models.
    /// </summary>
    public void InitTeamEdit_ForRaidTeamEdit(bool isLoad3DModeling, eStateTeamEditPanel eTeamEditPanel = eStateTeamEditPanel.eMain)
    {
        _isRaidTeamEdit = true;
        _trNonClickBG.gameObject.SetActive(false);
        _btnSingleStart.gameObject.SetActive(false);

        UIHeroList_TeamEdit uiHeroList = UIFormManager.Instance.GetUIForm<UIHeroList_TeamEdit>("HeroList_TeamEdit", "UI Root (2D)", TsLoadRequest.LoadType.None);

        uiHeroList.Open();
        uiHeroList.OpenHeroList(eBattleRoomType.eBattleRoomType_RAID, this._Surface, true);
    }

    /// <summary>
    /// Replaces the second raid hero. It reads the hero in the first raid battle slot and sends
    /// both IDs with the current party id as a raid battle state; it leaves without sending if the
    /// slot lookup gives null.
    /// </summary>
    public void SetRaidTeamEdit(Int64 i64ChangeHeroID)
    {
        clHeroInfo clHero = ObjectPools.Acquire<clHeroInfo>();
        User.Instance.HerosInvetory.GetHeroInfoByBattleSlot(eBattleStateType.eBattleStateType_RaidBattle, 1, ref clHero);

        if (null == clHero)
        {
            ObjectPools.Release(clHero);
            return;
        }

        User.clBattleState_Info state = new User.clBattleState_Info();
        state.i32BattleStateType = (int)eBattleStateType.eBattleStateType_RaidBattle;
        // Slot 0 keeps its hero and slot 1 gets the new one; the remaining entries of the request
        // keep their defaults.
        state.arrI64HeroID[0] = clHero.i64HeroID;
        state.arrI64HeroID[1] = i64ChangeHeroID;
        state.i64PartyUnique = _raidPartyUnique;
        User.Instance.Send_GS_BATTLESTATE_HERO_REQ(state);
        ObjectPools.Release(clHero);
        
    }

    /// <summary>
    /// Reloads models only for slots whose saved hero serial changed; Load3DModeling skips slots
    /// that already match.
    /// </summary>
    public void RefreshTeamEdit()
    {
        Load3DModeling();        
    }

    /// <summary>
    /// Entry for editing a team outside a stage flow. Negative map, floor or difficulty values
    /// reuse the last stored ones, so passing -1 keeps the previous stage. Every start and invite
    /// button is hidden here, and the form is marked as editing the raid team.
    /// </summary>
    public void InitTeamEdit_ForTeamEdit(int i32ScenarioID, int i32BattleMapID, int i32Floor, Int16 i16DifficultLevel, bool isLoad3DModel, eBattleRoomType roomType = eBattleRoomType.eBattleRoomType_PVE, eStateTeamEditPanel eTeamEditPanel = eStateTeamEditPanel.eMain, bool isSoldierCardSort = true)
    {
        _iScenarioID = 0;

        // Update HouseHold Teamedit
        if (i32BattleMapID < 0)
            i32BattleMapID = _iBattleMapID;

        if (i32Floor < 0)
            i32Floor = _iFloor;

        if (i16DifficultLevel < 0)
            i16DifficultLevel = _iDifficultLevel;

        UIFormManager.Instance.CloseUIForm<UILobbyMain>("Lobby_Main3");
        UIFormManager.Instance.CloseUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
        
        _isRaidTeamEdit = true;
        _btnSingleStart.gameObject.SetActive(false);
        _btnGuildStart.gameObject.SetActive(false);
        _btnBattleStart.gameObject.SetActive(false);
        _btnInviteFriend.gameObject.SetActive(false);
        _trNonClickBG.gameObject.SetActive(false);

        // 처음화면 burn out 현상 해결
        _labelMatchingTime.text = string.Empty;

        _eBattleType = roomType;
        
        _trStageInfo.gameObject.SetActive(false);

        InitMapInfo(i32ScenarioID, i32BattleMapID, i32Floor, i16DifficultLevel);

        // Surfaces are rebound here only when there is no lobby instance; otherwise the binding
        // from an earlier InitSurface is reused.
        if(null == UILobby.Instance)
        {
            InitSurface(null);
        }

        if (isLoad3DModel)
            Load3DModeling();

        // The camera is placed after the models are loaded, using the room type just stored.
        Init3DCamera(true, _eBattleType);

        UIHeroList_TeamEdit uiHeroList = UIFormManager.Instance.GetUIForm<UIHeroList_TeamEdit>("HeroList_TeamEdit", "UI Root (2D)", TsLoadRequest.LoadType.None);
        if (null != uiHeroList)
        {
            uiHeroList.Open();
            uiHeroList.OpenHeroList(roomType, this._Surface, isSoldierCardSort);
        }


        // Event raids always use the eEventRaid panel, whose back action cancels matching.
        if (User.Instance.IsEventRaid)
        {
            SetTeamEditState(eStateTeamEditPanel.eEventRaid);
        }
        else
        {
            SetTeamEditState(eTeamEditPanel);
        }

        // Party widgets left from an earlier raid are hidden.
        for (int i = 0; i < 4; i++)
        {
            if (null != _uiMatchingUserInfo[i])
                _uiMatchingUserInfo[i].gameObject.SetActive(false);
        }

        // 전투대기 UI 버튼이 활성화 되어있던 현상 수정.
        NrTSingleton<NrChattingManager>.Instance.SetActiveAllChattingUI(false);

        _bChangePosition = false;

        // Clears any click markers left from swap mode.
        ShowArrowOnSurface(false, -1);
    }

    public void InitHeroList()
    {

    }

    /// <summary>
    /// Opens the title bar with a text chosen by battle type; its back action routes to
    /// _onCloseTeamEdit.
    /// </summary>
    public void SetPanelTitle()
    {
        UIFormManager.Instance.OpenNewTitle(GetTitleTextByRoomType(), this._onCloseTeamEdit, base.gameObject.name);
    }

    public void SetPanelTitleRaid()
    {
        UIFormManager.Instance.OpenNewTitle(GetTitleTextByRoomType(), this._onCloseTeamEdit, base.gameObject.name);
    }

    public void CancelChangeSlot()
    {
        _onClickCancelChangePosition();
    }
    
    /// <summary>
    /// Leaves swap mode and hides the slot markers. Only these five battle types use swap mode
    /// here.
    /// </summary>
    private void _onClickCancelChangePosition()
    {
        if (_eBattleType == eBattleRoomType.eBattleRoomType_PVE || _eBattleType == eBattleRoomType.GUARDIAN_BATTLE || _eBattleType == eBattleRoomType.GUILD_PVP_DEFENCE || _eBattleType == eBattleRoomType.eBattleRoomType_MAZE || _eBattleType == eBattleRoomType.eBattleRoomType_DEPRAVITY_TEMPLE)
        {
            if (_bChangePosition)
            {
                _bChangePosition = false;

                ShowArrowOnSurface(false, -1);
            }
        }
    }

    /// <summary>
    /// Main entry for all battle types. It sets the start buttons and party widgets by type, loads
    /// the map info, binds and fills the surfaces, moves the camera and picks the panel state. For
    /// multi-player raids it also resets party data and creates the four member widgets on first
    /// use. isSingle is kept for StartBattle.
    /// </summary>
    public void InitTeamEdit(eBattleRoomType battleType, bool isRaidMultiMode, int scenarioID, int battleMapID, int floor, Int16 difficultLevel, GameObject map_TeamEdit, bool isSingle, bool isLoad3DModeling, eStateTeamEditPanel eTeamEditPanel = eStateTeamEditPanel.eMain)
    {
        _eBattleType = battleType;

        _btnSingleStart.gameObject.SetActive(false);
        _btnGuildStart.gameObject.SetActive(false);

        // Guild war gets the matching label, the ambush defender view gets no start button, and
        // all other types get the start-battle button.
        if ( eBattleRoomType.eBattleRoomType_GUILDWAR == battleType )
        {
            SetStartButton(eStartButtonState.eGuildWarMatching);
        }
        else if ( eBattleRoomType.GUILD_WAR_AMBUSH_DEFENDER == battleType )
        {
            NGUITools.SetActive( _btnBattleStart.gameObject, false );
        }
        else
        {
            SetStartButton( eStartButtonState.eStartBattle );
        }

        _labelMatchingTime.text = string.Empty;

        _bIsSingle = isSingle;

        // Raid: the maker in multi mode gets the start and invite buttons, a non-maker in multi
        // mode only waits, and a solo raid hides invite.
        if (battleType == eBattleRoomType.eBattleRoomType_RAID)
        {       
            bool isRaidParty = false;
            _labelMultiStart.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1583");
            if (isRaidMultiMode && _isRaidPartyMaker)
            {
                _btnBattleStart.gameObject.SetActive(true);
                _btnInviteFriend.gameObject.SetActive(true);
                isRaidParty = true;
            }
            else if (isRaidMultiMode && !_isRaidPartyMaker)
            {
                _btnBattleStart.gameObject.SetActive(false);
                _setReadyButtonImage(0);
                _btnInviteFriend.gameObject.SetActive(false);
                isRaidParty = true;
            }
            else if (!isRaidMultiMode)
            {
                _btnInviteFriend.gameObject.SetActive(false);
                isRaidParty = false;
            }

            if (User.Instance.IsEventRaid)
            {
                _trStageInfo.gameObject.SetActive(false);
                _labelStageInfo.gameObject.SetActive(false);
                _trNonClickBG.gameObject.SetActive(false);
            }
            else
            {
                // Stage info and the blocking background show only for a multi raid with a real
                // map id.
                if (isRaidMultiMode && battleMapID > 0)
                {
                    _trStageInfo.gameObject.SetActive(true);
                    _trNonClickBG.gameObject.SetActive(true);
                }
                else
                {
                    _trStageInfo.gameObject.SetActive(false);
                }
            }
               
            for (int i = 0; i < 4; i++)
            {
                if (null != _uiMatchingUserInfo[i])
                    _uiMatchingUserInfo[i].gameObject.SetActive(isRaidParty);
            }
        }
        else
        {
            _trStageInfo.gameObject.SetActive(false);
            _trNonClickBG.gameObject.SetActive(false);

            _btnInviteFriend.gameObject.SetActive(false);


            for (int i = 0; i < 4; i++)
            {
                if (null != _uiMatchingUserInfo[i])
                    _uiMatchingUserInfo[i].gameObject.SetActive(false);
            }
        }

        // PVP types relabel the multi-start label; the guild start button stays hidden.
        if (COMMON_Type.IsBattlePVP(battleType))
        {
            _labelMultiStart.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1584");

            // 로비 파티 모집 관련 UI 패킷 및 온오프와 연관된 전투대기 버튼 기능 수정
            _btnGuildStart.gameObject.SetActive(false);
        }

        // The ambush defender view shows another player's defense, so map info, enter path and the
        // play-button flag are left as they were.
        if (this._eBattleType != eBattleRoomType.GUILD_WAR_AMBUSH_DEFENDER)
        {
            _eEnterPath = eEnterPath.eUIBattleStage;
            _bPlayButtonActiveState = true;
            InitMapInfo(scenarioID, battleMapID, floor, difficultLevel);
        }
        // InitSurface must run after _eBattleType is set above, since it picks the layout from it.
        InitSurface(map_TeamEdit);

        if (isLoad3DModeling)
            Load3DModeling();

        Init3DCamera(true, battleType);

        if (User.Instance.IsEventRaid)
        {
            SetTeamEditState(eStateTeamEditPanel.eEventRaid);
        }
        else
        {
            SetTeamEditState(eTeamEditPanel);
        }

        // Surfaces stay hidden for the ambush defender view.
        if (this._eBattleType == eBattleRoomType.GUILD_WAR_AMBUSH_DEFENDER)
        {
            this.SetSurfaceColiderBox(false);
        }


        // The rune page selector shows only when runes are not limited and the type is PVE or
        // raid.
        if (false == NrTSingleton<ContentLimit>.Instance.IsRuneLimit())
        {
            // 영웅 관리에서는 갈 수 없도록.
            if (_eBattleType == eBattleRoomType.eBattleRoomType_PVE || _eBattleType == eBattleRoomType.eBattleRoomType_RAID)
            {
                NGUITools.SetActive(m_RunePageSelect.gameObject, true);
            }
            else
            {
                NGUITools.SetActive(m_RunePageSelect.gameObject, false);
            }
        }
        else
        {
            NGUITools.SetActive(m_RunePageSelect.gameObject, false);
        }

        // Party records are created on first use and cleared on every call.
        if (_eBattleType == eBattleRoomType.eBattleRoomType_RAID && isRaidMultiMode)
        {
            for (int i = 0; i < _tRaidPartyMemberData.Length; i++)
            {
                if (null == _tRaidPartyMemberData[i])
                {
                    _tRaidPartyMemberData[i] = new cl_RAIDPARTY_MEMBER_DATA();
                }

                _tRaidPartyMemberData[i].Initialize();
            }

            // Member widgets are created once, under the attribute container, at the fixed
            // positions in _vecMatchingUserState.
            for (int i = 0; i < 4; i++)
            {
                if (null == _uiMatchingUserInfo[i])
                {
                    GameObject obj = null;
                    obj = ResourcesUtility.AddChildPrefab("Mobile/UI/Controls/TeamEdit_Matching_User_Info", _trCharAttribute.transform, false);
                    if (null != obj)
                    {
                        _uiMatchingUserInfo[i] = obj.GetComponent<UIMatchingUserInfo>();
                        _uiMatchingUserInfo[i].transform.localScale = Vector3.one;
                        _uiMatchingUserInfo[i].transform.localPosition = _vecMatchingUserState[i];
                    }
                }

                if (null != _uiMatchingUserInfo[i])
                {
                    if (!User.Instance.IsEventRaid)
                    {
                        _uiMatchingUserInfo[i].gameObject.SetActive(true);

                        if (isRaidMultiMode)
                        {
                            _uiMatchingUserInfo[i].SetMatchingInfo(_isRaidPartyMaker, _tRaidPartyMemberData[i], UIMatchingUserInfo.eMatchingState.eOpenRoom, 1, i);
                        }
                        else
                        {
                            NGUITools.SetActive(_uiMatchingUserInfo[i].gameObject, false);
                        }

                        // Slot state changes made on the widget are reported to
                        // OnChangeMatchingState, which sends them to the server.
                        _uiMatchingUserInfo[i].OnChangeMatchingState = this.OnChangeMatchingState;
                    }
                    else
                    {
                        _uiMatchingUserInfo[i].gameObject.SetActive(false);
                    }                    
                }
            }

            for (int i = 0; i < _bIsPartyMemberReady.Length; i++)
            {
                _bIsPartyMemberReady[i] = false;
            }
        }      
        
        UIFormManager.Instance.CloseUIForm<UILobbyMain>("Lobby_Main3");
    }

    /// <summary>
    /// Entry for replaying a stage. It marks the enter path as eReBattle, so StartBattle reloads
    /// the stage and back navigation returns to stage select. Unlike InitTeamEdit it always loads
    /// models, enables the view camera and leaves the surfaces shown, and its rune selector also
    /// allows maze.
    /// </summary>
    public void InitTeamEditByReBattle(eBattleRoomType battleType, int scenarioID, int battleMapID, int floor, Int16 difficultLevel, GameObject map_TeamEdit, bool isSingle = true)
    {
        _eBattleType = battleType;
        _eEnterPath = eEnterPath.eReBattle;
        _bPlayButtonActiveState = true;

        _bIsSingle = isSingle;

        InitMapInfo(scenarioID, battleMapID, floor, difficultLevel);
        InitSurface(map_TeamEdit);
        Load3DModeling();
        NrTSingleton<ViewUIManager>.Instance.SetEnable_Camera( true );
        Init3DCamera(true, battleType);
        SetTeamEditState(eStateTeamEditPanel.eMain);
        SetSurfaceColiderBox(true);

        if (false == NrTSingleton<ContentLimit>.Instance.IsRuneLimit())
        {
            // 영웅 관리에서는 갈 수 없도록. 
            if (_eBattleType == eBattleRoomType.eBattleRoomType_PVE || _eBattleType == eBattleRoomType.eBattleRoomType_RAID || _eBattleType == eBattleRoomType.eBattleRoomType_MAZE)
            {
                NGUITools.SetActive(m_RunePageSelect.gameObject, true);
            }
            else
            {
                NGUITools.SetActive(m_RunePageSelect.gameObject, false);
            }
        }
        else
        {
            NGUITools.SetActive(m_RunePageSelect.gameObject, false);
        }
        
    }

    public void InitSummonerUseItem()
    {
    }

     

    /// <summary>
    /// Returns false when any of the first four surfaces holds charKind, and true otherwise. All
    /// four of those surfaces must be bound.
    /// </summary>
    public bool CheckCharKindInTeam(int charKind)
    {
        for(int i = 0; i < 4; ++i)
        {
            if (_Surface[i].CharKind == charKind)
                return false;
        }

        return true;
    }

    /// <summary>
    /// Edit-only view. After InitTeamEdit it clears the play-button flag and hides the bottom-right
    /// anchor that holds the start controls.
    /// </summary>
    public void InitTeamEditInPub(eBattleRoomType battleType, GameObject map_TeamEdit)
    {
        // 파라미터에서 -1을 넘겨준 것은 현재 스테이지를 의미한다.
        InitTeamEdit(battleType, false, 0, -1, -1, -1, map_TeamEdit, true, true, eStateTeamEditPanel.eMain);
        _bPlayButtonActiveState = false;

        _trAnchorBottomRight.gameObject.SetActive(false);
    }


    /// <summary>
    /// Resets and hides all four member widgets; each one must already exist.
    /// </summary>
    public void InitRaidMatchingState()
    {
        for (int i = 0; i < _uiMatchingUserInfo.Length; i++)
        {
            _uiMatchingUserInfo[i].Initialize();
            _uiMatchingUserInfo[i].gameObject.SetActive(false);
        }      
    }

    /// <summary>
    /// Raid entry. It stores the maker and multi flags before InitTeamEdit reads them and clears
    /// old party data. The maker of a multi raid then asks the server for a party (guild raid or
    /// normal) and empties the member surfaces.
    /// </summary>
    public void InitTeamEditInRaid(eBattleRoomType battleType, int scenarioID, int battleMapID, int floorUnique, Int16 difficultLevel, GameObject map_TeamEdit, bool isRaidMultiMode, bool isRaidPartyMaker, eStateTeamEditPanel statePanelType = eStateTeamEditPanel.eMain)
    {
        // 레이드 초기화
        _isRaidPartyMaker = isRaidPartyMaker;
        _isRaidMultiMode = isRaidMultiMode;

        // False, so InitSurface shows all ten raid surfaces rather than only the local two.
        _isRaidTeamEdit = false;

        InitRaidInfo();
        InitTeamEdit(battleType, _isRaidMultiMode, scenarioID, battleMapID, floorUnique, difficultLevel, map_TeamEdit, true, true, statePanelType);

        if (_isRaidMultiMode && isRaidPartyMaker)
        {
            // battle packet
            if (statePanelType == eStateTeamEditPanel.eGuildRaid)
            {
                // Guild Raid Battle Info 정리
                NrTableBattleInfo clInfo = NrTSingleton<TableBattleInfo>.Instance.Get(
                    _iScenarioID
                    , _iBattleMapID
                    , _iFloor
                    , _iDifficultLevel);

                // The guild battle index is found through the normal battle table row for the
                // stored map key.
                if (clInfo != null)
                {
                    NrTableGuildBattleInfo info = NrTSingleton<TableGuildBattleInfo>.Instance.Get_TableGuildBattleInfo(clInfo.i16Index);

                    if(info != null)
                    {
                        GS_GUILD_PARTY_BATTLE_START_REQ req = ObjectPools.Acquire<GS_GUILD_PARTY_BATTLE_START_REQ>();

                        req.i32GuildBattleType  = (int)eGuildBattleType.RAID;
                        req.ClientNowTimeTick   = COMMON_Type.GetCorrectTimeTicks();
                        req.GuildID             = User.Instance.GetGuildID();
                        req.BattleIndex         = info.i16BattleIndex;

                        SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_GUILD_PARTY_BATTLE_START_REQ, req);

                        ObjectPools.Release(req);
                    }
                }
            }
            else
            {

                // A normal multi raid asks the server to create a party for the chosen map, floor
                // and difficulty.
                GS_RAID_PARTY_CREATE_REQ req = ObjectPools.Acquire<GS_RAID_PARTY_CREATE_REQ>();

                req.BattleMapID = battleMapID;
                req.FloorID = floorUnique;
                req.DifficultyLevel = difficultLevel;

                Debug.LogError("GS_RAID_PARTY_CREATE_REQ : " + req.BattleMapID + " , " + req.FloorID + " , " + req.DifficultyLevel);

                SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_RAID_PARTY_CREATE_REQ, req);

                ObjectPools.Release(req);
            }
            
            // Member i's two surfaces are 2(i+1) and 2(i+1)+1: for i = 0 that is surfaces 2 and 3,
            // and for i = 3 it is surfaces 8 and 9.
            for (int i = 0; i < _uiMatchingUserInfo.Length; i++)
            {
                if (null != _uiMatchingUserInfo[i])
                {
                    _uiMatchingUserInfo[i].SetAISlot(false);
                    int surfaceIndex = 0;
                    surfaceIndex = 2 * (i + 1);

                    _Surface[surfaceIndex].Load3DModel(0, 0);
                    _Surface[surfaceIndex + 1].Load3DModel(0, 0);
                }
            }
        }
    }

    /// <summary>
    /// Clears only the party records and widgets that already exist; entries never created are
    /// skipped.
    /// </summary>
    public void InitRaidInfo()
    {
        for (int i = 0; i < _tRaidPartyMemberData.Length; i++)
        {
            if (null != _tRaidPartyMemberData[i])
            {
                _tRaidPartyMemberData[i].Initialize();
            }
        }

        for (int i = 0; i < _uiMatchingUserInfo.Length; i++)
        {
            if (null != _uiMatchingUserInfo[i])
            {
                _uiMatchingUserInfo[i].Initialize();
            }
        }
    }

    /// <summary>
    /// Removes one member, found by user id, from their slot. It clears the record, ready flag and
    /// models, refreshes the start button and shows the widget as an open slot. Only the first
    /// matching slot is handled, and every record must exist.
    /// </summary>
    public void InitRaidSlot(Int64 raidUnique, Int64 userID)
    {
        for (int i = 0; i < _tRaidPartyMemberData.Length; i++)
        {
            if (_tRaidPartyMemberData[i].UserID == userID)
            {
                _tRaidPartyMemberData[i].Initialize();
                _bIsPartyMemberReady[i] = false;
                _uiMatchingUserInfo[i].SetMatchingInfo(false, _tRaidPartyMemberData[i], UIMatchingUserInfo.eMatchingState.eOpenRoom, 1, i);

                int surfaceIndex = 0;
                surfaceIndex = 2 * (i + 1);

                _Surface[surfaceIndex].Load3DModel(0, 0);
                _Surface[surfaceIndex + 1].Load3DModel(0, 0);

                _setStartButton();

                // While matching runs, an emptied slot stays visible only if a party exists;
                // otherwise it is set to a player state and hidden.
                if (_cTime.isPlay())
                {
                    if (_raidPartyUnique > 0)
                    {
                        NGUITools.SetActive(_uiMatchingUserInfo[i].gameObject, true);
                    }
                    else
                    {
                        _uiMatchingUserInfo[i].SetMatchingInfo(_isRaidPartyMaker, _tRaidPartyMemberData[i], UIMatchingUserInfo.eMatchingState.ePlayer, 1, i);
                        NGUITools.SetActive(_uiMatchingUserInfo[i].gameObject, false);
                    }                    
                }
                else
                {
                    _uiMatchingUserInfo[i].SetMatchingInfo(_isRaidPartyMaker, _tRaidPartyMemberData[i], UIMatchingUserInfo.eMatchingState.eOpenRoom, 1, i);
                    if (_raidPartyUnique > 0)
                    {
                        NGUITools.SetActive(_uiMatchingUserInfo[i].gameObject, true);
                    }
                    else
                    {
                        NGUITools.SetActive(_uiMatchingUserInfo[i].gameObject, false);
                    }
                }
                
                // Keeps an open invite list in step with the changed party.
                UITeamEdit_InviteFriend uiTeamEdit_InviteFriend = UIFormManager.Instance.GetUIForm<UITeamEdit_InviteFriend>("Lobby_Bat_TeamEdit_Invite_Friend", "UI Root (2D)", TsLoadRequest.LoadType.None);
                if (null != uiTeamEdit_InviteFriend)
                {
                    if(uiTeamEdit_InviteFriend.Visible)
                    {
                        uiTeamEdit_InviteFriend.SetInvitedMember(_tRaidPartyMemberData);                        
                    }
                }
                break;
            }
        }        
    }

    /// <summary>
    /// Creates floor ring effects for missing entries and moves existing ones. Indices 0 and 1 use
    /// the green ring and the rest the blue one; raid reads the raid position table. Creation is
    /// asynchronous and finishes in _FloorFxCallback.
    /// </summary>
    private void _InitFloorFX()
    {
        for (int i = 0; i < _trTeamEffect.Length; i++)
        {
            if (null == _trTeamEffect[i])
            {
                String effectCode = "FX_TARGET_GREENRING";
                if (i <= 1)
                {
                    effectCode = "FX_TARGET_GREENRING";
                }
                else
                {
                    effectCode = "FX_TARGET_BLUERING";
                }

                Vector3 vecEffectBasePos = Vector3.zero;
                if (_eBattleType == eBattleRoomType.eBattleRoomType_RAID)
                    vecEffectBasePos = _vecTeamEffectRaid[i];
                else
                    vecEffectBasePos = _vecTeamEffect[i];

                // The height is set to the same value for every ring, whatever y the table holds.
                vecEffectBasePos.y = 36.12f;
                SFXEffect.BaseData data = EffectUtility.MakeEffectBaseData(vecEffectBasePos, effectCode);

                EffectManager.Instance.CreateEffect(data, _FloorFxCallback);
            }
            else
            {
                if (_eBattleType == eBattleRoomType.eBattleRoomType_RAID)
                    _trTeamEffect[i].localPosition = _vecTeamEffectRaid[i];
                else
                    _trTeamEffect[i].localPosition = _vecTeamEffect[i];
            }
        }
    }

    /// <summary>
    /// Stores the new effect in the first null _trTeamEffect entry. Its active state is decided at
    /// that entry's index: hidden for raid, otherwise shown when the index is within
    /// GetBattleMaxHeroCount. Example: in PVE (max 4), an effect that arrives when entries 0 to 4
    /// are filled goes to index 5 and is hidden.
    /// </summary>
    private void _FloorFxCallback(SFXEffect sfxEffect)
    {
        sfxEffect.name = sfxEffect.baseData.EffectInfo.EffectCode;
        // The ring is detached from any parent so its stored position is used as a world position,
        // at 0.8 scale.
        sfxEffect.transform.parent = null;
        sfxEffect.transform.localPosition = sfxEffect.baseData.Position;
        sfxEffect.transform.localScale = Vector3.one * 0.8f;

        int iMaxHeroCount = GetBattleMaxHeroCount();

        for (int i = 0; i < _trTeamEffect.Length; i++)
        {
            if (i <= iMaxHeroCount)
            {
                if (_eBattleType == eBattleRoomType.eBattleRoomType_RAID)
                {
                    if (i <= 1)
                    {
                        sfxEffect.SetActive(false);
                    }
                    else
                    {
                        sfxEffect.SetActive(false);
                    }
                }
                else
                {
                    sfxEffect.SetActive(true);
                }
            }
            else
            {
                sfxEffect.SetActive(false);
            }
                
            if (null == _trTeamEffect[i])
            {
                _trTeamEffect[i] = sfxEffect.transform;
                break;
            }
        }
    }

    /// <summary>
    /// Stores the party id sent by the server and the maker flag; the maker's invite button is
    /// re-enabled.
    /// </summary>
    public void SetRaidPartyUnique(Int64 raidUnique, bool isRaidPartyMaker, int battleMapID, int floorUnique, Int16 difficultLevel)
    {
        _raidPartyUnique = raidUnique;
        _isRaidPartyMaker = isRaidPartyMaker;
        if (_isRaidPartyMaker)
        {
            _btnInviteFriend.isEnabled = true;
        }
    }

    /// <summary>
    /// Applies AI flags to the member widgets. Member i reads isAI[i + 1], so the array is offset
    /// by one from the widget index; a null array changes nothing.
    /// </summary>
    public void SetRaidPartySlotInfo(bool[] isAI)
    {
        if (null == isAI) return;

        for (int i = 0; i < _uiMatchingUserInfo.Length; i++)
        {
            if (isAI.Length >= i)
            {
                _uiMatchingUserInfo[i].SetAISlot(isAI[i + 1]);
            }
        }
    }

    /// <summary>
    /// Adds or updates another player's entry in the party. Updates about the local user are
    /// ignored, and an update whose hero IDs all match those already held is dropped. Otherwise the
    /// member keeps the slot holding their user id or takes the first free non-AI slot; the widget
    /// and two surface models are refreshed and an open invite list is synced.
    /// </summary>
    public void SetRaidPartyUserInfo(cl_RAIDPARTY_MEMBER_DATA raidMemberData, bool isRemoveMember = false)
    {
        

        if (raidMemberData.UserID == User.Instance.UserID)
        {
            return;
        }

        // Compares each hero ID with what the widget already holds; any difference lets the update
        // through.
        for (int i = 0; i < _uiMatchingUserInfo.Length; i++)
        {
            if(null != _uiMatchingUserInfo[i] && _uiMatchingUserInfo[i].RaidMemberData.UserID == raidMemberData.UserID)
            {
                bool isEquip = true;
                for (int j = 0; j < _uiMatchingUserInfo[i].RaidMemberData.HeroInfo.Length; j++)
                {
                    if(_uiMatchingUserInfo[i].RaidMemberData.HeroInfo[j].i64HeroID != raidMemberData.HeroInfo[j].i64HeroID)
                    {
                        isEquip = false;
                        break;
                    }
                }

                if( isEquip)
                {
                    Debug.LogError("isEquip == true");
                    return;
                }                
            }
        }

        int iEmptySlot = 0;
        bool isMemberUnique = false;

        // An existing slot for this user is updated in place. With isRemoveMember the incoming
        // record first loses its user id and name, so the slot becomes empty.
        for (int i = 0; i < _tRaidPartyMemberData.Length; i++)
        {
            if (_tRaidPartyMemberData[i].UserID == raidMemberData.UserID)
            {
                if(isRemoveMember)
                {
                    raidMemberData.UserID = 0;
                    raidMemberData.name.Initialize();
                }

                _tRaidPartyMemberData[i].Add(raidMemberData);

                iEmptySlot = i;
                isMemberUnique = true;
                
                break;
            }
        }

        int slotIndex = 0;

        if(isMemberUnique)
        {
            slotIndex = iEmptySlot;
        }
        else
        {
            // New members take the first slot with no user and no AI; -1 means the party is full
            // and nothing changes.
            slotIndex = _getEmptyRaidSlot();
        }

        if(slotIndex < 0)
        {
            Debug.LogError("iEmptySlot < 0");
            return;
        }

        if(!isMemberUnique)
        {
            _tRaidPartyMemberData[slotIndex].Add(raidMemberData);
        }

        // Any change to a member resets them to not ready.
        _bIsPartyMemberReady[slotIndex] = false;

        bool isFirstIndex = false;
        // For a non-maker, slot 0 holds the party maker, so that widget shows the maker badge and
        // keeps its callbacks.
        if (!_isRaidPartyMaker && slotIndex == 0)
        {
            isFirstIndex = true;
        }

        // The member's name is converted from the packet's character buffer for the widget label.
        string strUnicodeName = TKMarshal.NEWString(_tRaidPartyMemberData[slotIndex].name);

        // A removed member's widget stays visible only when a party exists; otherwise it is hidden
        // and reset to a player state.
        if (isRemoveMember)
        {
            // 배틀중에 탈퇴할 경우 켜준다 ( isEquip false )
            if (_cTime.isPlay())
            {
                if (_raidPartyUnique > 0)
                {
                    NGUITools.SetActive(_uiMatchingUserInfo[slotIndex].gameObject, true);
                }
                else
                {
                    NGUITools.SetActive(_uiMatchingUserInfo[slotIndex].gameObject, false);
                    _uiMatchingUserInfo[slotIndex].SetMatchingInfo(_isRaidPartyMaker, _tRaidPartyMemberData[slotIndex], UIMatchingUserInfo.eMatchingState.ePlayer, 1, slotIndex, strUnicodeName);
                }
            }
            else
            {
                if (_raidPartyUnique > 0)
                {
                    NGUITools.SetActive(_uiMatchingUserInfo[slotIndex].gameObject, true);
                }
                else
                {
                    NGUITools.SetActive(_uiMatchingUserInfo[slotIndex].gameObject, false);
                    _uiMatchingUserInfo[slotIndex].SetMatchingInfo(_isRaidPartyMaker, _tRaidPartyMemberData[slotIndex], UIMatchingUserInfo.eMatchingState.ePlayer, 1, slotIndex, strUnicodeName);
                }
            }
        }
        else
        {
            _uiMatchingUserInfo[slotIndex].SetMatchingInfo(_isRaidPartyMaker, _tRaidPartyMemberData[slotIndex], UIMatchingUserInfo.eMatchingState.ePlayer, 1, slotIndex, strUnicodeName);
            _uiMatchingUserInfo[slotIndex].OnClickUserOut = this._onClickUserOut;
            NGUITools.SetActive(_uiMatchingUserInfo[slotIndex].gameObject, true);
        }

        if (isFirstIndex)
        {
            _uiMatchingUserInfo[slotIndex].SetReadyState(UIMatchingUserInfo.eMatchingReadyState.ePartyMaker, false);
            _uiMatchingUserInfo[slotIndex].OnClickUserOut = this._onClickUserOut;
            _uiMatchingUserInfo[slotIndex].OnChangeMatchingState = this.OnChangeMatchingState;
        }
        else
        {
            // Other members show as not ready, flagged as waiting while the countdown runs.
            bool isWaiting = _cTime.isPlay();
            _uiMatchingUserInfo[slotIndex].SetReadyState(UIMatchingUserInfo.eMatchingReadyState.eNone, isWaiting);
        }

        int surfaceInex = 0;
        // Example: member slot 1 maps to surfaces 4 and 5.
        surfaceInex = 2 * (slotIndex + 1);

        if (null != _Surface[surfaceInex])
        {
            // A hero kind of 0 or less loads an empty model in its place.
            if (raidMemberData.HeroInfo[0].Kind > 0)
            {
                _Surface[surfaceInex].Load3DModel(raidMemberData.HeroInfo[0].Kind, 0, raidMemberData.HeroEquipItem[0]);
            }
            else
            {
                _Surface[surfaceInex].Load3DModel(0, 0);
            }
        }

        if (null != _Surface[surfaceInex + 1])
        {
            if (raidMemberData.HeroInfo[1].Kind > 0)
            {
                _Surface[surfaceInex + 1].Load3DModel(raidMemberData.HeroInfo[1].Kind, raidMemberData.UserID);
            }
            else
            {
                _Surface[surfaceInex + 1].Load3DModel(0, 0);
            }
        }

        if (_isRaidPartyMaker)
        {
            _setStartButton();
        }
        

        // Keeps an open invite list in step with the changed party.
        UITeamEdit_InviteFriend uiTeamEdit_InviteFriend = UIFormManager.Instance.GetUIForm<UITeamEdit_InviteFriend>("Lobby_Bat_TeamEdit_Invite_Friend", "UI Root (2D)", TsLoadRequest.LoadType.None);
        if (null != uiTeamEdit_InviteFriend)
        {
            if(uiTeamEdit_InviteFriend.Visible)
            {
                uiTeamEdit_InviteFriend.SetInvitedMember(_tRaidPartyMemberData);
            }
            
        }
    }

    /// <summary>
    /// Applies a ready change from the server: WAIT marks the member ready, NORMAL marks them not
    /// ready, and other states change nothing. Messages for another party are ignored.
    /// </summary>
    public void SetRaidPartyUserReady(Int64 PartyUnique, Int64 UserID, Int16 ReadyState)
    {
        if (_raidPartyUnique != PartyUnique)
        {
            Debug.LogError("_raidPartyUnique != PartyUnique");
            return;
        }

        for (int i = 0; i < _tRaidPartyMemberData.Length; i++)
        {
            if (_tRaidPartyMemberData[i].UserID == UserID && _uiMatchingUserInfo[i] != null)
            {
                if (ReadyState == (int)RAIDPARTY_MEMBER_STATE.RAIDPARTY_STATE_WAIT)
                {
                    _uiMatchingUserInfo[i].SetReadyState(UIMatchingUserInfo.eMatchingReadyState.eReady,false);
                    _bIsPartyMemberReady[i] = true;
                }
                else if (ReadyState == (int)RAIDPARTY_MEMBER_STATE.RAIDPARTY_STATE_NORMAL)
                {
                    _uiMatchingUserInfo[i].SetReadyState(UIMatchingUserInfo.eMatchingReadyState.eNone,false);
                    _bIsPartyMemberReady[i] = false;
                }

                break;
            }
        }

        _setStartButton();
    }

    /// <summary>
    /// Enables the start button according to _isRaidAllMemberReady.
    /// </summary>
    private void _setStartButton()
    {
        bool isReady = true;

        isReady = _isRaidAllMemberReady();

        _btnBattleStart.isEnabled = isReady;
    }

    private bool _isRaidAllMemberReady()
    {
        return true;
    }

    /// <summary>
    /// Returns the first slot whose user id is zero or less and whose widget is not AI, or -1 if
    /// there is none. Every widget must exist.
    /// </summary>
    private int _getEmptyRaidSlot()
    {
        for (int i = 0; i < _tRaidPartyMemberData.Length; i++)
        {
            if (_tRaidPartyMemberData[i].UserID <= 0 && !_uiMatchingUserInfo[i].IsAI())
                return i;
        }

        return -1;
    }
    
    /// <summary>
    /// 3-vs-3 PVP entry. It shuts the lobby map, uses map 1001 with floor 1 and difficulty 1, then
    /// marks the user as inside challenge content.
    /// </summary>
    public void InitTeamEditInPVP_3VS3(eBattleRoomType battleType, GameObject map_TeamEdit)
    {
        UILobby.Instance.ShutDownLobbyMap();
        InitTeamEdit(battleType, false, 0, 1001, 1, 1, map_TeamEdit, true, true, eStateTeamEditPanel.eMain);
        
        User.Instance.ContentsType = Define.eContentsType.Challenge_PVP;
        User.Instance.IsEnterBuilding = true;
    }

    /// <summary>
    /// Defense entry that takes the map, floor and difficulty from the defense stage table row.
    /// </summary>
    public void InitTeamEditInDeffenseStage(NrTableDefense_StageInfo defenseStageInfo, GameObject map_TeamEdit)
    {
        InitTeamEdit(eBattleRoomType.eBattleRoomType_DEFENSE
            , false
            , 0
            , defenseStageInfo.i32BattleMapID
            , defenseStageInfo.i32FloorID
            , defenseStageInfo.i16DifficultyLevel
            , map_TeamEdit
            , true
            , true
            , eStateTeamEditPanel.eMain);
    }

    // Guild War
    public void InitTeamEditInGuildWar( Byte byGuildWarPosIndex, GameObject map_TeamEdit )
    {
        // Guild war passes zero map info, so InitMapInfo clears the stage label.
        InitTeamEdit( eBattleRoomType.eBattleRoomType_GUILDWAR, false, 0, 0, 0, 0, map_TeamEdit, true, true, eStateTeamEditPanel.eMain );
    }

    // Guild War Other UserTeamEdit Update
    public void InitTeamEditInGuildWar_OtherUser( cl_GuildWar_Defense clGuildWarDefense, GameObject map_TeamEdit )
    {
        // Keeps the defender's data; SetCharacterAttribute reads its fight powers for this view.
        this._clGuildWarDefense = clGuildWarDefense;
        InitTeamEdit( eBattleRoomType.GUILD_WAR_AMBUSH_DEFENDER, false, 0, 0, 0, 0, map_TeamEdit, true, true, eStateTeamEditPanel.eMain );
    }

    /// <summary>
    /// The bottom anchor always shows; the bottom-right anchor shows only when
    /// _bPlayButtonActiveState is true, which the pub view turns off.
    /// </summary>
    private void InitAnchorsActiveState()
    {
        _trAnchorBottom.gameObject.SetActive(true);

        if (_bPlayButtonActiveState)
        {
            _trAnchorBottomRight.gameObject.SetActive(true);
        }
        else
        {
            _trAnchorBottomRight.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Every panel change goes through here so the anchors follow the state.
    /// </summary>
    public void SetTeamEditState(eStateTeamEditPanel eState)
    {
        _eStateTeamEditPanel = eState;        
        SetAnchorsActiveState(_eStateTeamEditPanel);
    }

    /// <summary>
    /// Back-button handler. It first re-shows the stage select and challenge forms and decides
    /// whether the achievement left menu must reopen. Then it acts by panel state: eMain leaves
    /// team edit for the screen that fits the battle type, the allocate and detail states step back
    /// one panel, and the event, guild and temple states close into their own screens.
    /// </summary>
    public void SetTeamEditStateFromBackButton()
    {
        bool isOpenedUI = false;

        UIBattleStageSelect selectForm = UIFormManager.Instance.FindUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect");
        if (null != selectForm)
        {
            if (!selectForm.Visible)
            {
                selectForm.Show();
            }

            // isOpenedUI is set when the stage select form, or the challenge form without an open
            // temple popup, is active; an open hero management main form overrides both.
            if (selectForm.gameObject.activeSelf)
            {
                isOpenedUI = true;
            }
        }

        var uiLobbyChallenge = UIFormManager.Instance.FindUIForm<UILobbyChallenge>("Lobby_Challenge");
        if (uiLobbyChallenge != null)
        {
            if (uiLobbyChallenge.Visible == false)
            {
                uiLobbyChallenge.Show();
            }

            if (uiLobbyChallenge.gameObject.activeSelf)
            {
                UIDepravityTemplePopup jmcTemple = UIFormManager.Instance.FindUIForm<UIDepravityTemplePopup>("Depravity_Temple_Popup");
                if (null == jmcTemple || !jmcTemple.gameObject.activeSelf)
                    isOpenedUI = true;
            }
        }

        UIHeroManagement_Main uiHeroManagement_Main = UIFormManager.Instance.FindUIForm<UIHeroManagement_Main>("HeroManagement_Main");
        if (null != uiHeroManagement_Main && uiHeroManagement_Main.gameObject.activeInHierarchy)
        {
            isOpenedUI = false;
        }

        if (isOpenedUI)
        {
            var uiController = UIFormManager.Instance.FindUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
            if (uiController == null)
            {
                uiController = UIFormManager.Instance.OpenUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement", TsLoadRequest.LoadType.None, "UI Root (2D)");
            }
            else if (uiController.gameObject.activeSelf == false)
            {
                uiController.Open();
            }

            if (uiController != null)
            {
                uiController.SetLeftMenu(true);
            }
        }

        switch (_eStateTeamEditPanel)
        {
            case eStateTeamEditPanel.eMain:
                
                // Scenario battles refuse to leave while surface 0 has no hero.
                if (COMMON_Type.IsBattletypeScenario(_eBattleType))
                {
                    if (_Surface[0].GetSerialNumber() <= 0)
                    {
                        UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetText("notify", 27.ToString()), 2.5f, 0f);
                        return;
                    }
                }
                else if (_eBattleType == eBattleRoomType.eBattleRoomType_MAZE)
                {
                    clHeroInfo teamLeader = ObjectPools.Acquire<clHeroInfo>();
                    User.Instance.HerosInvetory.GetHeroInfoByBattleSlot(eBattleStateType.eBattleStateType_MazeBattle, 1, ref teamLeader);

                    User.Instance.IsEnterBuilding = false;

                    // Maze refuses to leave when the saved lineup has a leader but surface 0 is
                    // empty.
                    if (teamLeader.i64HeroID != 0 && _Surface[0].GetSerialNumber() <= 0)
                    {
                        UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetText("notify", 27.ToString()), 2.5f, 0f);
                        ObjectPools.Release(teamLeader);
                        return;
                    }

                    var uilobby_dlg = UIFormManager.Instance.GetUIForm<UILobbyChallenge>("Lobby_Challenge", "UI Root (2D)", TsLoadRequest.LoadType.None);

                    if (uilobby_dlg != null)
                    {
                        uilobby_dlg.SendReqOpenStage(false);
                    }

                    ObjectPools.Release(teamLeader);
                }
                else if (_eBattleType == eBattleRoomType.eBattleRoomType_DEPRAVITY_TEMPLE)
                {
                    var uiTemple = UIFormManager.Instance.FindUIForm<UIDepravityTemplePopup>("Depravity_Temple_Popup");
                    if (uiTemple != null)
                    {
                        uiTemple.SetSoldierInfo();
                    }
                }
                else if (COMMON_Type.IsBattlePVP(_eBattleType))
                {
                    clHeroInfo teamLeader = ObjectPools.Acquire<clHeroInfo>();
                    User.Instance.HerosInvetory.GetHeroInfoByBattleSlot(eBattleStateType.eBattleStateType_PvPBattle, 1, ref teamLeader);

                    User.Instance.IsEnterBuilding = false;
                    User.Instance.ShowQuestComplete();

                    // PVP applies the same leader check as maze.
                    if (teamLeader.i64HeroID != 0 && _Surface[0].GetSerialNumber() <= 0)
                    {
                        UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetText("notify", 27.ToString()), 2.5f, 0f);

                        ObjectPools.Release(teamLeader);
                        return;
                    }

                    var uilobby_dlg = UIFormManager.Instance.GetUIForm<UILobbyChallenge>("Lobby_Challenge", "UI Root (2D)", TsLoadRequest.LoadType.None);

                    if (uilobby_dlg != null)
                    {
                        uilobby_dlg.SendReqOpenStage(false);
                    }

                    ObjectPools.Release(teamLeader);
                }
                else if (_eBattleType == eBattleRoomType.eBattleRoomType_RAID)
                {
                    _trCharAttribute.gameObject.SetActive(false);
                    NrTSingleton<ViewUIManager>.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_Lobby);

                    var uilobby_dlg = UIFormManager.Instance.GetUIForm<UILobbyChallenge>("Lobby_Challenge", "UI Root (2D)", TsLoadRequest.LoadType.None);

                    // A player in a party, or with an invitation, leaves the party and cancels the
                    // raid request, then exits early into the screen that fits their role.
                    if ((_raidPartyUnique > 0 ) || _isRaidInvite)
                    {
                        GS_RAIDPARTY_OUT_REQ req = ObjectPools.Acquire<GS_RAIDPARTY_OUT_REQ>();                        
                        req.i64Unique = _raidPartyUnique;
                        req.OutUserID = User.Instance.UserID;
                        TKMarshal.StringChar(User.Instance.Name, ref req.OutUserName);
                        SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_RAIDPARTY_OUT_REQ, req);
                        ObjectPools.Release(req);                  

                        GS_RAIDCANCEL_REQ cancelReq = ObjectPools.Acquire<GS_RAIDCANCEL_REQ>();
                        cancelReq.param = 0;
                        SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_RAIDCANCEL_REQ, cancelReq);
                        ObjectPools.Release(cancelReq);                                            

                        // Close runs before the lobby screens below are opened.
                        Close();

                        if (_isRaidPartyMaker && null != uilobby_dlg)
                        {
                            uilobby_dlg.SendReqOpenStage(false);
                        }

                        var statusUI = UIFormManager.Instance.OpenUIForm<UILobbyUserInfo>("Lobby_UserInfo", TsLoadRequest.LoadType.None, "UI Root (2D)");

                        if (statusUI != null)
                        {
                            // Players who were not invited see lobby action power; invited players
                            // see scenario action power.
                            if (!_isRaidInvite)
                            {
                                statusUI.SetActionPower(eACTIONPOWER_TYPE.EACTIONPOWER_TYPE_LOBBY, false);
                            }

                            else
                            {
                                statusUI.SetActionPower(eACTIONPOWER_TYPE.SCENARIO, false);
                            }
                        }

                        if (!_isRaidInvite)
                        {
                            UIEnterBattle_Raid uiEnterBattle = UIFormManager.Instance.FindUIForm<UIEnterBattle_Raid>("PVP_RAID_ENTERBATTLE");
                            if (null != uiEnterBattle)
                            {
                                uiEnterBattle.Open();
                                uiEnterBattle.SetButtonEnable(false);
                            }
                        }

                        UILobbyContent_Achievement lobbyAch = UIFormManager.Instance.FindUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
                        if (null != lobbyAch)
                        {
                            lobbyAch.SetLeftMenu(false);
                        }

                        // Non-makers outside the lobby stage ask the server to put them in the
                        // lobby room; in the lobby the title is closed directly.
                        if (!_isRaidPartyMaker)
                        {
                            if (StageSystem.GetCurrentStageID() != (int)Stage.eSTAGELIST.Lobby)
                            {
                                User.Instance.Send_GS_LOBBYROOM_MYIN_REQ(false);
                            }
                            else
                            {
                                UIFormManager.Instance.CloseUIForm<UIPanelTitle>("Lobby_EquipChange_2_MainTitle2");
                            }
                        }

                        return;
                    }

                    // Solo raid: the matching standby is closed and the raid request cancelled
                    // before the lineup is checked.
                    UIFormManager.Instance.CloseUIForm<UIRaid_MatchingStandby>("Battle_Raid_Matching_StandBy_New");

                    GS_RAIDCANCEL_REQ raidCancelReq = ObjectPools.Acquire<GS_RAIDCANCEL_REQ>();
                    raidCancelReq.param = 0;
                    SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_RAIDCANCEL_REQ, raidCancelReq);
                    ObjectPools.Release(raidCancelReq);

                    clHeroInfo teamLeader = ObjectPools.Acquire<clHeroInfo>();
                    User.Instance.HerosInvetory.GetHeroInfoByBattleSlot(eBattleStateType.eBattleStateType_PvPBattle, 1, ref teamLeader);
                    if (teamLeader.i64HeroID != 0 && _Surface[0].GetSerialNumber() <= 0)
                    {
                        ObjectPools.Release(teamLeader);
                        UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetText("notify", 27.ToString()), 2.5f, 0f);
                        return;
                    }


                    // A multi raid shows a notice on leaving.
                    if (_isRaidMultiMode)
                    {
                        UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("125"), 2.5f, 0f);                        
                    }

                    if (null != uilobby_dlg)
                    {
                        uilobby_dlg.SendReqOpenStage(false);
                    }

                    ObjectPools.Release(teamLeader);
                }
                else if (_eBattleType == eBattleRoomType.eBattleRoomType_DEFENSE)
                {
                    var uiBarrack = UIFormManager.Instance.GetUIForm<UIIndoorBarracks>("Lobby_InDoor_Barracks", "UI Root (2D)", TsLoadRequest.LoadType.None);
                    if (null != uiBarrack)
                    {
                        uiBarrack.Open();
                    }
                }


                // Every eMain exit that did not return above switches the view to the lobby and
                // closes this form, then opens the screen for the battle type.
                NrTSingleton<ViewUIManager>.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_Lobby);

                UIFormManager.Instance.CloseUIForm<UIBattleTeamEdit>("Lobby_Bat_TeamEdit_Dlg");
              
                // Replays return to stage select; a scenario opened from stage select may re-enter
                // its stage entry and reopen the lobby main.
                if (_eEnterPath == eEnterPath.eReBattle)
                {
                    BackToUIBattleStageSelect();
                }
                else if(_eEnterPath == eEnterPath.eUIBattleStage && COMMON_Type.IsBattletypeScenario(_eBattleType))
                {
                    if (null != selectForm)
                    {
                        if (_isOpenEnterSelect)
                        {
                            NrTableBattleInfo table = NrTSingleton<TableBattleInfo>.Instance.Get(_iScenarioID, _iBattleMapID, _iFloor, _iDifficultLevel);
                            if (null != table)
                            {
                                selectForm.BtnClick_EnterStage(table.i16Index);
                            }
                        }

                        var uiController = UIFormManager.Instance.GetUIForm<UILobbyMain>("Lobby_Main3", "UI Root (2D)", TsLoadRequest.LoadType.None);
                        if (uiController != null)
                        {
                            User.Instance.eCurrentLocation = ePlayerLocation.Location_Lobby;

                            uiController.Open();
                            uiController.SwitchUI_PlayerLocation(ePlayerLocation.Location_Lobby);

                            uiController.SetBottomRightMenu(true, 0f);
                        }
                    }
                }
                else if(COMMON_Type.IsBattlePVP(eBattleType))
                {
                    UILobbyUserInfo uiStatus = UIFormManager.Instance.GetUIForm<UILobbyUserInfo>("Lobby_UserInfo", "UI Root (2D)", TsLoadRequest.LoadType.None);
                    if (uiStatus != null)
                    {
                        uiStatus.Open();
                        uiStatus.SwitchUIMoveAgit(ePlayerLocation.Location_Lobby);
                    }

                    UIPVP_LobbyMain pvpLobby = UIFormManager.Instance.OpenUIForm<UIPVP_LobbyMain>("PVP_LOBBY_MAIN", TsLoadRequest.LoadType.None, "UI Root (2D)");

                    if (null != pvpLobby)
                    {
                        pvpLobby.SetPVPTeamInfo();
                    }

                } else if (COMMON_Type.IsBattleGuildPVP(this.eBattleType))
                {
                    UILobbyUserInfo uiStatus = UIFormManager.Instance.GetUIForm<UILobbyUserInfo>("Lobby_UserInfo", "UI Root (2D)", TsLoadRequest.LoadType.None);
                    if (uiStatus != null)
                    {
                        uiStatus.Open();
                        uiStatus.SwitchUIMoveAgit(ePlayerLocation.Location_Lobby);
                    }

                    UIFormManager.Instance.OpenUIForm<UIPVP_Guild>("Guild_PVP", TsLoadRequest.LoadType.None, "UI Root (2D)");

                }
                else if (_eBattleType == eBattleRoomType.eBattleRoomType_MAZE)
                {
                    UILobbyUserInfo uiStatus = UIFormManager.Instance.GetUIForm<UILobbyUserInfo>("Lobby_UserInfo", "UI Root (2D)", TsLoadRequest.LoadType.None);
                    if (uiStatus != null)
                    {
                        uiStatus.Open();
                        uiStatus.SwitchUIMoveAgit(ePlayerLocation.Location_MazeBattle);
                    }

                    UIFormManager.Instance.OpenUIForm<UIMazeBattle_StageSelect>("Lobby_MazeBattle_StageSelect", TsLoadRequest.LoadType.None, "UI Root (2D)");
                    UIEnterBattle_MazeBattle uiEnterBattle = UIFormManager.Instance.GetUIForm<UIEnterBattle_MazeBattle>("Maze_Battle_EnterInfo", "UI Root (2D)", TsLoadRequest.LoadType.None);
                    if (null != uiEnterBattle)
                    {
                        uiEnterBattle.Open();
                        uiEnterBattle._setTeamInfo();
                    }
                }
                else if (_eBattleType == eBattleRoomType.eBattleRoomType_RAID)
                {
                    // Party followers and invitees go back to the lobby main; others reopen the
                    // raid entry screen with its buttons off.
                    if ((_isRaidMultiMode && !_isRaidPartyMaker && _raidPartyUnique > 0) || _isRaidInvite)
                    {
                        var uiController = UIFormManager.Instance.GetUIForm<UILobbyMain>("Lobby_Main3", "UI Root (2D)", TsLoadRequest.LoadType.None);
                        if (uiController != null)
                        {
                            User.Instance.eCurrentLocation = ePlayerLocation.Location_Lobby;
                            uiController.Open();
                            uiController.SwitchUI_PlayerLocation(ePlayerLocation.Location_Lobby);
                            uiController.SetBottomRightMenu(true, 0f);
                        }
                    }
                    else
                    {
                        UIEnterBattle_Raid uiEnterBattle = UIFormManager.Instance.GetUIForm<UIEnterBattle_Raid>("PVP_RAID_ENTERBATTLE", "UI Root (2D)", TsLoadRequest.LoadType.None);
                        if (null != uiEnterBattle)
                        {
                            uiEnterBattle.Open();
                            uiEnterBattle.SetButtonEnable(false);
                        }
                    }
                }
                else if (_eBattleType == eBattleRoomType.eBattleRoomType_DEPRAVITY_TEMPLE)
                {
                    UIDepravityTemple uiTemple = UIFormManager.Instance.FindUIForm<UIDepravityTemple>("Depravity_Temple");
                    if (uiTemple != null)
                    {
                        uiTemple.Show();
                    }

                    UIDepravityTemplePopup uiJMCTempleSoldierInfo = UIFormManager.Instance.FindUIForm<UIDepravityTemplePopup>("Depravity_Temple_Popup");
                    if (uiJMCTempleSoldierInfo != null)
                    {
                        uiJMCTempleSoldierInfo.Show();
                        uiJMCTempleSoldierInfo.SetSoldierInfo();
                    }
                }

                // The rune selector is hidden whenever team edit is left from the main panel.
                NGUITools.SetActive(m_RunePageSelect.gameObject, false);

                break;
            // Hero allocate steps back to the main panel: camera reset, tints restored, focus
            // dropped and surfaces shown again.
            case eStateTeamEditPanel.eHeroAllocate:
                SetTeamEditState(eStateTeamEditPanel.eMain);

                if (_eBattleType != eBattleRoomType.eBattleRoomType_RAID)
                {
                    SetMoveCamera(eCameraPosBySelectedSlot.eNone);
                }
                else
                {
                    _setMoveCameraInRaid(Define.eViewUICameraPosition.TeamEdit_Raid_1);
                }
                    

                Init3DCharactersColor();

                _eCameraPosBySelectedSlot = UIBattleTeamEdit.eCameraPosBySelectedSlot.eNone;

                SetSurfaceColiderBox(true);

                if (_selectedSoldierCard != null)
                {
                    _selectedSoldierCard.SetSelect(false);
                }

                // The rune selector reappears on the main panel unless runes are limited.
                if (false == NrTSingleton<ContentLimit>.Instance.IsRuneLimit())
                {
                    NGUITools.SetActive(m_RunePageSelect.gameObject, true);
                }
                else
                {
                    NGUITools.SetActive(m_RunePageSelect.gameObject, false);
                }

                break;
            // Detail info steps back to whichever list it was opened from, using
            // _eDetailInfoState.
            case eStateTeamEditPanel.eHeroDetailInfo:
                SetMoveCamera(_eCameraPosBySelectedSlot);
                SetHeroAllocate();
                if (_eDetailInfoState == eDetailInfoState.eHeroList)
                {
                    SetTeamEditState(eStateTeamEditPanel.eHeroAllocate);
                }
                else if (_eDetailInfoState == eDetailInfoState.eItemList)
                {
                    SetTeamEditState(eStateTeamEditPanel.eItemEquip);
                }

                NGUITools.SetActive(m_RunePageSelect.gameObject, false);

                break;
            // Item equip steps back to hero allocate and slides the bottom anchor back.
            case eStateTeamEditPanel.eItemEquip:
                SetTeamEditState(eStateTeamEditPanel.eHeroAllocate);
                SetMoveCamera(_eCameraPosBySelectedSlot);
                SetHeroAllocate();

                NGUITools.SetActive(m_RunePageSelect.gameObject, false);

                break;
            // Event raid back cancels matching instead of navigating.
            case eStateTeamEditPanel.eEventRaid:
                BtnClick_CancelMatching();
                break;
            case eStateTeamEditPanel.eHeroTeamBattle:
                NrTSingleton<ViewUIManager>.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_Lobby);
                UIFormManager.Instance.CloseUIForm<UIBattleTeamEdit>("Lobby_Bat_TeamEdit_Dlg");

                UIHeroManagement_TeamEdit heroSelectMenu = UIFormManager.Instance.OpenUIForm<UIHeroManagement_TeamEdit>("HeroManagement_TeamEdit", TsLoadRequest.LoadType.None, "UI Root (2D)");
                if (null != heroSelectMenu)
                {
                    heroSelectMenu.SetShow();
                }

                break;
			// The guild screens close team edit and bring back the guild camp view with its own
			// form; suppression also turns the camp shadows and wind on.
			case eStateTeamEditPanel.eGuildSuppression:
				UIFormManager.Instance.CloseUIForm<UIBattleTeamEdit>("Lobby_Bat_TeamEdit_Dlg");
				UIIndoorGuildCamp uIIndoorGuildCamp = UIFormManager.Instance.FindUIForm<UIIndoorGuildCamp>("Lobby_InDoor_GuildCamp");
				if(uIIndoorGuildCamp)
				{
					uIIndoorGuildCamp.Show();
					uIIndoorGuildCamp.SetViewCamera_GuildCamp();
				}

				UIGuild_Suppression uiGuildSupp = UIFormManager.Instance.OpenUIForm<UIGuild_Suppression>("Guild_Suppression", TsLoadRequest.LoadType.None, "UI Root (2D)");
				if(uiGuildSupp)
				{
					uiGuildSupp.Show();
					uiGuildSupp.UpdateMyTeamState();

					NrTSingleton<QualityManager>.Instance.ShowEnvironmentShadow(QualityManager.eShadow.GUILD_CAMP, true);
					NrTSingleton<QualityManager>.Instance.ShowEnvironmentWind(QualityManager.eWind.GUILD_CAMP, true);
				}
				break;
			case eStateTeamEditPanel.eGuildRaid:
				UIFormManager.Instance.CloseUIForm<UIBattleTeamEdit>("Lobby_Bat_TeamEdit_Dlg");
				UIIndoorGuildCamp uIIndoorGuildCampRaid = UIFormManager.Instance.FindUIForm<UIIndoorGuildCamp>("Lobby_InDoor_GuildCamp");
				if(uIIndoorGuildCampRaid)
				{
					uIIndoorGuildCampRaid.Show();
					uIIndoorGuildCampRaid.SetViewCamera_GuildCamp();
				}

				UIGuild_Raid uiGuildRaid = UIFormManager.Instance.OpenUIForm<UIGuild_Raid>("Guild_Raid", TsLoadRequest.LoadType.None, "UI Root (2D)");
				if(uiGuildRaid)
				{
					uiGuildRaid.Show();
					uiGuildRaid.UpdateMyTeamState();
				}
				break;
			case eStateTeamEditPanel.eGuildPVP:
				// 여단 세력전 TeamEdit켜졌을 때 뒤에 맵 보이는 현상 수정
				UIFormManager.Instance.CloseUIForm<UIBattleTeamEdit>("Lobby_Bat_TeamEdit_Dlg");
				UIIndoorGuildCamp uIIndoorGuildCampPVP = UIFormManager.Instance.FindUIForm<UIIndoorGuildCamp>("Lobby_InDoor_GuildCamp");
				if(uIIndoorGuildCampPVP)
				{
					uIIndoorGuildCampPVP.Show();
					uIIndoorGuildCampPVP.SetViewCamera_GuildCamp();
				}

				UIPVP_Guild uiGuildpvp = UIFormManager.Instance.OpenUIForm<UIPVP_Guild>("Guild_PVP", TsLoadRequest.LoadType.None, "UI Root (2D)");
				if(uiGuildpvp)
				{
					uiGuildpvp.Show();
					uiGuildpvp.SetSoldierInfo();
				}
				break;

            // Temple back switches to the lobby view and re-shows the temple forms with refreshed
            // soldier info.
            case eStateTeamEditPanel.eDepravityTemple:

                NrTSingleton<ViewUIManager>.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_Lobby);
                UIFormManager.Instance.CloseUIForm<UIBattleTeamEdit>("Lobby_Bat_TeamEdit_Dlg");

                UIDepravityTemple uiDepravityTemple = UIFormManager.Instance.FindUIForm<UIDepravityTemple>("Depravity_Temple");
                if (uiDepravityTemple != null)
                {
                    uiDepravityTemple.Show();
                }

                UIDepravityTemplePopup uiDepravityTemplePopup = UIFormManager.Instance.FindUIForm<UIDepravityTemplePopup>("Depravity_Temple_Popup");
                if (uiDepravityTemplePopup != null)
                {
                    uiDepravityTemplePopup.Show();
                    uiDepravityTemplePopup.SetSoldierInfo();
                }
                break;
        }
    }

    private void _RevertBattleTeam()
    {
    }

    /// <summary>
    /// A click on the hero already selected is ignored; otherwise the notify message is shown and
    /// the hero is placed.
    /// </summary>
    public void ClickToSoldierCard(UISoldierCard solCard)
    {
        if (_selectedSerialNumber == solCard.HeroSerialNumber)
            return;

        _tPanelTitle.SetNotifyMessage(NrTSingleton<TableText>.Instance.GetText("interface","1011"), this.gameObject.name);
        _selectedSerialNumber = solCard.HeroSerialNumber;
        SetModelOnSurface(solCard);
    }

    /// <summary>
    /// Closes every form and reopens stage select with its enter path set to eBattle.
    /// </summary>
    public void BackToUIBattleStageSelect()
    {
        UIFormManager.Instance.CloseUIFormAll();

        var uiSelect = UIFormManager.Instance.FindUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect");
        if (uiSelect != null)
        {
            uiSelect.EnterPath = UIBattleStageSelect.eEnterPath.eBattle;
        }

        UIFormManager.Instance.OpenUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect", TsLoadRequest.LoadType.None, "UI Root (2D)");
    }


    private void BtnClick_PlaceToHero()
    {
        SetSurfaceColiderBox(true);
    }

    /// <summary>
    /// Opens the hero detail panel for the focused slot; a second press while it is open acts as
    /// back. It records which list to return to, slides the bottom anchor left, and tweens the
    /// camera 0.7 units left and 19 degrees further in yaw.
    /// </summary>
    private void BtnClick_CharacterDetailInfo()
    {
        if (_eStateTeamEditPanel == eStateTeamEditPanel.eHeroDetailInfo)
        {
            _onCloseTeamEdit();
            return;
        }

        UIFormManager.Instance.OpenNewTitle("영웅 상세", this._onCloseTeamEdit, base.gameObject.name);

        // _eCameraPosBySelectedSlot is one-based, so focused slot 2 reads _Surface[1].
        int selectedIndex = (int)_eCameraPosBySelectedSlot - 1;
        if (_Surface[selectedIndex].CharKind == 0)
            return;

        if (_eStateTeamEditPanel == eStateTeamEditPanel.eHeroAllocate)
        {
            _eDetailInfoState = eDetailInfoState.eHeroList;
        }
        else if (_eStateTeamEditPanel == eStateTeamEditPanel.eItemEquip)
        {
            _eDetailInfoState = eDetailInfoState.eItemList;
        }
        SetTeamEditState(eStateTeamEditPanel.eHeroDetailInfo);

        Vector3 adjustPanelPos = new Vector3(-383.5f ,-358.9075f , 0f);
        TweenPosition tweenPos = TweenPosition.Begin(_trAnchorBottom.gameObject, TWEENER_DURATION, adjustPanelPos);
        tweenPos.style = UITweener.Style.Once;
        tweenPos.onFinished.Clear();

        // 카메라 이동
        var cameraTransform = NrTSingleton<ViewUIManager>.Instance.GetCameraTransform();
        if (null != cameraTransform)
        {
            // A temporary object under the camera's parent turns the shifted world position into a
            // local one for the tween, and is destroyed right after.
            UnityEngine.GameObject objCameraTarget = new GameObject();
            objCameraTarget.transform.parent = cameraTransform.parent;
            objCameraTarget.transform.position = cameraTransform.position + new Vector3(-0.7f, 0, 0);
            NrTSingleton<ViewUIManager>.Instance.SetTweenPosition(objCameraTarget.transform.localPosition, TWEENER_DURATION, null);

            UnityEngine.Quaternion cameraTargetRot = cameraTransform.localRotation;
            cameraTargetRot.eulerAngles = cameraTransform.localRotation.eulerAngles + new Vector3(0, 19, 0);
            NrTSingleton<ViewUIManager>.Instance.SetTweenRotation(cameraTargetRot, TWEENER_DURATION, null);
            GameObject.Destroy(objCameraTarget);
        }
    }

    /// <summary>
    /// Opens equipment handling for the selected hero. The serial comes from the selected card,
    /// else from _selectedSerialNumber, and nothing happens if both are zero. An occupied item
    /// position opens a detail view (the smithy view for artifacts); an empty one opens the
    /// wearable list for that position.
    /// </summary>
    private void BtnClick_HeroEquipItem(UIInventory_Item item)
    {
        Int64 serialNum = 0;
        if (_selectedSoldierCard != null)
        {
            serialNum = _selectedSoldierCard.HeroSerialNumber;
        }
        else if(_selectedSerialNumber != 0)
        {
            serialNum = _selectedSerialNumber;
        }

        if (serialNum == 0)
        {
            return;
        }

        if (item.ItemUnique != 0)
        {
            ITEM equipingItem = ObjectPools.Acquire<ITEM>();
            eEQUIPITEM_POSTYPE ePostype = item.EquipItemPosType;
            // Proceeds only when the hero has an item at that position.
            if (User.Instance.ItemInventory.GetHeroEquipItemDataByHeroID(serialNum, ePostype, ref equipingItem))
            {
                if (item.eItemType == eItem_Type.EQUIP_ARTIFACTITEM) 
                {
                    // Smithy ItemDetail Control
                    var uiItemDetailView = UIFormManager.Instance.OpenUIForm<UISmithyItemDetail>("BUILDING_INDOOR_SMITHY_ITEMDETAIL", TsLoadRequest.LoadType.None, "UI Root (2D)");
                    if (uiItemDetailView != null)
                    {
                        // 슬롯 체크는 서버쪽으로! 장착 설정/해제 부분
                        uiItemDetailView.SetData(equipingItem, ePostype, item.Item.i16ItemPos, _selectedSerialNumber,
                            UIItemDetailManager.eWindowState.eEquiped);

                        uiItemDetailView.OnClickEquipUseItem = BtnClick_EquipUseItem;
                    }
                }
                else
                {
                    UIItemDetailViewManager itemInfo = UIFormManager.Instance.OpenUIForm<UIItemDetailViewManager>("Popup_ItemDetailView", TsLoadRequest.LoadType.None, "UI Root (2D)");
                    if (null != itemInfo)
                    {
                        clHeroInfo heroInfo = User.Instance.HerosInvetory.GetHeroInfoByID(serialNum);

                        if (null != heroInfo)
                        {
                            NrTableCharInfo charinfo = NrTSingleton<TableCharInfo>.Instance.Get(heroInfo.Kind);

                            itemInfo.SelectHeroSerial = serialNum;
                            itemInfo.SetInfo(equipingItem, item.EquipItemPosType, charinfo.eWeaponType, UIItemDetailViewManager.eWINDOW_STATE.NORMAL, UIItemDetailViewManager.eWindowPosition.eNormal, eUI_FORM.eAchievement, 0);
                        }
                    }
                }
            }
            // The pooled item is released in both outcomes.
            ObjectPools.Release(equipingItem);
        }
        else
        {
            UIWearableItemList itemList_dlg = UIFormManager.Instance.GetUIForm<UIWearableItemList>("WearableItemList_dlg", "UI Root (2D)", TsLoadRequest.LoadType.None);
            if (null != itemList_dlg)
            {
                clHeroInfo heroinfo = ObjectPools.Acquire<clHeroInfo>();
                User.Instance.HerosInvetory.GetHeroInfoByID(serialNum, ref heroinfo);
                // Kind 0 means the lookup found no hero, so no list opens.
                if (heroinfo.Kind > 0)
                {
                    if (itemList_dlg.SetItemList(heroinfo, item.EquipItemPosType, UIWearableItemList_Dlg.ePanelPosition.ePosRight))
                    {
                        itemList_dlg.Open();
                    }
                    else
                    {
                        UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetText("notify", 47.ToString()), 2.5f, 0f);
                    }
                }
                ObjectPools.Release(heroinfo);
            }                     
        }
    }

    /// <summary>
    /// When leaving detail info, the camera jumps to TeamEdit_Normal_1 plus the focused slot, so
    /// slot 3 uses TeamEdit_Normal_1 + 3. The panel then switches to item equip and the bottom
    /// anchor's UIAnchor is re-enabled.
    /// </summary>
    private void BtnClick_ChangeEquipItem()
    {
        if (_eStateTeamEditPanel == eStateTeamEditPanel.eHeroDetailInfo)
        {
            // 카메라 이동
            int i32CameraIndex = (int)Define.eViewUICameraPosition.TeamEdit_Normal_1;
            i32CameraIndex += (int)_eCameraPosBySelectedSlot;

            NrTSingleton<ViewUIManager>.Instance.SetCamera(NrTSingleton<ViewUIManager>.Instance.GetCameraPosition((Define.eViewUICameraPosition)i32CameraIndex), NrTSingleton<ViewUIManager>.Instance.GetCameraRotation((Define.eViewUICameraPosition)i32CameraIndex));
        }

        SetTeamEditState(eStateTeamEditPanel.eItemEquip);

        UIAnchor anchor = _trAnchorBottom.gameObject.GetComponent<UIAnchor>();
        if (anchor != null)
        {
            anchor.enabled = true;
        }
    }

    /// <summary>
    /// Same camera and panel steps as BtnClick_ChangeEquipItem.
    /// </summary>
    private void ChangeEquipItemList(eITEM_POSTYPE posType = eITEM_POSTYPE.INVEN_NORMAL)
    {
        if (_eStateTeamEditPanel == eStateTeamEditPanel.eHeroDetailInfo)
        {
            // 카메라 이동
            int i32CameraIndex = (int)Define.eViewUICameraPosition.TeamEdit_Normal_1;
            i32CameraIndex += (int)_eCameraPosBySelectedSlot;

            NrTSingleton<ViewUIManager>.Instance.SetCamera(NrTSingleton<ViewUIManager>.Instance.GetCameraPosition((Define.eViewUICameraPosition)i32CameraIndex), NrTSingleton<ViewUIManager>.Instance.GetCameraRotation((Define.eViewUICameraPosition)i32CameraIndex));
        }

        SetTeamEditState(eStateTeamEditPanel.eItemEquip);

        UIAnchor anchor = _trAnchorBottom.gameObject.GetComponent<UIAnchor>();
        if (anchor != null)
        {
            anchor.enabled = true;
        }
    }

    /// <summary>
    /// Opens the wearable list on the left for the selected hero; when SetItemList returns false a
    /// notify is shown instead.
    /// </summary>
    private void BtnClick_ChangeUseItem(eEQUIPITEM_POSTYPE equipItemPosType)
    {
        if (_selectedSerialNumber <= 0)
            return;

        UIWearableItemList itemList_dlg = UIFormManager.Instance.GetUIForm<UIWearableItemList>("WearableItemList_dlg", "UI Root (2D)", TsLoadRequest.LoadType.None);
        if (null != itemList_dlg)
        {
            clHeroInfo heroinfo = ObjectPools.Acquire<clHeroInfo>();
            User.Instance.HerosInvetory.GetHeroInfoByID(_selectedSerialNumber, ref heroinfo);
            if (heroinfo.Kind > 0)
            {
                if (itemList_dlg.SetItemList(heroinfo, equipItemPosType, UIWearableItemList_Dlg.ePanelPosition.ePosLeft))
                {
                    itemList_dlg.Open();
                }
                else 
                {
                    UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetText("notify", 47.ToString()),2.5f , 0f);                   
                }
            }
            ObjectPools.Release(heroinfo);
        }
    }

    private void BtnClick_EquipUseItem( ITEM item )
    {
    }

    /// <summary>
    /// Returns the camera and anchor to the allocate layout and switches to hero allocate from
    /// either state.
    /// </summary>
    private void SetOnClickChangeEquipItemButton()
    {
        SetMoveCamera(_eCameraPosBySelectedSlot);
        SetHeroAllocate();
        if (_eStateTeamEditPanel == eStateTeamEditPanel.eHeroDetailInfo)
        {
            SetTeamEditState(eStateTeamEditPanel.eHeroAllocate);
        }
        else
        {
            SetTeamEditState(eStateTeamEditPanel.eHeroAllocate);
        }
    }

    /// <summary>
    /// Tweens the bottom anchor back to x 0 at the fixed y also used by the detail panel.
    /// </summary>
    private void SetHeroAllocate()
    {
        Vector3 adjustPanelPos = new Vector3(0f , -358.9075f , 0f);
        TweenPosition tweenPos = TweenPosition.Begin(_trAnchorBottom.gameObject, TWEENER_DURATION, adjustPanelPos);
        tweenPos.style = UITweener.Style.Once;
        tweenPos.onFinished.Clear();
    }

    public void SetVisibleBtnStartBattle(bool isVisible)
    {
        _btnBattleStart.gameObject.SetActive(isVisible);
    }

    /// <summary>
    /// Checks each inventory type for free space before battle. A type with three or fewer empty
    /// entries is named in a message box whose buttons start the battle or open the inventory; the
    /// method then returns false and the player's choice continues through those callbacks.
    /// Example: two empty equipment entries flag the equipment tab.
    /// </summary>
    public bool CheckInvenEmpty()
    {
        // Three flags, indexed by inventory type.
        bool[] isLackSlots = new bool[3];
        for (int i = 0; i < (int)eITEM_POSTYPE.MAX_INVEN; i++)
        {
            Int16 emptySlot = 0;
            ITEM[] items = User.Instance.ItemInventory.GetItemsByItemPosType((eITEM_POSTYPE)i);

            // A type with no item array is treated as having room.
            if (null == items)
                continue;

            // 무기, 방어장비를 장착 안 하고 출정했을 경우, 아이템 슬롯에서 1개가 빠지기 때문에, 그 부분을 감안하여 처리
            for (int j = 0; j < items.Length; j++)
            {
                if (items[j].i32ItemUnique <= 0)
                    emptySlot++;
            }

            if (emptySlot <= 3)
                isLackSlots[i] = true;
        }

        bool needMsgBox = false;
        System.Text.StringBuilder sbFullSlots = new System.Text.StringBuilder();
            
        for (int i = 0; i < (int)eITEM_POSTYPE.MAX_INVEN; i++)
        {
            if (isLackSlots[i])
            {
                // Types without a tab name add only empty brackets, since _GetInvenTabName returns
                // an empty string for them.
                sbFullSlots.AppendFormat("[{0}] ", this._GetInvenTabName((eITEM_POSTYPE)i));
                needMsgBox = true;
            }
        }

        if (needMsgBox)
        {
            String strText2 = MelreLix.StringBuilder.StringFormat("{0}{1}",
                                                                 sbFullSlots,
                                                                 NrTSingleton<TableText>.Instance.GetTextBySystem("29")); // "이(가) 부족합니다."
            UIFormManager.Instance.OpenMsgBox(NrTSingleton<TableText>.Instance.GetTextBySystem("30"), // 정비하기
                                             strText2, 
                                             this.StartBattle, 
                                             this.OpenInventory,
                                             NrTSingleton<TableText>.Instance.GetTextByInterface("122"),
                                             NrTSingleton<TableText>.Instance.GetTextByInterface("1617"));
            return false;
        }

        return true;
    }

    /// <summary>
    /// Message-box callback. It resets chat and contents, restores the lobby camera and main UI,
    /// closes team edit and opens the full inventory.
    /// </summary>
    public void OpenInventory(GameObject obj)
    {
        NrTSingleton<NrChattingManager>.Instance.InitChattingUI();

        User.Instance.ContentsType = Define.eContentsType.None;
        User.Instance.IsEnterBuilding = false;
        User.Instance.ShowQuestComplete();

        UILobby.Instance.SetMainCamera(true);
        UILobby.Instance.SetUILobbyMain(true);

        NrTSingleton<ViewUIManager>.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_Lobby);
        UIFormManager.Instance.CloseUIForm<UIBattleTeamEdit>("Lobby_Bat_TeamEdit_Dlg");
        UIFormManager.Instance.OpenUIForm<UIInventoryBox>("Lobby_Inventory_Full", TsLoadRequest.LoadType.None, "UI Root (2D)");

        UIContentsNotification uiNotification = UIFormManager.Instance.GetUIForm<UIContentsNotification>("ContentsNotification", "UI Root (2D)", TsLoadRequest.LoadType.None);
        if (null != uiNotification)
        {
            uiNotification.HideIcon();
        }
        
    }

    /// <summary>
    /// True when every existing member widget is AI, including when none exist; a single human slot
    /// makes it false.
    /// </summary>
    private bool CheckAISlots()
    {
        bool bIsAI = true;

        for (int i = 0; i < 4; i++)
        {
            if (null == _uiMatchingUserInfo[i])
                continue;

            if (!_uiMatchingUserInfo[i].IsAI())
            {
                bIsAI = false;
            }
        }

        return bIsAI;
    }

    /// <summary>
    /// Sends the start request for the stored battle. Single play: replays reload the stage,
    /// scenarios move to the battle stage once, PVP joins matching with player count 6, a raid
    /// maker with a party marks the party waiting and other raids ask for a room. Non-single PVE
    /// asks for a room through the raid room request.
    /// </summary>
    public void StartBattle(GameObject obj)
	{
		if (_bIsSingle)
        {
            if (_eEnterPath == eEnterPath.eReBattle)
            {
                // SpawnManager must hold the map key before ReloadStage reads it.
                SpawnManager.Instance.CurrentScenarioID = _iScenarioID;
                SpawnManager.Instance.CurrentBattleMapID = _iBattleMapID;
                SpawnManager.Instance.CurrentFloorUnique = _iFloor;
                SpawnManager.Instance.CurrentBattleMapDifficultLevel = _iDifficultLevel;

                InHouse.Framework.StageSystem.ReloadStage();
            }
            else
            {
                if (COMMON_Type.IsBattletypeScenario(_eBattleType))
                {
                    // m_bSendCreateBattle stops a second press from moving stages twice until Open
                    // resets it.
                    if (!m_bSendCreateBattle)
                    {
                        MoveBattleStage();

                        var uiSelect = UIFormManager.Instance.GetUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect", "UI Root (2D)", TsLoadRequest.LoadType.None);
                        if (uiSelect != null)
                        {
                            UIFormManager.Instance.CloseUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect");
                        }

                        m_bSendCreateBattle = true;
                    }

                }
                else if (COMMON_Type.IsBattlePVP(_eBattleType))
                {
                    GS_PVP_BATTLE_ADDUSER_REQ req = ObjectPools.Acquire<GS_PVP_BATTLE_ADDUSER_REQ>();
                    req.byBattleType = (byte)this._eBattleType;
                    req.byPalyerNum = 6;
                    req.ClientNowTimeTick = DateTime.Now.Ticks;

                    SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_PVP_BATTLE_ADDUSER_REQ, req);
                    ObjectPools.Release(req);

                    UIFormManager.Instance.OpenUIForm<UIPVP_MatchingStandby>("Battle_PVP_Matching_StandBy", TsLoadRequest.LoadType.None, "UI Root (2D)");
                }
                else if (_eBattleType == eBattleRoomType.eBattleRoomType_RAID)
                {
                    // The maker of an existing party asks the server to mark the party as waiting
                    // instead of opening a room.
                    if (_raidPartyUnique > 0 && _isRaidPartyMaker)
                    {
                        bool isAllReady = _isRaidAllMemberReady();

                        if (!isAllReady)
                        {
                            UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByInterface("135"), 2.5f, 0f);
                            return;
                        }

                        GS_RAID_PARTY_USER_STATE_CHANGE_REQ req = ObjectPools.Acquire<GS_RAID_PARTY_USER_STATE_CHANGE_REQ>();
                        req.PartyUnique = _raidPartyUnique;
                        req.state = (Int16)RAIDPARTY_MEMBER_STATE.RAIDPARTY_STATE_WAIT;
                        req.byStartNow = 0;                        
                        SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_RAID_PARTY_USER_STATE_CHANGE_REQ, req);
                        ObjectPools.Release(req);
                    }
                    else
                    {
                        // Solo raid: the map key is copied to SpawnManager and the room request
                        // reads it back from there, with party type 0.
                        SpawnManager.Instance.CurrentScenarioID = _iScenarioID;
                        SpawnManager.Instance.CurrentBattleMapID = _iBattleMapID;
                        SpawnManager.Instance.CurrentFloorUnique = _iFloor;
                        SpawnManager.Instance.CurrentBattleMapDifficultLevel = _iDifficultLevel;

                        GS_ADDRAIDBATTLEROOM_REQ req = ObjectPools.Acquire<GS_ADDRAIDBATTLEROOM_REQ>();
                        req.BattleMapID = SpawnManager.Instance.CurrentBattleMapID;
                        req.FloorID = SpawnManager.Instance.CurrentFloorUnique;
                        req.DifficultyLevel = SpawnManager.Instance.CurrentBattleMapDifficultLevel;
                        req.ClientNowTimeTick = DateTime.Now.Ticks;
                        req.byRaidPartyType = 0;
                        req.RaidUnique = 0;
                        SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_ADDRAIDBATTLEROOM_REQ, req);
                        ObjectPools.Release(req);
                    }
                }
            }
        }
        else
        {
            if (_eBattleType == eBattleRoomType.eBattleRoomType_PVE && !_bIsSingle)
            {
                SpawnManager.Instance.CurrentScenarioID = _iScenarioID;
                SpawnManager.Instance.CurrentBattleMapID = _iBattleMapID;
                SpawnManager.Instance.CurrentFloorUnique = _iFloor;
                SpawnManager.Instance.CurrentBattleMapDifficultLevel = _iDifficultLevel;

                GS_ADDRAIDBATTLEROOM_REQ req = ObjectPools.Acquire<GS_ADDRAIDBATTLEROOM_REQ>();
                req.BattleMapID = SpawnManager.Instance.CurrentBattleMapID;
                req.FloorID = SpawnManager.Instance.CurrentFloorUnique;
                req.DifficultyLevel = SpawnManager.Instance.CurrentBattleMapDifficultLevel;
                req.ClientNowTimeTick = DateTime.Now.Ticks;
                req.byRaidPartyType = 0;
                req.RaidUnique = 0;
                SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_ADDRAIDBATTLEROOM_REQ, req);
                ObjectPools.Release(req);
            }

        }
    }

    /// <summary>
    /// Only the equipment and normal tabs have names; any other type returns an empty string.
    /// </summary>
    private String _GetInvenTabName(eITEM_POSTYPE type)
    {
        switch (type)
        {
            case eITEM_POSTYPE.INVEN_EQUIPMENT:
                return NrTSingleton<TableText>.Instance.GetTextByInterface("32"); // 장비

            case eITEM_POSTYPE.INVEN_NORMAL:
                return NrTSingleton<TableText>.Instance.GetTextByInterface("26"); // 재료
        }

        return String.Empty;
    }

    /// <summary>
    /// Scenario types need scenario action power above zero. Raid and PVP need lobby action power
    /// above zero unless the map is hard mode. Each failure shows a notify and returns false.
    /// </summary>
    private bool CheckActionPow()
    {
        if (COMMON_Type.IsBattletypeScenario(_eBattleType))
        {
            if (User.Instance.GetActionPower(eACTIONPOWER_TYPE.SCENARIO) <= 0)
            {
                UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetText("notify", 25.ToString()), 2.5f, 0f);
                return false;
            }
        }

        if (_eBattleType == eBattleRoomType.eBattleRoomType_RAID || COMMON_Type.IsBattlePVP(_eBattleType))
        {
            // Hard 모드는 행동력을 차감 하지 않는다.
            if (false == COMMON_Type.IsHardMode(this._iBattleMapID))
            {
                if (User.Instance.GetActionPower(eACTIONPOWER_TYPE.EACTIONPOWER_TYPE_LOBBY) <= 0)
                {
                    UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetText("notify", 25.ToString()), 2.5f, 0f);
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Validates the first two saved hero slots: both filled passes, exactly one filled fails, and
    /// both empty fails only for raid. A missing battle state passes. Example: IDs (5, 0) fail, and
    /// (0, 0) pass for PVE but fail for raid.
    /// </summary>
    public bool CheckTeamMember()
    {
        bool checkResult = true;
        
        cl_BATTLESTATE_HERO battleInfo = User.Instance.HerosInvetory.GET_BATTLESTATE_HERO(COMMON_Type.GetBattleStateType(_eBattleType));

        if (battleInfo != null)
        {
            if (battleInfo.i64HeroID[0] != 0 || battleInfo.i64HeroID[1] != 0)
            {
                if (battleInfo.i64HeroID[0] == 0 && battleInfo.i64HeroID[1] != 0)
                {
                    checkResult = false;
                }
                else if (battleInfo.i64HeroID[0] != 0 && battleInfo.i64HeroID[1] == 0)
                {
                    checkResult = false;
                }
            }
            else
            {
                if (_eBattleType == eBattleRoomType.eBattleRoomType_RAID)
                {
                    checkResult = false;
                }
            }
        }

        if (!checkResult)
        {
            UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetText("notify", "173"), 2.5f, 0f);
        }

        return checkResult;
    }

    /// <summary>
    /// The maker cancels the raid request, unbinds the start button and clears the countdown;
    /// anyone else leaves team edit through the back path.
    /// </summary>
    private void BtnClick_CancelMatching()
    {
        if (_isRaidPartyMaker)
        {
            GS_RAIDCANCEL_REQ req = ObjectPools.Acquire<GS_RAIDCANCEL_REQ>();
            req.param = 0;
            SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_RAIDCANCEL_REQ, req);
            ObjectPools.Release(req);

            _btnBattleStart.onClick.Clear();
            _cTime.Stop();
            _labelMatchingTime.text = string.Empty;
        }        
        else
        {
            _onCloseTeamEdit();
        }
    }

    /// <summary>
    /// Handles a cancelled match. Event raids clear the event flag and close the form. Otherwise
    /// the start button is restored, member surfaces 2 to 7 are emptied, the party records are
    /// cleared, and the maker re-runs InitTeamEditInRaid, which asks for a new party.
    /// </summary>
    public void _onCancelMatching()
    {
        if (User.Instance.IsEventRaid)
        {
            Debug.LogError("_onCancelMatching - EventRaid");

            User.Instance.IsEventRaid = false;
            
            // 알수 없는 이유로 의뢰소 맵에서 팀편회 많이 발동이 안 되서 packet에게 처리 요청.
            if (StageSystem.GetCurrentStageID() != (int)Stage.eSTAGELIST.Lobby)
            {
                User.Instance.Send_GS_LOBBYROOM_MYIN_REQ(false);
            }
            Close();


        }
        else
        {
            UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("125"), 2.5f, 0f);

            _btnInviteFriend.enabled = true;
            SetStartButton(eStartButtonState.eStartBattle);

            // i from 1 to 3 covers surfaces 2 to 7.
            for (int i = 1; i < 4; i++)
            {            
                if (_Surface[i * 2].CharKind > 0 && _Surface[i* 2].CharKind != 0)
                {
                    _Surface[i * 2].Load3DModel(0, 0);
                }

                if (_Surface[i * 2 + 1].CharKind > 0 && _Surface[i * 2 + 1].CharKind != 0)
                {
                    _Surface[i * 2 + 1].Load3DModel(0, 0);
                }
                              
            }

            for (int i = 0; i < _tRaidPartyMemberData.Length; i++)
            {
                _tRaidPartyMemberData[i].Initialize();
            }

            if (_isRaidPartyMaker)
            {
                InitTeamEditInRaid(eBattleRoomType.eBattleRoomType_RAID, _iScenarioID, _iBattleMapID, _iFloor, _iDifficultLevel, null, true, true);
            }


            // The maker sees every slot as open again; others have their widgets reset and hidden.
            for (int i = 0; i < _uiMatchingUserInfo.Length; i++)
            {
                if (_isRaidPartyMaker)
                {
                    _uiMatchingUserInfo[i].SetMatchingInfo(_isRaidPartyMaker, _tRaidPartyMemberData[i], UIMatchingUserInfo.eMatchingState.eOpenRoom, 1, i);
                    NGUITools.SetActive(_uiMatchingUserInfo[i].gameObject, true);
                }
                else
                {
                    _uiMatchingUserInfo[i].Initialize();
                    NGUITools.SetActive(_uiMatchingUserInfo[i].gameObject, false);
                }                
            }
        }

    }

    /// <summary>
    /// Validates the lineup with CheckTeamMember for guild war.
    /// </summary>
    public void BtnClick_GuildWarMatching()
    {
        if ( this._eBattleType == eBattleRoomType.eBattleRoomType_GUILDWAR )
        {
            Debug.LogWarning( "BtnClick_BattleStart 22" );
            if ( false == CheckTeamMember() )
            {
                return;
            }
        }
    }

    /// <summary>
    /// Starts matching as if the start button had been pressed, then hides the single-start button.
    /// </summary>
    public void OnStartRaidMatching()
    {
        BtnClick_BattleStart();
        _btnSingleStart.gameObject.SetActive(false);

    }

    /// <summary>
    /// Start handler for every type except guild war matching. Defense checks both leading heroes
    /// and a grade limit before pushing the defense stage. PVE checks action power and asks the
    /// server once to create the room. Raid goes either to a guild battle start or, after rank and
    /// power checks, to a party state change or a room request.
    /// </summary>
    private void BtnClick_BattleStart()
    {
        if (_eBattleType == eBattleRoomType.eBattleRoomType_DEFENSE)
        {
            cl_BATTLESTATE_HERO Heroinfo = User.Instance.HerosInvetory.GET_BATTLESTATE_HERO(eBattleStateType.eBattleStateType_DefenseBattle);
            if (Heroinfo != null)
            {
                if (Heroinfo.i64HeroID[0] > 0 && Heroinfo.i64HeroID[1] > 0)
                {
                    // maxRank is the highest hero grade allowed in this defense stage.
                    int maxRank = NrTSingleton<TableDefense_StageInfo>.Instance.GetDefenseStageInfo(SpawnManager.Instance.DefenseStageUnique).i32LimitStartHeroGrade;
                    int[] arHeroRank = new int[4];

                    // Grades of closed or missing surfaces stay 0 and always pass.
                    for (int i = 0; i < arHeroRank.Length; ++i)
                    {
                        if (_Surface[i] != null && _Surface[i].IsOpenSlot)
                        {
                            arHeroRank[i] = NrTSingleton<TableCharInfo>.Instance.Get(_Surface[i].CharKind).iGrade;
                        }
                    }

                    for (int j = 0; j < arHeroRank.Length; j++)
                    {
                        // Example: with maxRank 3, a grade-4 hero shows notify 83 with @grade@
                        // replaced by 3, and the stage is not pushed.
                        if (arHeroRank[j] > maxRank)
                        {
                            String caption = NrTSingleton<TableText>.Instance.GetTextByNotify("83");
                            caption = caption.Replace("@grade@", maxRank.ToString());
                            UIFormManager.Instance.OpenNotify(caption, 2.5f, 0f);
                            return;
                        }
                    }

                    InHouse.Framework.StageSystem.PushStage<GameStage.StgDefense>();
                }
                else
                {
                    UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("73"), 2.5f, 0f);
                }
            }
            else
            {
                UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("64"), 2.5f, 0f);
            }
        }
        else
        {
            if (!CheckTeamMember())
            {
                TsAudioManager.Container.RequestAudioClip( "UI_COMMON", "FAIL", "COMMON", new TsBundle.PostProcPerItem( NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay ) );
                return;
            }

            if (_eBattleType == eBattleRoomType.eBattleRoomType_PVE)
            {
                if (User.Instance.GetActionPower(eACTIONPOWER_TYPE.SCENARIO) <= 0)
                {
                    UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetText("notify", 25.ToString()), 2.5f, 0f);
                    return;
                }

                if (!m_bSendCreateBattle)
                {
                    GS_BATTLE_ROOM_CREATE_CHECK_REQ req = ObjectPools.Acquire<GS_BATTLE_ROOM_CREATE_CHECK_REQ>();
                
                    req.ScenarioID = _iScenarioID;
                    req.BattleMapID = _iBattleMapID;
                    req.FloorUnique = _iFloor;
                    req.DifficultyLevel = _iDifficultLevel;

                    SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_BATTLE_ROOM_CREATE_CHECK_REQ, req);
                    ObjectPools.Release(req);

                    // The flag blocks repeated requests until Open clears it.
                    m_bSendCreateBattle = true;
                }



            }
            else if (_eBattleType == eBattleRoomType.eBattleRoomType_RAID)
            {
				// 길드 토벌전
				if ( _eStateTeamEditPanel == eStateTeamEditPanel.eGuildRaid )
				{
                    NrTableBattleInfo BattleInfoRef = NrTSingleton<TableBattleInfo>.Instance.Get(
                        this._iScenarioID
                        , this._iBattleMapID
                        , this._iFloor
                        , this._iDifficultLevel);

					if(BattleInfoRef == null)
					{ return; }

					NrTableGuildBattleInfo clInfo = NrTSingleton<TableGuildBattleInfo>.Instance.Get_TableGuildBattleInfo(BattleInfoRef.i16Index);

					if(clInfo == null)
					{ return; }

					GS_GUILD_BATTLE_START_REQ req = ObjectPools.Acquire<GS_GUILD_BATTLE_START_REQ>();

					req.GuildID				= User.Instance.GetGuildID();
					req.i32GuildBattleType	= (Int32)eGuildBattleType.RAID; // 길드 대기 버튼 작동하도록
					req.ClientNowTimeTick	= COMMON_Type.GetNowTimeTicks();
					req.BattleIndex			= clInfo.i16BattleIndex;
					
					SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_GUILD_BATTLE_START_REQ, req);
					ObjectPools.Release(req);
				}
				else
				{
					// Hard-mode maps require the raid battle rank; other maps require lobby action
					// power. Each failure plays the fail sound.
					if (COMMON_Type.IsHardMode(_iBattleMapID) && !User.Instance.IsBattleRank(eBattleRANK_Type.eRANK_Type_RAID))
					{
						UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("345"), 2.5f, 0f);
						TsAudioManager.Container.RequestAudioClip("UI_COMMON", "FAIL", "COMMON", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
						return;
					}

					if (!COMMON_Type.IsHardMode(_iBattleMapID) && User.Instance.GetActionPower(eACTIONPOWER_TYPE.EACTIONPOWER_TYPE_LOBBY) <= 0)
					{
						UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetText("notify", 25.ToString()), 2.5f, 0f);
						TsAudioManager.Container.RequestAudioClip("UI_COMMON", "FAIL", "COMMON", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
						return;
					}

					SpawnManager.Instance.CurrentScenarioID = _iScenarioID;
					SpawnManager.Instance.CurrentBattleMapID = _iBattleMapID;
					SpawnManager.Instance.CurrentFloorUnique = _iFloor;
					SpawnManager.Instance.CurrentBattleMapDifficultLevel = _iDifficultLevel;

					// A maker with human members asks the server to mark the party waiting; an
					// all-AI party requests a room directly with party type 1. Everyone else
					// requests a solo room with party type 0.
					if(_raidPartyUnique > 0 && _isRaidPartyMaker)
					{
						// 레이드 멀티일 경우 시작 버튼을 비활성화.
						_btnInviteFriend.isEnabled = false;

						if (!CheckAISlots())
						{
							bool isAllReady = _isRaidAllMemberReady();

							if (!isAllReady)
							{
								UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByInterface("135"), 2.5f, 0f);
								return;
							}

							GS_RAID_PARTY_USER_STATE_CHANGE_REQ req = ObjectPools.Acquire<GS_RAID_PARTY_USER_STATE_CHANGE_REQ>();
							req.PartyUnique = _raidPartyUnique;
							req.state = (Int16)RAIDPARTY_MEMBER_STATE.RAIDPARTY_STATE_WAIT;
							req.byStartNow = 0;
							SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_RAID_PARTY_USER_STATE_CHANGE_REQ, req);
							ObjectPools.Release(req);
						}
						else
						{
							GS_ADDRAIDBATTLEROOM_REQ req = ObjectPools.Acquire<GS_ADDRAIDBATTLEROOM_REQ>();
							req.BattleMapID = SpawnManager.Instance.CurrentBattleMapID;
							req.FloorID = SpawnManager.Instance.CurrentFloorUnique;
							req.DifficultyLevel = SpawnManager.Instance.CurrentBattleMapDifficultLevel;
							req.ClientNowTimeTick = DateTime.Now.Ticks;
							req.byRaidPartyType = 1;
							req.RaidUnique = 0;
							SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_ADDRAIDBATTLEROOM_REQ, req);
							ObjectPools.Release(req);
						}
					}
					else
					{
						GS_ADDRAIDBATTLEROOM_REQ req = ObjectPools.Acquire<GS_ADDRAIDBATTLEROOM_REQ>();
						req.BattleMapID = SpawnManager.Instance.CurrentBattleMapID;
						req.FloorID = SpawnManager.Instance.CurrentFloorUnique;
						req.DifficultyLevel = SpawnManager.Instance.CurrentBattleMapDifficultLevel;
						req.ClientNowTimeTick = DateTime.Now.Ticks;
						req.byRaidPartyType = 0;
						req.RaidUnique = 0;
						SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_ADDRAIDBATTLEROOM_REQ, req);
						ObjectPools.Release(req);
					}
				}
            }
        }
    }

    /// <summary>
    /// Sets the type to guild PVP before building the request, so every later check in this form
    /// sees that type.
    /// </summary>
    private void BtnClick_GuildPVPStart()
    {
        if (!CheckActionPow())
            return;
        _eBattleType = eBattleRoomType.eBattleRoomType_PVP_GUILD;

        GS_PVP_BATTLE_ADDUSER_REQ req = ObjectPools.Acquire<GS_PVP_BATTLE_ADDUSER_REQ>();
        req.byBattleType = (byte)this._eBattleType;
        req.byPalyerNum = 1; //길드전에서는 offSet 으로 사용하며 1로 설정한다.
        req.ClientNowTimeTick = DateTime.Now.Ticks;
        SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_PVP_BATTLE_ADDUSER_REQ, req);
        ObjectPools.Release(req);
    }

    /// <summary>
    /// Solo start after power and lineup checks: PVP joins matching with player count 1, and raid
    /// requests a room with party type 1.
    /// </summary>
    private void BtnClick_SingleStart()
    {       
        if (!CheckActionPow())
            return;

        if (!CheckTeamMember())
            return;

        if (COMMON_Type.IsBattlePVP(_eBattleType))
        {
            GS_PVP_BATTLE_ADDUSER_REQ req = ObjectPools.Acquire<GS_PVP_BATTLE_ADDUSER_REQ>();
            req.byBattleType = (byte)this._eBattleType;
            req.byPalyerNum = 1;
            req.ClientNowTimeTick = DateTime.Now.Ticks;
            
            SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_PVP_BATTLE_ADDUSER_REQ, req);
            ObjectPools.Release(req);
        }
        else if (_eBattleType == eBattleRoomType.eBattleRoomType_RAID)
        {
            SpawnManager.Instance.CurrentScenarioID = _iScenarioID;
            SpawnManager.Instance.CurrentBattleMapID = _iBattleMapID;
            SpawnManager.Instance.CurrentFloorUnique = _iFloor;
            SpawnManager.Instance.CurrentBattleMapDifficultLevel = _iDifficultLevel;

            GS_ADDRAIDBATTLEROOM_REQ req = ObjectPools.Acquire<GS_ADDRAIDBATTLEROOM_REQ>();
            req.BattleMapID = SpawnManager.Instance.CurrentBattleMapID;
            req.FloorID = SpawnManager.Instance.CurrentFloorUnique;
            req.DifficultyLevel = SpawnManager.Instance.CurrentBattleMapDifficultLevel;
            req.ClientNowTimeTick = DateTime.Now.Ticks;
            req.byRaidPartyType = 1;
            req.RaidUnique = 0;
            SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_ADDRAIDBATTLEROOM_REQ, req);
            ObjectPools.Release(req);
        }               
    }

    /// <summary>
    /// Toggles the local member's ready state in a party they do not lead. From none it asks for
    /// WAIT, but only when both raid heroes are set; from ready it asks for NORMAL.
    /// </summary>
    private void BtnClick_BattleReady()
    {
        if (_raidPartyUnique <= 0)
            return;

        if (_isRaidPartyMaker)
            return;

        GS_RAID_PARTY_USER_STATE_CHANGE_REQ req = ObjectPools.Acquire<GS_RAID_PARTY_USER_STATE_CHANGE_REQ>();
        req.PartyUnique = _raidPartyUnique;

        if (_eRaidReadyState == eRaidPartyMemberState_Type.eNONE)
        {
            cl_BATTLESTATE_HERO heroinfo = User.Instance.HerosInvetory.GET_BATTLESTATE_HERO(eBattleStateType.eBattleStateType_RaidBattle);
            
            if (heroinfo == null)
                return;

            if (heroinfo.i64HeroID[0] <= 0 || heroinfo.i64HeroID[1] <= 0) 
                return;

            req.state = (int)RAIDPARTY_MEMBER_STATE.RAIDPARTY_STATE_WAIT;
        }
        else if (_eRaidReadyState == eRaidPartyMemberState_Type.eReady)
        {
            req.state = (int)RAIDPARTY_MEMBER_STATE.RAIDPARTY_STATE_NORMAL;
        }
        SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_RAID_PARTY_USER_STATE_CHANGE_REQ, req);
        ObjectPools.Release(req);
    }

    /// <summary>
    /// Needs a party. The invite list opens only when SetFriendListForInvite succeeds, and it marks
    /// the members already in the party.
    /// </summary>
    private void BtnClick_InviteFriend()
    {
        if (_raidPartyUnique <= 0)
            return;
        UITeamEdit_InviteFriend uiteamEdit_InviteFriend = UIFormManager.Instance.OpenUIForm<UITeamEdit_InviteFriend>("Lobby_Bat_TeamEdit_Invite_Friend", TsLoadRequest.LoadType.None, "UI Root (2D)");
        if (null != uiteamEdit_InviteFriend)
        {
            if (uiteamEdit_InviteFriend.SetFriendListForInvite(_raidPartyUnique))
            {
                uiteamEdit_InviteFriend.SetInvitedMember(_tRaidPartyMemberData);

                uiteamEdit_InviteFriend.Open();
            }
        }
    }

    /// <summary>
    /// Moves the view camera to the raid party position for a multi raid and to the Pub position
    /// otherwise, and switches the view UI to team edit inside the two viewport corners. When
    /// bValue is true it also attaches the audio listener to the view camera.
    /// </summary>
    private void Init3DCamera(bool bValue, eBattleRoomType battleType = eBattleRoomType.eBattleRoomType_PVE)
    {
        if (battleType == eBattleRoomType.eBattleRoomType_RAID && _isRaidMultiMode)
        {
            NrTSingleton<ViewUIManager>.Instance.SetCamera(Define.eViewUICameraPosition.TeamEdit_Raid_1);
        }
        else
        {
            NrTSingleton<ViewUIManager>.Instance.SetCamera(Define.eViewUICameraPosition.Pub);
        }

        NrTSingleton<ViewUIManager>.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_TeamEdit, _viewportTopLeft, _viewportBottomRight);

        if (bValue && NrTSingleton<ViewUIManager>.Instance.ViewCamera != null)
        {
            if (null != TsAudioManager.Instance.CurrentAudioListener)
            {
                TsAudioManager.Instance.CurrentAudioListener.transform.parent = NrTSingleton<ViewUIManager>.Instance.ViewCamera.transform;
                TsAudioManager.Instance.CurrentAudioListener.transform.localPosition = Vector3.zero;
            }
            else
            {
                Debug.LogError("InitTeamEdit - Init3DCamera, TsAudioManager.Instance.CurrentAudioListener is null!!");
            }
        }
    }

    /// <summary>
    /// Stores the map key. For a map id of 0 or more with a floor above 0 and an existing table
    /// row, it sets the stage label and copies the key to SpawnManager; a difficulty above 0
    /// appends its name. Any other input empties the label and leaves SpawnManager as it was.
    /// </summary>
    private void InitMapInfo(int scenarioID, int battleMapID, int floor, Int16 difficultLevel)
    {
        _iScenarioID = scenarioID;
        _iBattleMapID = battleMapID;
        _iFloor = floor;
        _iDifficultLevel = difficultLevel;

        if (_iBattleMapID >= 0 && _iFloor > 0)
        {
            NrTableBattle_Map_Info battleMapInfo = NrTSingleton<TableBattle_Map_Info>.Instance.Get(scenarioID, battleMapID);
            if (battleMapInfo != null)
            {
                if (_iDifficultLevel > 0)
                {
                    _labelStageInfo.text = MelreLix.StringBuilder.StringFormat("[bfd5ff]{0} - {1} ", battleMapInfo.strMapName, User.Instance.GetStringByDifficultyLevel(_iDifficultLevel));
                }
                else
                {
                    _labelStageInfo.text = MelreLix.StringBuilder.StringFormat("[bfd5ff]{0}", battleMapInfo.strMapName);
                }

                SpawnManager.Instance.CurrentScenarioID = scenarioID;
                SpawnManager.Instance.CurrentBattleMapID = battleMapID;
                SpawnManager.Instance.CurrentFloorUnique = floor;
                SpawnManager.Instance.CurrentBattleMapDifficultLevel = difficultLevel;
            }
            else
            {
                _labelStageInfo.text = String.Empty;
            }
        }
        else
        {
            _labelStageInfo.text = String.Empty;
        }
    }

    /// <summary>
    /// Highest open slot index for InitSurface: 4 for PVE, guardian and maze, 5 for the guild war
    /// views, 10 for raid, temple and guild defence, and 1 for everything else. InitSurface
    /// compares with &lt;=, so a value of 1 opens slots 0 and 1.
    /// </summary>
    private int GetBattleMaxHeroCount()
    {
        int iMaxHeroCount = 0;
        if (_eBattleType == eBattleRoomType.eBattleRoomType_PVE || _eBattleType == eBattleRoomType.GUARDIAN_BATTLE  || _eBattleType == eBattleRoomType.eBattleRoomType_MAZE)
        {
            iMaxHeroCount = 4;
        }
        else if ( eBattleRoomType.eBattleRoomType_GUILDWAR == _eBattleType
                || eBattleRoomType.GUILD_WAR_AMBUSH_DEFENDER == _eBattleType )
        {
            iMaxHeroCount = 5;
        }
        else if (_eBattleType == eBattleRoomType.eBattleRoomType_RAID)
        {
            iMaxHeroCount = 10;
        }
        else if(_eBattleType == eBattleRoomType.eBattleRoomType_DEPRAVITY_TEMPLE || _eBattleType == eBattleRoomType.GUILD_PVP_DEFENCE)
        {
            iMaxHeroCount = 10;
        }
        else
        {
            iMaxHeroCount = 1;
        }

        return iMaxHeroCount;
    }

    /// <summary>
    /// Binds the ten surfaces from the edit map's Col_Group/Col_1 to Col_10 children and moves them
    /// to the layout for the battle type. It then initializes the first 4 surfaces (10 for raid,
    /// temple and guild defence) as open or closed. Open surfaces end hidden by
    /// SetSurfaceColiderBox(false) until the player places heroes.
    /// </summary>
    private void InitSurface(GameObject map_TeamEdit)
    {
        int iMaxHeroCount = GetBattleMaxHeroCount();

        int iMaxSurfaceCount = 0;
        if (_eBattleType == eBattleRoomType.eBattleRoomType_RAID)
        {
            iMaxSurfaceCount = 10;
        }
        else if (_eBattleType == eBattleRoomType.eBattleRoomType_DEPRAVITY_TEMPLE || _eBattleType == eBattleRoomType.GUILD_PVP_DEFENCE)
        {
            iMaxSurfaceCount = 10;
        }
        else
        {
            iMaxSurfaceCount = 4;
        }

        // 팀편성의 캐릭터 이동이 발생하면 안 되는 문제 해결.
        if (null == map_TeamEdit)
        {
            // Falls back to the scene object at Battle/@map_edit; it must exist, since every
            // surface is read from it.
            map_TeamEdit = GameObject.Find("Battle/@map_edit");
        }

        for (int i = 0; i < _Surface.Length; i++)
        {
            // Child names are one-based: _Surface[0] comes from Col_1.
            string objController = MelreLix.StringBuilder.StringFormat("Col_Group/Col_{0}", i + 1);

            _Surface[i] = map_TeamEdit.transform.FindChild(objController).gameObject.GetComponent<UIDragDropSoldierCardSurface_TeamEdit>();

            if (_eBattleType == eBattleRoomType.eBattleRoomType_RAID)
            {
                if (_isRaidMultiMode)
                {
                    // Only x and z come from the tables; each surface keeps its own height.
                    _Surface[i].transform.position = new Vector3(_vecSurfacePosMulti[i].x, _Surface[i].transform.position.y, _vecSurfacePosMulti[i].z);
                }
                else
                {
                    _Surface[i].transform.position = new Vector3(_vecSurfacePosRaid[i].x, _Surface[i].transform.position.y, _vecSurfacePosRaid[i].z);
                }               
            }
            else if(_eBattleType == eBattleRoomType.eBattleRoomType_DEPRAVITY_TEMPLE || _eBattleType == eBattleRoomType.GUILD_PVP_DEFENCE)
            {
                _Surface[i].transform.position = new Vector3(_vecSurfacePos_7Slot[i].x, _Surface[i].transform.position.y, _vecSurfacePos_7Slot[i].z);
            }
            else
            {
                _Surface[i].transform.position = new Vector3(_vecSurfacePos[i].x, _Surface[i].transform.position.y, _vecSurfacePos[i].z);
            }
        }

        for (int i = 0; i < iMaxSurfaceCount; ++i)
        {
            // Example: PVE has 4 surfaces and a maximum of 4, so all four open; for the remaining
            // types the maximum is 1, so surfaces 0 and 1 open and 2 and 3 close.
            if (i <= iMaxHeroCount)
            {
                _Surface[i].InitSurface((short)i, true, _eBattleType);

                if (_eBattleType == eBattleRoomType.eBattleRoomType_RAID)
                {
                    // When only the local raid team is edited, surfaces above 1 stay hidden.
                    if (_isRaidTeamEdit)
                    {
                        if (i > 1)
                        {
                            _Surface[i].gameObject.SetActive(false);
                        }
                        else
                        {
                            _Surface[i].gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        _Surface[i].gameObject.SetActive(true);
                    }

                    if (i <= 1)
                    {
                        if (null != _trTeamEffect[i])
                        {
                            _trTeamEffect[i].gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        if (null != _trTeamEffect[i])
                        {
                            _trTeamEffect[i].gameObject.SetActive(false);
                        }
                    }
                }
                else
                {
                    _Surface[i].gameObject.SetActive(true);

                    if (null != _trTeamEffect[i])
                    {
                        _trTeamEffect[i].gameObject.SetActive(true);
                    }
                }

            }
            else
            {
                _Surface[i].InitSurface((short)i, false, _eBattleType);
                _Surface[i].gameObject.SetActive(false);

                if (null != _trTeamEffect[i])
                {
                    _trTeamEffect[i].gameObject.SetActive(false);
                }
            }

            // Each surface reports finished model loads to SetCharacterAttribute.
            _Surface[i].Finish3DModelLiading = this.SetCharacterAttribute;
        }

        SetSurfaceColiderBox(false);
    }

    /// <summary>
    /// Opens surfaces up to maxSurfaceIndex inclusive: 0 to 4 by default, 0 and 1 for raid, and all
    /// ten for temple and guild defence.
    /// </summary>
    private void _InitSurfaceEnable()
    {
        short maxSurfaceIndex = 4;
        if (_eBattleType == eBattleRoomType.eBattleRoomType_RAID)
        {
            maxSurfaceIndex = 1;
        }

        if (_eBattleType == eBattleRoomType.eBattleRoomType_DEPRAVITY_TEMPLE || _eBattleType == eBattleRoomType.GUILD_PVP_DEFENCE)
        {
            maxSurfaceIndex = 10;
        }

        for (short i = 0; i < 10; ++i)
        {
            bool enable = false;

            if (i <= maxSurfaceIndex )
            {
                enable = true;
            }
                
            _Surface[i].InitSurface(i, enable, _eBattleType);
            _Surface[i].gameObject.SetActive(enable);

            _Surface[i].Finish3DModelLiading = this.SetCharacterAttribute;
        }
    }

    /// <summary>
    /// Shows or hides every open surface plus the optional cancel surfaces; closed surfaces are
    /// left as they are.
    /// </summary>
    public void SetSurfaceColiderBox(bool bIsEnable)
    {
        for (int i = 0; i < _Surface.Length; ++i)
        {
            if (null != _Surface[i] && _Surface[i].IsOpenSlot)
            {
                _Surface[i].gameObject.SetActive(bIsEnable);
            }
        }

        if (null != _CancelTouchTeamEditSurface2D)
        {
            _CancelTouchTeamEditSurface2D.gameObject.SetActive(bIsEnable);
        }

        if (null != _CancelTouchTeamEditSurface3D)
        {
            _CancelTouchTeamEditSurface3D.gameObject.SetActive(bIsEnable);
        }
    }

    /// <summary>
    /// Clears the direct-slot and swap targets; -1 marks that no slot is being moved.
    /// </summary>
    public void InitTeamEditInfo()
    {
        _i16ChangeDirectSlot = 0;
        _iChangePositionSlot = -1;
        _i64ChangeHeroID = 0;
        ShowArrowOnSurface(false, -1);
    }

    public short ChangeDirectSlot { get { return _i16ChangeDirectSlot; } }

    public void Update3DModel()
    {
        Load3DModeling();
    }

    /// <summary>
    /// Loads models for the first seven saved battle slots of this type's battle state, using the
    /// single battle state for event raids. Slots already showing the same hero are skipped. Empty
    /// slots get kind 9600 with serial 0, except raid slots above 1 and, outside temple and guild
    /// defence, slots 4 to 6.
    /// </summary>
    private void Load3DModeling()
    {
        clHeroInfo clHeroInfo = ObjectPools.Acquire<clHeroInfo>();
       
        eBattleStateType eBattleState = COMMON_Type.GetBattleStateType(_eBattleType);

        if (User.Instance.IsEventRaid)
        {
            eBattleState = eBattleStateType.eBattleStateType_SingleBattle;
        }
        
        cl_BATTLESTATE_HERO Heroinfo = User.Instance.HerosInvetory.GET_BATTLESTATE_HERO(eBattleState);
        if (Heroinfo == null) return;

        for (byte i = 0; i < 7; ++i)
        {
            clHeroInfo.Init();
            // The lookup fills clHeroInfo; Init clears it first so an empty slot does not keep the
            // previous hero.
            User.Instance.HerosInvetory.GetHeroInfoByID(Heroinfo.i64HeroID[i], ref clHeroInfo);

            if (Heroinfo.i64HeroID[i] > 0)
            {
                if (_Surface[i].SerialNumber == Heroinfo.i64HeroID[i])
                {
                    continue;
                }

                _Surface[i].Load3DModel(clHeroInfo.Kind, clHeroInfo.i64HeroID);
            }
            else
            {
                if(_eBattleType == eBattleRoomType.eBattleRoomType_RAID)
                {
                    if(i > 1)
                    {
                        continue;
                    }
                }
                else if((_eBattleType != eBattleRoomType.eBattleRoomType_DEPRAVITY_TEMPLE && _eBattleType != eBattleRoomType.GUILD_PVP_DEFENCE) && i >= 4)
                {
                    continue;
                }

                _Surface[i].Load3DModel(9600, 0);
            }
        }

        ObjectPools.Release(clHeroInfo);
    }

    /// <summary>
    /// Marks the card as selected and unselects the previous one. A team member whose slot is not
    /// the focused one triggers a refresh of the other slots and moves the focus to its slot;
    /// otherwise the hero is loaded into the focused slot with a victory animation.
    /// </summary>
    public void SetModelOnSurface(UISoldierCard solCard)
    {
        if (_selectedSoldierCard != null && _selectedSoldierCard != solCard)
        {
            _selectedSoldierCard.SetSelect(false);
        }

        _selectedSoldierCard = solCard;
        _selectedSoldierCard.SetSelect(true);

        if (_selectedSoldierCard.IsMember() && ((int)_eCameraPosBySelectedSlot != _selectedSoldierCard.BattleSlot))
        {
            _MovePartCharacter();
        }
        else
        {
			StartCoroutine(Load3DModelingWithVictoryAnimation(_selectedSoldierCard));

            SendForCharInfoChange(_selectedSoldierCard.HeroSerialNumber);
            SetHeroInfo(_selectedSoldierCard.CharKind);
            SetHeroEquipItem(_selectedSoldierCard.HeroSerialNumber);
        }
    }

    /// <summary>
    /// Reloads the other first-four surfaces whose shown kind differs from the saved lineup,
    /// skipping empty surfaces and the card's own slot, then focuses the card's slot. BattleSlot is
    /// one-based, so slot 2 gives index 1.
    /// </summary>
    private void _MovePartCharacter()
    {
        byte idx = (byte)(_selectedSoldierCard.BattleSlot - 1);

        clHeroInfo solInfo = ObjectPools.Acquire<clHeroInfo>();
        bool success = false;

        for (byte i = 0; i < 4; i++)
        {
            if (idx == i)
                continue;

            solInfo.Init();

            eBattleStateType eType = COMMON_Type.GetBattleStateType(_eBattleType);
            success = User.Instance.HerosInvetory.GetHeroInfoByBattleSlot(eType, (byte)(i + 1), ref solInfo);

            if (success && _Surface[i].CharKind != 0 && _Surface[i].CharKind != solInfo.Kind)
            {
                _Surface[i].Load3DModel(solInfo.Kind, solInfo.i64HeroID);
            }
        }

        ObjectPools.Release(solInfo);

        SelectSlotToClick(idx);
    }

    /// <summary>
    /// Waits frame by frame until the surface reports its load is finished, then plays the victory
    /// animation. Does nothing when no slot is focused.
    /// </summary>
    IEnumerator Load3DModelingWithVictoryAnimation(UISoldierCard solCard)
    {
        int index = (int)_eCameraPosBySelectedSlot;

        if (index == 0)
            yield break;

        index--;
        _Surface[index].Load3DModel(solCard.CharKind, solCard.HeroSerialNumber);

        while (!_Surface[index].EndCallback)
        {
            yield return null;
        }

        yield return true;
        SetVictoryAnimationFromSelectedModel();
    }

    /// <summary>
    /// Plays the victory animation once and arms that slot's timer for its length; UpdateForm then
    /// switches back to the stay loop. A length of zero or less leaves the timer off.
    /// </summary>
    private void SetVictoryAnimationFromSelectedModel()
    {
        int index = (int)_eCameraPosBySelectedSlot;

        if (index == 0)
            return;

        index--;
        float fTime = _Surface[index].AnimationVictoryCharacter3DModelOnce();

        if (fTime <= 0)
            return;

        if (_tAniTime[index] == null)
        {
            _tAniTime[index] = new TimesUtility.CDelayTime();
        }
        _tAniTime[index].Set(fTime);
        _tAniTime[index].Play();
    }
    
    /// <summary>
    /// The stay loop is started only when the surface still shows a model.
    /// </summary>
    private void SetStayAnimationFromSelectedModel(int iValue)
    {
        if (null != _Surface[iValue] && _Surface[iValue].is3DModel())
        {
            _Surface[iValue].AnimationStayCharacter3DModelLoop();
        }
    }

    /// <summary>
    /// Removes the previous character from the first four surfaces whose serial matches serialNum,
    /// or from all four when serialNum is -1.
    /// </summary>
    public void RemoveAnExisting3DModel(long serialNum = -1)
    {
        for (int i = 0; i < 4; i++)
        {
            if (serialNum == _Surface[i].GetSerialNumber() || serialNum == -1)
            {
                _Surface[i].RemoveBeforeCharacter();
            }
        }
    }

    /// <summary>
    /// Load-finished callback. It fills the slot's attribute widget with fight power, team info,
    /// position and scale, or hides it when the surface has no model. A serial of 0 clears the
    /// widget instead.
    /// </summary>
    public void SetCharacterAttribute(short slot, int charKind, long charSerial)
    {
        if (_Surface[slot].is3DModel())
        {
            if (charSerial == 0)
            {
                RemoveCharacterAttribute(slot);
                return;
            }

            // The ambush defender view shows stored fight powers from the defender's data, read by
            // slot.
            if (_eBattleType == eBattleRoomType.GUILD_WAR_AMBUSH_DEFENDER)
            {
                _uiHeroAttribute[slot].SetFightPower(_clGuildWarDefense.i32FightPower[slot]);
            }
            else
            {
                _uiHeroAttribute[slot].SetFightPower(User.Instance.HerosInvetory.GetFightPower(charSerial));
            }  

            // Slots 0 and 1 are the local player's; raid sets no team info for the other slots.
            if (slot <= 1)
            {
                _uiHeroAttribute[slot].SetTeamInfo(slot + 1, true, _eBattleType, User.Instance.Name);
            }
            else
            {
                if(_eBattleType != eBattleRoomType.eBattleRoomType_RAID)
                {
                    _uiHeroAttribute[slot].SetTeamInfo(slot+1, false, _eBattleType, User.Instance.Name);
                }                
            }

            // Raid and default layouts read slot + 1, while the seven-slot layout reads slot; for
            // example, default slot 0 goes to (-377, -180).
            if (_eBattleType == eBattleRoomType.eBattleRoomType_RAID)
            {
                if (_isRaidMultiMode && slot + 1 < _vecAttributePosMulti.Length)
                {
                    _uiHeroAttribute[slot].transform.localPosition = _vecAttributePosMulti[slot + 1];
                }
                else if (!_isRaidMultiMode && slot + 1 < _vecAttributePosRaid.Length)
                {
                    _uiHeroAttribute[slot].transform.localPosition = _vecAttributePosRaid[slot + 1];
                }                
            }
            else if( _eBattleType == eBattleRoomType.eBattleRoomType_DEPRAVITY_TEMPLE || _eBattleType == eBattleRoomType.GUILD_PVP_DEFENCE)
            {
                _uiHeroAttribute[slot].transform.localPosition = _vecAttributePos_7Slot[slot];
            }
            else
            {
                _uiHeroAttribute[slot].transform.localPosition = _vecAttributePos[slot + 1];
            }

            // Seven-slot layout: the leader at full size and the others at 0.8.
            if(_eBattleType == eBattleRoomType.eBattleRoomType_DEPRAVITY_TEMPLE || _eBattleType == eBattleRoomType.GUILD_PVP_DEFENCE)
            {
                if (slot == 0)
                {
                    _uiHeroAttribute[slot].transform.localScale = Vector3.one;
                }
                else
                {
                    _uiHeroAttribute[slot].transform.localScale = Vector3.one * 0.8f;
                }
            }
            else
            {
                if (slot + 1 < _vecAttributeScale.Length)
                    _uiHeroAttribute[slot].transform.localScale = _vecAttributeScale[slot + 1];
            }
            
            // Raid shows only the local player's widgets, slots 0 and 1.
            if (_eBattleType != eBattleRoomType.eBattleRoomType_RAID)
            {
                _uiHeroAttribute[slot].gameObject.SetActive(true);
            }
            else if (slot < 2)
            {
                _uiHeroAttribute[slot].gameObject.SetActive( true );
            }
        }
        else
        {
            if (_uiHeroAttribute[slot] != null)
            {
                _uiHeroAttribute[slot].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Clears and hides one attribute widget; the widget must exist.
    /// </summary>
    public void RemoveCharacterAttribute(short slot)
    {
        _uiHeroAttribute[slot].Remove();
        _uiHeroAttribute[slot].gameObject.SetActive(false);
    }

    /// <summary>
    /// Refreshes the attributes on any of the first seven surfaces showing this hero.
    /// </summary>
    public void RenewalHeroAttribute(Int64 heroSerial)
    {
        for (int i = 0; i < 7; i++)
        {
            if (_Surface[i].SerialNumber == heroSerial)
            {
                _Surface[i].SetHeroAttribute();
            }
        }
    }

    /// <summary>
    /// Closes this form, copies the map key to SpawnManager, fades the music and pushes the battle
    /// stage; map id 10000 pushes StgTutorial instead.
    /// </summary>
    public void MoveBattleStage()
    {
        UIFormManager.Instance.CloseUIForm<UIBattleTeamEdit>("Lobby_Bat_TeamEdit_Dlg");

        SpawnManager.Instance.CurrentScenarioID = _iScenarioID;
        SpawnManager.Instance.CurrentBattleMapID = _iBattleMapID;
        SpawnManager.Instance.CurrentFloorUnique = _iFloor;
        SpawnManager.Instance.CurrentBattleMapDifficultLevel = _iDifficultLevel;
        TsAudio.BGMFadeOut();

            

        if (_iBattleMapID == 10000) // tutorial battle
        {
            NrTSingleton<ViewUIManager>.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_Battle);            
			InHouse.Framework.StageSystem.PushStage<GameStage.StgTutorial>();
        }
        else
        {
            NrTSingleton<ViewUIManager>.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_Battle);
            InHouse.Framework.StageSystem.PushStage<GameStage.StgBattle>();
        }
    }

    /// <summary>
    /// Turns click markers on or off for slots up to the type's slot limit. When enabling, slot 0
    /// is skipped outside temple and guild defence, guild defence always skips slot 0, and
    /// ignoreSlot is switched off. Closed surfaces are left alone.
    /// </summary>
    private void ShowArrowOnSurface(bool bIsEnable, int ignoreSlot)
    {
        COMMON_Type.eEditSlot iMaxSlot = COMMON_Type.eEditSlot.EDITSLOT_SOLDIER_ALL;

        if (_eBattleType == eBattleRoomType.eBattleRoomType_RAID)
        {
            iMaxSlot = COMMON_Type.eEditSlot.EDITSLOT_SOLDIER_TWO;
        }
        else if(_eBattleType == eBattleRoomType.eBattleRoomType_DEPRAVITY_TEMPLE || _eBattleType == eBattleRoomType.GUILD_PVP_DEFENCE)
        {
            iMaxSlot = COMMON_Type.eEditSlot.EDITSLOT_SOLDIER_JMC;
        }

        for (int i = 0; i < (int)iMaxSlot; i++)
        {
            if (bIsEnable && (_eBattleType != eBattleRoomType.eBattleRoomType_DEPRAVITY_TEMPLE && _eBattleType != eBattleRoomType.GUILD_PVP_DEFENCE) && i == 0)
                continue;

            if (_eBattleType == eBattleRoomType.GUILD_PVP_DEFENCE && i == 0)
                continue;

            if (_Surface[i] != null)
            {
                if (ignoreSlot >= 0 && ignoreSlot == i && bIsEnable)
                {
                    _Surface[i].SetSlotForClick(false);
                }
                else if (_Surface[i].IsOpenSlot)
                {
                    _Surface[i].SetSlotForClick(bIsEnable);
                }
            }
        }
    }

    /// <summary>
    /// Marks empty open slots as clickable, but only those whose index is below the player's hero
    /// count; for example, 2 heroes limit the markers to slots 0 and 1.
    /// </summary>
    private void ShowArrowOnEmptySurface(bool bIsEnable)
    {
        int myHero = User.Instance.HerosInvetory.GetHeroCount();
        int maxMember = 0;

        if (_eBattleType == eBattleRoomType.eBattleRoomType_RAID)
        {
            maxMember = 10;
        }
        else if (_eBattleType == eBattleRoomType.eBattleRoomType_DEPRAVITY_TEMPLE || _eBattleType == eBattleRoomType.GUILD_PVP_DEFENCE)
        {
            maxMember = 10;
        }
        else
        {
            maxMember = 4;
        }

        for (int i = 0; i < maxMember; i++)
        {
            if (_Surface[i].IsOpenSlot && _Surface[i].CharKind <= 0 && (i < myHero))
            {
                _Surface[i].SetSlotForClick(bIsEnable);
            }
        }
    }

    /// <summary>
    /// Tints the focused slot normally and darkens the other first-four slots, enabling clicks only
    /// on the focused model.
    /// </summary>
    private void Set3DCharacterColor(short slot)
    {
        for (int i = 0; i < 4; ++i)
        {
            if (_Surface[i] != null)
            {
                SkinnedMeshRenderer renderer = _Surface[i].Get3DCharacterSkinnedMeshRenderer();
                if (renderer != null)
                {
                    if (i == slot)
                    {
                        renderer.material.SetColor("_MainColor", MAIN_COLOR_CHARACTER);
                        _Surface[i].Set3DCharactersClickDelegate(true);
                    }
                    else
                    {
                        renderer.material.SetColor("_MainColor", MAIN_COLOR_CHARACTER_DARK);
                        _Surface[i].Set3DCharactersClickDelegate(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Restores the normal tint and clicks on the first four models.
    /// </summary>
    private void Init3DCharactersColor()
    {
        for (int i = 0; i < 4; ++i)
        {
            if (_Surface[i] != null)
            {
                SkinnedMeshRenderer renderer = _Surface[i].Get3DCharacterSkinnedMeshRenderer();
                if (renderer != null)
                {
                    renderer.material.SetColor("_MainColor", MAIN_COLOR_CHARACTER);
                    _Surface[i].Set3DCharactersClickDelegate(true);
                }
            }
        }
    }

    /// <summary>
    /// Slot click handler; slot is zero-based and posNum one-based. In swap mode it builds a new
    /// lineup and sends it. Otherwise, for the editable types, an occupied slot opens hero
    /// management and an empty one opens the hero list for direct placement; other types focus the
    /// camera on the slot and show that hero's info.
    /// </summary>
    public void SelectSlotToClick(short slot)
    {
        byte posNum = (byte)( slot + 1 );    

         // Temple and guild defence accept every slot; other types accept only positions 1 to 4.
         if(_eBattleType == eBattleRoomType.eBattleRoomType_DEPRAVITY_TEMPLE || _eBattleType == eBattleRoomType.GUILD_PVP_DEFENCE)
        {
        }
         else if (posNum > 4)
        {
            return;
        }

         if (_eBattleType == eBattleRoomType.eBattleRoomType_RAID && slot >= 2)
         {
             return;  
         }

        if (_bChangePosition)
        {
            if(_eBattleType == eBattleRoomType.GUILD_PVP_DEFENCE
                 || _eBattleType == eBattleRoomType.eBattleRoomType_DEPRAVITY_TEMPLE)
            {
                if ( posNum == 1 )
                {
                    // 첫 번째 캐릭터로는 변경이 되지 않도록 한다.
                    return;
                }
            }

            User.clBattleState_Info state = new User.clBattleState_Info();
            eBattleStateType eType = COMMON_Type.GetBattleStateType(_eBattleType);
            state.i32BattleStateType = (int)eType;
            cl_BATTLESTATE_HERO Heroinfo = User.Instance.HerosInvetory.GET_BATTLESTATE_HERO(eType);

            int iChangePos = -1;
            // iChangePos is the saved slot of the hero being moved, or -1 if the hero is not in
            // the lineup.
            for ( int iIndex = 0; iIndex < Heroinfo.i64HeroID.Length; iIndex++ )
            {
                if ( this._i64ChangeHeroID == Heroinfo.i64HeroID[iIndex] )
                {
                    iChangePos = iIndex;
                }
            }

            // Swap: the target slot gets the moving hero and the moving hero's old slot gets the
            // target's hero. Example: lineup A, B, C, D with C moved into slot 1 gives A, C, B, D.
            // If the hero was not in the lineup, the target's hero is simply replaced.
            for (int i = 0; i < state.arrI64HeroID.Length; ++i)
            {
                // Outside temple and guild defence, leader slot 0 cannot be a swap target; the
                // method returns without sending.
                if (this._eBattleType != eBattleRoomType.eBattleRoomType_DEPRAVITY_TEMPLE &&
                    this._eBattleType != eBattleRoomType.GUILD_PVP_DEFENCE &&
                    slot == 0)
                {
                    return;
                }

                if (i == slot)
                {
                    state.arrI64HeroID[i] = this._i64ChangeHeroID;
                }
                else
                {
					if(_eBattleType == eBattleRoomType.eBattleRoomType_DEPRAVITY_TEMPLE || _eBattleType == eBattleRoomType.GUILD_PVP_DEFENCE)
					{
						if ( i >= 1 && i == iChangePos )
						{
							state.arrI64HeroID[i] = Heroinfo.i64HeroID[(int)slot];
						}
						else
						{
							state.arrI64HeroID[i] = Heroinfo.i64HeroID[i];
						}
					}
					else
					{
						if ( i > 0 && i == iChangePos )
						{
							state.arrI64HeroID[i] = Heroinfo.i64HeroID[(int)slot];
						}
						else
						{
							state.arrI64HeroID[i] = Heroinfo.i64HeroID[i];
						}
					}
                }
            }

            
            // After sending, swap mode ends and the markers and tints are reset.
            User.Instance.Send_GS_BATTLESTATE_HERO_REQ(state);

            ShowArrowOnSurface(false, -1);
            Init3DCharactersColor();
            _bChangePosition = false;
        }
        else
        {
            if (_eBattleType == eBattleRoomType.eBattleRoomType_PVE || _eBattleType == eBattleRoomType.GUARDIAN_BATTLE || _eBattleType == eBattleRoomType.eBattleRoomType_RAID || _eBattleType == eBattleRoomType.eBattleRoomType_MAZE  || _eBattleType == eBattleRoomType.eBattleRoomType_DEPRAVITY_TEMPLE || _eBattleType == eBattleRoomType.GUILD_PVP_DEFENCE)
            {
                // The raid team can only be managed through its slots while _isRaidTeamEdit is
                // set.
                if (_Surface[slot].SerialNumber > 0)
                {
                    if (_eBattleType == eBattleRoomType.eBattleRoomType_RAID)
                    {
                        if (!_isRaidTeamEdit)
                        {
                            return;
                        }
                    }

                    // Close reads this flag, so a Close triggered while the management menu opens
                    // keeps the team edit environment.
                    _isOpenManagement = true;
                    NrTSingleton<UIHeroManagement_Manager>.Instance.OpenManagementMenu_ForTeamEdit(_Surface[slot].SerialNumber);
					_isOpenManagement = false;

				}
                else
                {
                    TsAudioManager.Container.RequestAudioClip("UI_COMMON", "BUTTON", "TOUCH", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));

                    UIHeroList_TeamEdit uiHeroList = UIFormManager.Instance.GetUIForm<UIHeroList_TeamEdit>("HeroList_TeamEdit", "UI Root (2D)", TsLoadRequest.LoadType.None);

                    if (null != uiHeroList)
                    {
                        if (uiHeroList.Visible)
                        {
                            uiHeroList.OpenHeroList(_eBattleType, this._Surface, true);
                            // Remembers the slot so the hero picked from the list goes straight
                            // into it through SetChangePosition or SetChangePositionDirect.
                            _i16ChangeDirectSlot = slot;
                        }
                    }
                }
            }
            else
            {
                // Stops any anchor tween and snaps the bottom anchor back to x 0.
                TweenPosition twPos = _trAnchorBottom.gameObject.GetComponent<TweenPosition>();
                if (twPos != null)
                {
                    twPos.enabled = false;
                    Vector3 localPos = _trAnchorBottom.transform.localPosition;
                    localPos.x = 0f;
                    _trAnchorBottom.transform.localPosition = localPos;
                }

                // Clicking the slot that is already focused only replays the victory animation.
                if ((int)_eCameraPosBySelectedSlot == posNum)
                {
                    if (_Surface[slot].is3DModel())
                    {
                        SetVictoryAnimationFromSelectedModel();
                    }
                }
                else
                {
                    if (_eBattleType == eBattleRoomType.eBattleRoomType_RAID)
                    {
                        // Raid camera presets follow TeamEdit_Raid_1 in order: position 1 uses
                        // TeamEdit_Raid_1 + 1.
                        _setMoveCameraInRaid((Define.eViewUICameraPosition)((int)Define.eViewUICameraPosition.TeamEdit_Raid_1 + posNum));
                    }
                    else
                    {
                        SetMoveCamera((UIBattleTeamEdit.eCameraPosBySelectedSlot)posNum);
                    }

                    SetSurfaceColiderBox(false);

                    _eCameraPosBySelectedSlot = (UIBattleTeamEdit.eCameraPosBySelectedSlot)posNum;
                    SetTeamEditState(eStateTeamEditPanel.eHeroAllocate);
                    if (_Surface[slot].is3DModel())
                    {
                        SetVictoryAnimationFromSelectedModel();
                        _selectedSoldierCard = _Surface[slot].SoldierCard;
                        _selectedSerialNumber = _Surface[slot].SerialNumber;
                    }
                    else
                    {
                        _tPanelTitle.SetNotifyMessage(NrTSingleton<TableText>.Instance.GetText("interface", "1011"), this.gameObject.name, NrTSingleton<TableText>.Instance.GetText("interface", "1022"), UIPanelTitle.eNotifyTransformePosition.eRight);
                    }
                    Set3DCharacterColor(slot);

                    clHeroInfo result = ObjectPools.Acquire<clHeroInfo>();
                    eBattleStateType eType = COMMON_Type.GetBattleStateType(_eBattleType);
                    // Shows info for the saved hero of this slot; slot numbers in the battle state
                    // are one-based.
                    User.Instance.HerosInvetory.GetHeroInfoByBattleSlot(eType, posNum, ref result);

                    if (null != result)
                    {
                        if (result.i64HeroID > 0)
                        {
                            SetHeroInfo(result.Kind);
                            SetHeroEquipItem(result.i64HeroID);
                            if (result.Kind != 0)
                            {
                                SendForCharInfoChange(result.i64HeroID);
                            }
                        }
                    }

                    NGUITools.SetActive(m_RunePageSelect.gameObject, false);

                    ObjectPools.Release(result);
                    
                }
            }
        }

    }

    public void CancelTouchTeamEdit()
    {
        SetSurfaceColiderBox(false);
    }

    void SetMoveCamera(UIBattleTeamEdit.eCameraPosBySelectedSlot eCameraPos)
    {
    }

    /// <summary>
    /// Tweens the view camera to a preset. A temporary object under the camera's parent turns the
    /// preset world position and Euler rotation into local values for the tweens, and is then
    /// destroyed.
    /// </summary>
    void _setMoveCameraInRaid(Define.eViewUICameraPosition eCameraPos)
    {
		var cameraTransform = NrTSingleton<ViewUIManager>.Instance.GetCameraTransform();
		if(cameraTransform != null)
		{
			GameObject objAniTarget = new GameObject();
			objAniTarget.transform.parent = cameraTransform.parent;
			objAniTarget.transform.position = NrTSingleton<ViewUIManager>.Instance.GetCameraPosition(eCameraPos);
			objAniTarget.transform.rotation = Quaternion.Euler(NrTSingleton<ViewUIManager>.Instance.GetCameraRotation(eCameraPos));

			Vector3 localPos = objAniTarget.transform.localPosition;

			NrTSingleton<ViewUIManager>.Instance.SetTweenPosition(localPos, TWEENER_DURATION, null);
            NrTSingleton<ViewUIManager>.Instance.SetTweenRotation(objAniTarget.transform.localRotation, TWEENER_DURATION, null);

			GameObject.Destroy(objAniTarget);
        }
    }


    /// <summary>
    /// Main-like states show the bottom anchor and attribute widgets, with bottom-right set by the
    /// play flag. Allocate and detail states hide them, and allocate also slides the anchor back.
    /// </summary>
    void SetAnchorsActiveState(eStateTeamEditPanel _eStateTeamEditPanel)
    {
        switch (_eStateTeamEditPanel)
        {
            case eStateTeamEditPanel.eMain:
				case eStateTeamEditPanel.eHeroTeamBattle:
                case eStateTeamEditPanel.eDepravityTemple:
                case eStateTeamEditPanel.eGuildSuppression:
				case eStateTeamEditPanel.eGuildRaid:
				case eStateTeamEditPanel.eGuildPVP:
                InitAnchorsActiveState();
                _trAnchorBottom.gameObject.SetActive(true);
                _trCharAttribute.gameObject.SetActive(true);
                break;
            case eStateTeamEditPanel.eEventRaid:
                InitAnchorsActiveState();
                _trAnchorBottom.gameObject.SetActive(true);
                _trCharAttribute.gameObject.SetActive(true);
                break;
            case eStateTeamEditPanel.eHeroAllocate:
                _trAnchorBottom.gameObject.SetActive(false);
                _trAnchorBottomRight.gameObject.SetActive(false);
                NGUITools.SetActive(_trCharAttribute.gameObject, false);
                SetHeroAllocate();
                break;
            case eStateTeamEditPanel.eHeroDetailInfo:
                _trAnchorBottom.gameObject.SetActive(false);
                _trAnchorBottomRight.gameObject.SetActive(false);
                NGUITools.SetActive(_trCharAttribute.gameObject, false);
                break;
        }
    }
        
    public void SendForCharInfoChange(Int64 serialNumber)
    {
    }

    void SetHeroInfo(int charKind)
    {
    }

    void SetHeroEquipItem(Int64 serialNumber)
    {
    }

    /// <summary>
    /// Destroys every child of the grid and asks it to reposition. Destroy is deferred to the end
    /// of the frame, so childCount and GetChild stay valid during the loop.
    /// </summary>
    void RemoveSlot(UIGrid_CustomSort grid)
    {
        int slotCount = grid.transform.childCount;
        for (int i = 0; i < slotCount; i++)
        {
            Destroy(grid.transform.GetChild(i).gameObject);
        }
        grid.repositionNow = true;
    }

    /// <summary>
    /// Saves the lineup after a change to the focused slot. It refuses when a non-leader slot holds
    /// the leader's hero or when the hero is a camp hero. It clears duplicate kinds in slots 0 and
    /// 1, sends the lineup built by GetSendCharSerialNumList, then returns to the main panel with
    /// the camera and tints reset.
    /// </summary>
    private void BtnClick_SaveMember()
    {
        // index is the focused slot, zero-based, or 0 when nothing is focused.
        int index = (int)_eCameraPosBySelectedSlot;
        if (index != 0)
            index--;

        Int64 selectedHeroUnique = _Surface[index].GetSerialNumber();

        // 선택한 슬롯에 해당하는 영웅을 주인공과 다른 영웅으로 변경할 시
        if (index != 0 && _Surface[index].GetSerialNumber() == _Surface[0].GetSerialNumber())
        {
            UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetText("notify", "27"), 2.5f, 0f);
            return;
        }

        if (User.Instance.IsCampHero(selectedHeroUnique))
        {
            UIFormManager.Instance.OpenNotify( NrTSingleton<TableText>.Instance.GetText("notify", "72"), 2.5f, 0f );
            return;
        }

        // Only slots 0 and 1 are checked for the same kind as the focused slot.
        for (int i = 0; i < 2; ++i )
        {
            if (i == (int)_eCameraPosBySelectedSlot - 1)
                continue;

            if (_Surface[i].CharKind > 0 && _Surface[i].CharKind == _Surface[(int)_eCameraPosBySelectedSlot - 1].CharKind)
            {
                _Surface[i].Load3DModel(9600, 0);
                RemoveCharacterAttribute((short)i);
            }
        }
        
        User.clBattleState_Info state = new User.clBattleState_Info();
        state.i32BattleStateType = (int)COMMON_Type.GetBattleStateType(eBattleType);
        state.arrI64HeroID = GetSendCharSerialNumList(state.arrI64HeroID.Length, index);
        state.i64PartyUnique = _raidPartyUnique;
        User.Instance.Send_GS_BATTLESTATE_HERO_REQ(state);



        if (_eStateTeamEditPanel == eStateTeamEditPanel.eHeroDetailInfo)
        {
            UIFormManager.Instance.MoveBackTitle();
        }

        SetTeamEditState(eStateTeamEditPanel.eMain);
        SetMoveCamera(UIBattleTeamEdit.eCameraPosBySelectedSlot.eNone);

        _eCameraPosBySelectedSlot = UIBattleTeamEdit.eCameraPosBySelectedSlot.eNone;
        Init3DCharactersColor();
        SetHeroAllocate();
        SetSurfaceColiderBox(true);

        if (_selectedSoldierCard != null)
        {
            _selectedSoldierCard.SetMember(false);
        }

        UIFormManager.Instance.MoveBackTitle();
    }

    /// <summary>
    /// Builds a MaxSlot-long serial list: entry i takes the serial of whichever of the first four
    /// surfaces has MySlot i, with negatives stored as 0 and unmatched entries left at 0. Any other
    /// entry equal to the serial at index is then cleared and its surface emptied. Example: MySlot
    /// 0 to 3 with serials 10, 20, 10, 0 and index 2 gives 10, 20, 10, 0, and entry 0 is then
    /// cleared.
    /// </summary>
    private Int64[] GetSendCharSerialNumList(int MaxSlot, int index)
    {
        Int64[] serialList = new Int64[MaxSlot];

        for (int i = 0; i < MaxSlot; ++i)
        {
            for (int j = 0; j < 4; ++j)
            {
                if (_Surface[j].MySlot == i)
                {
                    Int64 serialNum = _Surface[j].GetSerialNumber();
                    if (serialNum < 0)
                    {
                        serialNum = 0;
                    }

                    serialList[i] = serialNum;
                }
            }
        }

        for (int i = 0; i < MaxSlot; ++i)
        {
            if(serialList[i] == _Surface[index].GetSerialNumber() && i != index)
            {
                serialList[i] = 0;
                _Surface[i].Load3DModel(9600, 0);
                RemoveCharacterAttribute((short)i);
            }
        }

        return serialList;
    }

    /// <summary>
    /// Removes the hero in the focused slot. It sends a lineup of seven surface serials with that
    /// slot zeroed, empties the surface and returns to the main panel. Slot index 1 is refused with
    /// a notify.
    /// </summary>
    private void BtnClick_CancelMember()
    {
        int index = (int)_eCameraPosBySelectedSlot;
        if (index != 0)
            index--;

        if (index == 1)
        {
            UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetText("notify", "27"), 2.5f, 0f);
            return;
        }


        eBattleStateType eType = COMMON_Type.GetBattleStateType(_eBattleType);
        User.clBattleState_Info state = new User.clBattleState_Info();
        for (int i = 0; i < 7; ++i)
        {
            if (i == index)
            {
                state.arrI64HeroID[i] = 0;
            }
            else
            {
                state.arrI64HeroID[i] = _Surface[i].SerialNumber;
            }
        }
        state.i32BattleStateType = (int)eType;

        User.Instance.Send_GS_BATTLESTATE_HERO_REQ(state);

        if (_eStateTeamEditPanel == eStateTeamEditPanel.eHeroDetailInfo)
        {
            UIFormManager.Instance.MoveBackTitle();
        }

        _Surface[index].Load3DModel(9600, 0);
        RemoveCharacterAttribute((short)index);


        SetTeamEditState(eStateTeamEditPanel.eMain);
        SetMoveCamera(UIBattleTeamEdit.eCameraPosBySelectedSlot.eNone);

        _eCameraPosBySelectedSlot = UIBattleTeamEdit.eCameraPosBySelectedSlot.eNone;
        Init3DCharactersColor();
        SetHeroAllocate();

        SetSurfaceColiderBox(true);

        _selectedSerialNumber = 0;

		if (_selectedSoldierCard != null)
        {
            _selectedSoldierCard.SetMember(false);
        }
        UIFormManager.Instance.MoveBackTitle();
    }

    /// <summary>
    /// Equip handler from the inventory, with the same hero lookup as BtnClick_HeroEquipItem.
    /// Artifacts open the smithy detail view for the chosen inventory item; other items open the
    /// wearable list for that position.
    /// </summary>
    public void SetEquipItem(UIInventory_Item item)
    {
        Int64 heroID = 0;
        if (_selectedSoldierCard != null)
        {
            heroID = _selectedSoldierCard.HeroSerialNumber;
        }
        else if (_selectedSerialNumber != 0)
        {
            heroID = _selectedSerialNumber;
        }

        if (heroID == 0)
        {
            return;
        }

        ITEM itemSelectPosition = ObjectPools.Acquire<ITEM>();

        User.Instance.ItemInventory.GetItembyIdx((eITEM_POSTYPE)item.Item.i16PosType, item.Item.i16ItemPos, ref itemSelectPosition);
        Int16 heroLevel = (Int16)User.Instance.HerosInvetory.GetHeroLevel(heroID);

        if (item.eItemType == eItem_Type.EQUIP_ARTIFACTITEM)
        {
            // Smithy ItemDetail Control
            var uiItemDetailView = UIFormManager.Instance.OpenUIForm<UISmithyItemDetail>("BUILDING_INDOOR_SMITHY_ITEMDETAIL", TsLoadRequest.LoadType.None, "UI Root (2D)");
            if (uiItemDetailView != null)
            {
                uiItemDetailView.SetData(itemSelectPosition, item.EquipItemPosType, item.Item.i16ItemPos, heroID,
                    UIItemDetailManager.eWindowState.eInventoryEquip);

                uiItemDetailView.OnClickEquipUseItem = BtnClick_EquipUseItem;
            }
        }
        else
        {
			UIWearableItemList itemList_dlg = UIFormManager.Instance.GetUIForm<UIWearableItemList>("WearableItemList_dlg","UI Root (2D)",TsLoadRequest.LoadType.None);
			if(null != itemList_dlg)
			{
				clHeroInfo heroinfo = ObjectPools.Acquire<clHeroInfo>();
				User.Instance.HerosInvetory.GetHeroInfoByID(_selectedSerialNumber ,ref heroinfo);
				if(heroinfo.Kind > 0)
				{
					if(itemList_dlg.SetItemList(heroinfo, item.EquipItemPosType , UIWearableItemList_Dlg.ePanelPosition.ePosRight))
					{
						itemList_dlg.Open();
					}
					else 
					{
						UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetText("notify", 47.ToString()),2.5f , 0f);					
					}
				}
				ObjectPools.Release(heroinfo);
			}
        }

        ObjectPools.Release(itemSelectPosition);
    }

    /// <summary>
    /// Swaps the focused slot's hero into slot 0 and the old leader into the focused slot, removes
    /// copies of the new leader's kind from slots 1 to 6, then saves through BtnClick_SaveMember.
    /// Camp heroes cannot become leader.
    /// </summary>
    private void BtnClick_SetLeader()
    {
        int selectedIndex = (int)_eCameraPosBySelectedSlot;
        if (selectedIndex != 0)
        {
            selectedIndex = selectedIndex - 1;

            if (_Surface[selectedIndex].SerialNumber > 0)
            {
                if (User.Instance.IsCampHero(_Surface[selectedIndex].SerialNumber))
                {
                    UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetText("notify", "72"), 2.5f, 0f);
                    return;
                }

                int originCharKind = 0;
                Int64 originCharSerial = 0;
                if (_Surface[0].SerialNumber > 0)
                {
                    originCharKind = _Surface[0].CharKind;
                    originCharSerial = _Surface[0].SerialNumber;
                }

                _Surface[0].Load3DModel(_Surface[selectedIndex].CharKind, _Surface[selectedIndex].SerialNumber);
                _Surface[selectedIndex].Load3DModel(9600, 0);
                RemoveCharacterAttribute((short)selectedIndex);

                if (originCharSerial > 0 && originCharKind > 0)
                {
                    _Surface[selectedIndex].Load3DModel(originCharKind, originCharSerial);
                }

            }

            for (int i = 0; i < 7; ++i)
            {
                if (i == 0)
                    continue;

                if (_Surface[i].CharKind > 0 && _Surface[i].CharKind == _Surface[0].CharKind)
                {
                    _Surface[i].Load3DModel(9600, 0);
                    RemoveCharacterAttribute((short)i);
                }
            }

        }
        BtnClick_SaveMember();
    }

    /// <summary>
    /// Replaces the hero at the remembered direct slot and sends the lineup; no slot, or slot 0,
    /// does nothing.
    /// </summary>
    public void SetChangePositionDirect(long i64ChangeHeroID)
    {
        if (_i16ChangeDirectSlot <= 0)
            return ;

        eBattleStateType eType = COMMON_Type.GetBattleStateType(_eBattleType);
        User.clBattleState_Info state = new User.clBattleState_Info();
        state.i32BattleStateType = (int)eType;
        cl_BATTLESTATE_HERO Heroinfo = User.Instance.HerosInvetory.GET_BATTLESTATE_HERO(eType);
        for (int i = 0; i < state.arrI64HeroID.Length; ++i)
        {
            if (i == this._i16ChangeDirectSlot)
            {
                state.arrI64HeroID[i] = i64ChangeHeroID;
            }
            else
            {
                state.arrI64HeroID[i] = Heroinfo.i64HeroID[i];
            }
        }

        User.Instance.Send_GS_BATTLESTATE_HERO_REQ(state);
    }

    /// <summary>
    /// Hero list callback. With a remembered direct slot it replaces that slot's hero and sends the
    /// lineup. Otherwise it enters swap mode: it finds the hero's saved slot (or -1), marks every
    /// target except that slot and resets focus, so the next slot click runs the swap in
    /// SelectSlotToClick.
    /// </summary>
    public void SetChangePosition(Int64 i64ChangeHeroID)
    {
        eBattleStateType eType = COMMON_Type.GetBattleStateType(_eBattleType);

        cl_BATTLESTATE_HERO Heroinfo = User.Instance.HerosInvetory.GET_BATTLESTATE_HERO(eType);
        if (this._i16ChangeDirectSlot > 0)
        {
            User.clBattleState_Info state = new User.clBattleState_Info();
            state.i32BattleStateType = (int)eType;
            for (int i = 0; i < state.arrI64HeroID.Length; ++i)
            {
                if (i == this._i16ChangeDirectSlot)
                {
                    state.arrI64HeroID[i] = i64ChangeHeroID;
                }
                else
                {
                    state.arrI64HeroID[i] = Heroinfo.i64HeroID[i];
                }
            }

            User.Instance.Send_GS_BATTLESTATE_HERO_REQ(state);
        }
        else
        {
            SetSurfaceColiderBox(true);
            SetTeamEditState(this._eStateTeamEditPanel);

            this._iChangePositionSlot = -1;
            // If the hero appears more than once, the last matching slot wins.
            for (int i = 0; i < Heroinfo.i64HeroID.Length; ++i)
            {
                if (Heroinfo.i64HeroID[i] == i64ChangeHeroID)
                {
                    this._iChangePositionSlot = i;
                }
            }

            this._i64ChangeHeroID = i64ChangeHeroID;
            ShowArrowOnSurface(true, this._iChangePositionSlot);
            SetMoveCamera(UIBattleTeamEdit.eCameraPosBySelectedSlot.eNone);
            _eCameraPosBySelectedSlot = UIBattleTeamEdit.eCameraPosBySelectedSlot.eNone;

            Init3DCharactersColor();
            SetHeroAllocate();

            _bChangePosition = true;
        }


    }

    /// <summary>
    /// Starts swap mode for the focused hero: its slot is left out of the targets and the focus is
    /// cleared.
    /// </summary>
    public void BtnClick_ChangePosition()
    {
        Debug.LogError( "BtnClick_ChangePosition()" );

        SetSurfaceColiderBox(true);
        SetTeamEditState(eStateTeamEditPanel.eMain);
        _iChangePositionSlot = (int)_eCameraPosBySelectedSlot - 1;
        ShowArrowOnSurface(true, (int)_eCameraPosBySelectedSlot - 1);

        SetMoveCamera(eCameraPosBySelectedSlot.eNone);
        _eCameraPosBySelectedSlot = UIBattleTeamEdit.eCameraPosBySelectedSlot.eNone;
        Init3DCharactersColor();
        SetHeroAllocate();

        _bChangePosition = true;
    }


    /// <summary>
    /// Returns the grid's child count over the default inventory size in the label colour; an empty
    /// grid gives an empty string. Example: 5 children give [fbc432]5/ followed by the default
    /// size.
    /// </summary>
    private string GetCountOfHero(UIGrid uiGrid)
    {
        if (uiGrid.transform.childCount != 0)
        {
            String cur = uiGrid.transform.childCount.ToString();
            return MelreLix.StringBuilder.StringFormat("[fbc432]{0}/{1}", cur, (short)eINVEN_COUNT.INVEN_COUNT_DEFAULT);
        }
        else
            return string.Empty;
    }

    /// <summary>
    /// Closes without moving the audio listener, then at once re-enables the start button and
    /// clears the close-refusal flag.
    /// </summary>
    public void BtnClick_ClosePanel()
    {
        Init3DCamera(false);
        UIFormManager.Instance.CloseUIForm<UIBattleTeamEdit>("Lobby_Bat_TeamEdit_Dlg");
        _InitBtnEnable();
    }

    /// <summary>
    /// Event raid exit. It detaches the audio listener and marks the player as maker, so Close
    /// skips the lobby restore for party members. It then closes the form and clears actors
    /// (outside the lobby), bullets and effects.
    /// </summary>
    public void Temp_CloseByEventRaid()
    {
        if (null != TsAudioManager.Instance.CurrentAudioListener)
        {
            if (null != TsAudioManager.Instance.CurrentAudioListener.transform.parent)
            {
                TsAudioManager.Instance.CurrentAudioListener.transform.parent = null;
            }
        }

        _isRaidPartyMaker = true;
        UIFormManager.Instance.CloseUIForm<UIBattleTeamEdit>("Lobby_Bat_TeamEdit_Dlg");
        if (StageSystem.GetCurrentStageID() != (int)Stage.eSTAGELIST.Lobby)
            ActorManager.Instance.RemoveAll();
        BulletManager.Instance.RemoveAll();
        EffectManager.Instance.RemoveAll();
    }

    /// <summary>
    /// Hides every attribute widget; each one must exist.
    /// </summary>
    private void TurnOfAllHeroAttribute()
    {
        for (int i = 0; i < _uiHeroAttribute.Length; i++)
        {
            UIHeroAttribute attribute = _uiHeroAttribute[i];
            attribute.gameObject.SetActive(false);
        }
    }
    private void BtnClick_ChangeEquiped(eEQUIPITEM_POSTYPE eEquipItemPosType)
    {
        
    }

    /// <summary>
    /// Toggles the rune detail popup and refreshes it for team edit.
    /// </summary>
    private void BtnClick_RuneDetailInfo()
    {
        UIRuneDetailInfo ui = UIFormManager.Instance.GetUIForm<UIRuneDetailInfo>("Popup_RuneDetail", "UI Root (2D)", TsLoadRequest.LoadType.None); 
        if (null != ui)
        {
            ui.Visible = !ui.Visible;
            ui.ShowRuneEquipInfo(UIRuneDetailInfo.eMODE.BATTLETEAMEDIT);
        }
    }

    /// <summary>
    /// Rebuilds the rune page popup with one entry per page, named by its one-based number followed
    /// by interface text 1465. It then loads the page in use and re-allows a change request.
    /// </summary>
    public void InitRunePageInfo()
    {
        int iMaxCnt = User.Instance.GetMaxRunePageCount();
        
	    m_puRunePage.items.Clear();
	    
        String strText = NrTSingleton<TableText>.Instance.GetTextByInterface("1465");

        _strRunePageName = new String[ iMaxCnt ];

        for (int i = 0; i < iMaxCnt; ++i)
	    {
		    _strRunePageName[ i ] = MelreLix.StringBuilder.StringFormat( "{0}{1}", (i + 1), strText );
		    m_puRunePage.items.Add( _strRunePageName[ i ] );
		    
	    }

        _siRunePageNum = User.Instance.GetCurUseRunePageIndex();

        m_bSendChangeCurUseRunePageIndex = false;
    }

    /// <summary>
    /// Maps the popup's text back to a page index and requests a change only when it differs. The
    /// stored index is updated even when the one-shot flag holds the request back.
    /// </summary>
    private void OnChangeRunePage()
    {
        for (int i = 0; i < _strRunePageName.Length; ++i)
        {
            if (this.m_puRunePage.value == _strRunePageName[i])
            {
                if (_siRunePageNum != i)
                {
                    Send_GS_CHANGE_CUR_USE_RUNEPAGEINDEX_REQ((Int16)i);
                }

                _siRunePageNum = (Int16)i;
                break;
            }
        }
    }

    private void Send_GS_CHANGE_CUR_USE_RUNEPAGEINDEX_REQ(Int16 i16CurUseRunePageIndex)
    {
        if (!m_bSendChangeCurUseRunePageIndex)
        {
            GS_CHANGE_CUR_USE_RUNEPAGEINDEX_REQ req = ObjectPools.Acquire<GS_CHANGE_CUR_USE_RUNEPAGEINDEX_REQ>();
            req.i16CurUseRunePageIndex = i16CurUseRunePageIndex;

            SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_CHANGE_CUR_USE_RUNEPAGEINDEX_REQ, req);
            ObjectPools.Release(req);

            m_bSendChangeCurUseRunePageIndex = true;
        }
    }

    /// <summary>
    /// Stores the ready state for this party; messages about other parties are ignored.
    /// </summary>
    public void SetReadyState(Int64 partyUnique, byte readyState)
    {
        if (_raidPartyUnique != partyUnique)
            return;

        _eRaidReadyState = (eRaidPartyMemberState_Type)readyState;

        _setReadyButtonImage(readyState);
    }

    void _setReadyButtonImage(byte readyState)
    {
    }

    /// <summary>
    /// Updates a member's two models to the given hero kinds, using 9600 for kinds of zero or less;
    /// fewer than two entries change nothing.
    /// </summary>
    public void SetRaidPartyHeroChange(Int64 raidUnique, Int64 userID, clHeroInfo[] arrHeroInfo)
    {
        for (int i = 0; i < _tRaidPartyMemberData.Length; i++)
        {
            if (_tRaidPartyMemberData[i].UserID == userID)
            {
                int surfaceIndex = 0;
                surfaceIndex = 2 * (i + 1);

                if (arrHeroInfo.Length >= 2)
                {
                    int charKind1 = arrHeroInfo[0].Kind;
                    int charKind2 = arrHeroInfo[1].Kind;

                    if (charKind1 <= 0)
                    {
                        charKind1 = 9600;
                    }

                    if (charKind2 <= 0)
                    {
                        charKind2 = 9600;
                    }

                    _Surface[surfaceIndex].Load3DModel(charKind1, 0);
                    _Surface[surfaceIndex + 1].Load3DModel(charKind2, 0);
                }
            }
        }
    }

    private void _onClickUserOut(cl_RAIDPARTY_MEMBER_DATA clRaidMemberData)
    {
        if (clRaidMemberData.UserID <= 0)
        {
            if (null != _outRaidMemberData)
                _outRaidMemberData.Initialize();
        }
        else
        {
            _outRaidMemberData = clRaidMemberData;
            string text = NrTSingleton<TableText>.Instance.GetTextByInterface("1570");
            string name = TKMarshal.NEWString(clRaidMemberData.name);
            text = text.Replace("@name@", name);
            UIFormManager.Instance.OpenMsgBox(string.Empty, text, this._onUserOut, null);
        }
    }

    /// <summary>
    /// Sends the kick only for a maker in a party with a pending member whose user id is above
    /// zero.
    /// </summary>
    public void _onUserOut(GameObject obj = null)
    {
        if (!_isRaidPartyMaker)
            return;

        if (_raidPartyUnique <= 0)
            return;

        if (null == _outRaidMemberData)
            return;

        if (_outRaidMemberData.UserID <= 0)
            return;

        GS_RAIDPARTY_OUT_REQ req = ObjectPools.Acquire<GS_RAIDPARTY_OUT_REQ>();
        req.i64Unique = _raidPartyUnique;
        req.OutUserID = _outRaidMemberData.UserID;
        req.OutUserName = _outRaidMemberData.name;
        SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_RAIDPARTY_OUT_REQ, req);
        ObjectPools.Release(req);
    }
	
	public void UpdateSummonerUseItem()
	{
	}

    /// <summary>
    /// Starts the matching countdown. The label updates every 0.1 s from the given start ticks over
    /// the wait-time constant, converted from seconds to ticks; for example, 60 gives 600,000,000
    /// ticks. The invite button is locked meanwhile.
    /// </summary>
    public void SetMatchingStart(Int64 time)
    {
        _btnInviteFriend.isEnabled = false;
        _cTime.SetDotInterval(0.1f);
        _cTime.Play();
        _i64StandardTime = (Int64)(NrTSingleton<TableCommon_Constant>.Instance.Get_CommonConstantInfo(eCommonConstantType.BATTLE_RAID_MATCH_WAIT_TIME).Value*10000000.0f);
        _i64MatchStartTime = time;

        UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("124"), 2.5f, 0f);



    }

    /// <summary>
    /// Battle start countdown. It blocks closing and switches the countdown to the start-time
    /// constant. When that constant is positive, it shows a notify for that many seconds and spawns
    /// the count effect over this form, or over the guild suppression form when that form is
    /// active.
    /// </summary>
    public void SetTimer(Int64 time)
    {
        if (TsPlatform.IsEditor)
        {
            Debug.LogError(StringBuilder.StringFormat("SetTimer:{0}", time));
        }
        // 타이머가 발동 중에는 kLockKeyBackButton 누른 상태에서 창 닫을 시 오류가 난다.
        m_bCallbackClose = false;



        _i64StandardTime = (Int64)(NrTSingleton<TableCommon_Constant>.Instance.Get_CommonConstantInfo(eCommonConstantType.BATTLE_RAID_MATCH_START_TIME).Value*10000000.0f);
        _i64MatchStartTime = time;
 
                
        NrTableCommon_Constant constInfo = NrTSingleton<TableCommon_Constant>.Instance.Get_CommonConstantInfo(eCommonConstantType.BATTLE_RAID_MATCH_START_TIME);
        if (null != constInfo)
        {
            if (0 < constInfo.Value)
            {
                // 5초 전투 대기 이펙트

                String strText123 = String.Empty;

                NrTSingleton<TextParser>.Instance.ReplaceParam( ref strText123
                                                 ,NrTSingleton<TableText>.Instance.GetText( "notify", 18.ToString() )
                                                 , "param1"
                                                 , constInfo.Value
                                                 );

                UIFormManager.Instance.OpenNotify( strText123, constInfo.Value, 0f );


                GameObject parentObj = UIObject;

                var uiGuildSupp = UIFormManager.Instance.FindUIForm<UIGuild_Suppression>("Guild_Suppression");
                if ( null != uiGuildSupp && uiGuildSupp.isActiveAndEnabled )
                {
                    parentObj = uiGuildSupp.UIObject;
                }
                
                // UI touch stays disabled from _EffectCallBack until _DeleteCallBack re-enables
                // it.
                SFXEffect.BaseData data = EffectUtility.MakeEffectBaseData(parentObj, "FX_UI_RAID_BATTLECOUNT");
                EffectManager.Instance.CreateEffect(data, this._EffectCallBack, this._DeleteCallBack);

            }
        }

      
    }

    void _DeleteCallBack()
    {
        UIFormManager.Instance.EnableUITouch(true);
    }

    /// <summary>
    /// Attaches the effect to its parent at unit scale, moves it to the view UI layer, raises its
    /// render queue, blocks UI touch and plays the count sound.
    /// </summary>
    void _EffectCallBack( SFXEffect sfxEffect )
    {
        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.localScale = Vector3.one;
        sfxEffect.transform.localPosition = Vector3.zero;

        ScreenUtility.ChangeLayerWithAllChildren(sfxEffect.transform, (int)TsLayer.VIEW_UI);
		ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.Root3DGameObject, 3016);

		UIFormManager.Instance.EnableUITouch(false);

        TsAudioManager.Container.RequestAudioClip("UI_SFX", "BATTLE", "COUNT-FIVE-SEC", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
    }

    /// <summary>
    /// Hides the start button only when both the raid multi flag and the maker flag are false, then
    /// sets the label and handler by state. The cancel state disables the button for one second
    /// through m_cButtonClickTime and turns the matching collider on.
    /// </summary>
    public void SetStartButton(eStartButtonState buttonState)
    {
        if (!_isRaidMultiMode && !_isRaidPartyMaker)
        {
            _btnBattleStart.gameObject.SetActive(false);
        }
        else
        {
            _btnBattleStart.gameObject.SetActive(true);
        }
        
        if (buttonState == eStartButtonState.eStartBattle)
        {          
            _labelStart.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1430");
            _btnBattleStart.onClick.Clear();
            BindEvent(_btnBattleStart, this.BtnClick_BattleStart);

            m_BoxcolliderMatching.enabled = false;
        }
        else if (buttonState == eStartButtonState.eCancelMacthing)
        {            
            _labelStart.text = NrTSingleton<TableText>.Instance.GetTextByInterface("107");
            _btnBattleStart.onClick.Clear();
            BindEvent(_btnBattleStart, this.BtnClick_CancelMatching);

            _btnBattleStart.isEnabled = false;

            m_cButtonClickTime.Set(1f);
            m_cButtonClickTime.Play();

            m_BoxcolliderMatching.enabled = true;
        }
		else if ( eStartButtonState.eGuildWarMatching == buttonState )
		{
			_labelStart.text = NrTSingleton<TableText>.Instance.GetTextByInterface( "548" );
			_btnBattleStart.onClick.Clear();
			BindEvent( _btnBattleStart, this.BtnClick_GuildWarMatching );

            m_BoxcolliderMatching.enabled = false;
        }
    }

    /// <summary>
    /// Locks the start button and closing for six seconds. Invoke calls _InitBtnEnable by name, so
    /// renaming that method would break the unlock.
    /// </summary>
    public void BtnEnabledBattleStart()
    {
        _btnBattleStart.isEnabled = false;
        _isBattleServerMove = true;
        base.Invoke("_InitBtnEnable", 6.0f);
    }

    private void _InitBtnEnable()
    {
        _btnBattleStart.isEnabled = true;
        _isBattleServerMove = false;
    }

    /// <summary>
    /// Sends an AI or open change for a member slot only when the state differs. The server slot
    /// number is one-based, so widget 0 is slot 1.
    /// </summary>
    public void OnChangeMatchingState(int iTeamSlotNum, UIMatchingUserInfo.eMatchingState matchingState)
    {
        if(_uiMatchingUserInfo[iTeamSlotNum].GetSlotState() == matchingState)
        {
            return;
        }

        GS_PARTY_AI_SLOT_CHANGE_REQ req = ObjectPools.Acquire<GS_PARTY_AI_SLOT_CHANGE_REQ>();

        req.PartyUnique = _raidPartyUnique;
        req.byAI_Slot = (byte)(iTeamSlotNum + 1);

        if(matchingState == UIMatchingUserInfo.eMatchingState.eAI)
        {
            req.IsAi = true;
        }
        else if(matchingState == UIMatchingUserInfo.eMatchingState.eOpenRoom)
        {
            req.IsAi = false;
        }
        SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_PARTY_AI_SLOT_CHANGE_REQ, req);
        ObjectPools.Release(req);
    }

    /// <summary>
    /// Inverse of the numbering in OnChangeMatchingState: server slot 1 updates widget 0. Messages
    /// about another party are ignored.
    /// </summary>
    public void SetMatchingSlotState(Int64 partyUnique, Int16 teamSlotNum, bool isAI)
    {
        if (_raidPartyUnique != partyUnique)
        {
            return;
        }

        if (null != _uiMatchingUserInfo[teamSlotNum - 1])
        {
            _uiMatchingUserInfo[teamSlotNum - 1].SetSlotState(isAI);
        }
    }

    /// <summary>
    /// Title text by battle type, with a general text for types not listed.
    /// </summary>
    public string GetTitleTextByRoomType()
    {
        switch (_eBattleType)
        {
            case eBattleRoomType.eBattleRoomType_PVE:
                return NrTSingleton<TableText>.Instance.GetTextByInterface("987");

            case eBattleRoomType.eBattleRoomType_RAID:
                return NrTSingleton<TableText>.Instance.GetTextByInterface("988");

            case eBattleRoomType.GUARDIAN_BATTLE:
                return NrTSingleton<TableText>.Instance.GetTextByInterface("989");

            case eBattleRoomType.eBattleRoomType_MAZE:		// 미로전투
                return NrTSingleton<TableText>.Instance.GetTextByInterface("990");

            case eBattleRoomType.GUILD_PVP_DEFENCE:
                return NrTSingleton<TableText>.Instance.GetTextByInterface("2296");

            case eBattleRoomType.eBattleRoomType_DEPRAVITY_TEMPLE:
                return NrTSingleton<TableText>.Instance.GetTextByInterface("1268");

            default:
                break;
        }

        return NrTSingleton<TableText>.Instance.GetTextByInterface("1010");
    }
}
