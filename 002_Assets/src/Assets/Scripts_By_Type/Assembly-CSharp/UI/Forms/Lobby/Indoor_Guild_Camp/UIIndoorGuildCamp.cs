/*
 * Drives the guild camp lobby screen. It binds the menu buttons, badges, notice label and guild
 * chat controls. On Open it sets up the 3D camp view, fog, light probe, shadow and wind, sends
 * guild requests to the server and loads a guild NPC from an asset bundle. Five button icon
 * effects are created as needed, and UpdateForm plays one of them each time a random delay
 * elapses. Guild chat lines come from the chatting manager's guild queue and are flagged when
 * shown, so later calls add only new lines. Close and Click_Close undo the view settings and close
 * child guild windows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MelreLix;
using static Define;
using foundation;
using Core.Memory;
using Teldetec.Memory;
using Teldetec.COMMON;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;

public class UIIndoorGuildCamp : UIForm
{
    /// <summary>
    /// Each value except MAX is a slot index into _effectButtonIcon and _strButtonEffectAniName.
    /// MAX (5) sizes the effect array, and UpdateForm picks a random slot from 0 to 4.
    /// </summary>
    public enum eGUILD_BUTTON_EFFECT
    {
        GUILDINFO = 0,
        FORGE,
        RAID,
        PVP,
        WORLDRAID,
        MAX
    }

    private Transform _viewportTopLeft;
    private Transform _viewportBottomRight;

    private Transform _tfMenuSet;
    private UIButton _btnGuildRaid;
    private UISprite _spGuildRaid;
    private UIButton _btnGuildPvP;
    private UISprite _spGuildPvP;
    private UIButton _btnGuildSuppression;
    private UISprite _spGuildSuppression;
    private UIButton _btnGuildMake;
    private UISprite _spGuildMake;

    private UIButton _btnGuildInfo;
    private UISprite _spGuildInfo;
    private UIButton _btnHelpInfo;
    private UILabel _labelGuildBoard;
    private UIButton _btnBuildBoard;

    /// <summary>
    /// One effect per button, indexed by eGUILD_BUTTON_EFFECT. A slot stays null until
    /// EffectManager returns an effect for it.
    /// </summary>
    private SFXEffect[] _effectButtonIcon = new SFXEffect[(int)eGUILD_BUTTON_EFFECT.MAX];
    /// <summary>
    /// Animation names passed to PlayAnimation, looked up by the same slot index as
    /// _effectButtonIcon.
    /// </summary>
    private string[] _strButtonEffectAniName = new string[6] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
    /// <summary>
    /// Set once every effect slot exists, either when CreateButtonEffect finds no empty slot or
    /// when the world raid effect's callback runs. While it is false, _initButtonIconEffect keeps
    /// creating effects and _initEffectRenderQueue does nothing.
    /// </summary>
    private bool m_bLoadButtonEffect = false;

    /// <summary>
    /// Instance of the guild NPC from the asset bundle. Open starts a download only while this is
    /// null.
    /// </summary>
    private GameObject _objGuildNPC = null;

    /// <summary>
    /// Time from Time.realtimeSinceStartup when _sortGuildNotice last put a notice on the board
    /// label.
    /// </summary>
    private float _fBoardChangeInterval;
    private int _iBoardIndex;
    /// <summary>
    /// Notices whose ID is above zero, sorted by their Comparer. _iBoardIndex points at the one
    /// shown.
    /// </summary>
    private List<cl_Guild_Notice_Board_Info> _listBoardNotice = new List<cl_Guild_Notice_Board_Info>();

    // Guild Chatting
    private Transform _trGuildChatting;
    private ScrollGrid.CustomGrid _customGrid_GuildChatting;
    private UIScrollViewEx _scrollViewEX;
	private GameObject _objGrid;
    /// <summary>
    /// Backing list handed to the chat grid on each Init call.
    /// </summary>
    private List<object> _listGrid = new List<object>();

    // misc
    private MelreLix.TimesUtility.CDelayTime _cDelayTime = new TimesUtility.CDelayTime();
    private UIButton _btnSendChatting;
    private UIInput _inputChattingMessage;

    private const int MAX_LINE_COUNT = 8;
    /// <summary>
    /// Binds controls by object name. Each badge sprite is searched under its button's transform,
    /// so each button must be bound before its sprite. Field names and object names differ:
    /// _btnGuildRaid is Btn_Guild_WorldRaid, _btnGuildSuppression is Btn_Guild_Raid and
    /// _btnGuildMake is Btn_Guild_Smithy.
    /// </summary>
    public override void BindUIControls()
    {
        BindControl<Transform>(ref _viewportTopLeft, "Anchor_TopLeft");
        BindControl<Transform>(ref _viewportBottomRight, "Anchor_BottomRight");

        BindControl<Transform>(ref _tfMenuSet, "MenuSet");

        BindControl<UIButton>(_tfMenuSet, ref _btnGuildRaid, "Btn_Guild_WorldRaid", 0);
        BindControl<UISprite>(_btnGuildRaid.transform, ref _spGuildRaid, "Sprite_InvNotice", 0);

        BindControl<UIButton>(_tfMenuSet, ref _btnGuildPvP, "Btn_Guild_PvP", 0);
        BindControl<UISprite>(_btnGuildPvP.transform, ref _spGuildPvP, "Sprite_InvNotice", 0);

        BindControl<UIButton>(_tfMenuSet, ref _btnGuildSuppression, "Btn_Guild_Raid", 0);
        BindControl<UISprite>(_btnGuildSuppression.transform, ref _spGuildSuppression, "Sprite_InvNotice", 0);
        
        BindControl<UIButton>(_tfMenuSet, ref _btnGuildMake, "Btn_Guild_Smithy", 0);
        BindControl<UISprite>(_btnGuildMake.transform, ref _spGuildMake, "Sprite_InvNotice", 0);

        BindControl<UIButton>(ref _btnGuildInfo, "Btn_Guild_Info");
        BindControl<UISprite>(_btnGuildInfo.transform, ref _spGuildInfo, "Sprite_InvNotice", 0);
        BindControl<UIButton>(ref _btnHelpInfo, "Btn_HelpInfo");

        BindControl<UILabel>(ref _labelGuildBoard, "Label_GuildTalk");
        BindControl<UIButton>(ref _btnBuildBoard, "Btn_GoBoard");

        // Guild Chatting
        BindControl<Transform>(ref _trGuildChatting, "Guild_Chatting");
        BindControl<ScrollGrid.CustomGrid>(ref _customGrid_GuildChatting, "Grid_Guild_Chatting");
        BindControl<UIScrollViewEx>(ref _scrollViewEX, "Scroll View_ChatView_01");

        BindControl<UIButton>(ref _btnSendChatting, "Btn_SendMessage");
        BindControl<UIInput>(ref _inputChattingMessage, "Label_InputChat");
        
        // The chat panel is made visible only when its transform was found.
        if (_trGuildChatting != null) _trGuildChatting.gameObject.SetActive(true);
    }
    
    // Guild Chatting
    public void SetGuildChatting()
    {
        // Pulls the guild tab queue from the chatting manager. When there is no queue, nothing is
        // done.
        var queueChatMessage = NrTSingleton<NrChattingManager>.Instance.GetChattingMessage(Define.eChattingTabType.eGuild_Tab);

        if (queueChatMessage == null)
        {
            return;
        }

        var chatMessages = queueChatMessage.ToArray();
        var newChatMessages = new List<object>();    //리스트
        int length = chatMessages.Length;
        int insertTarget = 0;

        for (var i = 0; i < length; ++i)
        {
            // A message already flagged was put in the grid by an earlier call, so it is skipped.
            if (chatMessages[i].isGuildActive) continue;

            var chatData = new UIGuild_Chatting.GuildChattingInfo();

            chatData._strChatting = chatMessages[i].strMessage;
            chatData._strUserName = chatMessages[i].strUserName;

            // Flagging the message here keeps the next call from adding it again.
            chatMessages[i].isGuildActive = true;

            // append to out list
            newChatMessages.Add(chatData);
        }

        // New lines go after the ones already shown, at the queue length minus the new count. For
        // example, 10 queued messages with 3 new gives an insert at 7 and centres on 10, the last
        // line.
        insertTarget = chatMessages.Length - newChatMessages.Count;

        if( newChatMessages.Count > 0 )
        { 
            // The grid is re-initialised with the shared list and row prefab before the insert,
            // then the scroll view position is refreshed.
            _customGrid_GuildChatting.Init(_listGrid, _objGrid);
            _customGrid_GuildChatting.InsertRange(insertTarget, newChatMessages);
            _customGrid_GuildChatting.CenterOnTarget( insertTarget + newChatMessages.Count, true );
            _scrollViewEX.UpdatePosition();
        }       
    }

    /// <summary>
    /// Handler for the send button; forwards to OnSendMessage.
    /// </summary>
    private void SendGuildMessage()
    {
        OnSendMessage();
    }

    // 메시지 Send
    public void OnSendMessage()
    {
        // Newlines are removed only for the empty test. Input made of nothing but newlines is
        // cleared, and no packet is sent.
        string str = _inputChattingMessage.value.Replace("\n", string.Empty);
        if (str.Equals(string.Empty) || str.Equals("\n"))
        {
            _inputChattingMessage.value = string.Empty;
            return;
        }
        // The word filter runs on the raw input value, so the text sent is the filtered version
        // with its newlines kept.
        _inputChattingMessage.value = TableFiltering_Word.Instance.CheckFilteringMessage(_inputChattingMessage.value);


        // The request comes from the object pool and is released right after SendObject, so it
        // must not be kept or reused after this method.
        var kChatMessage = ObjectPools.Acquire<GS_CHAT_REQ>();

        kChatMessage.ChatType = 8;              // CHATTYPE_GUILD, 클라이언트에선 문장이 길어져 짜른 기존 동일항목
        TKMarshal.StringChar(_inputChattingMessage.value, ref kChatMessage.CHAT);
        // Tags the message with the player's lobby unique value.
        kChatMessage.unique = User.Instance.LobbyUnique;

        SendPacket.GetInstance().SendObject(ePACKET_ID.GS_CHATTING_REQ, kChatMessage );
       
        ObjectPools.Release(kChatMessage);
        //메시지 지움
        _inputChattingMessage.value = string.Empty;
	}
    
    /// <summary>
    /// Wires each button to its handler; the send button uses SendGuildMessage.
    /// </summary>
    public override void BindUIEvents()
    {
        BindEvent(_btnGuildPvP, new EventDelegate.Callback(BtnClick_PvP));
        BindEvent(_btnGuildSuppression, new EventDelegate.Callback(BtnClick_Suppressoin));
        BindEvent(_btnGuildMake, new EventDelegate.Callback(BtnClick_Make));
        BindEvent(_btnGuildRaid, new EventDelegate.Callback(BtnClick_Raid));
        BindEvent(_btnGuildInfo, new EventDelegate.Callback(BtnClick_GuildInfo));
        BindEvent(_btnHelpInfo, new EventDelegate.Callback(BtnClick_HelpInfo));
        BindEvent(_btnBuildBoard, new EventDelegate.Callback(BtnClick_OpenBoard));

        //Send Chatting to Guild
        BindEvent(_btnSendChatting, new EventDelegate.Callback(SendGuildMessage));
    }
    
    /// <summary>
    /// Loads the chat row prefab, sets the input placeholder from the text table and resets the
    /// chat grid. It removes as many rows as _listGrid holds, re-initialises the grid and inserts
    /// an empty list, so the grid starts with no lines.
    /// </summary>
    public override void Init()
    {
		// Basic Chatting
        _objGrid = ResourceCache.LoadFromResources("Mobile/UI/Controls/ChattingMessage_Guild") as GameObject;

        _inputChattingMessage.defaultText = NrTSingleton<TableText>.Instance.GetTextByInterface("1812");
                
        var dummy = new List<object>();

        _customGrid_GuildChatting.RemoveRange(0, _listGrid.Count);
		_customGrid_GuildChatting.Init(_listGrid, _objGrid);
        _customGrid_GuildChatting.InsertRange(0, dummy);
        _customGrid_GuildChatting.CenterOnTarget(dummy.Count, true);
    }
    
    /// <summary>
    /// Each time the form is shown, the achievement form is opened with its left menu on, and the
    /// button effects get render queue 3000 again.
    /// </summary>
    public override void Show()
    {
        base.Show();

        UILobbyContent_Achievement form = UIFormManager.Instance.OpenUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement", TsLoadRequest.LoadType.None, "UI Root (2D)");
        
        if (form != null)
        {
            form.SetLeftMenu(true);
        }
		
		_setEffectRenderQueue();
    }
    
    /// <summary>
    /// Order matters here. The camp camera and view run first, then the server requests and badges,
    /// then the button effects. The fog set below overrides the fog values SetViewCamera_GuildCamp
    /// has just applied.
    /// </summary>
    public override void Open()
    {
        base.Open();	

        if (_objGuildNPC == null)
        {
            // The NPC is downloaded only once; later opens reuse the instance.
            _LoadNPC();
        }

        SetViewCamera_GuildCamp();
        // A title bar is added only when the manager holds no title data for this form's object
        // name.
        if (!UIFormManager.Instance.IsTitleGameObjectData(gameObject.name))
        {
            SetPanelTitle();
        }

        UILobbyContent_Achievement form = UIFormManager.Instance.OpenUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement", TsLoadRequest.LoadType.None, "UI Root (2D)");
        if (form != null)
        {
            form.SetLeftMenu(true);
        }

        // Requests guild raid map data and then guild produce info.
        User.Instance.Send_GS_RAIDMAPOPEN_REQ(RaidMapOpenType.GUILD_RAID);
        User.Instance.ShowGuildProduceInfo();

        User.Instance.ContentsType = Define.eContentsType.Guild;

        CheckGuildMakeNotice();
        CheckGuildInfoNotice();

        _initButtonIconEffect();
        _initEffectRenderQueue();

        RenderSettings.fog = true;
        RenderSettings.fogStartDistance = 12.9f;
        RenderSettings.fogEndDistance = 36.9f;
        RenderSettings.fogColor = new Color(0.271f, 0.318f, 0.388f);

        // The weekly guild rank reward mail request is sent only while the first rank reward
        // entry's Check is not 1. The pooled message is released right after sending.
        if (User.Instance.m_GUILD_RANKREARD_CHECK_DATA[0].Check != 1)
        {
            GS_GUILD_RANK_WEEKLY_REWARD_SEND_MAIL_REQ msg = ObjectPools.Acquire<GS_GUILD_RANK_WEEKLY_REWARD_SEND_MAIL_REQ>();
            msg.RankType = 1;
            SendPacket.GetInstance().SendObject(ePACKET_ID.GS_GUILD_RANKREWARDDATA_SEND_MAIL_REQ, msg);
            ObjectPools.Release(msg);
        }
        
        if (User.Instance.IsAttendanceRewardShow())
        {
            NrTSingleton<FiveRocksEventManager>.Instance.Placement( "guild_open" );
        }

        // Chat lines not yet shown are added each time the form opens.
        SetGuildChatting();
    }
    /// <summary>
    /// Rebuilds the notice list from the guild info, keeping entries whose ID is above zero. It
    /// sorts the list and shows the first entry as "[name] : text". With no such entries, the label
    /// is emptied and the timer is left unchanged.
    /// </summary>
    public void _sortGuildNotice()
    {
        cl_Guild_Notice_Board_Info[] infos = User.Instance.GuildInfo.m_GuildNoticeBoardInfo;

        _listBoardNotice.Clear();
        _iBoardIndex = 0;

        for (int i = 0; i < infos.Length; ++i)
        {
            if (infos[i].i64NoticeBoardID > 0)
            {
                _listBoardNotice.Add(infos[i]);
            }
        }

        if (_listBoardNotice.Count < 1)
        {
            _labelGuildBoard.text = string.Empty;
            return;
        }

        _listBoardNotice.Sort(new cl_Guild_Notice_Board_Info.Comparer());
        _labelGuildBoard.text = string.Format("[{0}] : {1}", new string(_listBoardNotice[_iBoardIndex].strName), new string(_listBoardNotice[_iBoardIndex].strText));
        _fBoardChangeInterval = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Opens a title bar whose close action is Click_Close, keyed by this form's object name.
    /// </summary>
    public void SetPanelTitle()
    {
        UIFormManager.Instance.OpenNewTitle(NrTSingleton<TableText>.Instance.GetTextByInterface("490"), Click_Close, gameObject.name);
    }

    // 버튼아이콘 layer를 View_UI로 변경
    private void _initButtonIconLayer()
    {
        // Moves every created effect and its children to the VIEW_UI layer; null slots are
        // skipped.
        for (var i = 0; i < _effectButtonIcon.Length; i++)
        {
            if (_effectButtonIcon[i] == null)
            {
                continue;
            }
            _effectButtonIcon[i].transform.ChangeLayerWithAllChildren((int)TsLayer.VIEW_UI);
        }
    }

    // 버튼 이펙트 초기화
    public void _initButtonIconEffect()
    {
        // The layer is reset on every call, but effects are created only until m_bLoadButtonEffect
        // is set. Each empty slot gets an effect on its button, and all of them use
        // _buttonEffectCallback.
        _initButtonIconLayer();

        if (m_bLoadButtonEffect)
        {
            return;
        }

        Debug.LogError("_initButtonIconEffect()");

        SFXEffect.BaseData baseData = null;
        if (_effectButtonIcon[(int)eGUILD_BUTTON_EFFECT.GUILDINFO] == null)
        {
            baseData = EffectUtility.MakeEffectBaseData(_btnGuildInfo.gameObject, "FX_UI_GUILD_MY");
            _effectButtonIcon[(int)eGUILD_BUTTON_EFFECT.GUILDINFO] = EffectManager.Instance.CreateEffect(baseData, _buttonEffectCallback);
        }

        if (_effectButtonIcon[(int)eGUILD_BUTTON_EFFECT.FORGE] == null)
        {
            baseData = EffectUtility.MakeEffectBaseData(_btnGuildMake.gameObject, "FX_UI_GUILD_FORGE");
            _effectButtonIcon[(int)eGUILD_BUTTON_EFFECT.FORGE] = EffectManager.Instance.CreateEffect(baseData, _buttonEffectCallback);
        }

        if (_effectButtonIcon[(int)eGUILD_BUTTON_EFFECT.RAID] == null)
        {
            baseData = EffectUtility.MakeEffectBaseData(_btnGuildSuppression.gameObject, "FX_UI_GUILD_RAID");
            _effectButtonIcon[(int)eGUILD_BUTTON_EFFECT.RAID] = EffectManager.Instance.CreateEffect(baseData, _buttonEffectCallback);
        }

        if (_effectButtonIcon[(int)eGUILD_BUTTON_EFFECT.PVP] == null)
        {
            baseData = EffectUtility.MakeEffectBaseData(_btnGuildPvP.gameObject, "FX_UI_GUILD_PVP");
            _effectButtonIcon[(int)eGUILD_BUTTON_EFFECT.PVP] = EffectManager.Instance.CreateEffect(baseData, _buttonEffectCallback);
        }

        if (_effectButtonIcon[(int)eGUILD_BUTTON_EFFECT.WORLDRAID] == null)
        {
            baseData = EffectUtility.MakeEffectBaseData(_btnGuildRaid.gameObject, "FX_UI_GUILD_WORLDRAID");
            _effectButtonIcon[(int)eGUILD_BUTTON_EFFECT.WORLDRAID] = EffectManager.Instance.CreateEffect(baseData, _buttonEffectCallback);
        }

        //랜덤으로 플레이할 이펙트 선정
        System.Random random = new System.Random();
        // The first play is delayed by a random whole number from 1 to 4, since Next excludes its
        // upper bound.
        int timeInterval = random.Next(1, 5);
        _cDelayTime.Set(timeInterval);

        _cDelayTime.Play();
    }

    /// <summary>
    /// Runs each frame. It first fills any effect slot that is still empty. When the delay has
    /// elapsed, it plays the animation of a random slot from 0 to 4 and rearms the timer with 1 or
    /// 2.
    /// </summary>
    public override void UpdateForm()
    {
        CreateButtonEffect();

        if (_cDelayTime.CheckTime())
        {
            System.Random random = new System.Random();
            int timeInterval = random.Next(1, 3);
            int nEftNum = random.Next(0, 5);
            _effectButtonIcon[nEftNum].PlayAnimation(_strButtonEffectAniName[nEftNum]);

            this._cDelayTime.Set(timeInterval);
            this._cDelayTime.Play();
        }
    }

    #region ButtonEffect

    /// <summary>
    /// Creates an effect for each empty slot. Only the world raid slot uses
    /// _buttonEffectCallback_Final, which marks loading as done. baseData stays null only when no
    /// slot was empty, and in that case the flag is set directly.
    /// </summary>
    public void CreateButtonEffect()
    {
        SFXEffect.BaseData baseData = null;

        if (_effectButtonIcon[(int)eGUILD_BUTTON_EFFECT.GUILDINFO] == null)
        {
            baseData = EffectUtility.MakeEffectBaseData(_btnGuildInfo.gameObject, "FX_UI_GUILD_MY");
            _effectButtonIcon[(int)eGUILD_BUTTON_EFFECT.GUILDINFO] = EffectManager.Instance.CreateEffect(baseData, _buttonEffectCallback);
        }

        if (_effectButtonIcon[(int)eGUILD_BUTTON_EFFECT.FORGE] == null)
        {
            baseData = EffectUtility.MakeEffectBaseData(_btnGuildMake.gameObject, "FX_UI_GUILD_FORGE");
            _effectButtonIcon[(int)eGUILD_BUTTON_EFFECT.FORGE] = EffectManager.Instance.CreateEffect(baseData, _buttonEffectCallback);
        }

        if (_effectButtonIcon[(int)eGUILD_BUTTON_EFFECT.RAID] == null)
        {
            baseData = EffectUtility.MakeEffectBaseData(_btnGuildSuppression.gameObject, "FX_UI_GUILD_RAID");
            _effectButtonIcon[(int)eGUILD_BUTTON_EFFECT.RAID] = EffectManager.Instance.CreateEffect(baseData, _buttonEffectCallback);
        }

        if (_effectButtonIcon[(int)eGUILD_BUTTON_EFFECT.PVP] == null)
        {
            baseData = EffectUtility.MakeEffectBaseData(_btnGuildPvP.gameObject, "FX_UI_GUILD_PVP");
            _effectButtonIcon[(int)eGUILD_BUTTON_EFFECT.PVP] = EffectManager.Instance.CreateEffect(baseData, _buttonEffectCallback);
        }

        if (_effectButtonIcon[(int)eGUILD_BUTTON_EFFECT.WORLDRAID] == null)
        {
            baseData = EffectUtility.MakeEffectBaseData(_btnGuildRaid.gameObject, "FX_UI_GUILD_WORLDRAID");
            _effectButtonIcon[(int)eGUILD_BUTTON_EFFECT.WORLDRAID] = EffectManager.Instance.CreateEffect(baseData, _buttonEffectCallback_Final);
        }

        if (baseData == null)
        {
            m_bLoadButtonEffect = true;
        }
    }

    /// <summary>
    /// Callback for the world raid effect: it runs the shared setup, then sets m_bLoadButtonEffect.
    /// </summary>
    private void _buttonEffectCallback_Final(SFXEffect sfxEffect)
    {
        _buttonEffectCallback(sfxEffect);
        m_bLoadButtonEffect = true;
    }

    /// <summary>
    /// Parents the effect to the object in its base data and places it at that object's origin at
    /// unit scale. It moves the effect to VIEW_UI with render queue 3000, disables its animator and
    /// asks EffectManager to drop its ID from its list.
    /// </summary>
    private void _buttonEffectCallback(SFXEffect sfxEffect)
    {
        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.position = Vector3.zero;
        sfxEffect.transform.localPosition = Vector3.zero;
        sfxEffect.transform.localScale = Vector3.one;

        sfxEffect.transform.ChangeLayerWithAllChildren((int)TsLayer.VIEW_UI);
        ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.Root3DGameObject, 3000);

        Animator animator = sfxEffect.gameObject.GetComponentInChildren<Animator>();
        if (animator != null)
        {
            animator.enabled = false;
        }

        if (sfxEffect != null)
        {
            EffectManager.Instance.RemoveFromList(sfxEffect.ID);
        }
    }
    #endregion

    /// <summary>
    /// Enables the 3D view between the two anchors and switches the light probes and the main lobby
    /// UI location to the guild camp. It sets the camera and turns on guild camp shadow and wind
    /// while turning off the lobby ones; Close reverses the shadow and wind.
    /// </summary>
    public void SetViewCamera_GuildCamp()
    {
        _SetViewport();
        LightProbeSwitcher.Instance.SwitchProbe(LightProbeSwitcher.LightProbeMapKey.eLightProbeMapKey_GuildCamp);

        UILobbyMain mainUI = UIFormManager.Instance.GetUIForm<UILobbyMain>("Lobby_Main3", "UI Root (2D)", TsLoadRequest.LoadType.None);
        if (mainUI != null && mainUI.Visible)
        {
            mainUI.SwitchUI_PlayerLocation(ePlayerLocation.Location_GuildCamp);
        }

        NrTSingleton<ViewUIManager>.Instance.SetCamera(eViewUICameraPosition.GuildCamp);
        NrTSingleton<ViewUIManager>.Instance.SetPostHeroManagement();
        //섀도우와 바람세기만 두개일경우 세팅해준다.
        NrTSingleton<QualityManager>.Instance.ShowEnvironmentShadow(QualityManager.eShadow.GUILD_CAMP, true);
        NrTSingleton<QualityManager>.Instance.ShowEnvironmentWind(QualityManager.eWind.GUILD_CAMP, true);

        NrTSingleton<QualityManager>.Instance.ShowEnvironmentShadow(QualityManager.eShadow.LOBBY, false);
        NrTSingleton<QualityManager>.Instance.ShowEnvironmentWind(QualityManager.eWind.LOBBY, false);

        //안개 하드코딩으로 넣음
        RenderSettings.fog = true;
        // The fog set here is replaced by the values Open applies after this call.
        RenderSettings.fogColor = ShaderUtility.NewHSV(17f, 58, 212, 255);
        RenderSettings.fogStartDistance = 10f;
        RenderSettings.fogEndDistance = 150f;

        NrTSingleton<ViewUIManager>.Instance.OnOffRotation(eViewUICameraPosition.GuildCamp, true);
    }

    private void _SetViewport()
    {
        NrTSingleton<ViewUIManager>.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_Smithy, _viewportTopLeft, _viewportBottomRight);
    }

    /// <summary>
    /// After the base close, the content type is reset only when the stage ID is 8. The building
    /// flag and default probe are restored only when a lobby exists. Child guild windows are then
    /// closed, and shadow and wind are switched back to the lobby.
    /// </summary>
    public override void Close()
    {
        base.Close();

        if (InHouse.Framework.StageSystem.GetCurrentStageID() == 8)
        {
            User.Instance.ContentsType = Define.eContentsType.None;
        }

        if (UILobby.Instance != null)
        {
            User.Instance.IsEnterBuilding = false;
            LightProbeSwitcher.Instance.SwitchDefaultProbe();
        }

        _closeGuildUI();

        NrTSingleton<QualityManager>.Instance.ShowEnvironmentShadow(QualityManager.eShadow.GUILD_CAMP, false);
        NrTSingleton<QualityManager>.Instance.ShowEnvironmentWind(QualityManager.eWind.GUILD_CAMP, false);
        NrTSingleton<QualityManager>.Instance.ShowEnvironmentShadow(QualityManager.eShadow.LOBBY, true);
        NrTSingleton<QualityManager>.Instance.ShowEnvironmentWind(QualityManager.eWind.LOBBY, true);

        NrTSingleton<ViewUIManager>.Instance.EnablePostShader();
        NrTSingleton<ViewUIManager>.Instance.OnOffRotation(eViewUICameraPosition.GuildCamp, false);
    }

    private void _closeGuildUI()
    {
        // The info window gets a second close call when, after the first, it reports the
        // OTHER_GUILD state.
        UIGuildInfo_Window guildInfoWindow = UIFormManager.Instance.FindUIForm<UIGuildInfo_Window>("GuildInfo_Window");
        if (guildInfoWindow != null && guildInfoWindow.gameObject.activeSelf)
        {
            guildInfoWindow.OnClick_Close();

            if (guildInfoWindow.GetState == UIGuildInfo_Window.eSTATE.OTHER_GUILD)
            {
                guildInfoWindow.OnClick_Close();
            }
        }

        UIGuild_SelectSymbol guildSymbolPannel = UIFormManager.Instance.FindUIForm<UIGuild_SelectSymbol>("Guild_Select_Pattern");
        if (guildSymbolPannel != null && guildSymbolPannel.gameObject.activeSelf)
        {
            guildSymbolPannel.BtnClick_Close();
        }
    }

    #region "Open UI"
    /// <summary>
    /// Steps back the title, clears the content type and starts auto equip. When the stage ID is
    /// not 8, a lobby room request is sent with false. Otherwise the building sound is closed and
    /// the exit fade runs. Close follows in both cases.
    /// </summary>
    public void Click_Close()
    {
        UIFormManager.Instance.MoveBackTitle();
        User.Instance.ContentsType = Define.eContentsType.None;

        User.Instance.StartAutoEquipHero();

        if (InHouse.Framework.StageSystem.GetCurrentStageID() != 8)
        {            
            User.Instance.Send_GS_LOBBYROOM_MYIN_REQ(false);
        }
        else
        {
            NrAudioClipDownloaded.CloseSound_Building();
            UILobby.Instance.ExitBuildingFadeInOut();
            User.Instance.IsEnterBuilding = false;
        }

        Close();
    }

    public void BtnClick_PvP()
    {
        UIPVP_Guild form = UIFormManager.Instance.GetUIForm<UIPVP_Guild>("Guild_PVP", "UI Root (2D)", TsLoadRequest.LoadType.None);
        if (form != null) form.SetInfo();
    }
    
    public void BtnClick_Suppressoin()
    {
		_setEffectRenderQueue();
        // The raid map ID comes from the Lobby_Challenge form. The suppression form opens only if
        // a boss entry exists for that map with the other two keys at 1.
        int iRaidMapID = UIFormManager.Instance.GetUIForm<UILobbyChallenge>("Lobby_Challenge", "UI Root (2D)", TsLoadRequest.LoadType.None).ConquerRaidMapID;

        NrTableRaid_Boss_Info raidBossInfo = NrTSingleton<TableRaid_Boss_Info>.Instance.Get(iRaidMapID, 1, 1);

        if (raidBossInfo != null)
        {
            UIGuild_Suppression form = UIFormManager.Instance.GetUIForm<UIGuild_Suppression>("Guild_Suppression", "UI Root (2D)", TsLoadRequest.LoadType.None);
            if (form != null)
            {
                form.Open();
                form.SetMapInfo(0, iRaidMapID, 1);
            }
        }
    }

    public void BtnClick_Make()
    {
        // Opening the produce form also hides the suppression and make buttons through
        // SetButtonActive(false).
        UIGuild_ProduceSelect form = UIFormManager.Instance.OpenUIForm<UIGuild_ProduceSelect>("Guild_ProduceSelect", TsLoadRequest.LoadType.None, "UI Root (2D)");
        if (form != null)
        {
        }

        SetButtonActive(false);
    }
    #endregion

    /// <summary>
    /// Reapplies render queue 3000 only once all effects are loaded. _setEffectRenderQueue does the
    /// same at any time but also skips effects without a 3D root.
    /// </summary>
    private void _initEffectRenderQueue()
    {
        if (m_bLoadButtonEffect)
        {
            for (int nEftNum = 0; nEftNum < _effectButtonIcon.Length; nEftNum++)
            {
                if (_effectButtonIcon[nEftNum] != null)
                {
                    ShaderUtility.SetRenderQueue<Renderer>(_effectButtonIcon[nEftNum].Root3DGameObject, 3000);
                }
            }
        }
    }
    private void _setEffectRenderQueue()
    {
        for (int nEftNum = 0; nEftNum < _effectButtonIcon.Length; nEftNum++)
        {
            if (_effectButtonIcon[nEftNum] != null && _effectButtonIcon[nEftNum].Root3DGameObject != null)
            {
                ShaderUtility.SetRenderQueue<Renderer>(_effectButtonIcon[nEftNum].Root3DGameObject, 3000);
            }
        }
    }

    /// <summary>
    /// The world raid button only shows a notify text for 2.5 seconds.
    /// </summary>
    void BtnClick_Raid()
    {
        UIFormManager.Instance.OpenNotify(NrTSingleton<TableText>.Instance.GetTextByNotify("177"), 2.5f, 0.0f);
    }

    void BtnClick_GuildInfo()
    {
        UIGuildInfo_Window form = UIFormManager.Instance.OpenUIForm<UIGuildInfo_Window>("GuildInfo_Window", TsLoadRequest.LoadType.None, "UI Root (2D)");
    }

    void BtnClick_HelpInfo()
    {
        UIHelpInfo form = UIFormManager.Instance.OpenUIForm<UIHelpInfo>("Help_Info", TsLoadRequest.LoadType.None, "UI Root (2D)");
        if (form != null)
        {
            form.OpenHelpInfo(301, false);
        }
    }

    void BtnClick_OpenBoard()
    {
        UIFormManager.Instance.OpenUIForm<UIGuild_Board>("Guild_Board", TsLoadRequest.LoadType.None, "UI Root (2D)");
    }

    /// <summary>
    /// A close from the framework takes the same path as the title bar close.
    /// </summary>
    public override void CallbackClose()
    {
        Click_Close();
    }

    /// <summary>
    /// Closes without the title, content type and lobby steps of Click_Close.
    /// </summary>
    public void CloseByItemView()
    {
        Close();
    }
    
	/// <summary>
	/// Shows or hides the suppression and make buttons. On show, the effect layers are set again.
	/// </summary>
	public void SetButtonActive(bool bActive)
	{
		_btnGuildSuppression.gameObject.SetActive(bActive);
		_btnGuildMake.gameObject.SetActive(bActive);

		if (bActive)
		{
			_initButtonIconLayer();
		}
	}

    /// <summary>
    /// The make badge follows IsGuildMakeComplete.
    /// </summary>
    public void CheckGuildMakeNotice()
    {
        if (User.Instance.IsGuildMakeComplete())
        {
            _spGuildMake.gameObject.SetActive(true);
        }
        else
        {
            _spGuildMake.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The info badge shows if there is a new member, an applicant or guild history.
    /// </summary>
    public void CheckGuildInfoNotice()
    {
        if (User.Instance.IsGuildNewMeber() || User.Instance.IsGuildApplicant() || User.Instance.IsGuildHistory())
        {
            _spGuildInfo.gameObject.SetActive(true);
        }
        else
        {
            _spGuildInfo.gameObject.SetActive(false);
        }
    }

    private void _LoadNPC()
    {
        // The bundle path ends with the platform suffix. The download is queued, and
        // _CompleteNPCDownloadCallback gets the result.
        string assetPath = "bundle/npc/guildmanager_mobile" + TsPlatform.GetPlatformfixByLeader() + ".assetbundle";
        TsBundle.WWWItem wItem = TsBundle.Holder.TryGetOrCreateBundle(assetPath, TsBundle.Option.defaultStackName);

        wItem.SetCallback(_CompleteNPCDownloadCallback);
        wItem.SetItemType(TsBundle.ItemType.GAMEOBJECT);

        TsImmortal.bundleService.RequestDownloadCoroutine(wItem);
    }

    private void _CompleteNPCDownloadCallback(TsBundle.IDownloadedItem wItem, object obj)
    {
        // Nothing happens when the bundle cannot be accessed. Otherwise any earlier NPC is
        // destroyed before the new instance replaces it.
        if (wItem.canAccessAssetBundle)
        {
            if (_objGuildNPC != null)
            {
                Destroy(_objGuildNPC);
            }
            _objGuildNPC = Instantiate(wItem.mainAsset) as GameObject;
            if (_objGuildNPC != null)
            {
                _objGuildNPC.transform.localScale = Vector3.one;
                // The NPC is placed at a fixed local position and rotated about Y. If it has an
                // Animator, its stay1 state then starts at time 0 on layer 0.
                _objGuildNPC.transform.localPosition = new Vector3(146.6f, 9.23f, 14.9f);
                _objGuildNPC.transform.Rotate(0.0f, 133.97f, 0.0f);
                // Shader settings are reapplied only when running in the editor.
                if (TsPlatform.IsEditor)
                    ShaderUtility.SetShaderSetting<Renderer>(_objGuildNPC);
                var anim = _objGuildNPC.GetComponent<Animator>();
                if (anim != null)
                {
                    anim.Play("stay1", 0, 0.0f);
                }
            }
            else
            {
                Debug.LogError("_root3DGameObject is null");
            }
        }
    }
}
