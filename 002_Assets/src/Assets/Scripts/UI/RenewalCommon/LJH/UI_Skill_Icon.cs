/*
 * Drives one skill button in the battle HUD. It binds to an actor by ID, takes that actor's skill
 * by index, and keeps the icon, frame, lock, cooldown fill and countdown in step. On press it
 * checks the actor's state before starting a dash or a skill. The ID setter resolves the actor, so
 * ID must be set before SetMySkill, Initialize or any press. SetCoolTime writes the icon's fill,
 * which SetActiveLine reads to decide whether the ready ring may show. Single battles change the
 * actor's state locally; other battles send a packet instead.
 */
using Teldetec.COMMON;
using System;
using UnityEngine;
using MelreLix;
using static MelreLix.TimesUtility;
using Core.Memory;

#region [class - UISkillIcon]
public class UISkillIcon : MonoBehaviour
{
    [SerializeField] private UISprite _uiSpriteIcon = null;
    [SerializeField] private UISprite _uiSpriteIconFrame = null;
    [SerializeField] private UISprite _uiSpriteIcon_Disable = null;
    [SerializeField] private UIButton _uiButtonIcon = null;
    [SerializeField] private UILabel _uiLabelCoolTime = null;
    [SerializeField] private UILabel _uiLabelSuppliesAmount = null;
    [SerializeField] private UISprite _spLock = null;

    [SerializeField]
    public UISprite SpriteSilence;
    [SerializeField]
    private long _siID = -1;

    /// <summary>
    /// Ring effect shown while the skill is ready; filled in by _RingEffectCallback and toggled by
    /// SetActiveLine.
    /// </summary>
    private GameObject _goActive = null;
    /// <summary>
    /// Press feedback effect, created inactive in Awake and re-enabled on each normal skill press.
    /// </summary>
    private GameObject _goUseSkill = null;
    private Transform _TfSkillIcon = null;
    private Actor _act = null;
    private Vector3 _vPickingPos = Vector3.zero;
    /// <summary>
    /// Icon scale captured in Awake so that ChangeSpriteImage can undo a size set by
    /// Setting_Sprite.
    /// </summary>
    private Vector3 _baseScale = Vector3.zero;
 

    /// <summary>
    /// Once true, SetActiveLine keeps the ring hidden whatever else is requested.
    /// </summary>
    private bool _bBattleFinish = false;

    /// <summary>
    /// When true, SetCoolTime shows an empty icon with no countdown instead of the real progress;
    /// it is cleared again once cooling completes.
    /// </summary>
    private bool _bIsGlobalTime = false;

    private long _siSkillUnique = -1; //스킬 테이블 unique

    private int _skillIndex = -1;
    private Skill _mySkill = null;
    /// <summary>
    /// Last countdown value written to the label, so the label text is only rebuilt when the
    /// whole-second value changes.
    /// </summary>
    private long _Time;

    //-----------------------------------------------------
    // Get, Set
    //-----------------------------------------------------
    public UISprite uiSpriteIcon { get { return _uiSpriteIcon; } }
    public long m_siSkillUnique { get { return _siSkillUnique; } }
    public int SkillIdx { get { return _skillIndex; } }
    public Skill MySkill { get { return _mySkill; } }
    public long ID
    {
        get { return _siID; }
        // Resolves the actor at once; every later use of the owner, its skill manager and its
        // state machines goes through _act.
        set
        {
            _siID = value;
            _act = ActorManager.Instance.GetActor(ID);
        }
    }



    private CDelayTime _cDragDelayTime = new CDelayTime();


    //-----------------------------------------------------
    // 함수
    //-----------------------------------------------------
    void Awake()
    {
        _TfSkillIcon = transform;
        // Expects a child named "icon"; its scale at startup becomes the default that
        // ChangeSpriteImage restores.
        _baseScale = _TfSkillIcon.FindChild("icon").transform.localScale;

        // Starts in per-skill cooldown display mode rather than global mode.
        SetGlobalCoolTime(false); 

        SFXEffect.BaseData baseData = EffectUtility.MakeEffectBaseData(gameObject, Vector3.zero, "FX_UI_SKILLBUTTON_ACTIVE");
        // The effect arrives through the callback; _UseSkillEffectCallback parents it and stores
        // it hidden.
        EffectManager.Instance.CreateEffect(baseData, _UseSkillEffectCallback);


        UIEventListener uiEventListener = UIEventListener.Get(_uiSpriteIcon.gameObject);
        if (uiEventListener != null)
        {
            // Presses on the icon sprite reach OnPressSkillIcon, which routes press-down to
            // SkillPress.
            uiEventListener.onPress += OnPressSkillIcon;
        }
    }

    public void OnPressSkillIcon(GameObject obj, bool isPress)
    {
        if (isPress)
            SkillPress(obj);
        else
            SkillRelease(obj);

    }

    public void SetMySkill(int skillIndex, bool bUseSkill)
    {
        _skillIndex = skillIndex;
        // The index is stored first because SkillPress later passes (short)_skillIndex to the
        // skill state and the use-skill packet.
        _SetMySkillWithTargetType(skillIndex, bUseSkill);
    }

    public SkillType GetSkillType()
    {
        if (_mySkill == null)
            return SkillType.SKILLTYPE_UNKOWN;
        return _mySkill.GetSkillType();
    }

    public bool _bDashBtnClick = true;
    private void _SetMySkillWithTargetType(int skillIndex, bool bUseSkill)
    {
        // Depends on _act from the ID setter. A null result creates no ring, and GetSkillType then
        // reports the unknown type.
        _mySkill = _act.SkillMgr.GetSkillByIndex((short)skillIndex);
        if (_mySkill != null && bUseSkill == true)
        {
            // Ring colour is blue for evasion or gold-change skills, green for skills used on
            // allies, and red otherwise. The gold-change check reads the unique from
            // SetSkillUnique, so that call should come first.
            string prefabName = "FX_UI_RING_RED";
            if (_mySkill.GetSkillType() == SkillType.SKILLTYPE_EVASION
            || foundation.NrTSingleton<TableSkillTree_Info>.Instance.IsGoldChangeSkill((short)m_siSkillUnique))
            {   
                prefabName = "FX_UI_RING_BLUE";
            }
            else if (_mySkill.IsSkillType_UseAlly() == true)
            {
                prefabName = "FX_UI_RING_GREEN";
            }

            SFXEffect.BaseData baseData = EffectUtility.MakeEffectBaseData(gameObject, Vector3.zero, prefabName);
            EffectManager.Instance.CreateEffect(baseData, _RingEffectCallback);
        }
        // The lock sprite shows exactly when the skill is not usable.
        _spLock.gameObject.SetActive(!bUseSkill);
    }

    
    void _RingEffectCallback(SFXEffect sfxEffect)
    {
        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
        // Uses the same offset and unit scale as the press effect, so both line up over the icon.
        sfxEffect.transform.localPosition = new Vector3(-2.2f, 5.5f, 0);
        sfxEffect.transform.localScale = Vector3.one;
        _goActive = sfxEffect.gameObject;
    }

    void _UseSkillEffectCallback(SFXEffect sfxEffect)
    {
        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.localPosition = new Vector3(-2.2f, 5.5f, 0);
        sfxEffect.transform.localScale = Vector3.one;
        _goUseSkill = sfxEffect.gameObject;
        // Kept hidden until a normal skill press re-enables it.
        sfxEffect.SetActive(false);
    }

    public void SetItemAmount(long amount)
    {
        if (_uiLabelSuppliesAmount != null)
        {
            // Formats the count as plain text with no clamping, so zero or negative amounts are
            // shown as given.
            _uiLabelSuppliesAmount.text =  MelreLix.StringBuilder.StringFormat("{0}", amount);
        }
    }
	
	public void SetActivePortrait(bool bActive)
	{
		if (!bActive)
		{
			// Deactivating the portrait also clears any pending area target and hides the actor's
			// aim line.
			_CancelSkill();
		}
		SetEnabled(bActive);
	}
    
    public void SetEnabled(bool bEnable)
    {
        _uiSpriteIcon.gameObject.SetActive(bEnable);
        // When enabling, SetActiveLine can still keep the ring hidden, for example while cooling
        // or after death.
        SetActiveLine(bEnable);
    }
    

    public void SetSkillUnique(long siSkillUnique)
    {
        _siSkillUnique = siSkillUnique;
    }

    public long GetSkillOwnerUnique()
    {
        if (_act != null)
        {
            return _act.CharUnique;
        }

        // -1 means no actor is bound.
        return -1;
    }
	
	public void ChangeSpriteImage(string name, SkillType type)
	{
        _uiSpriteIcon.spriteName = name;
        _uiSpriteIcon_Disable.spriteName = name;
        _uiButtonIcon.normalSprite = name;

        // Resets any custom size set by Setting_Sprite.
        _TfSkillIcon.FindChild("icon").transform.localScale = _baseScale;

        if (_uiSpriteIconFrame != null)
        {
            // Evasion skills get their own frame; every other type shares the default frame.
            if (type == SkillType.SKILLTYPE_EVASION)
            {
                _uiSpriteIconFrame.spriteName = "battle_skill_evasion";
            }
            else
            {
                _uiSpriteIconFrame.spriteName = "battle_skill_frame";
            }
        }
	}

	public void SetSkillControllType(TargetType targetType)
	{
	}

    public void Setting_Sprite(string name, Vector3 size)
    {
        _uiSpriteIcon.spriteName = name;
        _uiSpriteIcon_Disable.spriteName = name;
        _uiButtonIcon.normalSprite = name;

        // Unlike ChangeSpriteImage, this leaves the frame sprite untouched and overrides the icon
        // scale.
        _TfSkillIcon.FindChild("icon").transform.localScale = size;
    }

    /////////////////////////////////////////////////////
    // UIEventListener delegate
    /////////////////////////////////////////////////////
    void SkillClick(GameObject obj)
    {

    }
    ///////////////////////////////////
    public void DeleteLine()
    {
        Destroy(_goActive);
    }

    public void SetBattleFinish(bool bFinish)
    {
        _bBattleFinish = bFinish;
        // A finished battle hides the ring. Passing false asks for the ring again, which
        // SetActiveLine may still refuse.
        SetActiveLine(!_bBattleFinish);
    }

    public void SetActiveLine(bool use)
    {
        // The requested visibility is turned off if the actor is dead, the fill is below 1 (still
        // cooling) or the battle is finished. Nothing changes until the ring effect exists.
        if (_act != null)
        {
            if (_act.PlayData.isDie() == true)
            {
                use = false;
            }
        }
        //쿨링 중이면
        if (_uiSpriteIcon.fillAmount < 1.0f)
        {
            use = false;
        }

        if (_goActive != null)
        {
            if (_bBattleFinish == true)
            {
                use = false;
            }
            _goActive.SetActive(use);
        }
    }

    public void SetGlobalCoolTime(bool isGlobal)
    {
        _bIsGlobalTime = isGlobal;
    }

    public void SetCoolTime(float coolRate, float coolTime)
    {
        // coolRate is progress from 0 to 1; any value of 1 or above counts as ready.
        if (coolRate < 1.0f)
        {
            //전역 쏠 때는 별표시로 해서 기본 0 상태
            if (_bIsGlobalTime)
            {
                _uiSpriteIcon.fillAmount = 0.0f;
                _uiLabelCoolTime.gameObject.SetActive(false);
            }
            else
            {
                _uiSpriteIcon.fillAmount = coolRate;
                // Remaining whole seconds, rounded up: coolTime 10 and coolRate 0.25 give 10 ×
                // 0.75 = 7.5, shown as 8.
                long Time = (long)Math.Ceiling(coolTime * (1f - coolRate));
                if( _Time != Time )
                {
                    _uiLabelCoolTime.text = Time.ToString();
                    _Time = Time;
                }
                _uiLabelCoolTime.gameObject.SetActive(true);
            }
            // The ring is forced off while cooling; SetActiveLine would hide it anyway because the
            // fill is below 1.
            SetActiveLine(false);
        }
        else
        {
            // Finishing a cooldown also leaves global mode, so the next cooldown shows real
            // progress unless SetGlobalCoolTime is called again.
            SetGlobalCoolTime(false);
            // The fill must reach 1 before SetActiveLine runs, or the ring would stay hidden.
            _uiSpriteIcon.fillAmount = 1.0f;
            SetActiveLine(true);
            _uiLabelCoolTime.gameObject.SetActive(false);
        }
    }

    public float GetCoolTime()
    {
        // Returns the fill, i.e. cooldown progress from 0 to 1, not a time in seconds.
        return _uiSpriteIcon.fillAmount;
    }

    public void SetLiveOrDie(bool bLife)
    {
        if (_uiSpriteIcon != null)
        {
            if (bLife == false)
            {
                _uiSpriteIcon.color = Color.gray;
                // A zero fill also keeps SetActiveLine from showing the ring until revival resets
                // the fill to 1.
                _uiSpriteIcon.fillAmount = 0f;
                _uiLabelCoolTime.gameObject.SetActive(false);
            }
            else
            {
                _uiSpriteIcon.fillAmount = 1f;
                _uiSpriteIcon.color = Color.white;
            }
        }
        // Revival restores the full fill first, so the ring can reappear here.
        SetActiveLine(bLife);
    }

    public bool IsOneTouchSkill()
    {
        // Skills aimed at every enemy or every ally need no picked target.
        if (_mySkill.Skill_Info.eTargetType == TargetType.ENEMY_ALL || _mySkill.Skill_Info.eTargetType == TargetType.ALLY_ALL)
        {
            return true;
        }
        return false;
    }

    void Start()
    {
        _cDragDelayTime.SetDotInterval(0.1f);
        _cDragDelayTime.Play();
    }

    void OnDestroy()
    {
        DeleteLine();
        // Drops the actor reference after the ring has been destroyed.
        _act = null;
    }

    public void Initialize(GameObject obj)
    {
        // Hides the aim line before the icon is re-enabled.
        if (_act.ActorController != null)
        {
            _act.ActorController.LineHide();
        }
        SetEnabled(true);
    }

    bool _IsUserSkill()
    {
        //스킬 중이면
        if (User.Instance.IsBattleSingle())
        {
            if (_act.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.USERSKILL)
            {
                return true;
            }
        }
        else
        {
            if (_act.MonoSPU.StateID == MonoSPU.eStateID.USERSKILL)
            {
                return true;
            }
        }

        return false;
    }

    bool _IsProblom()
    {
        // A press is treated as blocked while the tutorial's battle-move UI is not active.
        if (TutorialManager.Instance.IsActiveUI(TUTORIAL_ACTIVE.ACTIVE_BATTLE_MOVE) == false)
        {
            return true;
        }

        // In single battles, stun, confusion and attack-down show a table text on the actor before
        // blocking, but only if the message form exists; otherwise the check falls through to the
        // PROBLEM state.
        if (COMMON_Type.IsBattleSingle(User.Instance.eRoomType))
        {
            if (_act.ProblemState == StateType.Stun
            || _act.ProblemState == StateType.ST_CONFUSION
            || _act.ProblemState == StateType.ST_ATKDOWN)
            {
                UIBattle_Skill_Message uiSkillMessage = UIFormManager.Instance.GetUIForm<UIBattle_Skill_Message>("Skill_Message", "UI Root (2D)");
                if (uiSkillMessage != null)
                {
                    string message = string.Empty;
                    if (_act.ProblemState == StateType.Stun)
                        message = foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("301");
                    else if (_act.ProblemState == StateType.ST_CONFUSION)
                        message = foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("308");
                    else if (_act.ProblemState == StateType.ST_ATKDOWN)
                        message = foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("309");

                    uiSkillMessage.InputMessageToUnique(_act.CharUnique, message);
                    return true;
                }
            }

            if (_act.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.PROBLEM)
            {
                return true;
            }
        }
        else
        {
            // Other battle modes only look at the PROBLEM state.
            if (_act.MonoSPU.StateID == MonoSPU.eStateID.PROBLEM)
            {
                return true;
            }
        }

        return false;
    }

    public void SkillPress(GameObject obj)
    {
        // Presses are ignored while the game is paused with a zero time scale.
        if (Time.timeScale == 0f)
            return;

        if (_act == null)
        {
            return;
        }

        if (_act.PlayData.isDie())
            return;


        // The message form is fetched once and reused by every rejection below.
        UIBattle_Skill_Message ui = UIFormManager.Instance.GetUIForm<UIBattle_Skill_Message>("Skill_Message", "UI Root (2D)");


        //스킬 중이면
        if (_IsUserSkill())
        {
            string message = foundation.NrTSingleton<TableText>.Instance.GetTextBySystem("51");
            ui.InputMessageToUnique(_act.CharUnique, message);
            return;
        }

        //잠긴 스킬
        if (MySkill.Skill_Index != eSKILL_INDEX.SKILL_INDEX_EVASION && MySkill.Skill_Index != eSKILL_INDEX.SKILL_INDEX_DECOY)
        {
            var BattleUnlock = foundation.NrTSingleton<TableBattle_Skill_Unlock>.Instance.GetBattleSkillUnlock(_act.PlayData.Kind);
            if (BattleUnlock != null)
            {
                if (!BattleUnlock.IsUseSkillIndexByGrade((sbyte)_act.PlayData.GRADE, (sbyte)MySkill.Skill_Index))
                {
                    return;
                }
            }
        }

        //거민거나 ATB 부족이면
        if (_act.IsConditionAtb(2L) == false && _mySkill.Skill_OnCharged == false)
        {
            ui.InputMessageToUnique(_act.CharUnique, eRESULT.PREPARING_SKILL_REFILL);
            return;
        }

        //회피
        if (_mySkill.GetSkillType() == SkillType.SKILLTYPE_EVASION)
        {
            //상태 이상
            if (_IsProblom())
            {
                // Blocked presses show this result message, except under stun or full blind.
                if (_act.ProblemState != StateType.Stun)
                {
                    if (_act.ProblemState != StateType.ST_BLIND_WHOLE)
                    {
                        ui.InputMessageToUnique(_act.CharUnique, eRESULT.IS_STUN_SKILL_FUCK);
                    }
                }
                return;
            }

            //어둠 상태 이상
            if (_act.ProblemState == StateType.ST_BLIND_WHOLE)
            {
                string message = foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("307");
                ui.InputMessageToUnique(_act.CharUnique, message);
                return;
            }

            //소환 대기 이펙트 재생중이면
            if (GroupCenter.Instance.IsUsingSkill(_act))
            {
                string message = foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("107");
                ui.InputMessageToUnique(_act.CharUnique, message);
                return;
            }

            // Public flag set on every dash attempt that gets past the checks above.
            _bDashBtnClick = true;

            //스파 회피 Event 중복 체크
            if (User.Instance.IsBattleSingle())
            {
                if (_act.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.DASH)
                {
                    //BattleSingle인 경우 전송할 Event가 계속 있길래 추가했습니다.
                    return;
                }
            }
            else
            {
                if (_act.MonoSPU.StateID == MonoSPU.eStateID.DASH)
                {
                    return;
                }
            }

            //댓쉬
            Vector3 datshPoint = ActorManager.Instance.GetUIBattle_Main.GetDirectionByJoyStick();

            if (datshPoint == Vector3.zero)
            {
                datshPoint = _act.gameObject.transform.forward;
                datshPoint.y = 0.0f;
                datshPoint.Normalize();
            }

            //룸에 전달
            if (User.Instance.IsBattlePVP() || User.Instance.IsBattlePVP_Practice())
            {
                PROTOCOL.BATTLE.BS_PVP_BATTLE_USE_DASH_REQ send = ObjectPools.Acquire<PROTOCOL.BATTLE.BS_PVP_BATTLE_USE_DASH_REQ>();
                send.Battleunique = User.Instance.BattleRoomUnique;
                send.CharUnique = _act.CharUnique;
                send.x = datshPoint.x;
                send.y = datshPoint.y;
                send.z = datshPoint.z;
                PROTOCOL.SendBattlePacket.GetInstance().SendObject(_packetIndex: (int)PROTOCOL.BATTLE.ID.eBATTLE_PACKET_ID.BS_PVP_BATTLE_USE_DASH_REQ, _packet: send);
                ObjectPools.Release(send);
            }
            else if (!User.Instance.IsBattleSingle())
            {
                PROTOCOL.BATTLE.BS_BATTLE_USE_DASH_REQ send = ObjectPools.Acquire<PROTOCOL.BATTLE.BS_BATTLE_USE_DASH_REQ>();
                send.Battleunique = User.Instance.BattleRoomUnique;
                send.CharUnique = _act.CharUnique;
                send.x = datshPoint.x;
                send.y = datshPoint.y;
                send.z = datshPoint.z;
                PROTOCOL.SendBattlePacket.GetInstance().SendObject(_packetIndex: (int)PROTOCOL.BATTLE.ID.eBATTLE_PACKET_ID.BS_BATTLE_USE_DASH_REQ, _packet: send);
                ObjectPools.Release(send);
            }

            Vector3 position = new Vector3(datshPoint.x, datshPoint.y, datshPoint.z);
            // Target point is direction × the dash distance constant, offset from the actor and
            // kept at its height. For example, direction (1,0,0), distance 5 and actor at (2,0,3)
            // give (7,0,3).
            position *= foundation.NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo(eBattleConstantType.ACTIVE_DASH_DISTANCE).Value;
            position = _act.Position + position;
            position.y = _act.Position.y;

            Char_Define.eCharAnimationType skillAni = _mySkill.GetSkillAnimation();
            // Caution : 경로를 최적화 합니다.
            if (_act.navGridAgent != null)
            {
                // The nav grid may adjust the end point, and its EndPnt replaces the target.
                _act.navGridAgent.GridAgent.AdjustEndPosition_Dash(position);
                position = _act.navGridAgent.GridAgent.EndPnt;
            }

            {
                // Only single battles move the actor here; networked dashes go through the sent
                // packet.
                if (COMMON_Type.IsBattleSingle(User.Instance.eRoomType))
                {
                    _act.MonoSpuSingle.ChangeState(_act.MonoSpuSingle.spuDash, skillAni, position);
                }
            }
        }
        //일반 스킬
        else
        {
            //상태 이상
            if (_IsProblom())
            {
                return;
            }

            if (_goUseSkill)
            {
                _goUseSkill.SetActive(false);
                // Turning it off and on re-enables the press effect from an inactive state on
                // every press.
                _goUseSkill.SetActive(true);
            }

            //이미 준비되어 있는 상태이면
            if (_mySkill.Skill_OnCharged)
            {
                return;
            }

            {
                //스킬 중이면
                if (GroupCenter.Instance.IsUsingSkill(_act))
                {
                    string message = foundation.NrTSingleton<TableText>.Instance.GetTextByNotify("264");
                    ui.InputMessageToUnique(_act.CharUnique, message);
                    return;
                }

                // Whether the joystick is held is passed to target selection.
                bool bDown = ActorManager.Instance.GetUIBattle_Main.IsPressJoyStick();

                Actor TargetActor = ActorManager.Instance.GetTargetActor(_act, bDown);

                // The default pick point is the actor's own position, which is kept for ally and
                // all-target skills.
                Vector3 pickPos = _act.Position;
                _vPickingPos = _act.gameObject.transform.forward.normalized;

                long targetCharUnique = 0;
                if (!_mySkill.IsSkillType_UseAlly()
                && !IsOneTouchSkill())
                {
                    if (TargetActor != null)
                    {
                        targetCharUnique = TargetActor.CharUnique;
                        bool range = _act.PlayData.CharInfo.IsCloseRange();
                        // With a target, the pick point is a near point on that target, chosen by
                        // the actor's close-range flag and its stored point index. Without a
                        // target, it is a point straight ahead at the skill's range.
                        pickPos = TargetActor.GetNearTargetPoint(_act.Position, range, ref _act.TargetPointIndex);
                    }
                    else
                    {
                        pickPos = _act.Position + _vPickingPos * _mySkill.Skill_Detail.fRange;
                    }
                }
                _vPickingPos = pickPos;

                if (User.Instance.IsBattleSingle())
                {
                    //멀리 있으면 다가가서 스킬 사용
                    Vector3 distance = pickPos - _act.Position;
                    // Compares squared distances: a target 6 units away with range 5 gives 36 >
                    // 25, so the actor walks into range first.
                    if (_mySkill.Skill_Info.IsCheckRange() && distance.sqrMagnitude > _mySkill.Skill_Detail.fRange * _mySkill.Skill_Detail.fRange)
                    {
                        _act.MonoSpuSingle.ChangeState(_act.MonoSpuSingle.spuMoveSkill, _mySkill.MyListIndex, pickPos);
                    }
                    //스킬 사용
                    else
                    {
                        _act.MonoSpuSingle.ChangeState(_act.MonoSpuSingle.spuSkill, (short)_skillIndex, pickPos.x, pickPos.y, pickPos.z);
                    }
                }
                else
                {
                    // Networked use sends the flattened facing direction and the target unique.
                    // The unique stays 0 for ally or all-target skills, or when no target is
                    // found.
                    Vector3 angle = _act.transform.forward;
                    angle.y = 0f;
                    angle.Normalize();

                    EPUEventUseSkill send = ObjectPools.Acquire<EPUEventUseSkill>();
                    send.Set(_act.CharUnique, targetCharUnique, (short)_skillIndex, angle.x, angle.y, angle.z);
                    send.SendPacket();
                }




            }

        }



        // The sound plays only for presses that get past every early return.
        if (_mySkill.GetSkillType() == SkillType.SKILLTYPE_EVASION)
        {
            TsAudioManager.Container.RequestAudioClip("UI_SFX", "BATTLE", "DASH", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
        }
        else
        {
            TsAudioManager.Container.RequestAudioClip("UI_COMMON", "BUTTON", "OK", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
        }
    }

    void _CancelSkill()
    {
        // Clears the pending area target and hides the aim line.
        _mySkill.InitNonTargetAreaPos();
        if (_act.ActorController != null)
        {
            _act.ActorController.LineHide();
        }
    }

    void SkillDrag(Vector3 position)
    {
    }

    void SkillDoubleClick(GameObject obj)
    {
    }

    public void SkillRelease(GameObject obj)
    {
    }
    void SetItemCount()
    {
        int nSlot = 0;
        if (_mySkill.ItemSkill == Skill.eItemSkill.Left)
        {
            nSlot = 0;
        }
        else if (_mySkill.ItemSkill == Skill.eItemSkill.Right)
        {
            nSlot = 1;
        }

        long UseCount = 0;
        User.Instance.UserUseItem[nSlot].i64ItemUseCount++;
        UseCount = User.Instance.UserUseItem[nSlot].Item.i64ItemNum - User.Instance.UserUseItem[nSlot].i64ItemUseCount;
        SetItemAmount(UseCount);
        if (UseCount <= 0)
        {
            gameObject.SetActive(false);
        }
    }

    public void SetSkillEnable(bool bEnable)
    {
        _uiSpriteIcon.gameObject.SetActive(bEnable);

        // The ring follows the enable state directly, without SetActiveLine's checks.
        if (_goActive != null)
            NGUITools.SetActive(_goActive, bEnable);

        // Clears any stale countdown text when the skill is toggled.
        _uiLabelCoolTime.text = string.Empty;
        _uiLabelCoolTime.gameObject.SetActive(bEnable);
    }

    public void SetSkillEffectEnable(bool bEnable)
    {
        // Toggles only the ring, leaving the icon and label unchanged.
        if (_goActive != null)
            NGUITools.SetActive(_goActive, bEnable);
    }
}

#endregion [UISkillIcon]
