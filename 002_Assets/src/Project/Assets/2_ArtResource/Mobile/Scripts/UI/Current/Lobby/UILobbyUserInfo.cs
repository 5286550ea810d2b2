/*
 * Drives a lobby top bar that shows currency amounts, an action-power gauge and a drop-down list
 * of content points, and routes the add-currency buttons into the shop. BindUIControls must run
 * before Init, because Init reads the ActionPower transform that binding finds. Open or
 * Open_ThroughHeroManager then resets every ResourceRenewal and picks which action-power type to
 * show, and UpdateForm ticks the gauge and each renewal every frame. Several resources share one
 * screen slot, the gauge's bound local position, and are swapped into it or parked 1000 units
 * above it. Shop entry goes through SetOpenBuiding or OpenShotTap; OpenShotTap records a back type
 * that GetChallengeBackType returns.
 */
using UnityEngine;
using System.Collections;
using foundation;
using Teldetec;
using Teldetec.Framework.Stage;
using PROTOCOL;
using PROTOCOL.GAME;
using Teldetec.Memory;
using InHouse.Framework;
using MelreLix;
using Core.Memory;
using System.Collections.Generic;
using System;
using COMMON = Teldetec.COMMON;

public class UILobbyUserInfo : UIForm
{
    /// <summary>
    /// Values double as indices into res_renewal and as the stem of child object names in
    /// BindUIControls, so their order and spelling must match. Max is the count (7), not a real
    /// resource.
    /// </summary>
    public enum eResourceType
    {
        Gold,
        Hearts,
        Iron,
        Wood,
        FriendPoint,
        PVPPoint,
        CrystalPoint,

        Max,
  
    }

    /// <summary>
    /// Records which screen OpenShotTap closed before entering the shop; MAX means nothing has been
    /// recorded yet.
    /// </summary>
    public enum eCHALLENGE_BACK_TYPE
    {
        CHALLENGE_MAIN = 0,     // 도전 메인
        CHALLENGE_PVP,          // 도전 -> 배틀메이지
        CHALLENGE_RAID_WORLD,    // 도전 -> 월드레이드
        CHALLENGE_RAID_DAY,    // 도전 -> 요일레이드
        CHALLENGE_MAZE,          // 도전 -> 미궁던전
        CHALLENGE_TEMPLE,	    // 도전 -> 타락 사원
        EXPADITION,                 // 도전 -> 원정대
        CAMP,                       // 야영지
        WORLDRAID_SELECT,           //월드 레이드 농장에서 들어가서 나올때 
        SCENARIO,

        MAX,
    }

    private Transform _trActionPower;
    private UIActionPower _tActionPower;
    private UIButton _btnAddGold;
    private UIButton _btnAddHearts;
    private UIButton _btnAddActionPower;
    private UIButton _btnAddIron;
    private UIButton _btnAddWood;
    private UIButton _btnShowPoints;
    private UIButton _btnCloseViewPoints;

    /// <summary>
    /// Local position of the ActionPower transform, captured at bind time. It is the shared slot
    /// that every swappable resource is placed at, and it stays Vector3.zero if ActionPower is not
    /// found.
    /// </summary>
    Vector3 _v3ActionPowerPosition = Vector3.zero;

    /// <summary>
    /// One renewal helper per resource, indexed by (int)eResourceType. The slots are filled in
    /// BindUIControls, so any access before binding finds null entries.
    /// </summary>
    ResourceRenewal[] res_renewal = new ResourceRenewal[(int)eResourceType.Max];

    /// <summary>
    /// Debounce flags for the three add buttons. Each is set on click and cleared 0.4 s later by
    /// the matching _Click* method through Invoke.
    /// </summary>
    bool _bNoClickAddGold = false;
    bool _bNoClickAddHearts = false;
    bool _bNoClickAddActionPower = false;

    private Transform _trViewPoints;
    private UISprite _spPointVier;
    /// <summary>
    /// Backing list handed to _setTypeGrid.Init; its Count is used to clear the grid before each
    /// rebuild.
    /// </summary>
    List<object> _listSet = new List<object>();
    ScrollGrid.CustomGrid _setTypeGrid = new ScrollGrid.CustomGrid();

    private long _i64CheckTimeTick;
    /// <summary>
    /// Last time the day-change check fired. It starts as default(DateTime), whose Day is 1.
    /// </summary>
    private DateTime _checkDataTime;

    bool _isFirst = true;

    private bool _isContentCheck = false;
    GameObject _setObj;

    eCHALLENGE_BACK_TYPE _eChallengeBackType = eCHALLENGE_BACK_TYPE.MAX;

    #region GET/Ref Functions
    public UIActionPower ActionPower 
    { 
        get { return _tActionPower; }
    }
    #endregion
    
    public override void BindUIControls()
    {
        // The gauge position is read before the resource loop because FriendPoint and CrystalPoint
        // are parked relative to it just below.
        BindControl(ref _trActionPower, "ActionPower");
        if(_trActionPower != null)
            _v3ActionPowerPosition = _trActionPower.localPosition;

        for (int i = 0; i < (int)eResourceType.Max; i++)
        {
            res_renewal[i] = new ResourceRenewal((eResourceType)i);

            // The enum name is the lookup key. For Gold this binds "Gold", "Sprite_GoldIcn" and
            // "Label_GoldNum", so renaming an enum member breaks its binding.
            string sName = ((eResourceType)i).ToString();
            BindControl(ref res_renewal[i].m_transform, sName);
            BindControl(ref res_renewal[i].m_spIcon, MelreLix.StringBuilder.StringFormat("Sprite_{0}Icn", sName));
            BindControl(ref res_renewal[i].m_labelRes, MelreLix.StringBuilder.StringFormat("Label_{0}Num", sName));
        }

        //친밀도 UI 감추기
        if (res_renewal[(int)eResourceType.FriendPoint].m_transform != null)
        {
            // Parks the FriendPoint block 1000 units above the gauge slot, the same offset
            // _SetVisibleResourceAtFirstPos uses for hidden entries.
            Vector3 v3Position = _v3ActionPowerPosition;
            v3Position.y = v3Position.y + 1000f;
            res_renewal[(int)eResourceType.FriendPoint].m_transform.localPosition = v3Position;
        }

        if (res_renewal[(int)eResourceType.CrystalPoint].m_transform != null)
        {
            // CrystalPoint is parked the same way; SwitchUI_CrystalPoint later moves it back to
            // the slot's y with x set to 28.
            Vector3 v3Position = _v3ActionPowerPosition;
            v3Position.y = v3Position.y + 1000f;
            res_renewal[(int)eResourceType.CrystalPoint].m_transform.localPosition = v3Position;
            res_renewal[(int)eResourceType.CrystalPoint].SetVisibleUI(true);
        }

        BindControl(ref _btnAddGold, "Btn_AddGold");
        BindControl(ref _btnAddHearts, "Btn_AddHearts");
        BindControl(ref _btnAddActionPower, "Btn_AddActionPower");
        BindControl(ref _btnAddIron, "Btn_AddIron");
        BindControl(ref _btnAddWood, "Btn_AddWood");
        BindControl(ref _btnShowPoints, "Btn_HowPoint_Down");
        if (_btnShowPoints != null)
            _btnShowPoints.gameObject.SetActive(true);

        // Contents_List is the parent for the next three lookups, so it has to be bound before
        // them.
        BindControl(ref _trViewPoints, "Contents_List");
        BindControl(_trViewPoints, ref _setTypeGrid, "Grid_List");
        BindControl(_trViewPoints, ref _btnCloseViewPoints, "Sprite_Close_Bg");
        BindControl(_trViewPoints, ref _spPointVier, "Sprite_Bg");
    }

    public override void BindUIEvents()
    {
        BindEvent(_btnAddGold, new EventDelegate.Callback(Click_AddGold));
        BindEvent(_btnAddHearts, new EventDelegate.Callback(Click_AddHearts));
        BindEvent(_btnAddActionPower, new EventDelegate.Callback(Click_AddActionPower));
        BindEvent(_btnShowPoints, new EventDelegate.Callback(Click_ShowPoints));
        BindEvent(_btnCloseViewPoints, new EventDelegate.Callback(Click_ClosePoints));
    }

    public override void Init()
    {
        base.Init();

        // Dereferences _trActionPower without a check, so BindUIControls must have found the
        // ActionPower child before Init runs.
        _tActionPower = _trActionPower.GetComponent<UIActionPower>();

        //포인트 리스트 UI
        _setObj = Teldetec.Memory.ResourceCache.LoadFromResources("Mobile/UI/Controls/Contents_Point") as GameObject;

        _i64CheckTimeTick = System.DateTime.Now.Ticks;
    }

    public override void Open()
    {
        base.Open();

        // Renewals are reset on every open, before the gauge is configured.
        for (int i = 0; i < (int)eResourceType.Max; i++)
            res_renewal[i].InitResources((eResourceType)i);

        // Clearing the debounce flags here means a pending 0.4 s timer from an earlier session
        // cannot leave a button blocked after reopening.
        _bNoClickAddActionPower = false;
        _bNoClickAddGold = false;
        _bNoClickAddHearts = false;

        // Parks the PVP point block and puts the gauge back in the slot. SetActionPower then shows
        // scenario action power with its effect, since showFx defaults to true.
        SwitchUI_PVPPoint(false, false);
        SetActionPower(COMMON.eACTIONPOWER_TYPE.SCENARIO);
    }

    /// <summary>
    /// Does the same reset as Open but calls base.Open directly and picks the gauge type from
    /// whichever content form is visible. It checks world raid entry first, then the PVP lobby,
    /// then maze stage select, and falls back to scenario; no effect is played.
    /// </summary>
    public void Open_ThroughHeroManager()
    {
        base.Open();

        for (int i = 0; i < (int)eResourceType.Max; i++)
            res_renewal[i].InitResources((eResourceType)i);

        //ContentsType으로 행동력 리프레쉬..백업해두었던 컨텐츠별 행동력을 보여줌
        //만약 컨텐츠 타입으로 볼때 행동력에 대한 상황이 없다면 기본귀환력을 리프레쉬함.
        bool bEnd = false;

        //월드 레이드
        UIEnterBattle_Raid entBatUI = UIFormManager.Instance.FindUIForm<UIEnterBattle_Raid>("PVP_RAID_ENTERBATTLE");
        if(entBatUI != null)
        {
            if(entBatUI.Visible == true)
            {
                // When the raid entry form is visible but not for a world raid, bEnd is still set,
                // so SetActionPower is not called and the gauge keeps its current type.
                if (entBatUI.IsWorldRaid())
                {
                    SetActionPower(COMMON.eACTIONPOWER_TYPE.RAID, false);
                    bEnd = true;
                }
                else
                {
                    bEnd = true;
                }
            }
        }

        //아레나
        if(bEnd == false)
        {
            UIPVP_LobbyMain PVPMainUI = UIFormManager.Instance.FindUIForm<UIPVP_LobbyMain>("PVP_LOBBY_MAIN");
            if (PVPMainUI != null)
            {
                if (PVPMainUI.Visible == true)
                {
                    // Shows the PVP point block before SetActionPower, which repeats the same
                    // switch for the PVP type.
                    SwitchUI_PVPPoint(true, false);
                    SetActionPower(COMMON.eACTIONPOWER_TYPE.PVP, false);
                    bEnd = true;
                }
            }
        }

        //미궁던전
        if(bEnd == false)
        {
            UIMazeBattle_StageSelect MazeBattleUI = UIFormManager.Instance.FindUIForm<UIMazeBattle_StageSelect>("Lobby_MazeBattle_StageSelect");
            if (MazeBattleUI != null)
            {
                if (MazeBattleUI.Visible == true)
                {
                    SetActionPower(COMMON.eACTIONPOWER_TYPE.MAZE, false);
                    bEnd = true;
                }
            }
        }

        //입장 실패시 기본으로 보여줌
        if (bEnd == false)
            SetActionPower(COMMON.eACTIONPOWER_TYPE.SCENARIO, false);

        _bNoClickAddActionPower = false;
        _bNoClickAddGold = false;
        _bNoClickAddHearts = false;
    }

    /// <summary>
    /// Steps run in this order: show the gauge and list button, return early in the Inn or when no
    /// data exists for the type, toggle the add button, swap the PVP point block, then push the
    /// value and update time into the gauge. The early returns still leave the gauge visible with
    /// whatever it showed before.
    /// </summary>
    public void SetActionPower(COMMON.eACTIONPOWER_TYPE eActionPowerType, bool showFx=true)
    {
        ShowActionPower(true);

        //2016-2-4 수동 백업해둔 행동력 리스트 의존 제거
        if (User.Instance.ContentsType == Define.eContentsType.Inn)
            return;

        var actionPower = User.Instance.GetActionPowerData(eActionPowerType);

        if(actionPower == null)
        {
            return;
        }

        int i32ActionPower = actionPower.i32ActionPower;
        long i64UpdateTime = actionPower.i64UpdateTime;
        
        //미궁이나 월드레이드 컨텐츠에서는 행동력 추가 버튼을 노출시키지 않음
        if (eActionPowerType == COMMON.eACTIONPOWER_TYPE.MAZE
            || eActionPowerType == COMMON.eACTIONPOWER_TYPE.RAID
            || eActionPowerType == COMMON.eACTIONPOWER_TYPE.PVP)
            _btnAddActionPower.gameObject.SetActive(false);
        else
            _btnAddActionPower.gameObject.SetActive(true);

        if(eActionPowerType == COMMON.eACTIONPOWER_TYPE.PVP)
        {
            SwitchUI_PVPPoint(true, false);
        }
        else
        {
            SwitchUI_PVPPoint(false, false);
        }

        if (_tActionPower != null)
        {
            // On first use the gauge is initialized and set, then set again by the unconditional
            // call below, so the component's SetActionPower runs twice that time.
            if (!_tActionPower.IsInit())
            {
                _tActionPower.Initialize();
                _tActionPower.SetActionPower(eActionPowerType, i32ActionPower, i64UpdateTime);
            }

            _tActionPower.SetActionPower(eActionPowerType, i32ActionPower, i64UpdateTime);
            // The effect receives the raw action-power value. Open_ThroughHeroManager passes false
            // to skip it.
            if( showFx == true )
                _tActionPower.AddEffect(i32ActionPower);
        }
    }

    /// <summary>
    /// Toggles the gauge and the points-list button together. Neither reference is null-checked, so
    /// this needs a bound form with Init already done.
    /// </summary>
    public void ShowActionPower( bool isShow )
    {
        _tActionPower.gameObject.SetActive(isShow);
        _btnShowPoints.gameObject.SetActive(isShow);
    }

    public void SetActionIcon(COMMON.eACTIONPOWER_TYPE eActionPowerType)
    {
        _tActionPower.SetActionIcon(eActionPowerType);
    }

    /// <summary>
    /// Returns MAX as a sentinel when the gauge component is missing.
    /// </summary>
    public Teldetec.COMMON.eACTIONPOWER_TYPE GetActionPowerType()
    {
        if (_tActionPower != null)
        {
            return _tActionPower.ActionPowerType;
        }

        // 유효하지 않은 타입을 반환한다.
        return Teldetec.COMMON.eACTIONPOWER_TYPE.MAX;
    }

    /// <summary>
    /// Reparents the effect under its data's parent object and resets its scale. The world position
    /// set to zero after the local one overrides it; then only the local z is forced to -5, keeping
    /// the x and y produced by the world reset. The layer and render queue are applied to the whole
    /// hierarchy.
    /// </summary>
    private void _makeEffectCallback(SFXEffect sfxEffect)
    {

        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.localScale = Vector3.one;

        sfxEffect.transform.localPosition = Vector3.zero;
        sfxEffect.transform.position = Vector3.zero;

        MelreLix.ResourcesUtility.SetLayerRecursively(sfxEffect.gameObject, (int)TsLayer.EventUI);

        Vector3 pos = sfxEffect.transform.localPosition;
        sfxEffect.transform.localPosition = new Vector3(pos.x, pos.y, -5f);
        MelreLix.ShaderUtility.SetRenderQueue<Renderer>(sfxEffect.gameObject, 4005);
    }

    /// <summary>
    /// With isRenewalAction, the renewal gets this form's current visibility as its flag; otherwise
    /// it always gets false, which is what the PVP and crystal switches request.
    /// </summary>
    public void RenewalUserMoney(eResourceType type, bool isRenewalAction = true)
    {
        if(isRenewalAction)
            res_renewal[(int)type].StartResourceRenewal(this.Visible);
        else
            res_renewal[(int)type].StartResourceRenewal(false);
    }

    public override void UpdateForm()
    {
        // Runs every frame regardless of the point list: the gauge check first, then each renewal
        // in enum order.
        _tActionPower.CheckActionPowerUpdate();

        for (int i = 0; i < (int)eResourceType.Max; i++)
            res_renewal[i].Update();

        // The day-change poll only runs while the point list is open and compares day-of-month
        // only. With the default start value, the first check fires on any day except the 1st.
        if (_trViewPoints.gameObject.activeInHierarchy)
        {
            //영지 UI지만 영지 바깥에서도 체크함
            long _i64Ticks = System.DateTime.Now.Ticks;
            DateTime nowTime = new DateTime(_i64Ticks);
            if (_checkDataTime.Day != nowTime.Day)
            {
                // _checkDataTime is updated before the coroutine starts, so the next frame does
                // not start another one.
                _checkDataTime = nowTime;
                StartCoroutine(SendDayChangeGuildPacket());
            }
        }
    }

    /// <summary>
    /// Set true by SendDayChangeGuildPacket after its first request and wait; nothing in this class
    /// sets it back to false.
    /// </summary>
    public bool bContentCheck
    {
        get { return _isContentCheck; }
        set { _isContentCheck = value; }
    }

    /// <summary>
    /// Sends two guild battle data requests, conquer then PVP, 1.1 s apart, releasing each pooled
    /// request right after SendObject returns. As a Unity coroutine it stops if this form's
    /// GameObject is deactivated during the wait, and then the flag update and second request are
    /// skipped.
    /// </summary>
    IEnumerator SendDayChangeGuildPacket()
    {
        GS_GUILD_BATTLE_DATA_GET_REQ req_Conquer = Core.Memory.ObjectPools.Acquire<GS_GUILD_BATTLE_DATA_GET_REQ>();
        req_Conquer.i32GuildBattleType = (int)Teldetec.COMMON.eGuildBattleType.CONQUER;
        SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_GUILD_BATTLE_DATA_GET_REQ, req_Conquer);
        Core.Memory.ObjectPools.Release(req_Conquer);

        yield return new WaitForSeconds(1.1f);
        _isContentCheck = true;

        GS_GUILD_BATTLE_DATA_GET_REQ req_GuildPVP = Core.Memory.ObjectPools.Acquire<GS_GUILD_BATTLE_DATA_GET_REQ>();
        req_GuildPVP.i32GuildBattleType = (int)Teldetec.COMMON.eGuildBattleType.PVP;        
        SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_GUILD_BATTLE_DATA_GET_REQ, req_GuildPVP);
        Core.Memory.ObjectPools.Release(req_GuildPVP);
    }

    /// <summary>
    /// The debounce comes first: the flag is set and the 0.4 s reset is scheduled before the
    /// shop-limit check, so even a refused click blocks the button for 0.4 s.
    /// </summary>
    public void Click_AddGold()
    {
        if (_bNoClickAddGold == true)
            return;

        _bNoClickAddGold = true;
        Invoke("_ClickGold", 0.4f);

        //상점 제한 시간이 걸려있다면 상점이 다시 열릴때까지 구입 불가
        if (ContentLimit.Instance.IsLimitShop_Normal())
        {
            UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("64"), 2.5f);
            return;
        }

        // In battle type 0 the shop is entered through build info 3 and SetOpenBuiding, and a
        // missing row makes the click do nothing. Otherwise OpenShotTap handles it.
        if (User.Instance.IsBattleType((COMMON.eBattleRoomType)0))
        {
            NrTableBuildInfo info = TableBuildInfo.Instance.Get(3);
            if (info == null)
            {
                return;
            }

            SetOpenBuiding(info, COMMON.eSTORE_TAP.GOLD);
            return;
        }

        OpenShotTap(COMMON.eSTORE_TAP.GOLD);
    }

    /// <summary>
    /// If the indoor store is already visible, only the tab changes. Otherwise it closes the chat
    /// box and each listed form that is active, then closes all agit menus and all callback forms,
    /// stores the tab to open, and fades into the building after fDelay seconds.
    /// </summary>
    public void SetOpenBuiding( NrTableBuildInfo buildInfo, COMMON.eSTORE_TAP eStoreTap)
    {
        UIIndoorStore kShopUI = UIFormManager.Instance.FindUIForm<UIIndoorStore>("Lobby_Indoor_Shop2");
        if (kShopUI != null)
        {
            if (kShopUI.Visible == true)
            {
                kShopUI.SelectTap(eStoreTap);
                return;
            }
        }

        float fDelay = 0.3f;

        NrTSingleton<NrChattingManager>.Instance.BtnClick_CloseChattingBox();

        UIExpedition_Info Expedition_InfoUI = UIFormManager.Instance.FindUIForm<UIExpedition_Info>("Expedition_Info");
        if (Expedition_InfoUI != null && Expedition_InfoUI.gameObject.activeSelf == true)
        {
            Expedition_InfoUI.CallbackClose();
        }

        UILobby_Camp_Upgrade Lobby_Camp_UpgradeUI = UIFormManager.Instance.FindUIForm<UILobby_Camp_Upgrade>("Lobby_Camp_Upgrade");
        if (Lobby_Camp_UpgradeUI != null && Lobby_Camp_UpgradeUI.gameObject.activeSelf == true)
        {
            Lobby_Camp_UpgradeUI.BtnClick_Close();
        }
        
        UILobby_Camp_AddHero Lobby_Camp_AddHeroUI = UIFormManager.Instance.FindUIForm<UILobby_Camp_AddHero>("Lobby_Camp_AddHero");
        if (Lobby_Camp_AddHeroUI != null && Lobby_Camp_AddHeroUI.gameObject.activeSelf == true)
        {
            Lobby_Camp_AddHeroUI.BtnClick_Close();
        }

        UILobby_Camp_Main Lobby_Camp_MainUI = UIFormManager.Instance.FindUIForm<UILobby_Camp_Main>("Lobby_Camp_Main");
        if (Lobby_Camp_MainUI != null && Lobby_Camp_MainUI.gameObject.activeSelf == true)
        {
            Lobby_Camp_MainUI.BtnClick_Close();
        }

        // The barracks form is not closed here; being active only raises the fade delay from 0.3 s
        // to 0.45 s.
        UIIndoorBarracks Lobby_InDoor_BarracksUI = UIFormManager.Instance.FindUIForm<UIIndoorBarracks>("Lobby_InDoor_Barracks");
        if (Lobby_InDoor_BarracksUI != null && Lobby_InDoor_BarracksUI.gameObject.activeSelf == true)
        {
            fDelay = 0.45f;

        }

        // Fetched with GetUIForm and LoadType.None rather than FindUIForm, unlike the other
        // lookups.
        UIPVP_LobbyBattleMatch PVP_LOBBY_BattleMatchUI = UIFormManager.Instance.GetUIForm<UIPVP_LobbyBattleMatch>("PVP_LOBBY_BattleMatch", "UI Root (2D)", TsLoadRequest.LoadType.None);
        if (PVP_LOBBY_BattleMatchUI != null && PVP_LOBBY_BattleMatchUI.gameObject.activeSelf == true)
        {
            PVP_LOBBY_BattleMatchUI.CallbackClose();
        }

        UIPVP_LobbyMain PVP_LOBBY_MAINUI = UIFormManager.Instance.FindUIForm<UIPVP_LobbyMain>("PVP_LOBBY_MAIN");
        if (PVP_LOBBY_MAINUI != null && PVP_LOBBY_MAINUI.gameObject.activeSelf == true)
        {
            PVP_LOBBY_MAINUI.CallbackClose();
        }

        UIEnterBattle_Raid PVP_RAID_ENTERBATTLEUI = UIFormManager.Instance.FindUIForm<UIEnterBattle_Raid>("PVP_RAID_ENTERBATTLE");
        if (PVP_RAID_ENTERBATTLEUI != null && PVP_RAID_ENTERBATTLEUI.gameObject.activeInHierarchy == true)
        {
            PVP_RAID_ENTERBATTLEUI.CallbackClose();
        }

        UIRaid_DaySelect Raid_DaySelectUI = UIFormManager.Instance.FindUIForm<UIRaid_DaySelect>("Raid_DaySelect");
        if (Raid_DaySelectUI != null && Raid_DaySelectUI.gameObject.activeInHierarchy == true)
        {
            Raid_DaySelectUI.CallbackClose();
        }

        UIRaid_WorldSelect WorldRaid_SelectUI = UIFormManager.Instance.FindUIForm<UIRaid_WorldSelect>("WorldRaid_Select");
        if (WorldRaid_SelectUI != null && WorldRaid_SelectUI.gameObject.activeInHierarchy == true)
        {
            WorldRaid_SelectUI.CallbackClose();
        }

        UILobbyChallenge Lobby_ChallengeUI = UIFormManager.Instance.FindUIForm<UILobbyChallenge>("Lobby_Challenge");
        if (Lobby_ChallengeUI != null && Lobby_ChallengeUI.gameObject.activeSelf == true)
        {
            Lobby_ChallengeUI.CallbackClose();
        }

        UIBattleStageSelect Lobby_Bat_StageSelectUI = UIFormManager.Instance.FindUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect");
        if (Lobby_Bat_StageSelectUI != null && Lobby_Bat_StageSelectUI.gameObject.activeSelf == true)
        {
            Lobby_Bat_StageSelectUI.CallbackClose();
        }

        UIInventoryBox Lobby_Inventory_FullUI = UIFormManager.Instance.FindUIForm<UIInventoryBox>("Lobby_Inventory_Full");
        // Closed whenever it is found, without an active check.
        if(Lobby_Inventory_FullUI != null)
        {
            Lobby_Inventory_FullUI.BtnClick_Close();
        }

        //대장간용 창들
        UISmithy_Item_Compose Lobby_Smithy_Item_ComposeUI = UIFormManager.Instance.FindUIForm<UISmithy_Item_Compose>("Lobby_Smithy_Item_Compose");
        if (Lobby_Smithy_Item_ComposeUI != null && Lobby_Smithy_Item_ComposeUI.gameObject.activeSelf == true)
        {
            Lobby_Smithy_Item_ComposeUI.CallbackClose();
        }
        UISmithy_Item_Evolution Lobby_Smithy_Item_EvolutionUI = UIFormManager.Instance.FindUIForm<UISmithy_Item_Evolution>("Lobby_Smithy_Item_Evolution");
        if (Lobby_Smithy_Item_EvolutionUI != null && Lobby_Smithy_Item_EvolutionUI.gameObject.activeSelf == true)
        {
            Lobby_Smithy_Item_EvolutionUI.CallbackClose();
        }
        UISmithy_Item_Transcend Smithy_Item_TranscendUI = UIFormManager.Instance.FindUIForm<UISmithy_Item_Transcend>("Smithy_Item_Transcend");
        if (Smithy_Item_TranscendUI != null && Smithy_Item_TranscendUI.gameObject.activeSelf == true)
        {
            Smithy_Item_TranscendUI.CallbackClose();
        }
        UISmithy_Item_Awake Smithy_Item_AwakeUI = UIFormManager.Instance.FindUIForm<UISmithy_Item_Awake>("Smithy_Item_Awake");
        if (Smithy_Item_AwakeUI != null && Smithy_Item_AwakeUI.gameObject.activeSelf == true)
        {
            Smithy_Item_AwakeUI.CallbackClose();
        }
        UISmithy_Item_Option Smithy_Item_OptionUI = UIFormManager.Instance.FindUIForm<UISmithy_Item_Option>("Smithy_Item_Option");
        if (Smithy_Item_OptionUI != null && Smithy_Item_OptionUI.gameObject.activeSelf == true)
        {
            Smithy_Item_OptionUI.CallbackClose();
        }
        UISmithy_Stone_Evolution Lobby_Smithy_Stone_EvolutionUI = UIFormManager.Instance.FindUIForm<UISmithy_Stone_Evolution>("Lobby_Smithy_Stone_Evolution");
        if (Lobby_Smithy_Stone_EvolutionUI != null && Lobby_Smithy_Stone_EvolutionUI.gameObject.activeSelf == true)
        {
            Lobby_Smithy_Stone_EvolutionUI.CallbackClose();
        }
        UISmithy_WeaponChange Lobby_InDoor_Smithy_WeaponChangeUI = UIFormManager.Instance.FindUIForm<UISmithy_WeaponChange>("Lobby_InDoor_Smithy_WeaponChange");
        if (Lobby_InDoor_Smithy_WeaponChangeUI != null && Lobby_InDoor_Smithy_WeaponChangeUI.gameObject.activeSelf == true)
        {
            Lobby_InDoor_Smithy_WeaponChangeUI.CallbackClose();
        }
        UISmithy_Item_Select2 Lobby_Smithy_Item_Select2UI = UIFormManager.Instance.FindUIForm<UISmithy_Item_Select2>("Lobby_Smithy_Item_Select");
        if (Lobby_Smithy_Item_Select2UI != null && Lobby_Smithy_Item_Select2UI.gameObject.activeSelf == true)
        {
            Lobby_Smithy_Item_Select2UI.CallbackClose();
        }
        UISmithy_Strength3 Lobby_InDoor_Smithy_Strength_3UI = UIFormManager.Instance.FindUIForm<UISmithy_Strength3>("Lobby_InDoor_Smithy_Strength_3");
        if (Lobby_InDoor_Smithy_Strength_3UI != null && Lobby_InDoor_Smithy_Strength_3UI.gameObject.activeSelf == true)
        {
            Lobby_InDoor_Smithy_Strength_3UI.CallbackClose();
        }
        UIIndoorSmithy Lobby_InDoor_SmithyUI = UIFormManager.Instance.FindUIForm<UIIndoorSmithy>("Lobby_InDoor_Smithy");
        if ( Lobby_InDoor_SmithyUI != null && Lobby_InDoor_SmithyUI.gameObject.activeSelf == true)
        {
            Lobby_InDoor_SmithyUI.CallbackClose();
        }        
        
        UIBattleTeamEdit2 HeroList_TeamEdit2UI = UIFormManager.Instance.FindUIForm<UIBattleTeamEdit2>("HeroList_TeamEdit2");
        if( HeroList_TeamEdit2UI != null && HeroList_TeamEdit2UI.gameObject.activeSelf == true )
        {
            HeroList_TeamEdit2UI.CallbackClose();
        }

        UIEnterBattle_MazeBattle Maze_Battle_EnterInfoUI = UIFormManager.Instance.FindUIForm<UIEnterBattle_MazeBattle>("Maze_Battle_EnterInfo");
        if( Maze_Battle_EnterInfoUI != null && Maze_Battle_EnterInfoUI.gameObject.activeSelf == true )
        {
            Maze_Battle_EnterInfoUI.CallbackClose();
        }

        UIFriend Lobby_Community_FriendsListUI = UIFormManager.Instance.FindUIForm<UIFriend>("Lobby_Community_FriendsList");
        if (Lobby_Community_FriendsListUI != null && Lobby_Community_FriendsListUI.Visible == true)
        {
            Lobby_Community_FriendsListUI.CallbackClose();
        }
        UIMail Lobby_Community_MailUI = UIFormManager.Instance.FindUIForm<UIMail>("Lobby_Community_Mail");
        if (Lobby_Community_MailUI != null && Lobby_Community_MailUI.Visible == true)
        {
            Lobby_Community_MailUI.CallbackClose();
        }


        foundation.NrTSingleton<UIAgit_Manager>.Instance.CloseAllMenu();

        // The bulk close runs after the targeted closes, so forms with their own close logic go
        // through it first.
        UIFormManager.Instance.CloseCallBackAll();

        // The tab is stored before the fade so that it is already set when the building opens.
        TableItem_Store_Tap_Info.Instance.SetOpenTap((COMMON.eSTORE_TAP)eStoreTap);
        
        // Only this path sets the flag; OpenShotTap does not.
        User.Instance.AutoBuyGoldUIOpen = true;

        //여기서 열고싶은 탭도 정함. 노출 유닛만 넣어주면 됨
        UILobby.Instance.BuildingInfo = buildInfo;
        UILobby.Instance.OpenBuildingIndoorFadeInOut(false, fDelay);
    }

    /// <summary>
    /// On ROAD_IN the gauge is deactivated and Iron and Wood get SetVisibleUI(true); any other
    /// location reverses both.
    /// </summary>
    public void SwitchUIMoveAgit(Teldetec.COMMON.ePlayerLocation location)
    {

        //도로에서는 숨김
        if (location == Teldetec.COMMON.ePlayerLocation.ROAD_IN)
        {
            _trActionPower.gameObject.SetActive(false);

            res_renewal[(int)eResourceType.Iron].SetVisibleUI(true);
            res_renewal[(int)eResourceType.Wood].SetVisibleUI(true);
        }
        else
        {
            _trActionPower.gameObject.SetActive(true);

            res_renewal[(int)eResourceType.Iron].SetVisibleUI(false);
            res_renewal[(int)eResourceType.Wood].SetVisibleUI(false);
        }
    }

    /// <summary>
    /// Arranges the shared slot. In the shop the PVP block replaces the gauge. Outside the shop the
    /// gauge keeps the slot and the PVP block sits at the same y with x set to 28. Leaving parks
    /// the PVP block and restores the gauge. In every case FriendPoint is parked and the hearts
    /// button is shown.
    /// </summary>
    public void SwitchUI_PVPPoint(bool enter, bool isShop)
    {
        if (enter)
        {
            RenewalUserMoney(eResourceType.PVPPoint, false);

            if( isShop )    //PVP상점에서는 왼쪽으로
            { 
                _SetVisibleResourceAtFirstPos( false, _trActionPower );
                _SetVisibleResourceAtFirstPos(true, res_renewal[(int)eResourceType.PVPPoint].m_transform);
            }
            else
            {
                _SetVisibleResourceAtFirstPos(true, _trActionPower);
                Vector3 v3Position = _v3ActionPowerPosition;
                v3Position.x = 28f;
                // Unlike the other branches, this PVP block transform is written without a null
                // check.
                res_renewal[(int)eResourceType.PVPPoint].m_transform.localPosition = v3Position;
            }
        }
        else
        {
            _SetVisibleResourceAtFirstPos(false, res_renewal[(int)eResourceType.PVPPoint].m_transform);
            _SetVisibleResourceAtFirstPos(true, _trActionPower);
        }

        _SetVisibleResourceAtFirstPos(false, res_renewal[(int)eResourceType.FriendPoint].m_transform);
        _btnAddHearts.gameObject.SetActive(true);
    }

    /// <summary>
    /// Shown entries go to the gauge slot and hidden ones to the same spot 1000 units higher, so a
    /// slot at y 0 parks at y 1000. A null transform is ignored, which lets callers pass unbound
    /// entries.
    /// </summary>
    void _SetVisibleResourceAtFirstPos( bool bShow, Transform tf )
    {
        Vector3 v3Position = _v3ActionPowerPosition;
        if (!bShow)
            v3Position.y = v3Position.y + 1000f;

        if ( tf != null )
            tf.localPosition = v3Position;
    }

    /// <summary>
    /// Mirrors SwitchUI_PVPPoint for FriendPoint: entering puts it in the slot and parks the gauge.
    /// The PVP block is always parked, and isGoldAddButton controls both the gold and hearts
    /// buttons.
    /// </summary>
    public void SwitchUI_Friend(bool enter, bool isGoldAddButton)
    {
        if (enter)
        {
            _SetVisibleResourceAtFirstPos(true, res_renewal[(int)eResourceType.FriendPoint].m_transform);
            _SetVisibleResourceAtFirstPos(false, _trActionPower);
        }
        else
        {
            _SetVisibleResourceAtFirstPos(false, res_renewal[(int)eResourceType.FriendPoint].m_transform);
            _SetVisibleResourceAtFirstPos(true, _trActionPower);
        }

        _SetVisibleResourceAtFirstPos(false, res_renewal[(int)eResourceType.PVPPoint].m_transform);
        _btnAddGold.gameObject.SetActive(isGoldAddButton);
        _btnAddHearts.gameObject.SetActive(isGoldAddButton);
    }

    /// <summary>
    /// Enabling puts the crystal block at the slot's y with x set to 28 and starts its renewal;
    /// disabling parks it 1000 units up. The transform is not null-checked.
    /// </summary>
    public void SwitchUI_CrystalPoint(bool bEnable)
    {
        Vector3 pos = _v3ActionPowerPosition;
        if (bEnable)
        {
            pos.x = 28f;
            RenewalUserMoney(eResourceType.CrystalPoint, false);
        }
        else
            pos.y = pos.y + 1000f;

        res_renewal[(int)eResourceType.CrystalPoint].m_transform.localPosition = pos;
    }

    /// <summary>
    /// Follows the same debounce, shop-limit and routing flow as Click_AddGold, targeting the
    /// HEARTS tab.
    /// </summary>
    public void Click_AddHearts()
    {
        if (_bNoClickAddHearts == true)
            return;

        _bNoClickAddHearts = true;
        Invoke("_ClickHearts", 0.4f);

        //상점 제한 시간이 걸려있다면 상점이 다시 열릴때까지 구입 불가
        if (ContentLimit.Instance.IsLimitShop_Normal())
        {
            UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("64"), 2.5f);
            return;
        }

        if (User.Instance.IsBattleType((COMMON.eBattleRoomType)0))
        {
            NrTableBuildInfo info = TableBuildInfo.Instance.Get(3);
            if (info == null)
            {
                return;
            }

            SetOpenBuiding(info, COMMON.eSTORE_TAP.HEARTS);
            return;
        }

        OpenShotTap(COMMON.eSTORE_TAP.HEARTS);
    }

    /// <summary>
    /// Follows the same flow as Click_AddHearts with its own debounce flag, and also opens the
    /// HEARTS tab.
    /// </summary>
    public void Click_AddActionPower()
    {
        if (_bNoClickAddActionPower == true)
            return;

        _bNoClickAddActionPower = true;
        Invoke("_ClickActionPower", 0.4f);

        //상점 제한 시간이 걸려있다면 상점이 다시 열릴때까지 구입 불가
        if (ContentLimit.Instance.IsLimitShop_Normal())
        {
            UIFormManager.Instance.OpenNotify(TableText.Instance.GetTextByNotify("64"), 2.5f);
            return;
        }

        if (User.Instance.IsBattleType((COMMON.eBattleRoomType)0))
        {
            NrTableBuildInfo info = TableBuildInfo.Instance.Get(3);
            if (info == null)
            {
                return;
            }

            SetOpenBuiding(info, COMMON.eSTORE_TAP.HEARTS);
            return;
        }

        OpenShotTap(COMMON.eSTORE_TAP.HEARTS);
    }

    void Click_ShowPoints()
    {
        Show_ShowPoints();
    }

    /// <summary>
    /// Rebuilds the list on every open: it clears old rows, filters the point table, refills the
    /// grid, then sizes the background by row count.
    /// </summary>
    void Show_ShowPoints()
    {
        _btnShowPoints.gameObject.SetActive(false);
        _trViewPoints.gameObject.SetActive(true);

        if (_setTypeGrid != null)
            _setTypeGrid.RemoveRange(0, _listSet.Count);

        List<object> listTemp = new List<object>();

        List<NrTablePoint_List> list = NrTSingleton<TablePoint_List>.Instance.Get();
        List<NrTablePoint_List.eTypePoint> list2 = new List<NrTablePoint_List.eTypePoint>();

        for (int i = 0; i < list.Count; ++i)
        {
            switch (list[i].eType)
            {
                case NrTablePoint_List.eTypePoint.Scenario:         //시나리오
                    break;
                case NrTablePoint_List.eTypePoint.DailyRaid:        //요일레이드
                    // When CheckContentLimit returns true the row is skipped. Each check receives
                    // the leader level and the current scenario, map, floor and difficulty.
                    if (foundation.NrTSingleton<Hero_Contentlimit>.Instance.CheckContentLimit(Teldetec.COMMON.eHEROCONTENTLIMIT.DAYRAID, (int)User.Instance.GetLeaderLevel(), User.Instance.i32NowScenarioID, User.Instance.i32NowMapID, User.Instance.i32NowFloorID, (int)User.Instance.i16NowDifficultyLevel))
                        continue;
                    break;
                case NrTablePoint_List.eTypePoint.Raid:             //월드레이드
                    if (foundation.NrTSingleton<Hero_Contentlimit>.Instance.CheckContentLimit(Teldetec.COMMON.eHEROCONTENTLIMIT.WORLDRAID, (int)User.Instance.GetLeaderLevel(), User.Instance.i32NowScenarioID, User.Instance.i32NowMapID, User.Instance.i32NowFloorID, (int)User.Instance.i16NowDifficultyLevel))
                        continue;
                    break;
                case NrTablePoint_List.eTypePoint.PVP:              //PVP
                    if (foundation.NrTSingleton<Hero_Contentlimit>.Instance.CheckContentLimit(Teldetec.COMMON.eHEROCONTENTLIMIT.PVP, (int)User.Instance.GetLeaderLevel(), User.Instance.i32NowScenarioID, User.Instance.i32NowMapID, User.Instance.i32NowFloorID, (int)User.Instance.i16NowDifficultyLevel))
                        continue;
                    break;
                case NrTablePoint_List.eTypePoint.MAZE_BATTLE:        //미궁던전
                    if (foundation.NrTSingleton<Hero_Contentlimit>.Instance.CheckContentLimit(Teldetec.COMMON.eHEROCONTENTLIMIT.MAZEBATTLE, (int)User.Instance.GetLeaderLevel(), User.Instance.i32NowScenarioID, User.Instance.i32NowMapID, User.Instance.i32NowFloorID, (int)User.Instance.i16NowDifficultyLevel))
                        continue;
                    break;
                case NrTablePoint_List.eTypePoint.DEPARAVITY_TEMPLE:  //타락사원
                    if (foundation.NrTSingleton<Hero_Contentlimit>.Instance.CheckContentLimit(Teldetec.COMMON.eHEROCONTENTLIMIT.DEPRAVITYTEMPLE, (int)User.Instance.GetLeaderLevel(), User.Instance.i32NowScenarioID, User.Instance.i32NowMapID, User.Instance.i32NowFloorID, (int)User.Instance.i16NowDifficultyLevel))
                        continue;
                    break;
                case NrTablePoint_List.eTypePoint.EXPEDITION:       //원정대
                    if (foundation.NrTSingleton<Hero_Contentlimit>.Instance.CheckContentLimit(Teldetec.COMMON.eHEROCONTENTLIMIT.EXPEDITION, (int)User.Instance.GetLeaderLevel(), User.Instance.i32NowScenarioID, User.Instance.i32NowMapID, User.Instance.i32NowFloorID, (int)User.Instance.i16NowDifficultyLevel))
                        continue;
                    break;
                case NrTablePoint_List.eTypePoint.GUILD_PVP:       //길드 대항전
                    {
                        // Guild rows need a guild ID above zero. Scenario rows, and any type
                        // without a case here, are always listed.
                        if (User.Instance.GetGuildID() <= 0)
                            continue;
                    }
                    break;
                case NrTablePoint_List.eTypePoint.GUILD_DAYRAID:    //길드 던전
                    {
                        if (User.Instance.GetGuildID() <= 0)
                            continue;
                    }
                    break;
            }
            
            // list2 and listTemp grow together, so list2.Count equals the number of rows shown.
            list2.Add(list[i].eType);

            UIContentsPoints.PointType type = new UIContentsPoints.PointType();
            type.eType = list[i].eType;
            listTemp.Add(type);
        }

        if (_setTypeGrid != null)
        {
            // Init receives _listSet, so its count afterwards drives the clear at the top of the
            // next open.
            _setTypeGrid.Init(_listSet, _setObj);
            _setTypeGrid.InsertRange(0, listTemp);
            _setTypeGrid.CenterOnTarget(0, true);
        }

        // Two rows give 100; from three rows on, the height grows 44 per row, so 3 gives 140, 4
        // gives 184, and 12 gives 536. Zero, one, or more than twelve rows leave the height as it
        // was.
        int i32Count = list2.Count;
        if (i32Count == 2)
        {
            _spPointVier.height = 100;
        }
        else if (i32Count == 3)
        {
            _spPointVier.height = 140;
        }
        else if (i32Count == 4)
        {
            _spPointVier.height = 184;
        }
        else if (i32Count == 5)
        {
            _spPointVier.height = 228;
        }
        else if (i32Count == 6)
        {
            _spPointVier.height = 272;
        }
        else if (i32Count == 7)
        {
            _spPointVier.height = 316;
        }
        else if (i32Count == 8)
        {
            _spPointVier.height = 360;
        }
        else if (i32Count == 9)
        {
            _spPointVier.height = 404;
        }
        else if (i32Count == 10)
        {
            _spPointVier.height = 448;
        }
        else if (i32Count == 11)
        {
            _spPointVier.height = 492;
        }
        else if (i32Count == 12)
        {
            _spPointVier.height = 536;
        }
    }

    void Click_ClosePoints()
    {
        Hide_ShowPoints();
    }

    /// <summary>
    /// Restores what Show_ShowPoints changed; once the list is inactive, UpdateForm stops its
    /// day-change check.
    /// </summary>
    void Hide_ShowPoints()
    {
        _btnShowPoints.gameObject.SetActive(true);
        _trViewPoints.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns the value set by the last OpenShotTap, or MAX before any call.
    /// </summary>
    public eCHALLENGE_BACK_TYPE GetChallengeBackType()
    {
        return _eChallengeBackType;
    }


    /// <summary>
    /// Records the shop tab for the lobby, then closes open challenge forms while choosing the back
    /// type. Checks run in a fixed order and a later match overwrites an earlier one, so with both
    /// maze stage select and the PVP lobby open the result is CHALLENGE_PVP.
    /// </summary>
    void OpenShotTap(COMMON.eSTORE_TAP tap)
    {
        User.Instance.EnterLobbyState = Define.eBuildingType.Shop;
        User.Instance.EnterShopTap = tap;

        //도전 메인에서 들어가기 때문에 현재 열려있는 도전 메인 UI를 찾아 백업해줌
        _eChallengeBackType = eCHALLENGE_BACK_TYPE.CHALLENGE_MAIN;
        UIExpedition_Info Expedition_InfoUI = UIFormManager.Instance.FindUIForm<UIExpedition_Info>("Expedition_Info");
        if (Expedition_InfoUI != null && Expedition_InfoUI.gameObject.activeSelf == true)
        {
            Expedition_InfoUI.CallbackClose();
            _eChallengeBackType = eCHALLENGE_BACK_TYPE.EXPADITION;
        }

        UIMazeBattle_StageSelect MazeBattleUI = UIFormManager.Instance.FindUIForm<UIMazeBattle_StageSelect>("Lobby_MazeBattle_StageSelect");
        if (MazeBattleUI != null && MazeBattleUI.gameObject.activeSelf == true)
        {
            MazeBattleUI.CallbackClose();
            _eChallengeBackType = eCHALLENGE_BACK_TYPE.CHALLENGE_MAZE;
        }

        UIEnterBattle_Raid entBatUI = UIFormManager.Instance.FindUIForm<UIEnterBattle_Raid>("PVP_RAID_ENTERBATTLE");
        if (entBatUI != null && entBatUI.gameObject.activeInHierarchy == true)
        {
            entBatUI.CallbackClose();
            _eChallengeBackType = eCHALLENGE_BACK_TYPE.CHALLENGE_RAID_WORLD;
        }
        UIRaid_DaySelect daySelUI = UIFormManager.Instance.FindUIForm<UIRaid_DaySelect>("Raid_DaySelect");
        if (daySelUI != null && daySelUI.gameObject.activeInHierarchy == true)
        {
            daySelUI.CallbackClose();
            _eChallengeBackType = eCHALLENGE_BACK_TYPE.CHALLENGE_RAID_DAY;
        }
        UIRaid_WorldSelect worldSelUI = UIFormManager.Instance.FindUIForm<UIRaid_WorldSelect>("WorldRaid_Select");
        if (worldSelUI != null && worldSelUI.gameObject.activeInHierarchy == true)
        {
            worldSelUI.CallbackClose();
            // World select only sets the back type when the raid entry form was not also found
            // above.
            if (_eChallengeBackType != eCHALLENGE_BACK_TYPE.CHALLENGE_RAID_WORLD)
            {
                _eChallengeBackType = eCHALLENGE_BACK_TYPE.WORLDRAID_SELECT;
            }
           
        }

        UIPVP_LobbyMain PVPMainUI = UIFormManager.Instance.FindUIForm<UIPVP_LobbyMain>("PVP_LOBBY_MAIN");
        if (PVPMainUI != null && PVPMainUI.gameObject.activeSelf == true)
        {
            PVPMainUI.CallbackClose();
            _eChallengeBackType = eCHALLENGE_BACK_TYPE.CHALLENGE_PVP;
        }

        // The team edit form is closed without changing the back type.
        UIBattleTeamEdit2 HeroList_TeamEdit2UI = UIFormManager.Instance.FindUIForm<UIBattleTeamEdit2>("HeroList_TeamEdit2");
        if (HeroList_TeamEdit2UI != null && HeroList_TeamEdit2UI.gameObject.activeSelf == true)
        {
            HeroList_TeamEdit2UI.CallbackClose();
        }

        UIEnterBattle_MazeBattle Maze_Battle_EnterInfoUI = UIFormManager.Instance.FindUIForm<UIEnterBattle_MazeBattle>("Maze_Battle_EnterInfo");
        if (Maze_Battle_EnterInfoUI != null && Maze_Battle_EnterInfoUI.gameObject.activeSelf == true)
        {
            Maze_Battle_EnterInfoUI.CallbackClose();
            _eChallengeBackType = eCHALLENGE_BACK_TYPE.CHALLENGE_MAZE;
        }

        UIDepravityTemple DepravityTempleUI = UIFormManager.Instance.FindUIForm<UIDepravityTemple>("Depravity_Temple");
        if (DepravityTempleUI != null && DepravityTempleUI.Visible == true)
        {
            DepravityTempleUI.CallbackClose();
            _eChallengeBackType = eCHALLENGE_BACK_TYPE.CHALLENGE_TEMPLE;
        }

        UILobby_Camp_Main Lobby_Camp_MainUI = UIFormManager.Instance.FindUIForm<UILobby_Camp_Main>("Lobby_Camp_Main");
        if (Lobby_Camp_MainUI != null && Lobby_Camp_MainUI.Visible == true)
        {
            Lobby_Camp_MainUI.CallbackClose();
            _eChallengeBackType = eCHALLENGE_BACK_TYPE.CAMP;
        }

        UIBattleStageSelect Lobby_Bat_StageSelectUI = UIFormManager.Instance.FindUIForm<UIBattleStageSelect>("Lobby_Bat_StageSelect");
        if (Lobby_Bat_StageSelectUI != null && Lobby_Bat_StageSelectUI.Visible == true)
        {
            // This form is hidden rather than closed, and the back type becomes SCENARIO.
            Lobby_Bat_StageSelectUI.Hide();
            _eChallengeBackType = eCHALLENGE_BACK_TYPE.SCENARIO;
        }


        // Stage IDs 9, 10, 11, 14, 15 and 17 open the shop indoor directly and hide the
        // achievement form; all of them except 9 and 17 also hide the challenge form. Any other
        // stage only closes the challenge form and does not open the shop here.
        int currStageID = StageSystem.GetCurrentStageID();
        switch (currStageID)
        {
            case 9: //타워 오브 라이프
            case 17:    // 싸단.
                UILobby.Instance.OpenIndoor(Define.eBuildingType.Shop, COMMON.eENTERCONTENT.NONE, true);

                UILobbyContent_Achievement uicontent = UIFormManager.Instance.FindUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
                if (uicontent != null)
                {
                    if (uicontent.Visible == true)
                        uicontent.Hide();
                }
                break;
            case 10:    //루테니움
                UILobby.Instance.OpenIndoor(Define.eBuildingType.Shop, COMMON.eENTERCONTENT.NONE, true);

                UILobbyChallenge uichallenge = UIFormManager.Instance.FindUIForm<UILobbyChallenge>("Lobby_Challenge");
                if(uichallenge != null)
                {
                    if (uichallenge.Visible == true)
                        uichallenge.Hide();
                }

                UILobbyContent_Achievement uicontent1 = UIFormManager.Instance.FindUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
                if (uicontent1 != null)
                {
                    if (uicontent1.Visible == true)
                        uicontent1.Hide();
                }

                break;
            case 14:    //티나
            case 15:    //오다인 평원
                UILobby.Instance.OpenIndoor(Define.eBuildingType.Shop, COMMON.eENTERCONTENT.NONE, true);

                UILobbyChallenge uichallenge1 = UIFormManager.Instance.FindUIForm<UILobbyChallenge>("Lobby_Challenge");
                if (uichallenge1 != null)
                {
                    if (uichallenge1.Visible == true)
                        uichallenge1.Hide();
                }

                UILobbyContent_Achievement uicontent2 = UIFormManager.Instance.FindUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
                if (uicontent2 != null)
                {
                    if (uicontent2.Visible == true)
                        uicontent2.Hide();
                }
                break;
            case 11:    //아스트리온
                UILobby.Instance.OpenIndoor(Define.eBuildingType.Shop, COMMON.eENTERCONTENT.NONE, true);

                UILobbyChallenge uichallenge2 = UIFormManager.Instance.FindUIForm<UILobbyChallenge>("Lobby_Challenge");
                if (uichallenge2 != null)
                {
                    if (uichallenge2.Visible == true)
                        uichallenge2.Hide();
                }

                UILobbyContent_Achievement uicontent3 = UIFormManager.Instance.FindUIForm<UILobbyContent_Achievement>("Lobby_Content_Achievement");
                if (uicontent3 != null)
                {
                    if (uicontent3.Visible == true)
                        uicontent3.Hide();
                }
                break;
            default:
                UILobbyChallenge uichallenge3 = UIFormManager.Instance.FindUIForm<UILobbyChallenge>("Lobby_Challenge");
                if (uichallenge3 != null)
                {
                    uichallenge3.CallbackClose();
                }
                break;
        }
    }

  


    /// <summary>
    /// Invoked by name 0.4 s after Click_AddActionPower to re-enable it. Invoke looks methods up by
    /// string, so renaming these three methods breaks the reset without a compile error.
    /// </summary>
    void _ClickActionPower()
    {
        _bNoClickAddActionPower = false;
    }

    /// <summary>
    /// Invoked by name 0.4 s after Click_AddGold.
    /// </summary>
    void _ClickGold()
    {
        _bNoClickAddGold = false;
    }

    /// <summary>
    /// Invoked by name 0.4 s after Click_AddHearts.
    /// </summary>
    void _ClickHearts()
    {
        _bNoClickAddHearts = false;
    }
}
