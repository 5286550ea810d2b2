/*
 * Drives the lobby's main screen: it binds its buttons, badges and labels, routes each button
 * press to an indoor building, popup or stage switch, and rearranges which buttons show for each
 * player location. Init must run before Open, because Open and several setters use the right icon
 * slot that Init creates. Open refreshes every badge, then starts a coroutine that polls the shop
 * badge each second. UpdateForm runs each frame: it fills in missing button effects, plays one of
 * them at random intervals and keeps closing the battle main form. The loading smoke effect and
 * `_MoveStage` share an invoke so that a move between lobby and agit starts after the transition
 * animation begins.
 */
using System;
using System.Collections;
using System.Text;
using foundation;
using Teldetec.Framework.Stage;
using PROTOCOL;
using PROTOCOL.GAME;
using UnityEngine;
using Teldetec.COMMON;


public class UILobbyMain : UIForm
{
    /// <summary>
    /// Values index `_effectButtonIcon` and `_strButtonEffectAniName`. The implicit values run 0 to
    /// 6, so eGuild is 6, and the explicit eMax = 7 sets both array lengths.
    /// </summary>
    public enum eLOBBY_BUTTON_EFFECT
    {
        eAdventure = 0,
        eChallenge,
        eGuildCamp,
        eInventory,
        eHeroManage,
        eForge,
        eGuild,
        eMax = 7,
    };

    /// <summary>
    /// Reused for the level and experience label text; each use clears it before appending, so no
    /// text carries over between calls.
    /// </summary>
    StringBuilder _sp = new StringBuilder();

    private UILabel _uiUserName;
    private UILabel _uiGuildName; //길드 이름 관련

    private UISprite _uiUserPicture;

    private UILabel _labelUserLevel;
    private UILabel _labelUserExpRate;
    private UISprite _spriteUserExp;

    private UILabel _labelVersion;

    private UIButton _btnHeroInfo;

    private UIButton _btnScenario;
    
    private Transform _tfEventDetial;
    private Transform _tfEventDetial2;
    private UILabel _lbEventDetail;
    private UILabel _lbEventDetail2;

    private UIButton _btnChallange;
    public UIButton btnGuildCamp
    {
        get { return _btnGuildCamp; }
    }
    private UIButton _btnGuildCamp;
    private UISprite _spOpenNoticeGuild;
    private UIButton _btnInventory;
    private UISprite m_spInvNotify;
    private UIButton _btnOption;
    private UIButton _btnPost;
    private UISprite _spriteNewMailNotify;

    private UIButton _btnFriend;
    private UISprite _spriteNewFriendNotify;

    private UIButton _btnMaterialInventory;

    private UIButton _btnHeromanagement;
    private UISprite _spriteNewHeroManagementNotify;

    private UIButton _btnEpisodeSelect;

    private UIButton _btnSecretStore;

    private UIRightIconSlot_CMovePanel _uiRightIconSlot;
    private UIButton _btnTeamEdit;

    private UILobby_EnterBuilding _EnterBuilding;
    public UILobby_EnterBuilding EnterBuilding
    {
        get { return _EnterBuilding; }
    }

    private UIAnchor _anchorBottomRight;
    public UIAnchor anchorBottomRight
    {
        get { return _anchorBottomRight; }
    }

    private UIAnchor _anchorTopLeft;
    public UIAnchor anchorTopLeft
    {
        get { return _anchorTopLeft; }
    }

    private UIJoyStick _uiJoyStick;
    public UIJoyStick JoyStick
    {
        get { return _uiJoyStick; }
    }

    private UIButton _btnAgitWorkSupport;
    private UIButton _btnMyAgit;
    private UIButton _btnGuildAgit;

    private Transform _tfHeroInfo;
    private UIButton _btnOpenShop;
    private UISprite _spOpenShop;
    private UIButton _btnOpenSmithy;
    private UIButton _btnAttendance;
    private UIButton _btnAttendanceSepcail;
    private UIButton _btnHelpInfo;

    private UIButton _btn30DayPack;
    private UISprite _spriteNotify_30DayPack;
    private UIButton _btnGrowthPack;
    private UISprite _spriteNotify_GrowthPack;

    private UIGrid _gridHeroInfo;

    /// <summary>
    /// Smoke transition effect. It is created once and replayed on later agit moves until Close
    /// destroys it.
    /// </summary>
    private SFXEffect _loadingEffect; //로딩 이펙트 

    private UIBattle_Main _uiBattleMain;

    /// <summary>
    /// Per-slot animation names handed to PlayAnimation in UpdateForm; they are indexed the same
    /// way as `_effectButtonIcon`.
    /// </summary>
    private string[] _strButtonEffectAniName = new string[]
    {
        string.Empty,
        string.Empty,
        string.Empty,
        string.Empty,
        string.Empty,
        string.Empty,
        string.Empty,
    };
    
    /// <summary>
    /// One effect per eLOBBY_BUTTON_EFFECT slot; a null entry means that slot's effect has not been
    /// created yet.
    /// </summary>
    private SFXEffect[] _effectButtonIcon = new SFXEffect[(int)eLOBBY_BUTTON_EFFECT.eMax];
    /// <summary>
    /// Timer for the random button effect playback in UpdateForm.
    /// </summary>
    private MelreLix.TimesUtility.CDelayTime _cDelayTime = new MelreLix.TimesUtility.CDelayTime();
    /// <summary>
    /// Timer that spaces out attempts to close the battle main form, at 5 seconds per attempt.
    /// </summary>
    private MelreLix.TimesUtility.CDelayTime _cCheckTimer = new MelreLix.TimesUtility.CDelayTime();

    /// <summary>
    /// Set by the effect load callbacks. It stops `_initButtonIconEffect` from running again and
    /// allows `_initEffectRenderQueue` to apply.
    /// </summary>
    private bool m_bLoadButtonEffect = false; //버튼 이펙트 체크
    
    /// <summary>
    /// Order matters here: child lookups such as the event labels and notice sprites search under a
    /// parent that an earlier call bound, so a parent must be bound before its children.
    /// </summary>
    public override void BindUIControls()
    {
        BindControl(ref _uiUserName, "Label_UserName");
        BindControl(ref _uiGuildName, "Label_GuildName");
        BindControl(ref _uiUserPicture, "Sprite_UserIcn");

        BindControl(ref _labelVersion, "VersionLabel");

        BindControl(ref _labelUserLevel, "Label_UserLv");
        BindControl(ref _labelUserExpRate, "Label_ExpRate");
        BindControl(ref _spriteUserExp, "Foreground_Exp_1");

        BindControl(ref _btnHeroInfo, "Btn_InfoFrame");

        BindControl(ref _btnScenario, "Btn_Start_Story");
        // The event detail panels live under the scenario button, so they show or hide together
        // with it.
        BindControl(_btnScenario.transform, ref _tfEventDetial, "ExpUp_Info", 0);
        BindControl(_tfEventDetial, ref _lbEventDetail, "Label_ExpUp", 0);
        BindControl(_btnScenario.transform, ref _tfEventDetial2, "ExpUp_Info2", 0);
        BindControl(_tfEventDetial2, ref _lbEventDetail2, "Label_ExpUp2", 0);
        
        BindControl(ref _btnChallange, "Btn_Start_Challange");
        BindControl(ref _btnGuildCamp, "Btn_Guild");

        BindControl(_btnGuildCamp.transform, ref _spOpenNoticeGuild, "Sprite_GuildNotice", 0);

        BindControl(ref _btnInventory, "Btn_OpenInventory");
        BindControl(_btnInventory.transform, ref m_spInvNotify, "Sprite_InvNotice", 0);

        BindControl(ref _btnEpisodeSelect, "Btn_Library");

        BindControl(ref _EnterBuilding, "Cha_Building Select");

        BindControl(ref _btnOption, "Btn_OpenOption");
        BindControl(ref _btnPost, "Btn_OpenPost");
        BindControl(_btnPost.transform, ref _spriteNewMailNotify, "Sprite_Notice", 0);
        BindControl(ref _btnFriend, "Btn_Friends");
        BindControl(_btnFriend.transform, ref _spriteNewFriendNotify, "Sprite_Notice", 0);

        BindControl(ref _btnMaterialInventory, "Btn_OpenMaterialBox");
        BindControl(ref _btnHeromanagement, "Btn_Hero");
        BindControl(_btnHeromanagement.transform, ref _spriteNewHeroManagementNotify, "Sprite_InvNotice", 0);

        BindControl(ref _btnTeamEdit, "Btn_TeamEdit");

        BindControl(ref _anchorBottomRight, "Anchor_BottomRight");
        BindControl(ref _anchorTopLeft, "Anchor_TopLeft");

        BindControl(ref _uiJoyStick, "JoyStick");

        BindControl(ref _btnAgitWorkSupport, "Btn_FriendHelp");
        BindControl(ref _btnMyAgit, "Btn_MyAgit");
        BindControl(ref _btnGuildAgit, "Btn_GuildAgit");

        BindControl(ref _tfHeroInfo, "Hero_info");

        BindControl(ref _btnOpenShop, "Btn_OpenShop");
        BindControl(_btnOpenShop.transform, ref _spOpenShop, "Sprite_InvNotice", 0);

        BindControl(ref _btnOpenSmithy, "Btn_OpenSmith");

        BindControl(ref _btnAttendance, "Btn_Attendance");
        BindControl(ref _btnAttendanceSepcail, "Btn_Special_Attendance");

        BindControl(ref _btnHelpInfo, "Btn_Help_Info");

        BindControl(ref _gridHeroInfo, "Grid_TopButton");

        BindControl(ref _btnSecretStore, "Btn_SecretShop");

        // The pack buttons sit under the hero info transform bound above, so hiding `_tfHeroInfo`
        // hides them too.
        BindControl(_tfHeroInfo, ref _btn30DayPack, "Btn_30DayPack", 0);
        BindControl(_btn30DayPack.transform, ref _spriteNotify_30DayPack, "Sprite_InvNotice", 0);

        BindControl(_tfHeroInfo, ref _btnGrowthPack, "Btn_GrowthPack", 0);
        BindControl(_btnGrowthPack.transform, ref _spriteNotify_GrowthPack, "Sprite_InvNotice", 0);
    }

    /// <summary>
    /// Each button is wired to one handler; the building selector takes a direct delegate instead
    /// of an EventDelegate because it reports which building was chosen.
    /// </summary>
    public override void BindUIEvents()
    {
        BindEvent(_btnGuildCamp, new EventDelegate.Callback(this.BtnClick_GuildCamp));

        BindEvent(_btnInventory, new EventDelegate.Callback(this.BtnClick_OpenInventory));

        BindEvent(_btnOption, new EventDelegate.Callback(this.BtnClick_OpenOption));
        BindEvent(_btnPost, new EventDelegate.Callback(this.BtnClick_OpenPost));
        BindEvent(_btnFriend, new EventDelegate.Callback(this.BtnClick_OpenFriend));

        BindEvent(_btnMaterialInventory, new EventDelegate.Callback(this.BtnClick_OpenMaterialInventory));

        BindEvent(_btnHeromanagement, new EventDelegate.Callback(this.BtnClick_HeroManagement));
        BindEvent(_btnHeroInfo, new EventDelegate.Callback(this.BtnClick_HeroInfo));

        BindEvent(_btnTeamEdit, new EventDelegate.Callback(this.BtnClick_TeamEdit));

        BindEvent(_btnAgitWorkSupport, new EventDelegate.Callback(BtnClick_AgitWorkSupport));
        BindEvent(_btnMyAgit, new EventDelegate.Callback(BtnClick_MoveMyAgit));
        BindEvent(_btnGuildAgit, new EventDelegate.Callback(BtnClick_GuildAgit));

        BindEvent(_btnScenario, new EventDelegate.Callback(this.BtnClick_OpenScenario));
        BindEvent(_btnChallange, new EventDelegate.Callback(this.BtnClick_OpenChallange));

        BindEvent(_btnEpisodeSelect, new EventDelegate.Callback(this.BtnClick_EpisodeSelect));

        BindEvent(_btnOpenShop, new EventDelegate.Callback(this.BtnClick_OpenShop));
        BindEvent(_btnOpenSmithy, new EventDelegate.Callback(this.BtnClick_OpenSmithy));

        // Skipped when no building selector was bound, so the form still works without one.
        if( _EnterBuilding != null ) _EnterBuilding.OnClick_BuildingSelect = BtnClick_EnterBuildingButton;

        BindEvent(_btnAttendance, new EventDelegate.Callback(this.BtnClick_Attendance));

        BindEvent(_btnAttendanceSepcail, new EventDelegate.Callback(this.BtnClick_AttendanceSpecail));

        BindEvent(_btnHelpInfo, new EventDelegate.Callback(this.BtnClick_HelpInfo));
      
        BindEvent(_btnSecretStore, new EventDelegate.Callback(BtnClick_SecretStore));

        BindEvent(_btn30DayPack, new EventDelegate.Callback(_openPack_30Day));
        BindEvent(_btnGrowthPack, new EventDelegate.Callback(_openPack_Growth));
    }

    /// <summary>
    /// Creates the right icon slot panel that Open, SetBarracksNotify, SetInnNotify and the
    /// location switch all use, so Init has to run before any of them.
    /// </summary>
    public override void Init()
    {
        base.Init();

        // Only fills the shared tween reference when no other form has set it already.
        if (User.Instance.TwPosition == null)
        {
            User.Instance.TwPosition = gameObject.GetComponent<TweenPosition>();
        }

        _labelVersion.text = MelreLix.StringBuilder.StringFormat("{0}", TsPlatform.VersionInfo);

        _uiRightIconSlot = new UIRightIconSlot_CMovePanel();
        _uiRightIconSlot.Init(this);
    }

    /// <summary>
    /// Runs once per frame, so CreateButtonEffect is called every frame but only creates effects
    /// for slots that are still empty.
    /// </summary>
    public override void UpdateForm()
    {
        CreateButtonEffect();

        // When the delay elapses, one slot is picked at random and played, and the timer restarts
        // with a new random delay.
        if (_cDelayTime.CheckTime())
        {
            System.Random rand = new System.Random();
            // Next's upper bound is exclusive, so the delay is 5 to 9 seconds.
            int nDelayTime = rand.Next(5, 10); //5~9 
            // Picks a slot from 0 to 6 inclusive; a pick whose effect is still null plays nothing
            // this time.
            int nButtonID = rand.Next(0, (int)eLOBBY_BUTTON_EFFECT.eMax);
            
            if (_effectButtonIcon[nButtonID] != null)
            {
                _effectButtonIcon[nButtonID].PlayAnimation(_strButtonEffectAniName[nButtonID]);
            }
            
            _cDelayTime.Set(nDelayTime);
            _cDelayTime.Play();
        }

        // While no battle main reference is held, this retries every 5 seconds and stores whatever
        // CloseUIForm returns; a non-null result stops the retries until Open clears the field.
        if (_uiBattleMain == null && _cCheckTimer.CheckTime())
        {
            _uiBattleMain = UIFormManager.Instance.CloseUIForm<UIBattle_Main>("Battle_Main");
            _cCheckTimer.Set(5f);
        }
    }
    /// <summary>
    /// The friend content limit hides both the friend and guild camp buttons. When the guild button
    /// comes back, its effect is moved to the UI layer again so the UI camera draws it.
    /// </summary>
    public void ContentCheckFriendList()
    {
        if (_btnFriend == null)
        {
            return;
        }
        // True means the content is limited, so both buttons are hidden.
        bool bCheck = NrTSingleton<Hero_Contentlimit>.Instance.CheckContentLimit(eHEROCONTENTLIMIT.HERO_CONTENTLIMIT_FRIEND);
        if (bCheck)
        {
            _btnFriend.gameObject.SetActive(false);
            if(_btnGuildCamp != null)
            {
                _btnGuildCamp.gameObject.SetActive(false);
            }          
        }
        else
        {
            _btnFriend.gameObject.SetActive(true);
            
            if (_btnGuildCamp != null)
            {
                _btnGuildCamp.gameObject.SetActive(true);
                if (_effectButtonIcon[(int)eLOBBY_BUTTON_EFFECT.eGuild] != null)
                {
                    MelreLix.ScreenUtility.ChangeLayerWithAllChildren(_effectButtonIcon[(int)eLOBBY_BUTTON_EFFECT.eGuild].transform, (int)TsLayer.UI);
                }
            }
        }
    }

    /// <summary>
    /// Only creates an effect for a slot that is empty and whose button is currently active, so
    /// hidden buttons get their effect later, once they are shown. The guild slot is the exception:
    /// it is filled whatever its button's state.
    /// </summary>
    public void CreateButtonEffect()
    {
        SFXEffect.BaseData data = null;

        if (null == _effectButtonIcon[(int)eLOBBY_BUTTON_EFFECT.eAdventure] && _btnScenario.gameObject.activeSelf)
        {
            data = EffectUtility.MakeEffectBaseData(_btnScenario.gameObject, "FX_UI_LOBBY_ICON_ADVENTURE");
            _effectButtonIcon[(int)eLOBBY_BUTTON_EFFECT.eAdventure] = EffectManager.Instance.CreateEffect(data, _buttonEffectCallback);
        }

        if (null == _effectButtonIcon[(int)eLOBBY_BUTTON_EFFECT.eChallenge] && _btnChallange.gameObject.activeSelf)
        {
            data = EffectUtility.MakeEffectBaseData(_btnChallange.gameObject, "FX_UI_LOBBY_ICON_CHALLENGE");
            _effectButtonIcon[(int)eLOBBY_BUTTON_EFFECT.eChallenge] = EffectManager.Instance.CreateEffect(data, _buttonEffectCallback);
        }

        if (null == _effectButtonIcon[(int)eLOBBY_BUTTON_EFFECT.eInventory] && _btnInventory.gameObject.activeSelf)
        {
            data = EffectUtility.MakeEffectBaseData(_btnInventory.gameObject, "FX_UI_LOBBY_ICON_INVENTORY");
            _effectButtonIcon[(int)eLOBBY_BUTTON_EFFECT.eInventory] = EffectManager.Instance.CreateEffect(data, _buttonEffectCallback);
        }

        if (null == _effectButtonIcon[(int)eLOBBY_BUTTON_EFFECT.eHeroManage] && _btnHeromanagement.gameObject.activeSelf)
        {
            data = EffectUtility.MakeEffectBaseData(_btnHeromanagement.gameObject, "FX_UI_LOBBY_ICON_HEROMANAGE");
            _effectButtonIcon[(int)eLOBBY_BUTTON_EFFECT.eHeroManage] = EffectManager.Instance.CreateEffect(data, _buttonEffectCallback);
        }

        if (null == _effectButtonIcon[(int)eLOBBY_BUTTON_EFFECT.eForge] && _btnOpenSmithy.gameObject.activeSelf)
        {
            data = EffectUtility.MakeEffectBaseData(_btnOpenSmithy.gameObject, "FX_UI_LOBBY_ICON_FORGE");
            _effectButtonIcon[(int)eLOBBY_BUTTON_EFFECT.eForge] = EffectManager.Instance.CreateEffect(data, _buttonEffectCallback);
        }

        // Unlike the other slots, the guild slot is created without checking whether the button is
        // active, and it uses its own callback.
        if (null == _effectButtonIcon[(int)eLOBBY_BUTTON_EFFECT.eGuild])
        {
            data = EffectUtility.MakeEffectBaseData(_btnGuildCamp.gameObject, "FX_UI_GUILD_MY");
            _effectButtonIcon[(int)eLOBBY_BUTTON_EFFECT.eGuild] = EffectManager.Instance.CreateEffect(data, _buttonEffectCallback_Guild);
        }
    }

    /// <summary>
    /// Creates every missing slot effect regardless of button visibility and starts the first
    /// random playback delay. It returns at once after any effect has finished loading.
    /// </summary>
    public void _initButtonIconEffect()
    {
        // Once any load callback has set the flag, the effects exist, so creating them again is
        // skipped.
        if (true == m_bLoadButtonEffect)
        {
            return;
        }

        SFXEffect.BaseData data = null;

        if (null == _effectButtonIcon[(int)eLOBBY_BUTTON_EFFECT.eAdventure])
        {
            data = EffectUtility.MakeEffectBaseData(_btnScenario.gameObject, "FX_UI_LOBBY_ICON_ADVENTURE");
            _effectButtonIcon[(int)eLOBBY_BUTTON_EFFECT.eAdventure] = EffectManager.Instance.CreateEffect(data, _buttonEffectCallback);
        }

        if (null == _effectButtonIcon[(int)eLOBBY_BUTTON_EFFECT.eChallenge])
        {
            data = EffectUtility.MakeEffectBaseData(_btnChallange.gameObject, "FX_UI_LOBBY_ICON_CHALLENGE");
            _effectButtonIcon[(int)eLOBBY_BUTTON_EFFECT.eChallenge] = EffectManager.Instance.CreateEffect(data, _buttonEffectCallback);
        }

        if (null == _effectButtonIcon[(int)eLOBBY_BUTTON_EFFECT.eInventory])
        {
            data = EffectUtility.MakeEffectBaseData(_btnInventory.gameObject, "FX_UI_LOBBY_ICON_INVENTORY");
            _effectButtonIcon[(int)eLOBBY_BUTTON_EFFECT.eInventory] = EffectManager.Instance.CreateEffect(data, _buttonEffectCallback);
        }

        if (null == _effectButtonIcon[(int)eLOBBY_BUTTON_EFFECT.eHeroManage])
        {
            data = EffectUtility.MakeEffectBaseData(_btnHeromanagement.gameObject, "FX_UI_LOBBY_ICON_HEROMANAGE");
            _effectButtonIcon[(int)eLOBBY_BUTTON_EFFECT.eHeroManage] = EffectManager.Instance.CreateEffect(data, _buttonEffectCallback);
        }

        if (null == _effectButtonIcon[(int)eLOBBY_BUTTON_EFFECT.eForge])
        {
            data = EffectUtility.MakeEffectBaseData(_btnOpenSmithy.gameObject, "FX_UI_LOBBY_ICON_FORGE");
            _effectButtonIcon[(int)eLOBBY_BUTTON_EFFECT.eForge] = EffectManager.Instance.CreateEffect(data, _buttonEffectCallback);
        }

        if (null == _effectButtonIcon[(int)eLOBBY_BUTTON_EFFECT.eGuild])
        {
            data = EffectUtility.MakeEffectBaseData(_btnGuildCamp.gameObject, "FX_UI_GUILD_MY");
            _effectButtonIcon[(int)eLOBBY_BUTTON_EFFECT.eGuild] = EffectManager.Instance.CreateEffect(data, _buttonEffectCallback_Guild);
        }

        // Next(1, 7) gives a first delay of 1 to 6 seconds, shorter than the 5 to 9 seconds that
        // UpdateForm uses afterwards.
        System.Random rand = new System.Random();
        int nDelayTime = rand.Next(1, (int)eLOBBY_BUTTON_EFFECT.eMax);
        _cDelayTime.Set(nDelayTime);
        _cDelayTime.Play();
    }

    /// <summary>
    /// Runs when a slot effect finishes loading. It attaches the effect to its button, resets the
    /// effect's transform, and puts it on the UI layer and render queue so it draws with the
    /// buttons.
    /// </summary>
    private void _buttonEffectCallback( SFXEffect sfxEffect )
    {
        // The parent is set before the positions are reset, so the zeroed local position is
        // measured from the button.
        sfxEffect.transform.parent        = sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.position      = UnityEngine.Vector3.zero;
        sfxEffect.transform.localPosition = UnityEngine.Vector3.zero;
        sfxEffect.transform.localScale    = UnityEngine.Vector3.one;

        MelreLix.ScreenUtility.ChangeLayerWithAllChildren(sfxEffect.transform, (int)TsLayer.UI);
        // Unity draws higher render queues later, so the effect draws over UI drawn at lower
        // queues.
        MelreLix.ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.Root3DGameObject, 3020);

        // Turns off the first Animator found under this form each time an effect loads.
        Animator anim = this.gameObject.GetComponentInChildren<Animator>();

        if (anim != null)
        {
            anim.enabled = false;
        }

        if (sfxEffect != null)
        {
            // Takes the effect off the manager's list; this form keeps its own reference in
            // `_effectButtonIcon`.
            EffectManager.Instance.RemoveFromList(sfxEffect.ID);
        }

        // Marks the effects as loaded, which ends `_initButtonIconEffect` runs and enables
        // `_initEffectRenderQueue`.
        m_bLoadButtonEffect = true;
    }

    /// <summary>
    /// Same steps as `_buttonEffectCallback`, but the guild effect is scaled to 0.7 and its render
    /// queue is only set when it has a 3D root.
    /// </summary>
    private void _buttonEffectCallback_Guild(SFXEffect sfxEffect)
    {
        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.position = UnityEngine.Vector3.zero;
        sfxEffect.transform.localPosition = UnityEngine.Vector3.zero;
        sfxEffect.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        MelreLix.ScreenUtility.ChangeLayerWithAllChildren(sfxEffect.transform, (int)TsLayer.UI);

        if (null != sfxEffect.Root3DGameObject)
        { 
            MelreLix.ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.Root3DGameObject, 3020); 
        }        

        Animator anim = this.gameObject.GetComponentInChildren<Animator>();

        if (anim != null)
        {
            anim.enabled = false;
        }

        if (sfxEffect != null)
        {
            EffectManager.Instance.RemoveFromList(sfxEffect.ID);
        }

        m_bLoadButtonEffect = true;
    }

    /// <summary>
    /// Sets the render queue again for every loaded slot effect that has a 3D root; it does nothing
    /// until a load callback has set `m_bLoadButtonEffect`.
    /// </summary>
    private void _initEffectRenderQueue()
    {
        if (true == m_bLoadButtonEffect)
        {
            for (int i = 0; i < _effectButtonIcon.Length; ++i)
            {
                if (null != _effectButtonIcon[i] && null != _effectButtonIcon[i].Root3DGameObject)
                {
                    MelreLix.ShaderUtility.SetRenderQueue<Renderer>(_effectButtonIcon[i].Root3DGameObject, 3020);
                }
            }
        }
    }

    /// <summary>
    /// Brings the lobby up to date in this order: badges, button effects, content limits, event and
    /// attendance panels, the hero info grid, the right icon slot, then cameras, sound and the
    /// closing of forms left over from battle.
    /// </summary>
    public override void Open()
    {
        base.Open();

        // The achievement side panel opens together with the lobby; SetLeftMenu shows or hides it
        // later.
        UIFormManager.Instance.OpenUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");

        bool bNotify = User.Instance.MailManager.GetNewMailNotify(eMailType.whisper);
        SetMailNotify(bNotify);

        bNotify = User.Instance.FriendManager.GetNewFriendNotify(Define.eFriendListType.FRIEND_LIST_MAX);
        UpdateFriendNotify(); //덮어쓰기 없이 업데이트! 

        SetInvenNotify(User.Instance.ItemInventory.CheckNewAddItem());
        SetHeroManagementNotify();
        SetBarracksNotify();
        SetGuildCampNotify();
        SetAgitWorkSupport();
        SetPackageNotify();

        #region UI RenderQueue Setting

        // Creates the button effects on the first Open only; after any effect has loaded, this
        // call returns at once.
        _initButtonIconEffect();

        #endregion

        SetContentLimit();

        _CheckShowGuildCamp();

        CheckNoticeShop();

        CheckEventDetailInfo();

        CheckShowAttendance();

        CheckShowHeroInfo_InGrid();

        _checkItemExchange();       

        _uiRightIconSlot.Initialize();

        // Starts the once-per-second shop badge poll; SubUpdate restarts itself, so it keeps
        // running until the coroutine is stopped.
        StartCoroutine("SubUpdate",1f);
        _initEffectRenderQueue();

        // Deactivates the view UI camera if it is active.
        if (NrTSingleton<ViewUIManager>.Instance.ViewCamera != null)
        {
            GameObject uiCameraObj = NrTSingleton<ViewUIManager>.Instance.ViewCamera.gameObject;
            if (uiCameraObj != null && uiCameraObj.activeInHierarchy == true)
            {
                uiCameraObj.SetActive(false);
            }
        }

        // When no active main camera exists, the quality camera object is switched on. A stored
        // setting of 3 picks the low quality camera; any other value, including the -1 returned
        // when nothing is stored, picks the high quality one.
        if (Camera.main == null || Camera.main.gameObject == null || Camera.main.gameObject.activeInHierarchy == false)
        {
            if (PlayerPrefs.GetInt("GraphicsSetting", -1) == 3) // low quality, as the option form stores it
            {
                if (NrTSingleton<QualityManager>.Instance._LowQualityCamObj != null)
                {
                    NrTSingleton<QualityManager>.Instance._LowQualityCamObj.SetActive(true);
                }
            }
            else
            {
                if (NrTSingleton<QualityManager>.Instance._HighQualityCamObj != null)
                {
                    NrTSingleton<QualityManager>.Instance._HighQualityCamObj.SetActive(true);
                }                
            }
        }

        UIOptionControl.RefreshSoundSetting();

        // Closes the battle main form on opening; UpdateForm repeats this every 5 seconds
        // afterwards.
        UIFormManager.Instance.CloseUIForm<UIBattle_Main>("Battle_Main");

        UIHeroManagement_HeroInfo heroDetailInfoUI = UIFormManager.Instance.GetUIForm<UIHeroManagement_HeroInfo>("HeroDetailInfo_dlg_4", "UI Root (2D)");
        if( heroDetailInfoUI != null )
            heroDetailInfoUI.TeamOutButtonShow( eBattleRoomType.BATTLEROOM_NORMAL );

        UIFormManager.Instance.CloseUIForm<UIEnterBattle_Raid>("PVP_RAID_ENTERBATTLE");

        // Resets the battle main check so UpdateForm starts trying again 5 seconds after each
        // Open.
        _cCheckTimer.Set(5f);
        _uiBattleMain = null;
    }

    /// <summary>
    /// Waits the given seconds, refreshes the shop badge, then starts a new run of itself with a 1
    /// second delay, which forms an endless one-second loop.
    /// </summary>
    private IEnumerator SubUpdate( float fDelayTime )
    {
        yield return new WaitForSeconds( fDelayTime );

        CheckNoticeShop();

        // Started by name, so StopCoroutine("SubUpdate") can end the loop.
        StartCoroutine( "SubUpdate" , 1f );
    }

    /// <summary>
    /// Closes the forms that float over the lobby and releases the joystick, so no pressed state
    /// carries into the next screen, then destroys the loading effect.
    /// </summary>
    public override void Close()
    {
        base.Close();

        UIFormManager.Instance.CloseUIForm<UIContentsNotification>("ContentsNotification");
        UIFormManager.Instance.CloseUIForm<UIPVP_LobbyBattleMatch>("PVP_LOBBY_BattleMatch");
        UIFormManager.Instance.CloseUIForm<UIPVP_GuildBattleMatch>("Guild_PVP_BattleMatch");

        User.Instance.HideGuildProduceInfo();

        if (_uiJoyStick != null)
        {
            _uiJoyStick.OnPressJoyStick(_uiJoyStick.gameObject, false);
        }

        // A later CreateLoadingEffect creates a fresh effect once this one is gone.
        DestroyLoadingEffect();
    }

    /// <summary>
    /// Runs from the delayed invoke that CreateLoadingEffect or its load callback schedules, and
    /// switches the map between the lobby and the agit.
    /// </summary>
    void _MoveStage()
    {
        // Cancels any other pending call first, so one scheduled move switches the map only once.
        CancelInvoke("_MoveStage");
        UIMyAgitMain agitMain = UIFormManager.Instance.FindUIForm<UIMyAgitMain>("Agit_Main_MyAgit");
        // A visible my-agit main form means the player is in the agit and goes back to the lobby;
        // otherwise the player goes to the agit.
        new AgitSwitchManager().SwitchMap(agitMain != null && agitMain.Visible ? ePlayerLocation.Location_Lobby : ePlayerLocation.Location_Agit);
    }

    /// <summary>
    /// Called by the building selector with the chosen building's table row; its unique value is
    /// cast straight to the building type.
    /// </summary>
    void BtnClick_EnterBuildingButton( NrTableBuildInfo buildingInfo )
    {
        // A limited normal shop shows a notice for 2.5 seconds instead of entering.
        if( buildingInfo.iUnique == (int)Define.eBuildingType.Shop && NrTSingleton<ContentLimit>.Instance.IsLimitShop_Normal() == true )
        {
            UIFormManager.Instance.OpenNotify( NrTSingleton<TableText>.Instance.GetTextByNotify( "64" ), 2.5f );
            return;
        }

        UILobby.Instance.OpenIndoor( (Define.eBuildingType)buildingInfo.iUnique, eENTERCONTENT.NONE );
    }

    public void BtnClick_OpenInventory()
    {
        UILobby.Instance.OpenIndoor(Define.eBuildingType.Inventory);
    }

    /// <summary>
    /// Opens the option screen in one of three ways: a message box offering logout when the option
    /// form fails to open, the stage-select mode when a stage or scenario select form is showing,
    /// or otherwise the full screen with the lobby forms closed.
    /// </summary>
    void BtnClick_OpenOption()
    {
        UILobby.Instance.OpenIndoor(Define.eBuildingType.OptionSetting);

        UIBattleStageSelect battleStageUI = UIFormManager.Instance.FindUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect");
        UIBattleScenarioSelect scenarioSelectUI = UIFormManager.Instance.FindUIForm<UIBattleScenarioSelect>("Battle_Scenario_Select");

        UIOptionControl optionUI = UIFormManager.Instance.OpenUIForm<UIOptionControl>("Environment_Setting", TsLoadRequest.LoadType.None);
        // A null option form leads to the message box, whose confirm callback is LogOut.
        if (optionUI == null)
        {
            UIFormManager.Instance.OpenMsgBox(NrTSingleton<TableTextBeforePatch>.Instance.GetText("93"), NrTSingleton<TableTextBeforePatch>.Instance.GetText("94"), LogOut);
        }
        else if ( battleStageUI != null && battleStageUI.gameObject.activeInHierarchy == true)
        {
            // The stage and scenario select forms stay open, and the option form opens in its
            // stage-select mode.
            optionUI.OpenInStageSelect();
        }
        else if ( scenarioSelectUI != null && scenarioSelectUI.gameObject.activeInHierarchy == true)
        {
            optionUI.OpenInStageSelect();
        }
        else
        {
            // Outside stage selection, the lobby forms are closed so the option form stands alone.
            UIFormManager.Instance.CloseUIForm<UILobbyMain>("Lobby_Main3");
            UIFormManager.Instance.CloseUIForm<UILobbyUserInfo>("Lobby_UserInfo");
            UIFormManager.Instance.CloseUIForm<UIChattingWindow>("Lobby_Community_Chatting");
            UIFormManager.Instance.CloseUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
        }

        // The background blur is enabled on every path, including the message box path.
        MelreLix.ShaderUtility.EnabledBlur(true);
    }

    void BtnClick_OpenPost()
    {
        UILobby.Instance.OpenIndoor(Define.eBuildingType.MailBox);
    }

    public void ExitAgit()
    {
        BtnClick_MoveMyAgit();
    }

    /// <summary>
    /// Starts the smoke transition; `_MoveStage` then switches the map once the effect is running.
    /// </summary>
    void BtnClick_MoveMyAgit()
    {
        // When leaving the lobby for the agit, the hero's position is saved and the guild camp
        // button is disabled; the location switch enables it again when the lobby returns.
        if (User.Instance.IsMyAgit() == false)
        {
            TsAudioManager.Container.RequestAudioClip("UI_SFX", "MAINMENU", "SMOKE-OPEN", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
            
            Actor hero = ActorManager.Instance.GetActor(User.Instance.LobbyCharacterUnique);
            if (hero != null)
            {
                User.Instance.LobbyPosition = hero.Position;
            }
          
            _btnGuildCamp.isEnabled = false;
        }
        else
        {
            TsAudioManager.Container.RequestAudioClip("UI_SFX", "MAINMENU", "SMOKE-OPEN", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
        }
        // Creates or replays the smoke effect; either way `_MoveStage` is scheduled 0.6 seconds
        // later.
        CreateLoadingEffect();       
    }

    void BtnClick_OpenFriend()
    {
        UILobby.Instance.OpenIndoor(Define.eBuildingType.Friend);
        if (User.Instance.IsAttendanceRewardShow() == true)
        {
            NrTSingleton<FiveRocksEventManager>.Instance.Placement("friend_open");
        }
    }

    void BtnClick_OpenMaterialInventory()
    {
        UIAgit_MaterialBox agitMaterialBox = NrTSingleton<UIAgit_Manager>.Instance.OpenAgitMenu( UIAgit_Manager.eAGIT_UI_TYPE.BUILDING_MATERIAL_INVENTORY,  eAGIT_BUILDING_TYPE.END ) as UIAgit_MaterialBox;
        if( null != agitMaterialBox )
        {
            agitMaterialBox.SetInBuilding();
        }
    }

    void BtnClick_HeroManagement()
    {
        UILobby.Instance.OpenIndoor(Define.eBuildingType.Hero);
    }

    void BtnClick_TeamEdit()
    {
        UIBattleTeamEdit2 ui = UIFormManager.Instance.OpenUIForm<UIBattleTeamEdit2>("HeroList_TeamEdit2", TsLoadRequest.LoadType.None);
        if (ui != null)
        {
            ui.JustShow();
            ui.OpenHeroList( eBattleRoomType.BATTLEROOM_INFOVIEW );
        }
    }

    /// <summary>
    /// Without a guild (ID zero or less) this opens the guild info window; with one, it plays the
    /// guild sound and enters the guild camp.
    /// </summary>
    public void BtnClick_GuildCamp()
    {
        if (User.Instance.GetGuildID() <= 0)
        {
            UIFormManager.Instance.OpenUIForm<UIGuildInfo_Window>("GuildInfo_Window", TsLoadRequest.LoadType.None); //길드 이동 
        }
        else
        {
            TsAudioManager.Container.RequestAudioClip("UI_SFX", "MAINMENU", "GUILD", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
            UILobby.Instance.OpenIndoor(Define.eBuildingType.GuildCamp);
        }        
    }

    void BtnClick_HeroInfo()
    {
        UIFormManager.Instance.OpenUIForm<UISummonerMain>("SummonerInfo_dlg", TsLoadRequest.LoadType.None); // 로비에서 소환사 정보창으로 들어가게 변경 
        
        UIChattingWindow Chatting = UIFormManager.Instance.FindUIForm<UIChattingWindow>("Lobby_Community_Chatting");
        if (Chatting != null)
        {
            if(Chatting.IsChattingBoxShow() == true)
                Chatting.HideForm();
        }

        UIInventoryBox inventoryUI = UIFormManager.Instance.FindUIForm<UIInventoryBox>("Lobby_Inventory_Full");
        if (inventoryUI != null)
        {
            if(inventoryUI.Visible == true)
                inventoryUI.HideForm();
        }

        ContentNoticeHideIcon(false);
    }

    /// <summary>
    /// Sets the scenario to load, then enters normal battle.
    /// </summary>
    void BtnClick_OpenScenario()
    {
        int nScenarioID = User.Instance.GetLastScenarioID();

        // While an event is active, only event episode 1 changes the scenario (to 1); any other
        // episode leaves CurrentScenarioID as it was.
        if (EventManager.Instance.IsEventActive == true)
        {
            //게임설명 스테이지는 배틀설명으로.
            if (User.Instance.m_EventTrigger.Episode == 1)
            {
                SpawnManager.Instance.CurrentScenarioID = 1;
            }
        }
        else
        {
            // With no active event, the player continues from the last scenario.
            SpawnManager.Instance.CurrentScenarioID = nScenarioID;
        }

        UILobby.Instance.OpenIndoor(Define.eBuildingType.NormalBattle, eENTERCONTENT.NONE);
    }

    public void BtnClick_OpenChallange()
    {
        User.Instance.OpenChallange();
    }

    public void BtnClick_OpenBarracks()
    {
        UILobby.Instance.OpenIndoor(Define.eBuildingType.Barracks);
    }

    public void BtnClick_EpisodeSelect()
    {
        UIFormManager.Instance.OpenUIForm<UIBattleScenarioSelect>("Battle_Scenario_Select", TsLoadRequest.LoadType.None);
    }

    public void BtnClick_OpenInn()
    {
        UILobby.Instance.OpenIndoor(Define.eBuildingType.Pub);
    }

    public void OpenItemExchange()
    {
        UILobby.Instance.OpenIndoor(Define.eBuildingType.ItemExchange);
    }

    /// <summary>
    /// Used as the message box callback. It sends a logout request, stops network notice messages,
    /// then moves to the login stage with the given object.
    /// </summary>
    public void LogOut(GameObject obj)
    {
        // The request carries a param of 0.
        GS_LOGOUT_REQ req = new GS_LOGOUT_REQ();
        req.param = 0;
        SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_LOGOUT_REQ, req);

        //로그아웃이라 연결된 게임서버와의 연결을 끊는 정책 
        var baseNet = BaseNet_Game.GetInstance();
        // Network notice messages are switched off before the move to login.
        baseNet.SetNotifyMsg(false);

        NrTSingleton<Net_GameCheck>.Instance.GoToStgLogin(obj);
    }

    // get, set
    public void SetUserInfo()
    {
        // Wraps the name in an NGUI color tag.
        _uiUserName.text = MelreLix.StringBuilder.StringFormat("[f5ce89]{0}", User.Instance.Name); //UserName은 넣어줌

        SetGuildName(); //길드이름 

        //레벨 설정

        if (_sp.Length > 1)
        {
            // Clears the builder before reuse so the level text does not pile up on the earlier
            // text.
            _sp.Remove(0, _sp.Length);
        }
        _sp.AppendFormat("[9faefc]Lv. [e3e8ff]{0}", User.Instance.GetLeaderLevel());
        _labelUserLevel.text = _sp.ToString();        
        _spriteUserExp.alpha = 1f;

        //경험치 퍼센트 설정.
        if (User.Instance.GetLeaderLevel() == NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType( eCommonConstantType.MAX_LEADER_LEVEL ) )
        {
            // At the maximum leader level, the bar shows full and the percentage label is hidden.
            _spriteUserExp.fillAmount = 1f;
            _labelUserExpRate.gameObject.SetActive(false);
        }
        else
        {
            //10레벨일때 레벨 10, 11사이의 경험치값 비율. 
            NrTableUserLevelExp tableExpCurrent = NrTSingleton<TableUserLevelExp>.Instance.Get(User.Instance.GetLeaderLevel());
            // The bar shows the progress between the current level's base experience and the next
            // level's. For example, base 1000 at level 10, base 1500 at level 11 and 1200
            // experience give (1200-1000)/500 = 0.4.
            NrTableUserLevelExp tableExpCurrent_Next = NrTSingleton<TableUserLevelExp>.Instance.Get(User.Instance.GetLeaderLevel() + 1);

            float fValue = 0.0f;
            if ( tableExpCurrent != null && tableExpCurrent_Next != null )
            {
                // A missing table row or a zero or negative span leaves fValue at 0, so the bar
                // never divides by zero.
                float fExpAmount = (float)(tableExpCurrent_Next.BaseExp - tableExpCurrent.BaseExp);
                if (fExpAmount > 0.0f)
                {
                    fValue = (float)(User.Instance.GetLeaderExp() - tableExpCurrent.BaseExp) / fExpAmount;
                }
            }

            _spriteUserExp.fillAmount = fValue;

            if (_sp.Length > 1)
            {
                _sp.Remove(0, _sp.Length);
            }
            // Formats the fraction as a percentage with one decimal, so 0.4 becomes "40.0%".
            _sp.AppendFormat("[fff4da]{0:0.0}%", fValue * 100);
            _labelUserExpRate.text = _sp.ToString();

            // At zero progress the fill sprite is made fully transparent instead of showing an
            // empty sliver.
            if (fValue <= 0)
            {
                _spriteUserExp.alpha = 0f;
            }
        }

        SetUserPicture();
    }

    public void SetUserPicture()
    {
        _uiUserPicture.spriteName = COMMON_Type.GetSpriteNameByAttackStat((eAttack_Stat)User.Instance.byPortrait);
    }

    public void SetAnchorChangeScale( bool bValue )
    {
    }

    /// <summary>
    /// The selector stays hidden in the player's own agit and while indoors, whatever bValue says.
    /// </summary>
    public void SetEnterBuildingButton(bool bValue)
    {                        
        if( _EnterBuilding != null )
        {
            if (User.Instance.IsMyAgit() || User.Instance.eCurrentLocation == ePlayerLocation.LOBBY_INDOOR)
            {
                _EnterBuilding.gameObject.SetActive(false);
            }
            else
            {
                _EnterBuilding.gameObject.SetActive(bValue);
            }
        }
    }

    public bool IsShowEnterBuildingButton()
    {
        if(_EnterBuilding != null)
        {
            return _EnterBuilding.gameObject.activeInHierarchy; 
        }
        return false; 
    }

    /// <summary>
    /// Returns the selected building's unique value, or -1 when no selector is bound.
    /// </summary>
    public int NowEnterBuildingButton()
    {
        if( _EnterBuilding != null )
            return _EnterBuilding.GetBuildUnique();
        return -1;
    }

    public void SetMailNotify(bool bActive)
    {
        NGUITools.SetActive(_spriteNewMailNotify.gameObject, bActive);
    }

    /// <summary>
    /// Shows the hero management badge once the current MAX-type action power reaches its base
    /// value. For example, 30 against 30 shows it and 29 hides it.
    /// </summary>
    public void SetHeroManagementNotify()
    {
        int nHeroCount = User.Instance.GetActionPower(eACTIONPOWER_TYPE.MAX);
        int nMaxHeroMount = User.Instance.GetActionPowerBaseValue(eACTIONPOWER_TYPE.MAX);

        if (nHeroCount >= nMaxHeroMount)
        {
            NGUITools.SetActive(_spriteNewHeroManagementNotify.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(_spriteNewHeroManagementNotify.gameObject, false);
        }
    }

    public void SetBarracksNotify()
    {
        _uiRightIconSlot.SetNoticeBarracks( User.Instance.IsCampComplete() );
    }

    public void SetInvenNotify( bool bShow )
    {
        NGUITools.SetActive( m_spInvNotify.gameObject , bShow );
    }

    public void SetGuildCampNotify()
    {
        SetGuildCampNotify( User.Instance.IsGuildTotalNotify() );
    }

    public void SetGuildCampNotify( bool bShow )
    {
        NGUITools.SetActive( _spOpenNoticeGuild.gameObject , bShow );
    }

    public void SetBarracksNotify( bool bShow )
    {
        _uiRightIconSlot.SetNoticeBarracks( bShow );
    }

    public void SetInnNotify( bool bShow )
    {
        _uiRightIconSlot.SetNoticeInn( bShow );
    }

    public void SetFriendNotify(bool bActive)
    {
        NGUITools.SetActive(_spriteNewFriendNotify.gameObject, bActive);
    }

    /// <summary>
    /// The friend badge shows when either point check is true; it does not use SetFriendNotify's
    /// argument.
    /// </summary>
    public void UpdateFriendNotify()
    {
        if (User.Instance.FriendManager.IsAllReceivePoint() == true || User.Instance.FriendManager.IsAllSendPoint() == true)
        {
            _spriteNewFriendNotify.gameObject.SetActive(true);
        }
        else
        {
            _spriteNewFriendNotify.gameObject.SetActive(false);
        }
    }

    public void ContentNoticeHideIcon(bool bDirect)
    {
        UIContentsNotification notify = UIFormManager.Instance.GetUIForm<UIContentsNotification>("ContentsNotification", "UI Root (2D)");

        if (null != notify)
            notify.HideIcon();
    }
	
    /// <summary>
    /// A zero delay shows the menu at once; any other delay shows it later through an invoke.
    /// Hiding cancels a pending show so a delayed show cannot undo the hide.
    /// </summary>
    public void SetBottomRightMenu( bool bActive, float fDelayTime = 0.0f )
    {
        if( _anchorBottomRight != null )
        {
            if(bActive == true)
            {
                if (fDelayTime == 0.0f)
                {
                    _anchorBottomRight.gameObject.SetActive(true);
                }
                else
                {
                    Invoke("BottomRightMenuSetActive", fDelayTime);
                }
            }
            else
            {
                // Without this cancel, a show still pending would reactivate the menu after it was
                // hidden.
                CancelInvoke("BottomRightMenuSetActive");
                NGUITools.SetActive(_anchorBottomRight.gameObject, bActive);
            }
        }
    }

    public void BottomRightMenuSetActive()
    {
        NGUITools.SetActive(_anchorBottomRight.gameObject, true);
    }

    /// <summary>
    /// The version label shares the joystick's visibility. The joystick is released in both cases
    /// so a press held during the switch does not stay active.
    /// </summary>
    public void SetBottomLeftMenu( bool bActive )
    {
        if( _uiJoyStick != null )
        {
            NGUITools.SetActive(_uiJoyStick.gameObject, bActive);
            NGUITools.SetActive(_labelVersion.gameObject, bActive);
            _uiJoyStick.OnPressJoyStick(_uiJoyStick.gameObject, false);
        }
    }

    /// <summary>
    /// Shows or hides the achievement panel's left menu, opening the panel first when showing and
    /// it is not found.
    /// </summary>
    public void SetLeftMenu( bool bActive )
    {
        UILobbyContent_Achievement uiContentAchivement = UIFormManager.Instance.FindUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");

        // The panel opened here is not fetched again, so SetLeftMenu on it only applies on a later
        // call.
        if (uiContentAchivement == null && bActive == true)
        {
            UIFormManager.Instance.OpenUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
        }

        if (uiContentAchivement != null)
        {
            if (true == bActive)
            {
                // When showing, the menu stays as it is while the PVP lobby, smithy or store form
                // is active.
                UIPVP_LobbyMain uiPvpLobbyMain = UIFormManager.Instance.FindUIForm<UIPVP_LobbyMain>("PVP_LOBBY_MAIN");
                if (null != uiPvpLobbyMain && true == uiPvpLobbyMain.gameObject.activeInHierarchy)
                {
                    return;
                }

                UIIndoorSmithy uiSmithy = UIFormManager.Instance.FindUIForm<UIIndoorSmithy>("Lobby_InDoor_Smithy");
                if (null != uiSmithy && true == uiSmithy.gameObject.activeInHierarchy)
                {
                    return;
                }

                UIIndoorStore uiStore = UIFormManager.Instance.FindUIForm<UIIndoorStore>("Lobby_Indoor_Shop2");
                if (null != uiStore && true == uiStore.gameObject.activeInHierarchy)
                {
                    return;
                }

            }

            uiContentAchivement.SetLeftMenu(bActive);
        }
    }

    /// <summary>
    /// Passes the joystick's own send-timing check through; returns false when no joystick is
    /// bound.
    /// </summary>
    public bool CheckSendPacketTime()
    {
        if (_uiJoyStick != null)
        {
            return _uiJoyStick.CheckSendPacketTime();
        }
        return false;
    }

    /// <summary>
    /// A guild ID above zero shows the guild name; otherwise a text from the interface table takes
    /// its place.
    /// </summary>
    public void SetGuildName()
    {
        if(User.Instance.GetGuildID() > 0)
        {            
            _uiGuildName.text = MelreLix.StringBuilder.StringFormat("[ff9685]{0}", User.Instance.GuildInfo.GetGuildName());
            _CheckShowGuildCamp();
        }
        else
        {
            //길드가 없을 경우 초기화.
            _uiGuildName.text = MelreLix.StringBuilder.StringFormat("[ff9685]{0}", NrTSingleton<TableText>.Instance.GetTextByInterface("288")); //길드 이름이 없을 경우 무소속 으로 고정 
            _CheckShowGuildCamp();
        }    
    }

    /// <summary>
    /// Marks the guild agit as the target, copies the player's guild info into the guild manager or
    /// initializes it when there is no guild, then sends the lobby room entry request with true.
    /// </summary>
    void BtnClick_GuildAgit()
    {
        NrTSingleton<GuildManager>.Instance.MyAgit = true; //길드
        User.Instance.GotoLobby = true;

        if (User.Instance.GetGuildID() > 0)
        {
            NrTSingleton<GuildManager>.Instance.SetAgitGuildInfo(User.Instance.GuildInfo);
        }
        else
        {
            NrTSingleton<GuildManager>.Instance.GetAgitGuildInfo().Init();
        }

        User.Instance.Send_GS_LOBBYROOM_MYIN_REQ(true);
    }

    #region  Effect Operate
    /// <summary>
    /// The first call creates the effect, and its load callback schedules `_MoveStage`. Later calls
    /// replay the start animation and schedule the move directly, so each call leads to one map
    /// switch.
    /// </summary>
    public void CreateLoadingEffect()
    {
        if (_loadingEffect == null)
        {
            SFXEffect.BaseData data = EffectUtility.MakeEffectBaseData(gameObject, "FX_UI_SMOKETRANSITION");
            _loadingEffect = EffectManager.Instance.CreateEffect(data, _CompleteDownloadCallback);

        }
        else
        {
            _loadingEffect.PlayAnimation("start");
            InvokeRepeating("_MoveStage", 0.6f, 0f);
        }
    }

    public void EndAnimationLoadingEffect()
    {
        if (_loadingEffect != null)
        {
            _loadingEffect.PlayAnimation("end");
        }
    }

    public void DestroyLoadingEffect()
    {
        if (_loadingEffect != null)
        {
            // Keeps what RemoveEffect returns, so the next CreateLoadingEffect decides whether to
            // create a new effect from that value.
            _loadingEffect = EffectManager.Instance.RemoveEffect(_loadingEffect.ID);
        }
    }

    /// <summary>
    /// Attaches the smoke effect to this form, resets its transform, and schedules the map switch
    /// for the first CreateLoadingEffect call.
    /// </summary>
    void _CompleteDownloadCallback(SFXEffect sfxEffect)
    {
        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.localScale = Vector3.one;
        sfxEffect.transform.localPosition = Vector3.zero;
        sfxEffect.transform.position = Vector3.zero;

        // Uses queue 3016, so Unity draws the smoke before the button effects at 3020.
        MelreLix.ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.gameObject, 3016);
        InvokeRepeating("_MoveStage", 0.6f, 0f);
    }

    #endregion

    /// <summary>
    /// Hides its own button before starting the work support, so it cannot be pressed twice, then
    /// shows a notice for 2.5 seconds.
    /// </summary>
    void BtnClick_AgitWorkSupport()
    {
        NGUITools.SetActive( _btnAgitWorkSupport.gameObject , false );
        User.Instance.StartAgitWorkSupport();

        UIFormManager.Instance.OpenNotify( NrTSingleton<TableText>.Instance.GetTextByNotify( "165" ) , 2.5f );
    }

    #region Switch UI Func

    /// <summary>
    /// Stores the new location, then shows, hides and repositions the lobby buttons for it.
    /// Building, raid and PVP locations close the whole form instead, because the building entry
    /// closes UI and sets off the form callbacks. Any location not listed restores the full outdoor
    /// lobby.
    /// </summary>
    public void SwitchUI_PlayerLocation( ePlayerLocation location )
    {
	    User.Instance.eCurrentLocation = location;

        // In the agit, only the inventory and material box remain in the bottom bar, moved to
        // fixed positions next to each other.
        if (location == ePlayerLocation.Location_Agit)//아지트 
        {
            SetLeftMenu(false);
            SetBottomLeftMenu(false);
            this._anchorTopLeft.gameObject.SetActive(false);
            _btnScenario.gameObject.SetActive(false);
            _btnChallange.gameObject.SetActive(false);            

            _btnMaterialInventory.gameObject.SetActive(true);

            _btnHeromanagement.gameObject.SetActive(false);
            _btnGuildCamp.gameObject.SetActive(false);
            _btnTeamEdit.gameObject.SetActive(false);
            _btnInventory.transform.localPosition = new Vector3(-66, 81, 0);
            _btnMaterialInventory.transform.localPosition = new Vector3(-177, 81, 0);
            _btnOpenShop.gameObject.SetActive(false);
            _btnOpenSmithy.gameObject.SetActive(false);
            _btnSecretStore.gameObject.SetActive(false);                       
        }
        else if (location == ePlayerLocation.LOBBY_INDOOR) //상점메인 
        {
            // Indoors, the form is reopened through the base Open only, so the badge refreshes and
            // effect setup of this class's Open do not run.
            base.Open();
            SetBottomLeftMenu(false);
            // Reopens the achievement panel if it exists but is inactive.
            UILobbyContent_Achievement updater = UIFormManager.Instance.FindUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
            if (updater != null && false == updater.gameObject.activeInHierarchy)
            {
                updater.Open();
            }

            _btnScenario.gameObject.SetActive(false);

            _btnGuildCamp.gameObject.SetActive(false);

            _btnMaterialInventory.gameObject.SetActive(false);
            _btnHeromanagement.gameObject.SetActive(false);

            _anchorTopLeft.gameObject.SetActive(false);
            _EnterBuilding.gameObject.SetActive(false);
            
            _btnOption.gameObject.SetActive(true);            
            
            // 채팅 메시지 새로고침
            NrTSingleton<NrChattingManager>.Instance.SetActiveChattingNotice(true);
            
            _btnInventory.gameObject.SetActive(true);
            _btnInventory.transform.localPosition = new Vector3(-560, 81, 0);

            _btnTeamEdit.gameObject.SetActive(true);
            _btnTeamEdit.transform.localPosition = new Vector3(-670, 81, 0);

            _btnChallange.gameObject.SetActive(true);
            _btnChallange.transform.localPosition = new Vector3(-431, 93, 0);
            _btnOpenShop.gameObject.SetActive(false);
            _btnOpenSmithy.gameObject.SetActive(false);
            _btnSecretStore.gameObject.SetActive(false);

            // The right icon slot is hidden indoors; the outdoor branch shows it again and
            // reinitializes it.
            _uiRightIconSlot.SetActive(false);

            _btnEpisodeSelect.gameObject.SetActive(true);

            SetContentLimit();
            UILobbyUserInfo userInfoUI = UIFormManager.Instance.OpenUIForm<UILobbyUserInfo>("Lobby_UserInfo", TsLoadRequest.LoadType.None);
            if (userInfoUI != null)
            {
                userInfoUI.SwitchUIMoveAgit(ePlayerLocation.LOBBY_INDOOR);
            }
        }
        else if (location == ePlayerLocation.LOBBY_BATTLE)
        {
            // In battle, almost the whole bottom bar is hidden and only the option button stays.
            base.Open();
            SetLeftMenu(false);
            SetBottomLeftMenu(false);
            _btnScenario.gameObject.SetActive(false);
            _btnChallange.gameObject.SetActive(false);

            _btnGuildCamp.gameObject.SetActive(false);
            
            _btnInventory.gameObject.SetActive(false);
            _btnTeamEdit.gameObject.SetActive(false);
            _btnMaterialInventory.gameObject.SetActive(false);
            _btnHeromanagement.gameObject.SetActive(false);

            _anchorTopLeft.gameObject.SetActive(false);
            _EnterBuilding.gameObject.SetActive(false);
            
            _btnOption.gameObject.SetActive(true);

            // 채팅 메시지 새로고침
            NrTSingleton<NrChattingManager>.Instance.SetActiveChattingNotice(true);

            _btnOpenShop.gameObject.SetActive(false);
            _btnOpenSmithy.gameObject.SetActive(false);
            _btnSecretStore.gameObject.SetActive(false);
            _btnEpisodeSelect.gameObject.SetActive(false);
            SetContentLimit();
        }
        else if (     location == ePlayerLocation.Location_Pub
                  ||  location == ePlayerLocation.Location_GuildCamp
                  ||  location == ePlayerLocation.Location_Barracks
                  ||  location == ePlayerLocation.LOBBY_FRIEND
                  ||  location == ePlayerLocation.LOBBY_IN_BUILDING
                  ||  location == ePlayerLocation.Location_Raid
                  ||  location == ePlayerLocation.Location_PVP
                  )
        {
            // 건물 들어가기 전에 CloseUI 가 일어나서 UIForm_CallBack이 호출되기 때문에 강제로 끔.

            Close();
        }
        else
        {
            // Restores the outdoor lobby: menus, hero info, the bottom-right menu, and every
            // bottom button at its outdoor position.
            NrTSingleton<NrChattingManager>.Instance.InitChattingUI();

            SetLeftMenu(true);
            SetBottomLeftMenu(true);
            this._anchorTopLeft.gameObject.SetActive(true);

            // Info 및 기타등등.
            ShowHeroInfo(true);

            SetBottomRightMenu(true);

            // Only on stage 8 is the enter-building flag cleared and the selector shown again, and
            // only if the lobby character is standing in a trigger.
            if ( InHouse.Framework.StageSystem.GetCurrentStageID() == 8 )
            {
                User.Instance.IsEnterBuilding = false;

                Actor mActor = ActorManager.Instance.GetActor( User.Instance.LobbyCharacterUnique );
                if ( mActor != null && mActor.MonoSPU_LOBBY.TrigerState )
                {
                    _EnterBuilding.gameObject.SetActive( true );
                }
            }

            _btnMaterialInventory.gameObject.SetActive(false);

            _btnTeamEdit.gameObject.SetActive(false);
            
            _btnScenario.gameObject.SetActive(true);
            _btnChallange.gameObject.SetActive(true);

            _btnSecretStore.gameObject.SetActive (true);

            _btnChallange.transform.localPosition = new Vector3(-240, 93, 0);

            _btnOpenShop.gameObject.SetActive(true);
            _btnOpenShop.transform.localPosition = new Vector3(-380, 81, 0);
            _btnInventory.gameObject.SetActive(true);
            _btnInventory.transform.localPosition = new Vector3(-620, 81, 0);
            _btnHeromanagement.gameObject.SetActive(true);
            _btnHeromanagement.transform.localPosition = new Vector3(-740, 81, 0);

            _btnOpenSmithy.gameObject.SetActive(true);
            _btnOpenSmithy.transform.localPosition = new Vector3(-860, 81, 0);

            //길드 이펙트 처리 
            bool bCheck = NrTSingleton<Hero_Contentlimit>.Instance.CheckContentLimit(eHEROCONTENTLIMIT.HERO_CONTENTLIMIT_FRIEND);
            // The same friend content limit that ContentCheckFriendList uses also hides the guild
            // camp button here; otherwise the button is enabled again after BtnClick_MoveMyAgit
            // disabled it.
            if(true == bCheck && null != _btnGuildCamp)
            {
                _btnGuildCamp.gameObject.SetActive(false);
                _btnGuildCamp.transform.localPosition = new Vector3(-980, 81, 0);
            }
            else
            {
                _btnGuildCamp.isEnabled = true;

                _btnGuildCamp.gameObject.SetActive(true);
                _btnGuildCamp.transform.localPosition = new Vector3(-980, 81, 0);
               
            }

            _btnSecretStore.transform.localPosition = new Vector3(-500, 81, 0);

            _btnOption.gameObject.SetActive(true);

            _btnEpisodeSelect.gameObject.SetActive(false);

            _CheckShowGuildCamp();

            // Showing the right slot again and then initializing it brings its badges up to date.
            _uiRightIconSlot.SetActive(true);
            _uiRightIconSlot.Initialize();

            SetContentLimit();
            UILobbyUserInfo uiUserInfo = UIFormManager.Instance.FindUIForm<UILobbyUserInfo>("Lobby_UserInfo");
            if (uiUserInfo != null)
            {
                uiUserInfo.SwitchUI_Friend(false, true);
            }
        }
    }


    #endregion

	/// <summary>
	/// Shows the work support button only when the community user ID check passes.
	/// </summary>
	public void SetAgitWorkSupport()
	{
		if( User.Instance.IsAgitWorkCommunity_UserID() )
		{
            NGUITools.SetActive( _btnAgitWorkSupport.gameObject , true );
        }
		else
		{
            NGUITools.SetActive( _btnAgitWorkSupport.gameObject , false );
        }
	}

    /// <summary>
    /// Shows the growth pack badge once the leader level reaches the next reward level. For
    /// example, next level 20 with leader level 22 shows it; a next level of 0 or less always hides
    /// it.
    /// </summary>
    public void SetPackageNotify()
    {
        long nextLevel = User.Instance.PackageData.GetNextRewardLevel_Growth();
        if( nextLevel > 0 && User.Instance.GetLeaderLevel() >= nextLevel )
        {
            SetNoticeGrowth( true );
        }
        else
        {
            SetNoticeGrowth( false );
        }
    }

    /// <summary>
    /// Showing the hero info area also rechecks the attendance buttons inside it.
    /// </summary>
    public void ShowHeroInfo( bool isShow )
    {
        if( _tfHeroInfo == null )
            return;

        _tfHeroInfo.gameObject.SetActive( isShow );

        if( isShow == true )
        {
            CheckShowAttendance();
        }
    }

    /// <summary>
    /// Closes the forms that have close callbacks before entering the shop.
    /// </summary>
    void BtnClick_OpenShop()
    {
        UIFormManager.Instance.CloseCallBackAll();

        UILobby.Instance.OpenIndoor(Define.eBuildingType.Shop );
    }

    void BtnClick_OpenSmithy()
    {
        // The blacksmith limit is checked against the leader level and the current scenario, map,
        // floor and difficulty; true means limited, so a notice shows and the smithy stays closed.
        if( NrTSingleton<Hero_Contentlimit>.Instance.CheckContentLimit( eHEROCONTENTLIMIT.BlackSmith, (int)User.Instance.GetLeaderLevel(), User.Instance.i32NowScenarioID, User.Instance.i32NowMapID, User.Instance.i32NowFloorID, User.Instance.i16NowDifficultyLevel ) == true )
        {
            UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("271"), 2.5f);
            return;
        }

        UILobby.Instance.OpenIndoor(Define.eBuildingType.BlackSmith);
    }

    /// <summary>
    /// IsAttendanceReward may replace the ID that starts as NORMAL. If it is still NORMAL, the
    /// normal attendance form opens; otherwise the reward form opens for the returned ID.
    /// </summary>
    void BtnClick_Attendance()
    {
        byte byAttendanceID = (int)eATTENDANCE_TYPE.NORMAL;
        byte bySeq = 0;
        short shDayIndex = 0;
        bool bCheck = User.Instance.IsAttendanceReward( ref byAttendanceID, ref bySeq, ref shDayIndex );

        if( byAttendanceID == (byte)eATTENDANCE_TYPE.NORMAL )
        {
            UIFormManager.Instance.OpenUIForm<UIAttendance>("Attendance_Reward_02", TsLoadRequest.LoadType.None);
        }
        else
        {
            UIAttendanceReward ui = UIFormManager.Instance.OpenUIForm<UIAttendanceReward>("Attendance_Reward", TsLoadRequest.LoadType.None);
            if( ui != null )
            {
                ui.SetAttendanceInfo( byAttendanceID, bCheck );
            }
        }
    }

    /// <summary>
    /// Always opens the reward form for the special attendance type, passing the reward check
    /// result along.
    /// </summary>
    void BtnClick_AttendanceSpecail()
    {
        byte byAttendanceID = (int)eATTENDANCE_TYPE.SPECIAL;
        byte bySeq = 0;
        short shDayIndex = 0;
        bool bCheck = User.Instance.IsAttendanceReward( ref byAttendanceID, ref bySeq, ref shDayIndex );

        UIAttendanceReward ui = UIFormManager.Instance.OpenUIForm<UIAttendanceReward>("Attendance_Reward", TsLoadRequest.LoadType.None);
        if( ui != null )
        {
            ui.SetAttendanceInfo( (int)eATTENDANCE_TYPE.SPECIAL, bCheck );
        }
    }

    void BtnClick_HelpInfo()
    {
        UIHelpInfo ui = UIFormManager.Instance.OpenUIForm<UIHelpInfo>( "Help_Info" );
        if( ui != null )
        {
            ui.OpenHelpInfo( 0 , false );
        }
    }

    /// <summary>
    /// A limited secret store shows a notice. Otherwise, the secret store form is fetched and its
    /// Send is called.
    /// </summary>
    void BtnClick_SecretStore()
    {
        if( NrTSingleton<Hero_Contentlimit>.Instance.CheckContentLimit((eHEROCONTENTLIMIT.Secret_Store) ) == true )
        {
            UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("369"), 2.5f);
            return;
        }

        UISecretStore SecretStoreUI = UIFormManager.Instance.GetUIForm<UISecretStore>("Lobby_InDoor_SecretShop", "UI Root (2D)");	// 상점 인터페이스
        
        if( SecretStoreUI != null )
        {
            SecretStoreUI.Send();
        }
    }

    /// <summary>
    /// Opens the challenge screen first, so the challenge form exists when EnterHeroDual is called
    /// on it.
    /// </summary>
    public void EnterHeroDual()
    {
        BtnClick_OpenChallange();
        UILobbyChallenge challangeUI = UIFormManager.Instance.GetUIForm<UILobbyChallenge>("Lobby_Challenge", "UI Root (2D)", TsLoadRequest.LoadType.None);
        challangeUI.EnterHeroDual();
    }

    /// <summary>
    /// Hides the post button while mail is limited and shows it otherwise.
    /// </summary>
    public void SetContentLimit()
    {
        if( NrTSingleton<ContentLimit>.Instance.IsLimitMail())
        {
            _btnPost.gameObject.SetActive(false);
        }
        else
        {
            _btnPost.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Both attendance buttons follow the reward-show flag first. Each is then hidden again if its
    /// attendance type has no schedule, and the grid is repositioned so only the visible buttons
    /// take up space.
    /// </summary>
    public void CheckShowAttendance()
    {
        if( User.Instance.IsAttendanceRewardShow() == true )
        {
            _btnAttendance.gameObject.SetActive( true );
            _btnAttendanceSepcail.gameObject.SetActive( true );
        }
        else
        {
            _btnAttendance.gameObject.SetActive( false );
            _btnAttendanceSepcail.gameObject.SetActive( false );
        }

        if( User.Instance.IsAttendanceSchedule( (byte)eATTENDANCE_TYPE.SPECIAL ) == false )
        {
            _btnAttendanceSepcail.gameObject.SetActive( false );
        }

        byte byAttendanceID = (int)eATTENDANCE_TYPE.NORMAL;
        byte bySeq = 0;
        short shDayIndex = 0;
        // The normal button's schedule check uses the ID that IsAttendanceReward returns, which
        // may differ from NORMAL.
        bool bCheck = User.Instance.IsAttendanceReward( ref byAttendanceID, ref bySeq, ref shDayIndex );

        if( User.Instance.IsAttendanceSchedule( byAttendanceID ) == false )
        {
            _btnAttendance.gameObject.SetActive( false );
        }

        if( _gridHeroInfo != null )
        {
            _gridHeroInfo.Reposition();
        }
    }

    /// <summary>
    /// Both pack buttons are hidden when either the friend limit or the package event limit is in
    /// force, and shown only when neither is.
    /// </summary>
    public void CheckShowPackage()
    {
        bool bPackageList = NrTSingleton<Hero_Contentlimit>.Instance.CheckContentLimit(eHEROCONTENTLIMIT.HERO_CONTENTLIMIT_FRIEND);
        if(bPackageList)
        {
            if(_btn30DayPack != null)
            {
                _btn30DayPack.gameObject.SetActive(false);
            }

            if (_btnGrowthPack != null)
            {
                _btnGrowthPack.gameObject.SetActive(false);
            }

            return;
        }

        bool bCheck = NrTSingleton<Hero_Contentlimit>.Instance.CheckContentLimit(eHEROCONTENTLIMIT.HERO_CONTENTLIMIT_PACKAGE_EVENT);
        if( bCheck )
        {
            if( _btn30DayPack != null )
            {
                _btn30DayPack.gameObject.SetActive( false );
            }

            if( _btnGrowthPack != null )
            {
                _btnGrowthPack.gameObject.SetActive( false );
            }

            return;
        }

        if( _btn30DayPack != null )
        {
            _btn30DayPack.gameObject.SetActive(true);
        }

        if( _btnGrowthPack != null )
        {
            _btnGrowthPack.gameObject.SetActive( true );
        }
    }

    void _CheckShowGuildCamp()
    {
    }

    /// <summary>
    /// Updates the friend, guild and pack button visibility first, then lays out the grid over the
    /// result.
    /// </summary>
    public void CheckShowHeroInfo_InGrid()
    {
        ContentCheckFriendList();
        CheckShowPackage();

        if( _gridHeroInfo != null )
        {
            _gridHeroInfo.Reposition();
        }
    }

    /// <summary>
    /// Shows the shop badge when the user's shop notice check is true; SubUpdate calls this every
    /// second.
    /// </summary>
    public void CheckNoticeShop()
    {
        if( User.Instance.CheckNoticeShop() == true )
        {
            _spOpenShop.gameObject.SetActive( true );
        }
        else
        {
            _spOpenShop.gameObject.SetActive( false );
        }
    }

    /// <summary>
    /// Fills two event panels: the experience buff takes the first, and the prop buff takes the
    /// first if it is still inactive, otherwise the second. Both start hidden, so an event that has
    /// ended leaves its panel closed.
    /// </summary>
    public void CheckEventDetailInfo()
    {
        // Hiding both first means a panel shows only when its event data is found on this call.
        _tfEventDetial.gameObject.SetActive(false);
        _tfEventDetial2.gameObject.SetActive(false);

        //경험치 획득이벤트
        EVENT_DETAIL_DATA eventData = User.Instance.GetEventDetailInfoEventDetailType(eEVENT_DETAIL_TYPE.BUFF_EXP);
        if (eventData != null)
        {
            _tfEventDetial.gameObject.SetActive(true);
            _lbEventDetail.text = MelreLix.StringBuilder.Replace(NrTSingleton<TableText>.Instance.GetTextByInterface("2061"), "@exp@", eventData.i64Param[0].ToString());
        }
        else
        {
            _tfEventDetial.gameObject.SetActive(false);
        }

        //보물 상자 이벤트
        eventData = User.Instance.GetEventDetailInfoEventDetailType(eEVENT_DETAIL_TYPE.BUFF_PROP);
        if (eventData != null)
        {
            // Reads activeInHierarchy, so the first panel counts as taken only if it and its
            // parents are active.
            if( _tfEventDetial.gameObject.activeInHierarchy == false )
            {
                _tfEventDetial.gameObject.SetActive(true);
                _lbEventDetail.text = MelreLix.StringBuilder.Replace( NrTSingleton<TableText>.Instance.GetTextByInterface("2739"), "@PROP@", eventData.i64Param[2].ToString());
            }
            else
            {
                _tfEventDetial2.gameObject.SetActive(true);
                _lbEventDetail2.text = MelreLix.StringBuilder.Replace( NrTSingleton<TableText>.Instance.GetTextByInterface("2739"), "@PROP@", eventData.i64Param[2].ToString());
            }
        }
    }

	public void SetNotice30Day( bool bShow )
    {
        _spriteNotify_30DayPack.gameObject.SetActive( bShow );
    }

    public void SetNoticeGrowth( bool bShow )
    {
        _spriteNotify_GrowthPack.gameObject.SetActive( bShow );
    }

    /// <summary>
    /// If the 30-day pack is not finished, its reward flow is shown. Once finished, the package
    /// popup opens with the first DAY30 table entry.
    /// </summary>
    void _openPack_30Day()
    {
        if( User.Instance.PackageData.IsFinish_30Day() == false )
        {
            PackagePopupManager.Instance.Show_30DayReward();
        }
        else
        {
            UIPackagePopup ui = UIFormManager.Instance.OpenUIForm<UIPackagePopup>( "Package_Popup" );
            if( ui != null )
            {
                System.Collections.Generic.List<NrTablePopup_Info> info = NrTSingleton<TablePopup_Info>.Instance.GetInfo_Type( ePOPUP_TYPE.DAY30 );
                ui.OpenPackageType_TableInfo( ePACKAGE_POPUP_TYPE.DAYS_30 , info[0] );
            }
        }
    }

    /// <summary>
    /// Chooses which growth table row the popup shows. With no package, it is the row for the
    /// current level. With an unfinished package, it is the row for i64LastGetInfo. With a finished
    /// package, it is the row for the next level, and i64LastGetInfo may move forward. A missing
    /// row opens nothing.
    /// </summary>
    void _openPack_Growth()
    {
        NrTablePopup_Info info = null;
        PACKAGE_TYPE_INFO type_Info = User.Instance.PackageData.GetTypeInfo( ePACKAGE_TYPE.GROWTH );

        if( type_Info.i32NowPackageID > 0 )
        {
            if( User.Instance.PackageData.IsFinish_Growth() == true )
            {
                // For example, at leader level 15 this asks for the level 16 row and returns early
                // if there is none.
                info = User.Instance.PackageData.GetGrowthInfo( (int)User.Instance.GetLeaderLevel() + 1 );
                if( info == null )
                    return;

                NrTableItem_Store store = NrTSingleton<TableItem_Store>.Instance.GetItem_Store( (short)info.i32SellItemIndex[0] );
                if( store != null )
                {
                    PACKAGE_BUY_INFO be_buy_info = User.Instance.PackageData.GetBuyInfo( store.i32SellGroup );
                    if( be_buy_info != null )
                    {
                        // When a buy record exists and the level has passed i64LastGetInfo, it is
                        // set to level + 1; at level 15 that is 16.
                        if( User.Instance.GetLeaderLevel() > type_Info.i64LastGetInfo )
                        {
                            type_Info.i64LastGetInfo = (int)User.Instance.GetLeaderLevel() + 1;
                        }
                    }
                }
            }
            else
            {
                // An unfinished package shows the row stored in i64LastGetInfo.
                info = User.Instance.PackageData.GetGrowthInfo( (int)type_Info.i64LastGetInfo );
            }
        }
        else
        {
            // Without a current package, the row for the current leader level is used.
            info = User.Instance.PackageData.GetGrowthInfo( (int)User.Instance.GetLeaderLevel() );
        }
        
        if( info == null )
            return;

        UIPackagePopup ui = UIFormManager.Instance.OpenUIForm<UIPackagePopup>( "Package_Popup" );
        if (ui != null)
        {
            ui.OpenPackageType_TableInfo(ePACKAGE_POPUP_TYPE.GROWTH, info);
        }
    }

    /// <summary>
    /// The item exchange notice shows only while item exchange is not limited.
    /// </summary>
    void _checkItemExchange()
    {
        bool bLimit = NrTSingleton<ContentLimit>.Instance.IsLimitItemExchange();

        _uiRightIconSlot.SetNoticeItemExchange( ( bLimit == false ) );
    }
}
