/*
 * Runs the blacksmith cut scene that plays after an item is strengthened, awakened,
 * option-changed, dismantled or set-changed, then routes the smithy UI back to the right screen. A
 * caller opens the form, feeds result data through the Set* methods, then calls SetSmithyScene;
 * after one second the NPC animation starts, and its HIT animation event plays the success or fail
 * clip and spawns the result effect. One second after that, a result window chosen by smithy type
 * opens and _bSkip is set, so a background tap can tear the scene down. Closing the form reads the
 * item back from inventory and reopens the strength, transcend, awake or item-select screen that
 * fits the item's new state.
 */
using UnityEngine;
using Teldetec.COMMON;
using COMMON_Type = Teldetec.COMMON.COMMON_Type;
using MelreLix;
using foundation;
using System.Collections.Generic;

public class UICutScene_ItemEvolution : UIForm
{
    #region Variables
    /// <summary>
    /// Background texture; _LoadBGImage fills it once and reuses it while a texture is already
    /// assigned.
    /// </summary>
    private UITexture _uiTextureBG;
    /// <summary>
    /// Full-screen button whose click (Btn_BG) advances or closes the cut scene.
    /// </summary>
    private UIButton _btnBG;

    private UISprite _uiSpriteItemIcon;
    private UISprite _uiSpriteItemGrade;

    /// <summary>
    /// NPC instance taken from the smithy form or spawned by _CompleteNPCDownloadCallback;
    /// animation code reads its Animator without a null check, so it must be set before any
    /// animation event or tap reaches those paths.
    /// </summary>
    private GameObject _goSmithyNPC;
    private GameObject _goSmithyObject;
    private GameObject _goItemObject;

    /// <summary>
    /// Corner anchors handed to ViewUIManager in _SetViewport to bound the item-strength view area.
    /// </summary>
    private Transform _viewportTopLeft;
    private Transform _viewportBottomRight;

    // UI Effect
    private SFXEffect _effectRankStar;
    /// <summary>
    /// Result effect cached between calls; _destroyEffectResult and the close paths destroy it and
    /// null the field so the next result builds a fresh one.
    /// </summary>
    private SFXEffect _effectResult;

    /// <summary>
    /// Local copy of the request data, filled by Set(info) in SetSmithyScene, so later changes to
    /// the caller's object do not reach the cut scene.
    /// </summary>
    private StregnthInfo _StrengthInfo = new StregnthInfo();

    /// <summary>
    /// Stage of the cut scene: SetSmithyScene resets it to eStart, the NPC animation moves it to
    /// eSmithyAni, the HIT event or a tap moves it to eResult, and HIT1 after that moves it to
    /// eEnd.
    /// </summary>
    enum eStrengthProcess { eStart = 0, eSmithyAni, eRankStar, eFailStar, eResult, eEnd, eMax };
    private eStrengthProcess _eProcess = eStrengthProcess.eStart;

    /// <summary>
    /// Animation-event relay on the NPC, pointed at AnimationEventFunc whenever an NPC animation
    /// starts.
    /// </summary>
    private NmAnimationEventFunction _aniEvent;

    /// <summary>
    /// True while no scene is running; SetSmithyScene clears it and the full close in Btn_BG sets
    /// it again, so the teardown runs once per scene.
    /// </summary>
    private bool _bCloseCutScene = true;
    /// <summary>
    /// Tap gate for Btn_BG: stays false until a result window has opened (or the rank-star effect
    /// has run), so early taps are ignored.
    /// </summary>
    private bool _bSkip = false;
    /// <summary>
    /// Set by Close_ShortCut so Close skips its navigation back into the smithy screens; Open
    /// clears it.
    /// </summary>
    private bool _isCloseShortCut = false;

    /// <summary>
    /// Delay timer restarted with the effect duration each time a star or result effect is shown.
    /// </summary>
    private TimesUtility.CDelayTime _tAniTime = new TimesUtility.CDelayTime();

    // 강화옵션 Data
    private ITEM _clItem_Before = null;
    /// <summary>
    /// Three option slots filled in place by SetItemOptionInfo; the fixed length caps how many
    /// options are copied.
    /// </summary>
    private cl_ITEM_OPTION[] _clItemOption_After = new cl_ITEM_OPTION[3];

    // 분해. 분해 된 아이템 정보 저장 ( 아이템 분해에서만 사용되기에 초기화 잘해주고 해야 함. 다른 연출 보여줄때 초기화 해 줄 필요가 있을듯)
    List<ITEM> _ListItem_Dismantle = new List<ITEM>();
    /// <summary>
    /// Reset on Init and Open.
    /// </summary>
    long _i64ItemNum_Get_Dismantle = 0;

    /// <summary>
    /// Stamp flag passed to the awake result window; SetItemAwakeInfo sets it and Open resets it.
    /// </summary>
    bool _isUseStamp = false;

	#endregion // Variables

	#region MonoBehaviour Functions
	/// <summary>
	/// Binds child controls by name; each name must match a child of the form's prefab for the
	/// field to be filled.
	/// </summary>
	public override void BindUIControls()
    {
        BindControl(ref _btnBG, "Btn_BG");
        BindControl(ref _uiTextureBG, "Texture");
        BindControl(ref _uiSpriteItemIcon, "Sprite_ItemIcon");
        BindControl(ref _uiSpriteItemGrade, "Sprite_Slot");
        BindControl(ref _viewportTopLeft, "Anchor_TopLeft");
        BindControl(ref _viewportBottomRight, "Anchor_BottomRight");
    }

    public override void BindUIEvents()
    {
        // Routes background-button clicks to Btn_BG.
        BindEvent(_btnBG, Btn_BG);
    }

    /// <summary>
    /// Allocates the before-item and the three option slots once; _initialize calls methods on
    /// them, so Init must have run before Open.
    /// </summary>
    public override void Init()
    {
        if (null == _clItem_Before)
        {
            _clItem_Before = new ITEM();
        }

        if (null != _clItemOption_After)
        {
            for (int i = 0; i < _clItemOption_After.Length; ++i)
            {
                if (null == _clItemOption_After[i])
                {
                    _clItemOption_After[i] = new cl_ITEM_OPTION();
                }
            }
        }

        _i64ItemNum_Get_Dismantle = 0;

        _isUseStamp = false;
    }

    /// <summary>
    /// Resets per-scene state, hides the shared title panel and closes the user-info bar, which
    /// Btn_BG and Close later restore.
    /// </summary>
    public override void Open()
    {
        base.Open();

        // Runs before the Set* methods should be called: it clears the before-item, the option
        // slots, the dismantle list and the stamp flag, so data set before Open is lost.
        _initialize();

        _bSkip = false;
        _isCloseShortCut = false;

        // 공용 다이얼로그, 공용 UI 끄기
        UIPanelTitle uiPanelTitle = UIFormManager.Instance.GetUIForm<UIPanelTitle>("Lobby_EquipChange_2_MainTitle2", LAYER.UI_2D, TsLoadRequest.LoadType.None);
        if (null != uiPanelTitle)
            uiPanelTitle.Hide();

        UIFormManager.Instance.CloseUIForm<UILobbyUserInfo>("Lobby_UserInfo");


		// Requests the reinforce sound; it plays as soon as the clip has downloaded.
		TsAudioManager.Container.RequestAudioClip(
			"UI_SFX", "BLACKSMITH", "REINFORCE",
			NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay
		);
    }

    /// <summary>
    /// Clears the data fed in by SetItemOptionInfo, SetItemDismantleInfo and SetItemAwakeInfo so
    /// one scene's results never show in the next.
    /// </summary>
    void _initialize()
    {
        _clItem_Before.Init();

        if (null != _clItemOption_After)
        {
            for (int i = 0; i < _clItemOption_After.Length; ++i)
            {
                _clItemOption_After[i].OnAcquire();
            }
        }

        _ListItem_Dismantle.Clear();
        _i64ItemNum_Get_Dismantle = 0;

        _isUseStamp = false;
    }

    /// <summary>
    /// After the base close, reopens the user-info bar and sends the smithy form to the screen that
    /// fits the item's new state, unless Close_ShortCut requested a plain close.
    /// </summary>
    public override void Close()
    {
        base.Close();

        UIIndoorSmithy uiIndoorSmithy = UIFormManager.Instance.GetUIForm<UIIndoorSmithy>("Lobby_InDoor_Smithy", LAYER.UI_2D, TsLoadRequest.LoadType.None);
        if (null != uiIndoorSmithy && _isCloseShortCut == false)
        {
            // Pooled ITEM filled with the current copy of the item from inventory; it is released
            // at the end, so no reference to it may be kept by the forms it is passed to.
            ITEM itemInvenInfo = Core.Memory.ObjectPools.Acquire<ITEM>();

            // 영웅 장착템 정보 가져오기
            if( (int)eITEM_POSTYPE.HEROEQUIPPED == _StrengthInfo.i16PosType )
            {
                // Hero-equipped items are looked up by hero id and slot; every other position type
                // is read by position type and slot index.
                ITEM findItem = User.Instance.ItemInventory.GetHeroEquipItemByItemPos(_StrengthInfo.i64HeroID, _StrengthInfo.i16ItemPos);
                if (null != findItem)
                    itemInvenInfo.AddItem(findItem);
            }
            else
                User.Instance.ItemInventory.GetItembyIdx((eITEM_POSTYPE)_StrengthInfo.i16PosType, _StrengthInfo.i16ItemPos, ref itemInvenInfo);
            
            UILobbyUserInfo uiUserInfo = UIFormManager.Instance.OpenUIForm<UILobbyUserInfo>("Lobby_UserInfo", TsLoadRequest.LoadType.None, LAYER.UI_2D);
            if( null != uiUserInfo )
                uiUserInfo.SetActionPower(eACTIONPOWER_TYPE.ACTIONPOWER_STAT_NORMAL, false);

            // Chooses the return screen from the smithy tab that opened the cut scene; the
            // option-change and set-change tabs do no navigation here.
            switch (uiIndoorSmithy.NowPosition)
            {
                case UIIndoorSmithy.eSmithyPosition.eStrength:
                    // Rank 15 or more goes back to item selection without reopening the strength
                    // screen.
                    if (itemInvenInfo.byItemRank >= 15)
                    {
                        UIFormManager.Instance.MoveBackTitle();

                        if (null != uiIndoorSmithy)
                        {
                            // Inventory tab defaults to eHero when the item-select form is not
                            // found.
                            UISmithy_Item_Select2.eINVEN_STATE state = UISmithy_Item_Select2.eINVEN_STATE.eHero;
                            UISmithy_Item_Select2 uiItemSelect = UIFormManager.Instance.FindUIForm<UISmithy_Item_Select2>("Lobby_Smithy_Item_Select");
                            if (null != uiItemSelect) state = uiItemSelect.GetItemInvenState(itemInvenInfo);

                            uiIndoorSmithy.Back_ItemSelect(state);
                        }
                    }
                    else if (itemInvenInfo.byItemGrade >= 9)
                    {
                        // For grade 9 or higher, reaching the table's max rank also returns to
                        // selection; for example rank 12 with a max rank of 12 goes back, while
                        // rank 12 with a max of 15 refreshes and reopens the strength screen.
                        if (itemInvenInfo.byItemRank >= NrTSingleton<ItemManager>.Instance.GetItemMaxRank(itemInvenInfo))
                        {
                            UIFormManager.Instance.MoveBackTitle();

                            if (null != uiIndoorSmithy)
                            {
                                UISmithy_Item_Select2.eINVEN_STATE state = UISmithy_Item_Select2.eINVEN_STATE.eHero;
                                UISmithy_Item_Select2 uiItemSelect = UIFormManager.Instance.FindUIForm<UISmithy_Item_Select2>("Lobby_Smithy_Item_Select");
                                if (null != uiItemSelect) state = uiItemSelect.GetItemInvenState(itemInvenInfo);

                                uiIndoorSmithy.Back_ItemSelect(state);
                            }
                        }
                        else
                        {
                            uiIndoorSmithy._RefreshStrengthInfo();

                            UISmithy_Strength3 uiStrength3 = UIFormManager.Instance.GetUIForm<UISmithy_Strength3>("Lobby_InDoor_Smithy_Strength_3", LAYER.UI_2D, TsLoadRequest.LoadType.None);
                            if (null != uiStrength3)
                                uiStrength3.Open();
                        }
                    }
                    else
                    {
                        // Below grade 9 the item can still be strengthened, so the strength info
                        // is refreshed and the strength screen reopened.
                        uiIndoorSmithy._RefreshStrengthInfo();

                        UISmithy_Strength3 uiStrength3 = UIFormManager.Instance.GetUIForm<UISmithy_Strength3>("Lobby_InDoor_Smithy_Strength_3", LAYER.UI_2D, TsLoadRequest.LoadType.None);
                        if (null != uiStrength3)
                            uiStrength3.Open();
                    }
                    break;
                case UIIndoorSmithy.eSmithyPosition.eItemTranscend:
                    // Items that can still transcend stay selected in the transcend form;
                    // otherwise the user is returned to item selection.
                    if (NrTSingleton<TableItem_Transcendence>.Instance.IsItemTranscend(itemInvenInfo))
                    {
                        UISmithy_Item_Transcend uiItemTranscend = UIFormManager.Instance.GetUIForm<UISmithy_Item_Transcend>("Smithy_Item_Transcend", LAYER.UI_2D, TsLoadRequest.LoadType.None);
                        if (null != uiItemTranscend)
                            uiItemTranscend.SetSelectItem(itemInvenInfo);
                    }
                    else
                    {
                        UIFormManager.Instance.MoveBackTitle();

                        if (null != uiIndoorSmithy)
                        {
                            UISmithy_Item_Select2.eINVEN_STATE state = UISmithy_Item_Select2.eINVEN_STATE.eHero;
                            UISmithy_Item_Select2 uiItemSelect = UIFormManager.Instance.FindUIForm<UISmithy_Item_Select2>("Lobby_Smithy_Item_Select");
                            if (null != uiItemSelect) state = uiItemSelect.GetItemInvenState(itemInvenInfo);

                            uiIndoorSmithy.Back_ItemSelect(state);
                        }
                    }
                    break;
                case UIIndoorSmithy.eSmithyPosition.eItemAwake:
                    // Same rule for awakening: items that can still awake stay selected, others
                    // return to item selection.
                    if (NrTSingleton<TableItem_Awake>.Instance.IsItemAwake(itemInvenInfo))
                    {
                        UISmithy_Item_Awake uiItemAwake = UIFormManager.Instance.GetUIForm<UISmithy_Item_Awake>("Smithy_Item_Awake", LAYER.UI_2D, TsLoadRequest.LoadType.None);
                        if (null != uiItemAwake)
                            uiItemAwake.SetSelectItem(itemInvenInfo);
                    }
                    else
                    {
                        UIFormManager.Instance.MoveBackTitle();

                        if (null != uiIndoorSmithy)
                        {
                            UISmithy_Item_Select2.eINVEN_STATE state = UISmithy_Item_Select2.eINVEN_STATE.eHero;
                            UISmithy_Item_Select2 uiItemSelect = UIFormManager.Instance.FindUIForm<UISmithy_Item_Select2>("Lobby_Smithy_Item_Select");
                            if (null != uiItemSelect) state = uiItemSelect.GetItemInvenState(itemInvenInfo);

                            uiIndoorSmithy.Back_ItemSelect(state);
                        }
                    }
                    break;
                case UIIndoorSmithy.eSmithyPosition.eItemOptionChange:
                    break;
                // Dismantled items no longer exist, so the list view is always shown again.
                case UIIndoorSmithy.eSmithyPosition.eItemDismantle:
                    UIFormManager.Instance.MoveBackTitle();

                    UISmithy_Item_Select2.eINVEN_STATE eSelectDismantle = UISmithy_Item_Select2.eINVEN_STATE.eHero;
                    UISmithy_Item_Select2 uiItemSelectDismantle = UIFormManager.Instance.FindUIForm<UISmithy_Item_Select2>("Lobby_Smithy_Item_Select");
                    if (null != uiItemSelectDismantle && null != _ListItem_Dismantle) eSelectDismantle = uiItemSelectDismantle.GetItemInvenState(itemInvenInfo);

                    uiIndoorSmithy.Back_ItemSelect(eSelectDismantle);
                    break;
                case UIIndoorSmithy.eSmithyPosition.eItemSetChange:
                    break;
                case UIIndoorSmithy.eSmithyPosition.eWeaponChange:
                    UIFormManager.Instance.MoveBackTitle();

                    UISmithy_Item_Select2.eINVEN_STATE eSelectRepair = UISmithy_Item_Select2.eINVEN_STATE.eHero;
                    UISmithy_Item_Select2 uiItemSelectRepair = UIFormManager.Instance.FindUIForm<UISmithy_Item_Select2>("Lobby_Smithy_Item_Select");
                    if (null != uiItemSelectRepair && null != _ListItem_Dismantle) eSelectRepair = uiItemSelectRepair.GetItemInvenState(itemInvenInfo);

                    uiIndoorSmithy.Back_ItemSelect(eSelectRepair);
                    break;
                default:
                    UIFormManager.Instance.MoveBackTitle();
                    
                    UISmithy_Item_Select2.eINVEN_STATE eSelect = UISmithy_Item_Select2.eINVEN_STATE.eHero;
                    UISmithy_Item_Select2 uiItemSelect1 = UIFormManager.Instance.FindUIForm<UISmithy_Item_Select2>("Lobby_Smithy_Item_Select");
                    if (null != uiItemSelect1 && null != _ListItem_Dismantle) eSelect = uiItemSelect1.GetItemInvenState(itemInvenInfo);

                    // Unlisted tabs use BtnClick_ItemSelect rather than Back_ItemSelect.
                    uiIndoorSmithy.BtnClick_ItemSelect(eSelect);
                    break;
            }

            Core.Memory.ObjectPools.Release(itemInvenInfo);
        }
    }

    /// <summary>
    /// Loads the smithy background from its platform-specific bundle only when no texture is
    /// assigned yet.
    /// </summary>
    void _LoadBGImage()
    {
        if (null != _uiTextureBG.mainTexture)
            return;

        string bundlePath = StringBuilder.StringFormat("{0}texture_lobby_indoor_smithybg{1}.assetbundle", "bundle/ui_image/bg/", TsPlatform.GetPlatformPostfix());
        Texture2D textureBG = ScreenUtility.GetTextureAtFile(bundlePath, _uiTextureBG);
        if (null != textureBG)
        {
            _uiTextureBG.mainTexture = textureBG;
        }
    }

    void _SetViewport()
    {
        NrTSingleton<ViewUIManager>.Instance.EnableViewUI(ViewUIManager.eViewType.ViewType_itemStrength, _viewportTopLeft, _viewportBottomRight);
    }

    /// <summary>
    /// Starts a scene: stores the request, resets the stage, marks the scene open and stops the UI
    /// music, which Btn_BG and Close_ShortCut restart.
    /// </summary>
    public void SetSmithyScene(StregnthInfo info)
    {
        _bSkip = false;

        _StrengthInfo.Set(info);
        _eProcess = eStrengthProcess.eStart;

        _bCloseCutScene = false;

        NrAudioClipDownloaded.Stop_UIBGM();

        // NPC에게 다가가는 연출
        UIIndoorSmithy uiInDoorSmithy = UIFormManager.Instance.FindUIForm<UIIndoorSmithy>("Lobby_InDoor_Smithy");
        // Without the smithy form no NPC is taken and no animation is scheduled, so the scene
        // stays at eStart.
        if (null != uiInDoorSmithy)
        {
            _goSmithyNPC = uiInDoorSmithy.GetNPCObject();
            uiInDoorSmithy.SetCameraMoving();

            // Invoke looks the method up by name, so renaming StartStrengthAnimation breaks this
            // silently; the one-second delay lets the camera move finish first.
            Invoke("StartStrengthAnimation", 1f);            
        }
    }

    /// <summary>
    /// Plays the NPC's strengthen clip and registers AnimationEventFunc so the clip's HIT and HIT1
    /// events drive the rest of the scene.
    /// </summary>
    void StartStrengthAnimation()
    {
        if(null != _goSmithyNPC)
        {
            _eProcess = eStrengthProcess.eSmithyAni;
            Animator animator = _goSmithyNPC.GetComponent<Animator>();
            if (null != animator)
                animator.CrossFade("strengthen1", 0.05f, 0);

            _aniEvent = _goSmithyNPC.GetComponentInChildren<NmAnimationEventFunction>();
            if (_aniEvent != null)
                _aniEvent.InitFunc(AnimationEventFunc);
        }
    }

    /// <summary>
    /// Shows the item's icon and a grade frame built from the item table's rarity and grade; the
    /// frame is left unchanged when the item unique is not in the table.
    /// </summary>
    void _SetItemInfo()
    {
        if (null == _StrengthInfo)
            return;

        _uiSpriteItemIcon.spriteName = _StrengthInfo.ItemIconName;
        ITEM_INFO itemInfo = NrTSingleton<ItemManager>.Instance.GetItemInfo((int)_StrengthInfo.ItemUnique);
        if (null != itemInfo)
        {
            _uiSpriteItemGrade.spriteName = NrTSingleton<ItemManager>.Instance.GetItemGradeName(itemInfo.eItemRarity, itemInfo.byItemGrade);
        }
    }

    /// <summary>
    /// Requests the NPC bundle for the current platform; _CompleteNPCDownloadCallback receives it.
    /// </summary>
    void _LoadNPC()
    {
        string bundlePath = StringBuilder.StringFormat("bundle/effect/ui/npc_clair_mobile{0}.assetbundle", TsPlatform.GetPlatformfixByLeader());
        TsBundle.WWWItem wItem = TsBundle.Holder.TryGetOrCreateBundle(bundlePath, TsBundle.Option.defaultStackName);
        wItem.SetCallback(_CompleteNPCDownloadCallback);
        wItem.SetItemType(TsBundle.ItemType.GAMEOBJECT);
        TsImmortal.bundleService.RequestDownloadCoroutine(wItem);
    }

    /// <summary>
    /// Requests the smithy prop bundle; _CompleteObjectDownloadCallback places the result.
    /// </summary>
    void _LoadNPCObject()
    {
        string bundlePath = StringBuilder.StringFormat("bundle/effect/ui/clair_object_mobile{0}.assetbundle", TsPlatform.GetPlatformfixByLeader());
        TsBundle.WWWItem wItem = TsBundle.Holder.TryGetOrCreateBundle(bundlePath, TsBundle.Option.defaultStackName);
        wItem.SetCallback(_CompleteObjectDownloadCallback);
        wItem.SetItemType(TsBundle.ItemType.GAMEOBJECT);
        TsImmortal.bundleService.RequestDownloadCoroutine(wItem);
    }

    /// <summary>
    /// Replaces any previous NPC with a new instance at a fixed pose, plays the success or fail
    /// clip directly and hooks the animation events; an inaccessible bundle leaves the current NPC
    /// untouched.
    /// </summary>
    void _CompleteNPCDownloadCallback(TsBundle.IDownloadedItem wItem, object obj)
    {
        if (true == wItem.canAccessAssetBundle)
        {
            if (null != _goSmithyNPC)
            {
                Destroy(_goSmithyNPC);
                _goSmithyNPC = null;
            }

            _goSmithyNPC = Instantiate(wItem.mainAsset) as GameObject;
            if (null != _goSmithyNPC)
            {
                _goSmithyNPC.transform.localScale = new Vector3(1.15f, 1.15f, 1.15f);
                _goSmithyNPC.transform.localPosition = new Vector3(-17.72f, -0.49f, 10.32f);
                _goSmithyNPC.transform.Rotate(0, 166.3f, 0);

                // In the editor the shaders of the loaded renderers are set again through
                // ShaderUtility.
                if (true == TsPlatform.IsEditor)
                {
                    ShaderUtility.SetShaderSetting<Renderer>(_goSmithyNPC);
                }

                Animator animator = _goSmithyNPC.GetComponent<Animator>();
                if (null != animator)
                {
                    string strResult = _StrengthInfo.Result == true ? "success1" : "fail1";
                    animator.CrossFade(strResult, 0.3f, 0);
                }

                _aniEvent = _goSmithyNPC.GetComponentInChildren<NmAnimationEventFunction>();
                if (_aniEvent != null)
                    _aniEvent.InitFunc(AnimationEventFunc);

                _eProcess = eStrengthProcess.eSmithyAni;
            }
            else
            {
                Debug.LogError("_root3DGameObject is null");
            }
        }
    }

    /// <summary>
    /// Replaces any previous prop with the downloaded one at a fixed pose; nothing changes when the
    /// bundle is not accessible.
    /// </summary>
    void _CompleteObjectDownloadCallback(TsBundle.IDownloadedItem wItem, object obj)
    {
        if (true == wItem.canAccessAssetBundle)
        {
            if (null != _goSmithyObject)
            {
                Destroy(_goSmithyObject);
                _goSmithyObject = null;
            }

            _goSmithyObject = Instantiate(wItem.mainAsset) as GameObject;
            if (null != _goSmithyObject)
            {
                _goSmithyObject.transform.localPosition = new Vector3(-15.622f, 0.53f, 7.05f);
                _goSmithyObject.transform.Rotate(-14.22f, 0, 0);
                _goSmithyObject.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);

                if (true == TsPlatform.IsEditor)
                {
                    ShaderUtility.SetShaderSetting<Renderer>( _goSmithyObject );
                }
            }
            else
            {
                Debug.LogError("_root3DGameObject is null");
            }
        }
    }

    /// <summary>
    /// Handles NPC animation events: HIT shows the outcome, and HIT1 returns the NPC to idle only
    /// once the scene has moved past eSmithyAni.
    /// </summary>
    public void AnimationEventFunc(Char_Define.eCharAnimationEventType eEventType, object o)
    {
        switch (eEventType)
        {
            // Plays success1 or fail1 from the stored result, spawns the result effect (which
            // schedules the result window) and moves to eResult.
            case Char_Define.eCharAnimationEventType.HIT:   // 강화, 진화, 차원 각인 결과
                {
                    Animator animator = _goSmithyNPC.GetComponent<Animator>();
                    if (null != animator)
                    {
                        string strResult = _StrengthInfo.Result == true ? "success1" : "fail1";
                        animator.CrossFade(strResult, 0.5f, 0);
                    }
                    _Effect_SmithyResult();

                    _eProcess = eStrengthProcess.eResult;
                }
                break;

            case Char_Define.eCharAnimationEventType.HIT1:
                {
                    // A HIT1 that arrives while the strengthen clip is still in eSmithyAni is
                    // ignored; after HIT has set eResult, the next HIT1 crossfades to stay1 and
                    // ends the scene at eEnd.
                    if (eStrengthProcess.eSmithyAni != _eProcess)
                    {
                        Animator animator = _goSmithyNPC.GetComponent<Animator>();
                        if (null != animator)
                            animator.CrossFade("stay1", 0.2f, 0);

                        _eProcess = eStrengthProcess.eEnd;
                    }
                }
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Restarts success1 from its first frame on layer 0; needs _goSmithyNPC to be set.
    /// </summary>
    public void OnAniSuccess()
    {
        Animator animator = _goSmithyNPC.GetComponent<Animator>();
        if (null != animator)
            animator.Play("success1", 0, 0.0f);
    }

    /// <summary>
    /// Maps the item type to a gear model bundle; all weapon types share the sword model, and any
    /// other type returns without loading. For example a HELMET loads
    /// "bundle/npc/gear_armet_mobile" plus the platform suffix plus ".assetbundle".
    /// </summary>
    void _LoadItemObject()
    {
        string strItemResource = string.Empty;
        switch ((eItem_Type)_StrengthInfo.ItemType)
        {
            case eItem_Type.SWORD:
            case eItem_Type.ITEM_TYPE_NORMAL_HAMMER:
            case eItem_Type.SPEAR:
            case eItem_Type.STAFF:
            case eItem_Type.ITEM_TYPE_NORMAL_PISTOL:
                strItemResource = "bundle/npc/gear_sword_mobile";
                break;
            case eItem_Type.HELMET:
                strItemResource = "bundle/npc/gear_armet_mobile";
                break;
            case eItem_Type.ARMOR:
                strItemResource = "bundle/npc/gear_armor_mobile";
                break;
            case eItem_Type.GLOVE:
                strItemResource = "bundle/npc/gear_gloves_mobile";
                break;
            case eItem_Type.BOOTS:
                strItemResource = "bundle/npc/gear_sabaton_mobile";
                break;
            case eItem_Type.ITEM_TYPE_SACRED_SWORD:
                strItemResource = "bundle/npc/gear_sword_mobile";
                break;
            case eItem_Type.ITEM_TYPE_SACRED_WEAPON1:
                strItemResource = "bundle/npc/gear_sword_mobile";
                break;
            case eItem_Type.ITEM_TYPE_EXTEND_WEAPON1:
                strItemResource = "bundle/npc/gear_sword_mobile";
                break;
            case eItem_Type.ITEM_TYPE_SACRED_WEAPON2:
                strItemResource = "bundle/npc/gear_sword_mobile";
                break;
            default:
                return;
        }

        string bundlePath = StringBuilder.StringFormat("{0}{1}.assetbundle", strItemResource, TsPlatform.GetPlatformfixByLeader());
        TsBundle.WWWItem wItem = TsBundle.Holder.TryGetOrCreateBundle(bundlePath, TsBundle.Option.defaultStackName);
        wItem.SetCallback(_ItemCompleteDownloadCallback);
        wItem.SetItemType(TsBundle.ItemType.GAMEOBJECT);
        TsImmortal.bundleService.RequestDownloadCoroutine(wItem);
    }

    /// <summary>
    /// Replaces any previously loaded item model with the new instance at a fixed position; nothing
    /// changes when the bundle is not accessible.
    /// </summary>
    void _ItemCompleteDownloadCallback(TsBundle.IDownloadedItem wItem, object obj)
    {
        if (true == wItem.canAccessAssetBundle)
        {
            if (null != _goItemObject)
            {
                Destroy(_goItemObject);
                _goItemObject = null;
            }

            _goItemObject = Instantiate(wItem.mainAsset) as GameObject;
            if (null != _goItemObject)
            {
                _goItemObject.transform.localPosition = new Vector3(-6.86f, -5.84f, 7.58f);

                if (true == TsPlatform.IsEditor)
                {
                    ShaderUtility.SetShaderSetting<Renderer>(_goItemObject);
                }
            }
            else
            {
                Debug.LogError("_goItemObject is null");
            }
        }
    }

    /// <summary>
    /// Shows the rank-star effect and opens the tap gate at once; the effect is created once and
    /// reused afterwards.
    /// </summary>
    void _Effect_RankStar()
    {
        _bSkip = true;
        _tAniTime.Set(1f);
        _tAniTime.Play();

        _eProcess = eStrengthProcess.eRankStar;

        if (null == _effectRankStar)
        {
            SFXEffect.BaseData baseData = EffectUtility.MakeEffectBaseData(UIObject, "FX_TWINKLE_STAR1");
            _effectRankStar = EffectManager.Instance.CreateEffect(baseData, _Effect_RankStar_Init);
        }
        else
        {
            _Effect_RankStar_Init(_effectRankStar);
        }
    }

    void _Effect_RankStar_Init(SFXEffect sfxEffect)
    {
    }

    /// <summary>
    /// Schedules, one second out, the result window for the smithy type and shows the success or
    /// fail effect; option change, dismantle and set change have their own windows, and all other
    /// types, awake included, go through _openItemDetailWindow.
    /// </summary>
    void _Effect_SmithyResult()
    {
        // 옵션에 따른 결과창 오픈
        string strResult = string.Empty;
        if(COMMON_Type.eSmithyItemType.OPTION_CHANGE == _StrengthInfo.SmithyType)
        {
            strResult = "_openItemOptionFinish";
        }
        else if(COMMON_Type.eSmithyItemType.DISMANTLE == _StrengthInfo.SmithyType)
        {
            strResult = "_openItemDismantle";
        }
        else if(COMMON_Type.eSmithyItemType.SET == _StrengthInfo.SmithyType)
        {
            strResult = "_openSetChange";
        }
        else
        {
            strResult = "_openItemDetailWindow";
        }

        // Invoke calls by method name, so the strings above must match the _open* method names
        // exactly.
        Invoke(strResult, 1f);

        // On first use the effect is created with _Effect_SmithyResult_Init as its ready callback;
        // a cached effect is set up again directly.
        if (null == _effectResult)
        {
            SFXEffect.BaseData baseData = EffectUtility.MakeEffectBaseData(UIObject, "FX_DIRECT_REINFORCE_RESULT");
            _effectResult = EffectManager.Instance.CreateEffect(baseData, _Effect_SmithyResult_Init);

            _effectResult.transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            _Effect_SmithyResult_Init(_effectResult);
        }
    }

    /// <summary>
    /// Awake results get their own window and other types the item detail popup; either way the tap
    /// gate opens afterwards.
    /// </summary>
    void _openItemDetailWindow()
    {
        if (_StrengthInfo.SmithyType == COMMON_Type.eSmithyItemType.AWAKE)
        {
            _ShowAwakeResult();
        }
        else
        {
            _ShowItemDetail();
        }

        _bSkip = true;
    }

    void _openItemOptionFinish()
    {
        _showOptionFinish();
        _bSkip = true;
    }

    void _openItemDismantle()
    {
        _showDismantleResult();
        _bSkip = true;
    }

    void _openSetChange()
    {
        UIFormManager.Instance.OpenUIForm<UISmithy_SetChange_Finish>("Smithy_Item_Set_Change_Finish", TsLoadRequest.LoadType.None, LAYER.UI_2D);
        _bSkip = true;
    }

    /// <summary>
    /// Opens the awake result window with the item as it now is in inventory, the server's awake
    /// result and the stamp flag from SetItemAwakeInfo.
    /// </summary>
    void _ShowAwakeResult()
    {
        UISmithy_Item_Awake_Result uiAwakeResult = UIFormManager.Instance.OpenUIForm<UISmithy_Item_Awake_Result>("Lobby_Smithy_Awake_Result", TsLoadRequest.LoadType.None, LAYER.UI_2D);
        if (null != uiAwakeResult)
        {
            ITEM itemInfo = Core.Memory.ObjectPools.Acquire<ITEM>();

            // 영웅 장착템 정보 가져오기
            if( (int)eITEM_POSTYPE.HEROEQUIPPED == _StrengthInfo.i16PosType )
            {
                ITEM findItem = User.Instance.ItemInventory.GetHeroEquipItemByItemPos(_StrengthInfo.i64HeroID, _StrengthInfo.i16ItemPos);
                if (null != findItem)
                    itemInfo.AddItem(findItem);
            }
            else
                User.Instance.ItemInventory.GetItembyIdx((eITEM_POSTYPE)_StrengthInfo.i16PosType, _StrengthInfo.i16ItemPos, ref itemInfo);

            uiAwakeResult.Set(itemInfo, _StrengthInfo.AwakeReslut, _isUseStamp);

            Core.Memory.ObjectPools.Release(itemInfo);
        }
    }

    /// <summary>
    /// Opens the detail popup in smithy mode for the freshly read item, with the equip slot derived
    /// from the item type and the hero from the request.
    /// </summary>
    void _ShowItemDetail()
    {
        UIItemDetailViewManager uiItemDetailViewManager = UIFormManager.Instance.OpenUIForm<UIItemDetailViewManager>("Popup_ItemDetailView", TsLoadRequest.LoadType.None, LAYER.UI_2D);
        if (null != uiItemDetailViewManager)
        {
            eEQUIPITEM_POSTYPE equipPosType = Define_Item.GetEquipPosTypeByItemType((eItem_Type)_StrengthInfo.ItemType);

            ITEM itemInfo = Core.Memory.ObjectPools.Acquire<ITEM>();
            UIItemDetailViewManager.eWINDOW_STATE eCheckState = UIItemDetailViewManager.eWINDOW_STATE.SMITHY;

            // 영웅 장착템 정보 가져오기
            if( (int)eITEM_POSTYPE.HEROEQUIPPED == _StrengthInfo.i16PosType )
            {
                ITEM findItem = User.Instance.ItemInventory.GetHeroEquipItemByItemPos(_StrengthInfo.i64HeroID, _StrengthInfo.i16ItemPos);
                if (null != findItem)
                    itemInfo.AddItem(findItem);
            }
            else
                User.Instance.ItemInventory.GetItembyIdx((eITEM_POSTYPE)_StrengthInfo.i16PosType, _StrengthInfo.i16ItemPos, ref itemInfo);

            uiItemDetailViewManager.SelectHeroSerial = _StrengthInfo.i64HeroID;
            uiItemDetailViewManager.SetInfo( itemInfo, equipPosType, eWEAPON_TYPE.WEAPON_MAGIC, 
                                         eCheckState, 
                                         UIItemDetailViewManager.eWindowPosition.eItemStrength, 
                                         (eUI_FORM)3, 0 );

            Core.Memory.ObjectPools.Release(itemInfo);
        }
    }

    /// <summary>
    /// Opens the option-change result with the before-item and new options supplied through
    /// SetItemOptionInfo.
    /// </summary>
    void _showOptionFinish()
    {
        UISmithy_Item_Option_Finish uiOptionFinish = UIFormManager.Instance.GetUIForm<UISmithy_Item_Option_Finish>("Smithy_Item_Option_Finish", LAYER.UI_2D, TsLoadRequest.LoadType.None);
        if (null != uiOptionFinish)
        {
            uiOptionFinish.Open();

            uiOptionFinish.SetItemOptionInfo(_clItem_Before, _clItemOption_After);
        }
    }

    /// <summary>
    /// Lists each item gained from dismantling, skipping entries whose item unique is zero or less;
    /// closing that list calls Btn_BG to end the cut scene.
    /// </summary>
    void _showDismantleResult()
    {
        UIItemReward_View uiRewardView = UIFormManager.Instance.GetUIForm<UIItemReward_View>("ItemReward_View", LAYER.UI_2D, TsLoadRequest.LoadType.None);
        if( null != uiRewardView )
        {
            uiRewardView.Open();

            for(int n=0; n< _ListItem_Dismantle.Count; ++n)
            {
                if (_ListItem_Dismantle[n].i32ItemUnique <= 0) continue;

                uiRewardView.AddItemList(_ListItem_Dismantle[n], -1);
            }

            uiRewardView.ShowItemList(false, _onCloseDismantleResult);
        }
    }

    void _onCloseDismantleResult()
    {
        Btn_BG();
    }

    /// <summary>
    /// Attaches the effect to its parent with identity scale and origin position on the VIEW_UI
    /// layer, then enables the fx_sucess or fx_fail child from the stored result.
    /// </summary>
    void _Effect_SmithyResult_Init(SFXEffect sfxEffect)
    {
        // set parent and effect position.
        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.localScale = new Vector3(1f, 1f, 1f);
        sfxEffect.transform.localPosition = Vector3.zero;
        sfxEffect.transform.position = Vector3.zero;
        sfxEffect.gameObject.layer = (int)TsLayer.VIEW_UI;

        // set effecttype.
        Transform tranEffect = null;

        if (true == _StrengthInfo.Result)
        {
            BindControl<Transform>(sfxEffect.transform, ref tranEffect, "fx_sucess");
        }
        else
        {
            BindControl<Transform>(sfxEffect.transform, ref tranEffect, "fx_fail");
        }

        if (null != tranEffect)
        {
            tranEffect.gameObject.SetActive(true);
        }

        // The timer runs for the effect's lifetime plus 0.1 seconds.
        _tAniTime.Set(sfxEffect.baseData.LifeTime + 0.1f);
        _tAniTime.Play();

        _eProcess = eStrengthProcess.eResult;

        // The effect is removed two seconds after setup, independently of the timer.
        Invoke("_destroyEffectResult", 2f);
    }

    void _destroyEffectResult()
    {
        if (null != _effectResult)
        {
            Destroy(_effectResult);
            _effectResult = null;
        }
    }

    /// <summary>
    /// Background tap: ignored until the gate opens or while the detail popup is open; during
    /// eSmithyAni it jumps straight to the result; otherwise it tears the scene down once, restores
    /// music and the title panel and closes this form.
    /// </summary>
    public void Btn_BG()
    {
        if (false == _bSkip)
            return;

        // 아이템 상세보기 완료 후 연출 창을 모두 닫을 수 있도록 변경
        UIItemDetailViewManager uiDetailView = UIFormManager.Instance.FindUIForm<UIItemDetailViewManager>("Popup_ItemDetailView");
        if (null != uiDetailView && uiDetailView.gameObject.activeSelf)
        {
            return;
        }

        if (_eProcess == eStrengthProcess.eSmithyAni)
        {
            // Skips the remaining strengthen clip by cutting to the result clip with no blend.
            Animator animator = _goSmithyNPC.GetComponent<Animator>();
            if (null != animator)
            {
                string strResult = _StrengthInfo.Result == true ? "success1" : "fail1";
                animator.CrossFade(strResult, 0, 0);
            }

            _Effect_SmithyResult();

            _eProcess = eStrengthProcess.eResult;

            return;
        }

        // 차원각인 결과창이 있으면 터치 막힘
        if (true == _bCloseCutScene)
        {
            return;
        }

        // An open awake result window must be closed before the cut scene can be dismissed.
        if (_StrengthInfo.SmithyType == COMMON_Type.eSmithyItemType.AWAKE)
        {
            UISmithy_Item_Awake_Result uiAwakeResult = UIFormManager.Instance.FindUIForm<UISmithy_Item_Awake_Result>("Lobby_Smithy_Awake_Result");
            if( null != uiAwakeResult && uiAwakeResult.Visible )
            {
                return;
            }
        }
        
        // Marked closed before teardown so a second tap cannot run it again.
        _bCloseCutScene = true;

        if (null != _goSmithyObject)
        {
            Destroy(_goSmithyObject);
            _goSmithyObject = null;
        }

        if (null != _effectRankStar)
        {
            Destroy(_effectRankStar);
            _effectRankStar = null;
        }

        if (null != _effectResult)
        {
            Destroy(_effectResult);
            _effectResult = null;
        }

        UIHeroMessageBox uiMessage = UIFormManager.Instance.GetUIForm<UIHeroMessageBox>("HeroTalkBox", LAYER.UI_2D, TsLoadRequest.LoadType.None);
        // Clears any message shown in the hero talk box.
        uiMessage.HideMessage(TutorialManager.eMessageType.Max, false);

        NrAudioClipDownloaded.Play_UIBGM();
               

        if (null != _goItemObject)
        {
            Destroy(_goItemObject);
        }

        // Closing the form runs Close, which does the navigation back to the smithy screens.
        UIFormManager.Instance.CloseUIForm<UICutScene_ItemEvolution>("Lobby_Direct_ItemEvolution");

        // 상세보기도 강제 닫기
        uiDetailView = UIFormManager.Instance.FindUIForm<UIItemDetailViewManager>("Popup_ItemDetailView");
        if (null != uiDetailView && uiDetailView.gameObject.activeInHierarchy)
        {
            uiDetailView.BtnClick_Close();
        }

        UIIndoorSmithy uiInDoorSmithy = UIFormManager.Instance.GetUIForm<UIIndoorSmithy>("Lobby_InDoor_Smithy", LAYER.UI_2D, TsLoadRequest.LoadType.None);
        if (null != uiInDoorSmithy)
        {
            UIPanelTitle uiPanelTitle = UIFormManager.Instance.GetUIForm<UIPanelTitle>("Lobby_EquipChange_2_MainTitle2", LAYER.UI_2D, TsLoadRequest.LoadType.None);
            if (null != uiPanelTitle)
                uiPanelTitle.Show();
        }
    }

    /// <summary>
    /// Tears down spawned objects and effects, restores music and closes the form with navigation
    /// suppressed, for callers that leave the smithy entirely.
    /// </summary>
    public void Close_ShortCut()     // 강화 등의 컷씬이 모두 클로즈되도록 해주는 함수
    {        
        _isCloseShortCut = true;

        if (null != _goSmithyObject)
        {
            Destroy(_goSmithyObject);
            _goSmithyObject = null;
        }

        if (null != _effectRankStar)
        {
            Destroy(_effectRankStar);
            _effectRankStar = null;
        }

        if (null != _effectResult)
        {
            Destroy(_effectResult);
            _effectResult = null;
        }

        if (null != _goItemObject)
        {
            Destroy(_goItemObject);
            _goItemObject = null;
        }

        NrAudioClipDownloaded.Play_UIBGM();
        UIFormManager.Instance.CloseUIForm<UICutScene_ItemEvolution>("Lobby_Direct_ItemEvolution");
    }

    /// <summary>
    /// Adds the before-item and up to three new options into the slots reset by Open; for a
    /// two-option array, slots 0 and 1 are filled and slot 2 keeps its reset state, and entries
    /// past index 2 are ignored.
    /// </summary>
    public void SetItemOptionInfo(ITEM clItem_Before, cl_ITEM_OPTION[] clItemOption_After)
    {
        if(null != clItem_Before)
        {
            _clItem_Before.AddItem(clItem_Before);
        }

        if( null != clItemOption_After)
        {
            for(int i=0; i<_clItemOption_After.Length; ++i)
            {
                if( clItemOption_After.Length > i )
                {
                    _clItemOption_After[i].Add(clItemOption_After[i]);
                }
            }
        }
    }

    /// <summary>
    /// Empties the dismantle result list before a new batch is added.
    /// </summary>
    public void InitListItemDismantleInfo()     // 아이템 분해에서만 사용되는 값
    {
        _ListItem_Dismantle.Clear();
    }

    /// <summary>
    /// Sets the item's count to the obtained amount and keeps that same object in the result list,
    /// so the caller's item is changed and later changes to it show in the reward view.
    /// </summary>
    public void SetItemDismantleInfo(cl_ITEM_DATA _Items, long i64ItemNum_Add)
    {
        _Items.clItem.i64ItemNum = i64ItemNum_Add;
        _ListItem_Dismantle.Add(_Items.clItem);
    }

    /// <summary>
    /// Must be called after Open, which resets the flag to false.
    /// </summary>
    public void SetItemAwakeInfo(bool isUseStamp)
    {
        _isUseStamp = isUseStamp;
    }

    #endregion // MonoBehaviorFunctions    
}
