/*
 * Drives one team-edit slot. InitSurface uses the battle room type and slot index to decide
 * whether the slot is a player slot, and it creates a hidden arrow effect. Load3DModel then gets a
 * character model in one of two ways: it downloads an asset bundle, or it builds the model from
 * parts with ActorPartLoad. _FinishCharLoad places, rotates and animates that model, then raises
 * the finish delegate. When the chosen character is a leader the player owns, the live leader
 * Actor is moved into the slot instead, and its old position and rotation are kept so
 * _Remove3DCharacter can return it. Clicks on the slot and clicks on the model both lead to
 * UIBattleTeamEdit.SelectSlotToClick.
 */
using UnityEngine;

using foundation;
using InHouse.Framework;

using TsBundle;
using MelreLix;

using Teldetec.COMMON;

public class UIDragDropSoldierCardSurface_TeamEdit : MonoBehaviour
{
    /// <summary>
    /// Callback raised once a slot's model, or the borrowed leader actor, is in place. It receives
    /// the slot index, character kind and serial number.
    /// </summary>
    public delegate void Finish3DModelLoadingDelegate(short slot, int charKind, long charSerial);

    /// <summary>
    /// Compared with StageSystem.GetCurrentStageID(). When they match, the leader actor's lobby
    /// navigation and state machine are paused while it is borrowed, and navigation and social
    /// animations are turned back on when it is returned.
    /// </summary>
    const int LOBBY_STAGE_ID = 8;

    /// <summary>
    /// Model spawned for this slot. It is either instantiated from a bundle or made as an empty
    /// root that ActorPartLoad fills. It stays null when the slot is empty or when the live leader
    /// actor stands in.
    /// </summary>
    private GameObject _goCharacter3DModel = null;
    /// <summary>
    /// Looping arrow effect shown above the slot when it can be clicked. When hidden, it is moved
    /// far away rather than turned off.
    /// </summary>
    private GameObject _goFX_Arrow;
    private Animator _aniFX_Arrow;
    private UISoldierCard _uiSoldierCard = null;

    /// <summary>
    /// Set only by the kind-based load path and reset to 0 on removal. The card-based load path
    /// leaves both this and _lSerialNumber as they were.
    /// </summary>
    private int _iCharKind = 0;
    private long _lSerialNumber = 0;

    public bool IsOpenSlot = false;
    public bool IsPlayer = false;
    public bool IsVisible = false;

    /// <summary>
    /// Records whether SetSlotForClick last turned the arrow on. OnDisable clears it.
    /// </summary>
    bool _IsArrow = false;
    /// <summary>
    /// Set false when a load starts and true at the very end of _FinishCharLoad, so EndCallback
    /// tells whether the latest model load has finished.
    /// </summary>
    bool _endCallback = false;

    Finish3DModelLoadingDelegate _finish3DModelLoading = null;

    /// <summary>
    /// Stays -1 until InitSurface runs. OnClick ignores slot -1, except for cancelling a position
    /// change.
    /// </summary>
    public short MySlot = -1;


    eBattleRoomType _battleRoomType = eBattleRoomType.BATTLE_ROOM_REVENGE;


    /// <summary>
    /// Time at which the current victory animation ends. AnimationVictoryCharacter3DModelOnce will
    /// not restart the animation before then.
    /// </summary>
    float m_fStartAniTime = 0.0f;

    /// <summary>
    /// True when the kind-based load picked a leader character. While it is true,
    /// _CompleteDownloadCallback throws away bundle results.
    /// </summary>
    bool _isLeader = false;


    /// <summary>
    /// Leader actor position before it was moved into the slot. Vector3.zero means nothing has been
    /// saved yet, so a second borrow keeps the first position. The rotation is saved again on every
    /// borrow.
    /// </summary>
    Vector3 _vLeaderCharOriPos = Vector3.zero;
    Vector3 _vLeaderCharOriRot = Vector3.zero;

    /// <summary>
    /// True while the player's own leader actor stands in this slot. It makes _Remove3DCharacter
    /// return the actor, and is3DModel counts it as a model.
    /// </summary>
    bool _isMyChar = false;

    public GameObject Character3DModel
    {
        get { return _goCharacter3DModel; }
    }
    public UISoldierCard SoldierCard
    {
        get { return _uiSoldierCard; }
    }

    public int CharKind
    {
        get { return _iCharKind; }
    }
    public long SerialNumber
    {
        get { return _lSerialNumber; }
    }

    public bool EndCallback
    {
        get { return _endCallback; }
    }

    public eBattleRoomType battleRoomType
    {
        get { return _battleRoomType; }
    }

    public Finish3DModelLoadingDelegate Finish3DModelLiading
    {
        set
        {
            _finish3DModelLoading = value;
        }
    }
    //------------------------
    void OnDisable()
    {
        // Hides the arrow and clears the flag, so GetSlotForClick returns false after the slot is
        // turned off.
        if (_goFX_Arrow != null)
            _goFX_Arrow.SetActive(false);

        _IsArrow = false;
    }

    // 슬롯 초기 생성.
    public void InitSurface(short myslot, bool isOpen, eBattleRoomType battleType)
    {
        MySlot = myslot;
        IsOpenSlot = isOpen;
        _battleRoomType = battleType;
        _isLeader = false;

        // The default is replaced below for each room type. Slot indices at or below this value
        // count as player slots, higher ones as rival slots.
        COMMON_Type.eEditSlot iLastSlot = COMMON_Type.eEditSlot.TEAMEDIT_SCENARIO_RIVAL_END;
        // The scenario player start slot keeps its slot, open flag and room type but returns
        // before IsPlayer is set or the effect is made.
        if (myslot == (int)COMMON_Type.eEditSlot.TEAMEDIT_SCENARIO_PLAYER_START)
        {
            // 마지막 조각.
            return;
        }

        if (COMMON_Type.IsBattletypeScenario(battleType) == true ||
            battleType == eBattleRoomType.BATTLE_ROOM_1VS1 || 
            battleType == eBattleRoomType.eBattleRoomType_TUTORIAL)
        {
            iLastSlot = COMMON_Type.eEditSlot.TEAMEDIT_SCENARIO_RIVAL_END;
        }
        else if (battleType == eBattleRoomType.BATTLE_ROOM_5VS5)
        {
            iLastSlot = COMMON_Type.eEditSlot.TEAMEDIT_COMMON_PLAYER_END;
        }
        else if (battleType == eBattleRoomType.BATTLE_ROOM_FULL3)
        {
            iLastSlot = COMMON_Type.eEditSlot.TEAMEDIT_FULL3_PLAYER_END;
        }
        else if (battleType == eBattleRoomType.BATTLE_ROOM_SENDDAY || 
            battleType == eBattleRoomType.BATTLE_ROOM_NORMAL)
        {
            iLastSlot = COMMON_Type.eEditSlot.TEAMEDIT_COMMON_RIVAL_END;
        }

        // Open slots are turned on in every room type. Closed slots are turned on and given the
        // arrow only in 5VS5; in other modes they keep the parent's current active state and get
        // no effect.
        if (IsOpenSlot == true)
        {
            if (MySlot <= (int)iLastSlot)
            {
                IsPlayer = true;
            }
            else
            {
                IsPlayer = false;
            }

            _CreateEffect();
            transform.parent.gameObject.SetActive(true);
        }
        else
        {
            if (battleType == eBattleRoomType.BATTLE_ROOM_5VS5)
            {
                if (MySlot <= (int)iLastSlot)
                {
                    IsPlayer = true;
                }
                else
                {
                    IsPlayer = false;
                }
                transform.parent.gameObject.SetActive(true);
                _CreateEffect();
            }
        }
    }

    void _CreateEffect()
    {
        // The arrow prefab is added under the parent only once and then reused, so repeated
        // InitSurface calls don't add more copies.
        if (_goFX_Arrow == null)
        {
            _goFX_Arrow = ResourcesUtility.AddChildPrefab("Mobile/Prefabs/Picking/fx_target_select_loop/fx_target_select_loop", transform.parent, false);
            // Starts 9999 units out on each axis, so nothing shows until SetSlotForClick moves it
            // over the slot.
            _goFX_Arrow.transform.localPosition = Vector3.one * 9999.0f;
            _goFX_Arrow.transform.localRotation = Quaternion.Euler(Vector3.zero);
            _goFX_Arrow.transform.localScale = Vector3.one;

            _aniFX_Arrow = _goFX_Arrow.GetComponentInChildren<Animator>();
        }

    }

    void _SetSelectEffect(bool isSelect)
    {
        // Does nothing for the scenario player start slot or when isSelect is false. When true, it
        // reads _goCharacter3DModel's position, so a model must exist.
        if (MySlot == (int)COMMON_Type.eEditSlot.TEAMEDIT_SCENARIO_PLAYER_START)
            return;

        if (isSelect == true)
        {
            // 캐릭터 등록시 Effect.
            SFXEffect.BaseData effectBaseData =
                    EffectUtility.MakeEffectBaseData(EffectManager.Instance.EffectGroup
                        , _goCharacter3DModel.transform.position, "FX_TEAMEDIT_CHARCREATION");

            // Effect생성.
            EffectManager.Instance.CreateEffect(effectBaseData,
                new SFXEffect.CallBack(EffectUtility.OnCallbak));
        }
    }

    /// <summary>
    /// Uses the attached card's serial first, then the stored serial. Returns -1 when neither is
    /// set; a stored 0 counts as not set.
    /// </summary>
    public long GetSerialNumber()
    {
        if (_uiSoldierCard != null)
            return _uiSoldierCard.HeroSerialNumber;

        if (_lSerialNumber != 0)
            return _lSerialNumber;

        return -1;
    }

    public void SetSoldierCard(UISoldierCard soldierCard)
    {
        // Marks the new card as a member. Unlike Load3DModel(UISoldierCard), it does not unmark
        // the card attached before.
        _uiSoldierCard = soldierCard;

        if (_uiSoldierCard != null)
            _uiSoldierCard.SetMember(true);
    }


    /// <summary>
    /// Turns the highlight outline on the spawned model on or off. It does nothing when there is no
    /// model, including when the leader actor is borrowed.
    /// </summary>
    public void SetOutLineFor3DModel(bool bIsEnable)
    {
        if (_goCharacter3DModel != null)
        {
            Color color = MelreLix.ShaderUtility.NewHSV(0, 255, 0, 255);

            MelreLix.HighlightingSystem.SetOutline(_goCharacter3DModel, color, bIsEnable);
        }
    }

    public void SetSlotForClick(bool bIsEnable)
    {
        // Needs _CreateEffect to have run, since _goFX_Arrow is used without a null check. The
        // arrow is placed 2.37 units above this slot's local position in the parent's space, which
        // both objects share, and its animation restarts from time 0.
        if (bIsEnable)
        {
            if (_goFX_Arrow.activeSelf == false)
                _goFX_Arrow.SetActive(true);

            Vector3 vPos = gameObject.transform.localPosition;
            vPos.y = vPos.y + 2.37f;
            _goFX_Arrow.transform.localPosition = vPos;

            if (_aniFX_Arrow == null)
                _aniFX_Arrow = _goFX_Arrow.GetComponentInChildren<Animator>();
            _aniFX_Arrow.Play("fx_target_select_loop 0", 0, 0.0f);
            _IsArrow = true;
        }
        else
        {
            // Turning it off moves the arrow 9999999 world units away and leaves its GameObject
            // active.
            _goFX_Arrow.transform.position = Vector3.one * 9999999.0f;
            _IsArrow = false;
        }
    }

    public bool GetSlotForClick()
    {
        // True only when the arrow was last turned on and its GameObject is active. After
        // SetSlotForClick(false) the object is still active, so this rests on _IsArrow.
        if (_IsArrow == true)
        {
            if (_goFX_Arrow.activeSelf == true)
                return true;
        }

        return false;
    }


    void OnClick()
    {
        Debug.LogError("###### UIDragDropSoldierCardSurface_TeamEdit - OnClick ######");

        UIBattleTeamEdit uiBttleTeamEdit = UIFormManager.Instance.GetUIForm<UIBattleTeamEdit>("Lobby_Bat_TeamEdit_Dlg");

        // Clicks are ignored while the team-edit dialog is hidden.
        if (uiBttleTeamEdit.UIObject.activeInHierarchy == false)
        {
            return;
        }

        // For slot -1 in revenge or tutorial rooms, a click during a position change cancels that
        // change. Otherwise slot -1 falls through to the ignore check below.
        if (MySlot == -1)
        {
            if (uiBttleTeamEdit.eBattleType == eBattleRoomType.BATTLE_ROOM_REVENGE ||
                uiBttleTeamEdit.eBattleType == eBattleRoomType.eBattleRoomType_TUTORIAL)
            {
                if (uiBttleTeamEdit.IsChangePosition == true)
                {
                    // 파티 변경 중일 때.
                    // 캔슬 버튼,
                    uiBttleTeamEdit.CancelChangeSlot();
                    return;
                }
            }
        }

        // Slot -1, the scenario player start slot and welcome rooms are ignored. Every other slot
        // is passed to SelectSlotToClick.
        if (MySlot == (int)COMMON_Type.eEditSlot.TEAMEDIT_SCENARIO_PLAYER_START ||
            MySlot == -1 || _battleRoomType == eBattleRoomType.BATTLE_ROOM_WELCOME)
        {
            // 마지막 조각 클릭 시 무시.
            return;
        }

        uiBttleTeamEdit.SelectSlotToClick(MySlot);
    }

    public void Load3DModel(UISoldierCard soldierCard)
    {
        // Only open slots load. The member flag moves from the old card to the new one, so
        // soldierCard must not be null. The current model is cleared, which also returns a
        // borrowed leader actor, before the bundle download starts.
        if (IsOpenSlot == true)
        {
            _endCallback = false;

            if (_uiSoldierCard != null)
                _uiSoldierCard.SetMember(false);

            _uiSoldierCard = soldierCard;

            _uiSoldierCard.SetMember(true);

            _Remove3DCharacter(false);
            _LoadAsync();
        }
    }

    public void Load3DModel(int charKind, long serialNumber, clCHAR_EQUIPITEM_DATA heroItem = null)
    {
        // Only open slots load. Nothing is loaded when the kind equals the current one, even if
        // heroItem differs. The old model is replaced later in the load path rather than removed
        // here.
        if (IsOpenSlot == true)
        {
            _endCallback = false;

            if (_iCharKind != charKind)
            {
                _LoadAsync(charKind, serialNumber, heroItem);
            }
        }
    }

    /// <summary>
    /// 할당한 3D캐릭터 모델 제거
    /// </summary>
    /// <param name="openManagement"></param>
    public void Remove3DModel(bool openManagement)
    {
        // openManagement decides where a borrowed leader actor goes: false returns it to its saved
        // position and rotation, true sends it to User.Instance.LobbyPosition.
        _Remove3DCharacter(openManagement);

        _iCharKind = 0;
        _lSerialNumber = 0;
    }


    void _LoadAsync()
    {
        // Uses the attached card's kind. The bundle path is the table's model path followed by
        // "_mobile", the platform suffix and ".assetbundle"; for model path P and suffix S it
        // gives "P_mobileS.assetbundle". The runtime download then calls
        // _CompleteDownloadCallback.
        if (_uiSoldierCard == null)
            return;

        NrTableCharInfo tableCharInfo = NrTSingleton<TableCharInfo>.Instance.Get(_uiSoldierCard.CharKind);
        if (tableCharInfo == null)
        {
            Debug.LogError("character info is null!!");
            return;
        }

        string strPrefabPath = StringBuilder.StringFormat("{0}_mobile{1}.assetbundle",
            tableCharInfo.szModelpath, TsPlatform.GetPlatformfixByLeader());

        WWWItem wItem = Holder.TryGetOrCreateBundle(strPrefabPath, TsBundle.Option.defaultStackName);

        wItem.SetCallback(_CompleteDownloadCallback, null);
        wItem.SetItemType(ItemType.GAMEOBJECT);

        TsImmortal.bundleService.RequestDownloadCoroutine(wItem, DownGroup.RUNTIME, true);
    }

    void _LoadAsync(int charKind, long serialNumber, clCHAR_EQUIPITEM_DATA heroItem)
    {
        // Leader kinds go one of two ways: if the player's inventory holds this non-zero serial,
        // the live leader actor is moved into the slot; otherwise a model is built from parts with
        // heroItem. Other kinds are downloaded as a bundle. A kind missing from the table clears
        // the whole slot.
        NrTableCharInfo tableCharInfo = NrTSingleton<TableCharInfo>.Instance.Get(charKind);
        if (tableCharInfo == null)
        {
            RemoveBeforeCharacter();

            Debug.LogError("character info is null!!");
            return;
        }

        // Kind and serial are stored before loading so _FinishCharLoad and the finish callback
        // report the new values.
        _iCharKind = charKind;
        _lSerialNumber = serialNumber;
        // Cleared here and set again only when the leader actor is borrowed below.
        _isMyChar = false;

        _isLeader = NrTSingleton<TableCharInfo>.Instance.Get(_iCharKind).IsLeader();

        if (_isLeader == true)
        {
            if (User.Instance.HerosInvetory.IsHeroBySerialNumber(serialNumber) == true &&
                serialNumber != 0)
            {

                _isMyChar = true;
                // 팀배틀에서 선택한 슬롯이 '리더' -> actor가 직접 변경해서 보여준다.
                Actor act = ActorManager.Instance.GetLeaderActor();
                if( act != null )
                {
                    // The position is saved only when none is stored yet, so repeated borrows
                    // before removal keep the first position.
                    if (_vLeaderCharOriPos == Vector3.zero)
                        _vLeaderCharOriPos = act.Position;
                    _vLeaderCharOriRot = act.transform.rotation.eulerAngles;

                    // The actor stands one unit below the slot and turns to GetRotY() around the
                    // world up axis, like spawned models do.
                    Vector3 vCharPos = this.transform.position;
                    vCharPos.y -= 1.0f;
                    act.Position = vCharPos;
                    act.transform.rotation = Quaternion.AngleAxis(GetRotY(), Vector3.up);

                    int stageID = StageSystem.GetCurrentStageID();
                    // In the lobby stage the actor's path is cleared, its lobby state machine is
                    // switched off in the stay state, social animations are stopped and navigation
                    // is turned off. _Remove3DCharacter turns navigation and social animations
                    // back on.
                    if (stageID == LOBBY_STAGE_ID)
                    {
                        if(act.navMeshAgent.enabled == true)
                        {
                            act.navGridAgent.GridAgent.pathStack.Clear();
                            act.MonoSPU_LOBBY.enabled = false;
                            act.MonoSPU_LOBBY.ChangeState(act.MonoSPU_LOBBY.spuStay, false);
                        }
                        act.MonoSPU_LOBBY.StopSocialAni = true;
                        act.navMeshAgent.enabled = false;


                        // The spin component goes on Root3DGameObject in the lobby but on the
                        // actor's own GameObject in other stages. _Remove3DCharacter looks for
                        // both when it returns the actor.
                        ARTSpinWithMouse rotateMouse
                            = act.Root3DGameObject.AddComponent<ARTSpinWithMouse>();
                        rotateMouse.target = act.transform;

                        rotateMouse.OnClick_Delegate += ClickToMoveSelectedSlot;
                    }
                    else
                    {
                        // Outside the lobby the actor is also put on the default layer and its
                        // capsule collider is turned on.
                        act.navMeshAgent.enabled = false;

                        act.gameObject.layer = (int)TsLayer.DEFAULT;
                        act.GetCapsuleCollider().enabled = true;

                        ARTSpinWithMouse rotateMouse = act.gameObject.AddComponent<ARTSpinWithMouse>();
                        rotateMouse.target = act.transform;
                        rotateMouse.OnClick_Delegate += ClickToMoveSelectedSlot;
                    }

                    // Paired with SetDefaultGrid(true) when the actor is returned.
                    act.PlayData.SetDefaultGrid(false);

                    string strAniType = ActorManager.Instance.GetCharAniType(Char_Define.eCharAnimationType.Stay1);
                    act.animator.Play(strAniType);

                    HeadLookAtController comp
                        = act.Root3DGameObject.GetComponent<HeadLookAtController>();

                    if (comp != null)
                    {
                        comp.enabled = false;
                    }



                    // Ui에서의 3D Event 처리가 필요.
                    if(_finish3DModelLoading != null)
                        _finish3DModelLoading(MySlot, _iCharKind, _lSerialNumber);
                }
                // Returns without creating _goCharacter3DModel, so a borrowed leader has no slot
                // model and _endCallback stays false.
                return;
            }

            // For a leader the player doesn't own, an empty root named after the table's charKey
            // is made and ActorPartLoad fills it. The callback zeroes the loaded root's local
            // position and then runs _FinishCharLoad.
            if(_goCharacter3DModel != null)
            {
                GameObject.Destroy(_goCharacter3DModel);
                _goCharacter3DModel = null;
            }
            _goCharacter3DModel = new GameObject(
                NrTSingleton<TableCharInfo>.Instance.Get(_iCharKind).charKey);

            ActorPartLoad partLoad = _goCharacter3DModel.AddComponent<ActorPartLoad>();
            partLoad.OnCallback += new System.Action<GameObject, object>( 
                (root, obj) => 
                {
                    root.transform.localPosition = Vector3.zero;
                    _FinishCharLoad(root);
                }
            );

            partLoad.LoadLobbyChar(_iCharKind, false, false, heroItem);
        }
        else
        {
            // Same bundle request as _LoadAsync(), but for the given kind rather than the card's
            // kind.
            string strPrefabPath = StringBuilder.StringFormat("{0}_mobile{1}.assetbundle",
                tableCharInfo.szModelpath, TsPlatform.GetPlatformfixByLeader());

            WWWItem wItem = Holder.TryGetOrCreateBundle(strPrefabPath, TsBundle.Option.defaultStackName);

            wItem.SetCallback(_CompleteDownloadCallback, null);
            wItem.SetItemType(ItemType.GAMEOBJECT);

            TsImmortal.bundleService.RequestDownloadCoroutine(wItem, DownGroup.RUNTIME, true);
        }
    }

    void _FinishCharLoad(GameObject goCharModel)
    {
        // Shared last step for both the bundle and part-load paths. goCharModel gets the
        // animation, spin component and collider changes; _goCharacter3DModel gets the name and
        // placement. They are the same object in the bundle path. The slot index is added to the
        // name, so "hero" in slot 3 becomes "hero_3".
        string strName = StringBuilder.StringFormat("{0}_{1}", _goCharacter3DModel.name, MySlot);
        _goCharacter3DModel.name = strName;

        Char_Define.eCharAnimationType playCharType = Char_Define.eCharAnimationType.Stay1;

        NrTableCharInfo tableCharInfo = null;

        // Takes the animation table from the card's kind when a card is attached, otherwise from
        // the stored kind. Stay1 is kept when there is no table or no animation info; BStay1 is
        // used only when the info lacks Stay1.
        if (_uiSoldierCard != null)
        {
            tableCharInfo = NrTSingleton<TableCharInfo>.Instance.Get(_uiSoldierCard.CharKind);
        }
        else
        {
            tableCharInfo = NrTSingleton<TableCharInfo>.Instance.Get(_iCharKind);
        }

        if (tableCharInfo != null)
        {
            if (tableCharInfo._CharAniInfo != null)
            {
                if (tableCharInfo._CharAniInfo.IsAnimation(ActorManager.Instance.GetCharAniType(playCharType)) == false)
                {
                    playCharType = Char_Define.eCharAnimationType.BStay1;
                }
            }
        }

        string strAniType = ActorManager.Instance.GetCharAniType(playCharType);

        Animator animComp = goCharModel.GetComponent<Animator>();

        if (animComp != null)
        {
            animComp.Play(strAniType, 0 , 0.0f);
        }

        // 캐릭터 클릭 시 선택 되도록.
        ARTSpinWithMouse rotateMouse = goCharModel.AddComponent<ARTSpinWithMouse>();

        // Clicking the model selects this slot through ClickToMoveSelectedSlot.
        rotateMouse.OnClick_Delegate += ClickToMoveSelectedSlot;
        // The model is placed one unit below the slot and turned to the slot's yaw from GetRotY.
        Vector3 posChar = transform.position;
        posChar.y -= 1.0f;
        _goCharacter3DModel.transform.position = posChar;
        float fRotY = GetRotY();

        _goCharacter3DModel.transform.rotation = Quaternion.Euler(new Vector3(0, fRotY, 0));

        // hit박스를 블럭형이 아닌 원통형으로 바꾼다.

        BoxCollider box = goCharModel.GetComponentInChildren<BoxCollider>();

        // The first box collider found is hidden by turning off its GameObject. The first capsule
        // collider found has its radius set to 0.5.
        if (box != null)
        {
            box.gameObject.SetActive(false);
        }

        CapsuleCollider cap = goCharModel.GetComponentInChildren<CapsuleCollider>();

        if (cap != null)
        {
            cap.radius = 0.5f;
        }

        // Light probes are turned off for character kind 9600 and on for every other kind.
        if ( _iCharKind == 9600 )
        {
            MelreLix.ShaderUtility.LightProbSetInChild(goCharModel, false);
        }
        else
        {
            MelreLix.ShaderUtility.LightProbSetInChild(goCharModel, true);
        }

        // 쉐이다 셋팅
        if (TsPlatform.IsEditor == true)
        {
            MelreLix.ShaderUtility.SetShaderSetting<Renderer>(goCharModel);
        }

        // Ui에서의 3D Event 처리가 필요.
        if(_finish3DModelLoading != null)
            _finish3DModelLoading(MySlot, _iCharKind, _lSerialNumber);

        // Set only after the finish callback has run, so that callback still reads EndCallback as
        // false.
        _endCallback = true;
    }

    /// <summary>
    /// 정해진 Position중 해당 슬롯의 회전 값 리턴.
    /// </summary>
    /// <returns></returns>
    float GetRotY()
    {
        // Returns the slot's yaw in degrees from fixed tables per room type. It starts at 180,
        // which stays for room types or slots not listed, except that scenario, tutorial and 1VS1
        // rooms use 0 for slots past 6. For example, 5VS5 slot 1 gives -175.9 and 5VS5 slot 2
        // gives 180.
        float fRotZ = 180;

        if (COMMON_Type.IsBattletypeScenario(_battleRoomType) == true ||
            _battleRoomType == eBattleRoomType.eBattleRoomType_TUTORIAL ||
            _battleRoomType == eBattleRoomType.BATTLE_ROOM_1VS1)
        {
            switch (MySlot)
            {
                case 0:
                    fRotZ = 157.06f;
                    break;
                case 1:
                    fRotZ = 176.0f;
                    break;
                case 2:
                    fRotZ = -169.2948f;
                    break;
                case 3:
                    fRotZ = -161.0f;
                    break;
                case 4:
                    fRotZ = 21.0f;
                    break;
                case 5:
                    fRotZ = 34.2f;
                    break;
                case 6:
                    fRotZ = 34.2f;
                    break;
                default:
                    fRotZ = 0.0f;
                    break;
            }
        }
        else if (_battleRoomType == eBattleRoomType.BATTLE_ROOM_SENDDAY)
        {
            switch (MySlot)
            {
                case 0:
                    fRotZ = 163.0f;
                    break;
                case 1:
                    fRotZ = 167.42f;
                    break;
                case 2:
                    fRotZ = -177.4f;
                    break;
                case 3:
                    fRotZ = -170.0f;
                    break;
                case 4:
                    fRotZ = -163.3f;
                    break;
                case 5:
                    fRotZ = -158.83f;
                    break;
                case 6:
                    fRotZ = 154.71f;
                    break;
                default:
                    break;
            }
        }
        else if (_battleRoomType == eBattleRoomType.BATTLE_ROOM_NORMAL)
        {
            // NORMAL uses the SENDDAY values moved one slot along: NORMAL slot n+1 equals SENDDAY
            // slot n, and NORMAL slot 0 takes SENDDAY slot 6's 154.71.
            switch (MySlot)
            {
                case 0:
                    fRotZ = 154.71f;
                    break;
                case 1:
                    fRotZ = 163.0f;
                    break;
                case 2:
                    fRotZ = 167.42f;
                    break;
                case 3:
                    fRotZ = -177.4f;
                    break;
                case 4:
                    fRotZ = -170.0f;
                    break;
                case 5:
                    fRotZ = -163.3f;
                    break;
                case 6:
                    fRotZ = -158.83f;
                    break;
                default:
                    break;
            }
        }else if(_battleRoomType == eBattleRoomType.BATTLE_ROOM_5VS5)
        {
            switch( MySlot )
            {
                case 0:
                    fRotZ = 172.8f;
                    break;
                case 1:
                    fRotZ = -175.9f;
                    break;
            }
        }
        return fRotZ;
    }

    private void _CompleteDownloadCallback(IDownloadedItem wItem, object obj)
    {
        // Bundle results are thrown away while the current kind is a leader.
        if (_isLeader == true)
            return;

        // When the bundle can't be accessed, nothing changes and any earlier model stays.
        // Otherwise the old model is destroyed at once before the bundle's main asset is
        // instantiated and finished.
        if (wItem.canAccessAssetBundle == true)
        {
            if (_goCharacter3DModel != null)
            {
                GameObject.DestroyImmediate(_goCharacter3DModel);
                _goCharacter3DModel = null;
            }

            _goCharacter3DModel = Instantiate(wItem.mainAsset) as GameObject;

            if (_goCharacter3DModel != null)
            {
                _FinishCharLoad(_goCharacter3DModel);
            }
            else
            {
                Debug.LogError("_root3DGameObject is null");
            }
        }

    }

    public SkinnedMeshRenderer Get3DCharacterSkinnedMeshRenderer()
    {
        // Returns the first skinned mesh renderer under the model, or null when there is no model
        // or no renderer.
        if (_goCharacter3DModel != null)
        {
            SkinnedMeshRenderer smr = _goCharacter3DModel.GetComponentInChildren<SkinnedMeshRenderer>();

            if (smr != null)
                return smr;
        }

        return null;
    }


    /// <summary>
    /// 승리모션,
    /// 모션 끝난 후 다시 기본 모션으로 변경 됨.
    /// </summary>
    /// <returns></returns>
    public float AnimationVictoryCharacter3DModelOnce()
    {
        /// 어느정도 progress가 있음. 더블 클릭에 대한 예외.
        if (m_fStartAniTime > 0.0f && m_fStartAniTime > Time.time)
            return 0.0f;

        // Returns the clip length, or 0 when refused or when there is no animation info. Victory1
        // is used, or Attack1 when the character lacks Victory1. For example, a 2.5 s clip started
        // at Time.time 10 makes every call before 12.5 return 0. The end time is set only when an
        // Animator was found.
        float fAniTime = 0.0f;
        NrTableCharInfo tableCharInfo = NrTSingleton<TableCharInfo>.Instance.Get(_iCharKind);
        
        if (tableCharInfo != null)
        {
            if (tableCharInfo._CharAniInfo == null)
                return 0.0f;

            string strState = ActorManager.Instance.GetCharAniType(Char_Define.eCharAnimationType.Victory1);
            if (tableCharInfo._CharAniInfo != null)
            {
                if (tableCharInfo._CharAniInfo.IsAnimation(strState) == false)
                {
                    strState = ActorManager.Instance.GetCharAniType(Char_Define.eCharAnimationType.Attack1);
                }
            }
            
            fAniTime = tableCharInfo._CharAniInfo.AniTime(strState);
            
            if (_goCharacter3DModel != null)
            {
                Animator animComp = _goCharacter3DModel.GetComponent<Animator>();
            
                if (animComp != null)
                {
                    animComp.Play(strState, 0, 0.0f);
                    m_fStartAniTime = Time.time + fAniTime;
                }
            }
        }

        return fAniTime;
    }

    
    /// <summary>
    /// 정자세.
    /// </summary>
    public void AnimationStayCharacter3DModelLoop()
    {
        // Picks Stay1 or BStay1 the same way _FinishCharLoad does and restarts it from 0.
        // _goCharacter3DModel is used without a null check, so a model must exist.
        Char_Define.eCharAnimationType playCharType = Char_Define.eCharAnimationType.Stay1;

        NrTableCharInfo tableCharInfo = null;

        if (_uiSoldierCard != null)
        {
            tableCharInfo = NrTSingleton<TableCharInfo>.Instance.Get(_uiSoldierCard.CharKind);
        }
        else
        {
            tableCharInfo = NrTSingleton<TableCharInfo>.Instance.Get(_iCharKind);
        }


        if (tableCharInfo != null && tableCharInfo._CharAniInfo != null)
        {
            if (tableCharInfo._CharAniInfo.IsAnimation(ActorManager.Instance.GetCharAniType(playCharType)) == false)
            {
                playCharType = Char_Define.eCharAnimationType.BStay1;
            }
        }

        string strState = ActorManager.Instance.GetCharAniType(playCharType);

        Animator animComp = _goCharacter3DModel.GetComponent<Animator>();

        if (animComp != null)
        {
            animComp.Play(strState, 0, 0.0f);
        }
    }

    /// 3D 캐릭터 클릭 이벤트 핸들.
    /// bValue가 true일 때 타겟에 델레게이트를 추가한다.
    /// false일 때 이전에 추가된 타겟의 델레게이트를 제거한다.
    public void Set3DCharactersClickDelegate(bool bValue)
    {
        // Only a spin component on _goCharacter3DModel itself is found, not one on a child or on a
        // borrowed actor. Both true branches leave ClickToMoveSelectedSlot as the only subscriber,
        // and false removes every subscriber.
        if (_goCharacter3DModel != null)
        {
            ARTSpinWithMouse rotateMouse = _goCharacter3DModel.GetComponent<ARTSpinWithMouse>();

            if (rotateMouse != null)
            {
                if (bValue == true)
                {
                    //델리게이터가 존재하지 않을 때만 추가.
                    if (rotateMouse.OnClick_Delegate == null)
                    {
                        rotateMouse.OnClick_Delegate += ClickToMoveSelectedSlot;
                    }
                    else
                    {
                        rotateMouse.OnClick_Delegate = null;
                        rotateMouse.OnClick_Delegate += ClickToMoveSelectedSlot;
                    }
                }
                else // 델리게이터가 존재할 때만 제거.
                {
                    if (rotateMouse.OnClick_Delegate != null)
                    {
                        rotateMouse.OnClick_Delegate = null;
                    }
                }
            }
        }
    }

    public void ClickToMoveSelectedSlot()
    {
        Debug.LogError("###### UIDragDropSoldierCardSurface_TeamEdit - ClickToMoveSelectedSlot ######");

        // Ignored in welcome rooms. Unlike OnClick, it does not check whether the dialog is
        // visible or whether the slot is -1.
        if (_battleRoomType == eBattleRoomType.BATTLE_ROOM_WELCOME)
            return;

        UIBattleTeamEdit uiBttleTeamEdit
            = UIFormManager.Instance.GetUIForm<UIBattleTeamEdit>("Lobby_Bat_TeamEdit_Dlg");

        if (uiBttleTeamEdit != null)
        {
            uiBttleTeamEdit.SelectSlotToClick(MySlot);
        }
    }

    void _Remove3DCharacter(bool openManagement)
    {
        // Destroys the slot model at once. If the player's leader was borrowed, the actor is
        // returned: with openManagement false it gets its saved position and rotation and the
        // saved position is cleared, so the next borrow saves afresh; with true it moves to
        // User.Instance.LobbyPosition and keeps its rotation.
        if (_goCharacter3DModel != null)
        {
            GameObject.DestroyImmediate(_goCharacter3DModel);
            _goCharacter3DModel = null;
        }

        if (_isMyChar == true)
        {
            Actor act = ActorManager.Instance.GetLeaderActor();
            if (act != null)
            {
                if (openManagement == false)
                {
                    act.Position = _vLeaderCharOriPos;
                    act.transform.rotation = Quaternion.Euler(_vLeaderCharOriRot);
                    _vLeaderCharOriPos = Vector3.zero;
                }
                else
                {
                    act.Position = User.Instance.LobbyPosition;
                }

                int stageID = StageSystem.GetCurrentStageID();
                // Lobby navigation and social animations resume only in the lobby stage. The spin
                // component on the actor's own GameObject is removed in every stage.
                if (stageID == LOBBY_STAGE_ID)
                {
                    act.navMeshAgent.enabled = true;
                    act.MonoSPU_LOBBY.StopSocialAni = false;
                    ARTSpinWithMouse rotateMouse
                        = act.Root3DGameObject.GetComponent<ARTSpinWithMouse>();
                    DestroyImmediate(rotateMouse);
                }
                ARTSpinWithMouse rotateMouse2 = act.gameObject.GetComponent<ARTSpinWithMouse>();
                DestroyImmediate(rotateMouse2);
                
                act.PlayData.SetDefaultGrid(true);
            }
            _isMyChar = false;
        }
    }

    public void RemoveBeforeCharacter()
    {
        // Full reset: the card is unmarked and detached, kind and serial are cleared, then the
        // model is removed or the leader actor is returned to its saved position.
        if (_uiSoldierCard != null)
        {
            _uiSoldierCard.SetMember(false);
            _uiSoldierCard = null;
        }
        _iCharKind = 0;
        _lSerialNumber = 0;

        _Remove3DCharacter(false);
    }

  
    public bool is3DModel()
    {
        // A spawned model counts only with a positive stored serial, which only the kind-based
        // path sets. A borrowed leader actor always counts.
        if ((_goCharacter3DModel && _lSerialNumber > 0) || _isMyChar)
        {
            return true;
        }

        return false;
    }


    public void SetHeroAttribute()
    {
        // Raises the finish callback again with the current slot, kind and serial, without loading
        // anything.
        if (_finish3DModelLoading != null)
            _finish3DModelLoading(MySlot, _iCharKind, _lSerialNumber); 
    }
}
