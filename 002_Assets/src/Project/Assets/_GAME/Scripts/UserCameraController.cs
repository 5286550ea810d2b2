/*
 * Drives one battle skill or supply-item icon: it tints the icon, shows cooldown fill and a
 * countdown, and turns a press into a skill use. Setup calls store the skill index, the item skill
 * and the sprite before any press. A press runs SkillPress, which checks pause, the focused actor,
 * charge, status effects, tutorial state and whether a skill is already running. It then resolves
 * a target point and either changes the local actor state in single battles or sends a pooled
 * request packet. _bActivePortrait and _bBattleFinish override later SetEnabled and SetActiveLine
 * calls.
 */
using System;
using UnityEngine;
using foundation;
using PROTOCOL;
using PROTOCOL.BATTLE;
using Teldetec.Framework.Stage;
using Object = UnityEngine.Object;

public class UIUserSkillIcon : MonoBehaviour
{
    [SerializeField]
    private UISprite _uiSpriteIcon;

    [SerializeField]
    private UISprite _uiSpriteIcon_Disable;

    [SerializeField]
    private UIButton _uiButtonIcon;

    [SerializeField]
    private UILabel _uiLabelCoolTime;

    [SerializeField]
    private UISprite _uiSpriteSkillType;

    [SerializeField]
    private UILabel _uiLabelSuppliesAmount;

    [SerializeField]
    public UISprite SpriteSilence;

    [SerializeField]
    private bool _bUpdateUse;
    public bool m_bUpdateUse
    {
        get { return _bUpdateUse; }
    }

    private GameObject _goLine;

    private Transform _TfSkillIcon;

    private Vector3 _vPickingPos;

    private Vector3 _v3BasePosition = Vector3.zero;

    private Vector3 _baseScale = Vector3.zero;

    public UIButton ButtonIcon
    {
        get { return _uiButtonIcon; }
    }

    private bool _bBattleFinish = false;

    bool _bIsGlobalTime = false;
    long _Time = 0;
    long _siSkillUnique = -1;
    private bool _bActivePortrait = true;
    public long m_siSkillUnique
    {
        get { return _siSkillUnique; }
    }

    MelreLix.TimesUtility.CDelayTime _cDragDelayTime = new MelreLix.TimesUtility.CDelayTime();

    int _skillIndex = -1;
    UserSkill _mySkill;
    public UserSkill MySkill { get { return _mySkill; } }

    void Awake()
    {
        _TfSkillIcon = transform;

        // The child named "icon" must exist here. Its scale at wake is the base that
        // ChangeSpriteImage restores later.
        _baseScale = _TfSkillIcon.FindChild("icon").transform.localScale;

        SetGlobalCoolTime(false);

        // Only the icon sprite gets the press hook, so presses on other children never reach
        // SkillPress.
        UIEventListener IconListener = UIEventListener.Get(_uiSpriteIcon.gameObject);
        if (IconListener != null)
        {
            IconListener.onPress += OnPressSkillIcon;
        }
    }

    void OnDestroy()
    {
        DeleteLine();
    }

    public void OnPressSkillIcon(GameObject obj, bool isPress)
    {
        if (isPress)
        {
            SkillPress(obj);
        }
        else
        {
            SkillRelease(obj);
        }
    }

    /// <summary>
    /// This only stores the index that SkillPress sends. _mySkill comes from SetMyItemSkill, and
    /// both must be set before a press, because SkillPress reads _mySkill with no null check.
    /// </summary>
    public void SetMySkill(int skillIndex)
    {
        _skillIndex = skillIndex;
    }

    public void SetMyItemSkill(Skill.eItemSkill item)
    {
        int skillIndex = User.Instance.m_UserSkillManager.GetSkillIndexByItemType(item);
        _mySkill = User.Instance.m_UserSkillManager.GetUserSkill(skillIndex);
    }

    public void SetItemAmount(long amount)
    {
        if (_uiLabelSuppliesAmount != null)
        {
            _uiLabelSuppliesAmount.text = MelreLix.StringBuilder.StringFormat("{0}", amount);
        }
    }

    /// <summary>
    /// The skill is cancelled before the flag changes. The flag is set before SetEnabled, so
    /// SetEnabled already sees the new value and greys the icon when it is deactivated.
    /// </summary>
    public void SetActivePortrait(bool bActive)
    {
        if (bActive == false)
        {
            _CancelSkill();
        }

        _bActivePortrait = bActive;

        SetEnabled(bActive);
    }

    /// <summary>
    /// This changes only the tint, not input. While the portrait is inactive the icon stays gray
    /// even when asked to enable.
    /// </summary>
    public void SetEnabled(bool bEnable)
    {
        if (_bActivePortrait == false)
        {
            bEnable = false;
        }

        if (bEnable)
        {
            _uiSpriteIcon.color = Color.white;
        }
        else
        {
                _uiSpriteIcon.color = Color.gray;
        }
    }

    public void SetSkillUnique(long siSkillUnique)
    {
        _siSkillUnique = siSkillUnique;
    }

    public void ChangeSpriteImage(string name, Teldetec.COMMON.SkillType type)
    {
        _uiSpriteIcon.spriteName = name;
        _uiSpriteIcon_Disable.spriteName = name;
        _uiButtonIcon.normalSprite = name;

        _TfSkillIcon.FindChild("icon").transform.localScale = _baseScale;
    }

    /// <summary>
    /// Only the two area target types get the "skilltype_r" marker. Every other type gets
    /// "skilltype_b". IsOneTouchSkill uses the same pair.
    /// </summary>
    public void SetSkillControllType(Teldetec.COMMON.TargetType targetType)
    {
        string SkillType = "skilltype_b";

        if (targetType == Teldetec.COMMON.TargetType.Area_Alone || targetType == Teldetec.COMMON.TargetType.Area_AllAlone)
        {
            SkillType = "skilltype_r";
        }

        if( _uiSpriteSkillType != null )
            _uiSpriteSkillType.spriteName = SkillType;
    }

    /// <summary>
    /// Does the same as ChangeSpriteImage but takes an explicit scale instead of the base scale
    /// from Awake.
    /// </summary>
    public void Setting_Sprite(string name,Vector3 size)
    {
        _uiSpriteIcon.spriteName = name;
        _uiSpriteIcon_Disable.spriteName = name;
        _uiButtonIcon.normalSprite = name;

        _TfSkillIcon.FindChild("icon").transform.localScale = size;
    }

    void SkillClick(GameObject obj)
    {
    }

    public void DeleteLine()
    {
        Object.Destroy(_goLine);
    }

    public void SetBattleFinish(bool bFinish)
    {
        // The flag is stored first, so SetActiveLine's own finish check already hides the line.
        _bBattleFinish = bFinish;
        SetActiveLine(_bBattleFinish == false );
    }

    /// <summary>
    /// The line shows only when three things hold: the fill is full (no cooldown running), a line
    /// object exists, and the battle is not finished.
    /// </summary>
    public void SetActiveLine(bool use)
    {
        if (_uiSpriteIcon.fillAmount < 1.0f)
        {
            use = false;
        }

        if( _goLine != null )
        {
            if (_bBattleFinish)
            {
                use = false;
            }
            _goLine.SetActive(use);
        }
    }

    public void SetGlobalCoolTime(bool isGlobalTime)
    {
        _bIsGlobalTime = isGlobalTime;
    }

    /// <summary>
    /// A coolRate below 1 means the cooldown is still running. During a global cooldown the fill is
    /// emptied and the countdown is hidden.
    /// </summary>
    public void SetCoolTime(float coolRate, float coolTime)
    {
        if (coolRate < 1.0f)
        {
            if (_bIsGlobalTime)
            {
                _uiSpriteIcon.fillAmount = 0;
                _uiLabelCoolTime.gameObject.SetActive(false);
            }
            else
            {
                _uiSpriteIcon.fillAmount = coolRate;

                // This is the whole seconds left, rounded up. For example, coolTime 10 and
                // coolRate 0.25 give ceil(7.5) = 8.
                long cooltime = (long)Math.Ceiling((double)(coolTime * (1 - coolRate)));
                // _Time caches the last shown value, so the label text is rebuilt only when the
                // whole-second count changes.
                if (_Time != cooltime)
                {
                    _uiLabelCoolTime.text = cooltime.ToString();
                    _Time = cooltime;
                }
                _uiLabelCoolTime.gameObject.SetActive(true);
            }
        }
        else
        {
            // A finished cooldown also ends any global cooldown, so the next SetCoolTime call
            // shows this skill's own fill again.
            SetGlobalCoolTime(false);

            _uiSpriteIcon.fillAmount = 1;
            _uiLabelCoolTime.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// This returns the fill as a rate: 0 during a global cooldown or after death, 1 when ready.
    /// </summary>
    public float GetCoolTime()
    {
         return _uiSpriteIcon.fillAmount;
    }

    public void SetLiveOrDie(bool bLife)
    {
        if (_uiSpriteIcon != null)
        {
            if (!bLife)
            {
                _uiSpriteIcon.color = Color.gray;
                _uiSpriteIcon.fillAmount = 0;
                _uiLabelCoolTime.gameObject.SetActive(false);
            }
            else
            {
                // A revive restores full fill and white tint without checking _bActivePortrait.
                _uiSpriteIcon.fillAmount = 1;
                _uiSpriteIcon.color = Color.white;
            }
        }
    }

    public bool IsOneTouchSkill()
    {
        if (_mySkill.Skill_Info.eTargetType == Teldetec.COMMON.TargetType.Area_Alone || _mySkill.Skill_Info.eTargetType == Teldetec.COMMON.TargetType.Area_AllAlone )
            return true;

        return false;
    }

    void Start()
    {
        // Starts the drag delay timer with a 0.1 interval once the component begins running.
        _cDragDelayTime.SetDotInterval(0.1f);
        _cDragDelayTime.Play();
    }

    void Update()
    {
    }

    public void Initialize(GameObject obj)
    {
        // Resets the dragging flag. SetEnabled(true) still leaves the icon gray if the portrait is
        // inactive.
        _bUpdateUse = false;
        SetEnabled(true);
    }

    public void SkillPress(GameObject obj)
    {
        // 게임이 퍼즈되면 무조건 리턴
        if (Time.timeScale == 0.0f)
        {
            return;
        }

        // Each check below ends the press silently or with a message. Their order decides which
        // message the player sees when several problems apply at once.
        Actor actor = ActorManager.Instance.GetActor(User.Instance.FocusUnique);
        if (actor == null)
        {
            return;
        }

        if (actor.PlayData.isDie() == true)
        {
            return;
        }

        // 변신중에는 무조건 못쓰게
        if (_mySkill.GetSkillType() == Teldetec.COMMON.SkillType.TRANSFORM)
        {
            return;
        }

        UIBattle_Skill_Message msgSkill = UIFormManager.Instance.GetUIForm<UIBattle_Skill_Message>("Skill_Message");

        if (!_mySkill.Skill_OnCharged)
        {
            string msg = TableText.Instance.GetTextBySystem("51");
            msgSkill.InputMessageToUnique(actor.CharUnique, msg);
            return;
        }

        // _IsProblom shows its own status message before returning true.
        if (_IsProblom())
        {
            return;
        }


        if( TutorialManager.Instance.IsActiveUI( TUTORIAL_ACTIVE.ACTIVE_BATTLE_MOVE) == false )
        {
            return;
        }


        if (_IsSkill())
        {
            return;
        }

        // This is recorded before the item check. _CancelSkill moves the icon back here.
        _v3BasePosition = transform.position;

        // 물약은 있는 경우에만 사용가능
        if (_mySkill.ItemUnique == 500003 && !User.Instance.m_UserSkillManager.IsUseUserItem())
        {
            string msg = TableText.Instance.GetTextBySystem("52");
            msgSkill.InputMessageToUnique(actor.CharUnique, msg);
            return;
        }

        long TargetUnique = 0;

        bool isTargetingJoyStick
        = ActorManager.Instance.GetUIBattle_Main.IsPressJoyStick();
        Actor Target = ActorManager.Instance.GetTargetActor(actor,isTargetingJoyStick);
        Vector3 target = actor.Position;

        // _vPickingPos first holds the actor's forward direction. It is overwritten below with the
        // final target point.
        _vPickingPos = actor.gameObject.transform.forward;

        // Ally skills and one-touch area skills keep the actor's own position as the target. Other
        // skills aim at the chosen enemy, or at a point fRange ahead when there is none.
        if (!_mySkill.IsSkillType_UseAlly() && !IsOneTouchSkill())
        {
            if (Target != null)
            {
                TargetUnique = Target.CharUnique;
                target = Target.Position;
            }
            else
            {
                //Target적 이없는 경우 전방 사거리 만큼 던져 준다 
                target = actor.Position + _vPickingPos * _mySkill.Skill_Detail.fRange;
            }
        }

        _vPickingPos = target;
        // Single battles apply the skill locally through the actor's state machine. Other rooms
        // send the request to the server.
        if (User.Instance.IsBattleSingle())
        {
            // 물약은 사용하기 전에 카운트를 뺀다.
            if (_mySkill.ItemUnique == 500003)
            {
                User.Instance.m_UserSkillManager.AddUserItemCount();
            }
            // _skillIndex is cast to short. Its default of -1 is sent unchanged if SetMySkill was
            // never called.
            actor.MonoSpuSingle.ChangeState(actor.MonoSpuSingle.spuUserSkill, (short)_skillIndex, _vPickingPos.x, _vPickingPos.y, _vPickingPos.z);
        }
        else
        {
            BS_BATTLE_USER_USE_ITEM_REQ skill_req = Core.Memory.ObjectPools.Acquire<BS_BATTLE_USER_USE_ITEM_REQ>();
            skill_req.BattleRoomUnique = User.Instance.BattleRoomUnique;
            skill_req.i64CharUnique = User.Instance.FocusUnique;
            skill_req.ItemUnique = _mySkill.ItemUnique;
            skill_req.Target_x = _vPickingPos.x;
            skill_req.Target_y = _vPickingPos.y;
            skill_req.Target_z = _vPickingPos.z;
            skill_req.TargetUnique = TargetUnique;
            skill_req._skillIndex = (short)_skillIndex;
            SendBattlePacket.GetInstance().SendObject(268435873, skill_req);
            // The request goes back to the pool right after sending, so this method keeps no
            // reference to it.
            Core.Memory.ObjectPools.Release(skill_req);
        }

        // The confirm sound plays only when a press got past every check.
        TsAudioManager.Container.RequestAudioClip("UI_COMMON", "BUTTON", "OK", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
    }

    /// <summary>
    /// Clears the skill's non-target area position. The icon moves back to its recorded position
    /// only if a drag was in progress.
    /// </summary>
    void _CancelSkill()
    {
        _mySkill.InitNonTargetAreaPos();

        if (_bUpdateUse)
        {
            transform.position = _v3BasePosition;
            _bUpdateUse = false;
        }
    }

    void SkillDrag(Vector3 position)
    {
    }

    void SkillDoubleClick(GameObject obj)
    {
    }

    public bool IsSelectSkill
    {
        get { return _IsSelectSkill; }
    }

    bool _IsSelectSkill;

    bool _IsSkill()
    {
        // While an event is active this reports no running skill, so presses are never blocked by
        // the actor's state.
        if( EventManager.Instance.IsEventActive )
            return false;

        Actor actor = ActorManager.Instance.GetActor(User.Instance.FocusUnique);
        // Single and network battles keep state in different machines, so each path checks its own
        // USERSKILL and SKILL states. A missing actor counts as busy.
        if (User.Instance.IsBattleSingle())
        {
            if (actor == null)
            {
                return true;
            }

            if (actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.USERSKILL
                || actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.SKILL)
            {
                return true;
            }
        }
        else
        {
            if (actor == null)
            {
                return true;
            }

            if (actor.MonoSPU.StateID == MonoSPU.eStateID.USERSKILL ||
                actor.MonoSPU.StateID == MonoSPU.eStateID.SKILL)
            {
                return true;
            }
        }

        return false;
    }

    bool _IsProblom()
    {
        Actor actor = ActorManager.Instance.GetActor(User.Instance.FocusUnique);
        if (actor == null)
        {
            return true;
        }

        if (actor.ProblemState == Teldetec.COMMON.StateType.NOT_USE_SKILL ||
            actor.ProblemState == Teldetec.COMMON.StateType.Silence ||
            actor.ProblemState == Teldetec.COMMON.StateType.Stun ||
            actor.ProblemState == Teldetec.COMMON.StateType.STONE)
        {
            UIBattle_Skill_Message msgSkill = UIFormManager.Instance.GetUIForm<UIBattle_Skill_Message>("Skill_Message");
            // This returns true only when the message form is found. Without it, the four states
            // fall through to the silence sprite check and may allow the skill.
            if (msgSkill != null)
            {
                string msg = "";

                if (actor.ProblemState == Teldetec.COMMON.StateType.NOT_USE_SKILL)
                {
                    msg = TableText.Instance.GetTextByNotify("301");
                }
                else if (actor.ProblemState == Teldetec.COMMON.StateType.Silence)
                {
                    msg = TableText.Instance.GetTextByNotify("307");
                }
                else if (actor.ProblemState == Teldetec.COMMON.StateType.Stun)
                {
                    msg = TableText.Instance.GetTextByNotify("308");
                }
                else if (actor.ProblemState == Teldetec.COMMON.StateType.STONE)
                {
                    msg = TableText.Instance.GetTextByNotify("309");
                }

                msgSkill.InputMessageToUnique(actor.CharUnique, msg);

                return true;
            }
        }

        // A visible silence sprite blocks the skill even when ProblemState shows no problem.
        if (SpriteSilence.isActiveAndEnabled)
        {
            return true;
        }

        return false;
    }

    public void SkillRelease(GameObject obj)
    {
    }

    // 모드가 리셋될 때 강제로 캔슬 처리 한다.
    public void ForcedSkillRelease()
    {
        _bUpdateUse = false;
    }

    public void SetItemCount()
    {
        // Only Left and Right item skills map to a slot. Any other value leaves -1, so this must
        // be called only for those two.
        int itemIndex = -1;
        if (_mySkill.ItemSkill == Skill.eItemSkill.Left)
        {
            itemIndex = (int)Skill.eItemSkill.Left;
        }
        else if (_mySkill.ItemSkill == Skill.eItemSkill.Right)
        {
            itemIndex = (int)Skill.eItemSkill.Right;
        }

        long item_amount = User.Instance.ItemInventory.GetItemNumByItemPosTypeItemUnique(Teldetec.COMMON.eITEM_POSTYPE.INVEN_NORMAL, _mySkill.ItemUnique);
        long num = 0;

        // Each call counts one more use before the remainder is computed. For example, 3 items in
        // the normal inventory and a use count that becomes 1 show 2.
        User.Instance.UserUseItem[itemIndex].i64ItemUseCount++;
        num = item_amount - User.Instance.UserUseItem[itemIndex].i64ItemUseCount;
        {
            SetItemAmount(num);

            // The remaining count is saved only for single-battle rooms.
            if (Teldetec.COMMON.COMMON_Type.IsBattleSingle(User.Instance.eRoomType))
            {
                User.Instance.SaveUserItem.SaveUseUserItemNum((Teldetec.COMMON.COMMON_Type.eUser_EquipItem_Pos)itemIndex, num);
            }
        }

        // When nothing is left, the supplies frame is flagged for this item skill and the icon
        // object is hidden.
        if (num <= 0)
        {
             ActorManager.Instance.GetUIBattle_Main.SetSuppliesSkillIconFrame(_mySkill.ItemSkill, true);

            gameObject.SetActive(false);
        }
    }
}
