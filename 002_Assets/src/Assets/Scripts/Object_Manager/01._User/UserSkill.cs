/// <summary>
/// Runs one of the local player's battle skills on the client: SetAbillity loads the skill's table
/// rows by skill unique and grade, and nearly every other method reads those rows, so it has to
/// succeed first. A cooldown runs from StartTime over _fCoolTime; Charge advances it when called
/// and mirrors it on the UI icon. Use stores the target point and arms one of two delay timers, and
/// Update fires _AfterSkill or _InstantlySkill when that timer expires. Those methods fill
/// _targetActorLists through the TargetCollect methods and then apply effects, damage, heals,
/// buffs, provocation or revival to each entry. Grid projectors, ground effects and enemy outlines
/// preview the area, and Clear destroys the created objects and resets the state.
/// </summary>
public class UserSkill
{
    /// <summary>
    /// Table rows set by SetAbillity. The info row gives the skill, target and projector types. The
    /// detail row gives grade-specific numbers such as range, area, cooldown and damage. The code
    /// row gives effect keys and state changes, and the position row gives raid draw points.
    /// </summary>
    private NrTableBattle_Skill_Info      _battle_skill_info;
    private NrTableBattle_Skill_Detail    _battle_skill_detail;
    private NrTableBattle_Skill_Code      _battle_skill_code;
    private NrTableBattle_Skill_Position  _battle_skill_position;

    /// <summary>
    /// Set by CreateIcon_Supplies from the slot number: 0 gives Left, 1 gives Right and any other
    /// number gives None.
    /// </summary>
    public Skill.eItemSkill ItemSkill;
    /// <summary>
    /// Copied from the item in CreateIcon_Supplies and reset to 0 by Clear.
    /// </summary>
    public int ItemUnique;

    /// <summary>
    /// Material picked by _SetMaterial for the projector type. _SetProjector assigns it,
    /// RevertProjector restores it after SetChangeArea, and DrawNonTargetArea sets its color.
    /// </summary>
    private UnityEngine.Material _matbase;

    /// <summary>
    /// Null until _SetProjector runs and null again after Clear; DrawNonTargetArea returns early
    /// while it is null, while RevertProjector and SetChangeArea use it without a check.
    /// </summary>
    private UnityEngine.Projector _projector;                                   // 타겟 위치를 표시하기 위한 Projector
    /// <summary>
    /// Created by CreateIcon_Supplies; callers check it for null because a skill can exist without
    /// an icon.
    /// </summary>
    public UIUserSkillIcon _uiIcon;                                             // 스킬 아이콘


    #region 인스펙터로부터 받아온 정보
    /// <summary>
    /// These return null until SetAbillity has loaded the matching row.
    /// </summary>
    public NrTableBattle_Skill_Info     Skill_Info { get { return _battle_skill_info; } }
    public NrTableBattle_Skill_Detail   Skill_Detail { get { return _battle_skill_detail; } }
    public NrTableBattle_Skill_Code     Skill_Code { get { return _battle_skill_code; } }
    public UnityEngine.Projector Projector { get { return _projector; } }
    #endregion

    [UnityEngine.SerializeField]
    private long _siSkillUnique = 0;        // 스킬 Unique 넘버
    public long Skill_Unique { get { return _siSkillUnique; } }
    /// <summary>
    /// Reads the detail row's grade, so it needs a successful SetAbillity; the damage, aggro and
    /// revival formulas use it as the level.
    /// </summary>
    public int Skill_Level { get { return _battle_skill_detail.siGrade; } }

    /// <summary>
    /// Backed by _vColliderPostion, which InitNonTargetAreaPos resets to zero together with the
    /// area projector.
    /// </summary>
    public UnityEngine.Vector3 Skill_Position { get { return _vColliderPostion; } set { _vColliderPostion = value; } }
    /// <summary>
    /// Realtime, in seconds since startup, at which the current cooldown began; Charge measures
    /// elapsed time from it.
    /// </summary>
    public float StartTime { get { return _StartTime; } set { _StartTime = value; } }
    public bool Skill_OnCharged { get { return _bOnCharged; } set { _bOnCharged = value; } }

    /// <summary>
    /// Set true by ApplyEffect once it gets past its early returns for a missing effect key or
    /// focused actor.
    /// </summary>
    public bool CheckSkillUse { get; set; }

    /// <summary>
    /// Loaded from the same path as _matbase; SetChangeArea puts it on the projector.
    /// </summary>
    private UnityEngine.Material _matAfterSkill;
    private UnityEngine.Material _matbase_range;
    private UnityEngine.Projector _projector_range;
    /// <summary>
    /// The range projector and its material exist only for projector types that _SetRangeProjector
    /// does not skip (the circle types); otherwise these stay null.
    /// </summary>
    private UnityEngine.GameObject _goRangeArea;            // 스킬 유효 범위

    /// <summary>
    /// Divisor in Charge. With 0 and any positive elapsed time, the ratio is infinite and counts as
    /// charged. It comes from the detail row's fCoolTime or from an override in
    /// InitCoolTimeExceptUseSkill.
    /// </summary>
    private float _fCoolTime;                               // 수치 등에 의해 변경될 수 있는 가장 적용되는 값.
    private float _StartTime;
    /// <summary>
    /// Fraction of the cooldown elapsed, e.g. 3 s into a 10 s cooldown gives 0.3; a value of 1 or
    /// more marks the skill charged.
    /// </summary>
    private float _ChargeTime;
    [UnityEngine.SerializeField]
    private bool _bOnCharged;

    // 스킬 명중
    private MelreLix.TimesUtility.CDelayTime _cSkillHitTIme = new MelreLix.TimesUtility.CDelayTime();
    // 스킬 애니메이션 종료
    private bool bAfterHit;
    /// <summary>
    /// bAfterHit and bSkillAniEnd are set by _AfterToUse and _InstantlyToUse. Update clears them
    /// when the matching timer expires, so each Use triggers its skill body once.
    /// </summary>
    private bool bSkillAniEnd;
    /// <summary>
    /// Timer armed by _InstantlyToUse with the character's hit time and checked by Update.
    /// </summary>
    private MelreLix.TimesUtility.CDelayTime _cSkillAniTIme = new MelreLix.TimesUtility.CDelayTime();

    /// <summary>
    /// Written by Use and read later by the timer-driven methods, which receive no position of
    /// their own.
    /// </summary>
    private UnityEngine.Vector3 _skillUsePos;               // 스킬 사용 시 위치 보관 용도
    // Target 배열
    private System.Collections.Generic.List<long> _targetActorLists = new System.Collections.Generic.List<long>();

    // 광역 스킬
    private UnityEngine.GameObject _goNonTargetArea;            // 스킬 유효 범위
    /// <summary>
    /// Only released by Clear within this class.
    /// </summary>
    public UIPortrait_Skill _uiPortraitSkill;                   // 스킬 사용에 대한 아이콘

    public UnityEngine.Vector3 _projector_Rotation_Center = UnityEngine.Vector3.zero;
    public UnityEngine.Vector3 PreDrawPos; // 앞 사거리 그림
    public float fInterval; //스킬 이펙트 범위 조절에 따른 간격
  
    public float _projector_Start_Angle;
    public float _projector_End_Angle;
    public float _projector_Angle_IncreaseValue;
    public float _projector_Radius;
    /// <summary>
    /// Backing field for Skill_Position.
    /// </summary>
    private UnityEngine.Vector3 _vColliderPostion;

    /// <summary>
    /// Outline width passed to every SetOutline call here, both when turning outlines on and off.
    /// </summary>
    private float _OutLineAmount = 0.002f;

    /// <summary>
    /// Instantiates the grid projector prefab, parks it at the world origin under the grid group
    /// and gives it _matbase, so _SetMaterial must run before it. The origin is the hidden
    /// position: IsAppearTargetArea reports no area while the object stays there.
    /// </summary>
    void _SetProjector()
    {
        _goNonTargetArea = MelreLix.ResourcesUtility.CreatePrefab("Mobile/Prefabs/Projector/Grid Projector", false);
        _goNonTargetArea.transform.position = UnityEngine.Vector3.zero;
        // The skill unique makes the object name distinct, e.g. unique 1001 yields "Grid
        // Projector_UserSKill : 1001".
        _goNonTargetArea.name = MelreLix.StringBuilder.StringFormat("Grid Projector_UserSKill : {0}", Skill_Unique);
        _goNonTargetArea.transform.parent = GridGroup.Instance.GridGroupObj.transform;        
        _projector = _goNonTargetArea.GetComponent<UnityEngine.Projector>();
        _projector.material = _matbase;
    }

    /// <summary>
    /// Creates a second projector only for circle-style types. It shows the reach of the skill
    /// rather than the area hit.
    /// </summary>
    void _SetRangeProjector()
    {
        // ProjectorType이 선형, 부채꼴, 대시 스킬일 경우 스킬범위 Projector 생성하지 않는다.
        if(Teldetec.COMMON.ProjectorType.LINE == _battle_skill_info.eProjectorType ||
           Teldetec.COMMON.ProjectorType.LINE2 == _battle_skill_info.eProjectorType ||
           Teldetec.COMMON.ProjectorType.SECTOR == _battle_skill_info.eProjectorType ||
           Teldetec.COMMON.ProjectorType.SECTOR2 == _battle_skill_info.eProjectorType ||
           Teldetec.COMMON.ProjectorType.SECTOR3 == _battle_skill_info.eProjectorType ||
           Teldetec.COMMON.ProjectorType.DASH == _battle_skill_info.eProjectorType)
            return;

        // Also parked at the origin until something moves it; InitNonTargetAreaPos returns it
        // there.
        _goRangeArea = MelreLix.ResourcesUtility.CreatePrefab("Mobile/Prefabs/Projector/Grid Projector", false);
        _goRangeArea.transform.position = UnityEngine.Vector3.zero;
        _goRangeArea.name = MelreLix.StringBuilder.StringFormat("Range Projector_UserSKill : {0}", Skill_Unique);
        _goRangeArea.transform.parent = GridGroup.Instance.GridGroupObj.transform;
        _projector_range = _goRangeArea.GetComponent<UnityEngine.Projector>();
        _matbase_range = Teldetec.Memory.ResourceCache.LoadFromResources("Mobile/Prefabs/Projector/Materials/Grid Material CIRCLE_Range") as UnityEngine.Material;
        _projector_range.material = _matbase_range;
        // A Unity Projector's orthographicSize is half the projected height, so the drawn circle
        // extends fRange from its center on each side.
        _projector_range.orthographicSize = _battle_skill_detail.fRange;
    }

    /// <summary>
    /// Maps the projector type to a material path under the projector materials folder; types
    /// without a case leave strMaterialPath null.
    /// </summary>
    void _SetMaterial()
    {
        string strMaterialPath = null;
        switch (_battle_skill_info.eProjectorType)
        {
            case Teldetec.COMMON.ProjectorType.CIRCLE_A:
                strMaterialPath = "Mobile/Prefabs/Projector/Materials/Grid Material CIRCLE_A";
                break;
            case Teldetec.COMMON.ProjectorType.CIRCLE_H:
                strMaterialPath = "Mobile/Prefabs/Projector/Materials/Grid Material CIRCLE_H";
                break;
            case Teldetec.COMMON.ProjectorType.CIRCLE_M:
                strMaterialPath = "Mobile/Prefabs/Projector/Materials/Grid Material CIRCLE_M";
                break;
            case Teldetec.COMMON.ProjectorType.LINE:
                strMaterialPath = "Mobile/Prefabs/Projector/Materials/Grid Material Line";
                break;
            case Teldetec.COMMON.ProjectorType.LINE2:
                strMaterialPath = "Mobile/Prefabs/Projector/Materials/Grid Material Line2";
                break;
            case Teldetec.COMMON.ProjectorType.SECTOR:
                strMaterialPath = "Mobile/Prefabs/Projector/Materials/Grid Material Sector";
                break;
            case Teldetec.COMMON.ProjectorType.SECTOR2:
                strMaterialPath = "Mobile/Prefabs/Projector/Materials/Grid Material Sector2";
                break;
            case Teldetec.COMMON.ProjectorType.SECTOR3:
                strMaterialPath = "Mobile/Prefabs/Projector/Materials/Grid Material Sector3";
                break;
            case Teldetec.COMMON.ProjectorType.DASH:
                strMaterialPath = "Mobile/Prefabs/Projector/Materials/Grid Material DASH";
                break;
        }
        // Both materials come from the same path; SetChangeArea and RevertProjector switch the
        // projector between these two fields.
        _matbase = Teldetec.Memory.ResourceCache.LoadFromResources(strMaterialPath) as UnityEngine.Material;
        _matAfterSkill = Teldetec.Memory.ResourceCache.LoadFromResources(strMaterialPath) as UnityEngine.Material;
    }

    /// <summary>
    /// Loads the rows in a fixed order and returns false at the first one missing. The code row is
    /// keyed by a field of the info row, so info must come first. _siSkillUnique is stored even
    /// when a later lookup fails. On success, the cooldown restarts now and the skill is not
    /// charged.
    /// </summary>
    public bool SetAbillity(long skillUnique, int grade)
    {
        _siSkillUnique = skillUnique;
        if (_siSkillUnique == 0)
            return false;

        _battle_skill_info = foundation.NrTSingleton<TableBattle_Skill_Info>.Instance.Get(skillUnique);
        if (_battle_skill_info == null) return false;

        _battle_skill_code = foundation.NrTSingleton<TableBattle_Skill_Code>.Instance.Get(_battle_skill_info.siBattleSkillCodeUnique);
        if (_battle_skill_code == null) return false;

        _battle_skill_detail = foundation.NrTSingleton<TableBattle_Skill_Detail>.Instance.Get(skillUnique, grade);
        if (_battle_skill_detail == null) return false;

        _battle_skill_position = foundation.NrTSingleton<TableBattle_Skill_Position>.Instance.Get(skillUnique, grade);
        if (_battle_skill_position == null) return false;

        // Starts a fresh cooldown; unless CoolTimeCharge is called afterwards, the icon fills over
        // fCoolTime seconds.
        _bOnCharged = false;
        _StartTime = UnityEngine.Time.realtimeSinceStartup;

        return true;
    }

    /// <summary>
    /// Releases the preview objects, UI references and target list, and resets cooldown and item
    /// data. The table rows are kept, so the getters still return the old rows until SetAbillity
    /// runs again.
    /// </summary>
    public void Clear()
    {
        _matbase_range = null;
        _projector_range = null;

        if (_goRangeArea != null)
        {
            // Nulling the field after destroying the object lets the null checks elsewhere skip
            // the preview from then on.
            UnityEngine.Object.DestroyObject(_goRangeArea);
            _goRangeArea = null;
        }
        if (_goNonTargetArea != null)
        {
            UnityEngine.Object.DestroyObject(_goNonTargetArea);
            _goNonTargetArea = null;
        }
        _matbase = null;
        _matAfterSkill = null;
        _projector = null;
        _uiIcon = null;
        _uiPortraitSkill = null;
        _targetActorLists.Clear();

        // After this, Skill_Unique reads -1 until SetAbillity stores a new unique.
        _siSkillUnique = -1;
        _fCoolTime = 0f;
        ItemUnique = 0;
        _bOnCharged = false;
        // Resets the drain target so the next buff pass takes its first target again.
        Buff_DrainTargetUnique = 0;
    }

    /// <summary>
    /// Binds this skill to a supplies slot and builds its icon on the battle main UI form. It
    /// returns false if no icon is created. It reads the info and detail rows, so SetAbillity must
    /// have succeeded. It ends with CoolTimeCharge, so the item skill starts ready.
    /// </summary>
    public bool CreateIcon_Supplies(int number, Teldetec.COMMON.ITEM item)
    {
        switch (number)
        {
            case 0:
                this.ItemSkill = Skill.eItemSkill.Left;
                break;
            case 1:
                this.ItemSkill = Skill.eItemSkill.Right;
                break;
            default:
                this.ItemSkill = Skill.eItemSkill.None;
                break;
        }
        this.ItemUnique = item.i32ItemUnique;
        _uiIcon = UIFormManager.Instance.GetUIForm<UIBattle_Main>("Battle_Main", "UI Root (2D)", TsLoadRequest.LoadType.None).CreateSuppliesSkillIcon(ItemSkill);
        
        if (null == _uiIcon)
        {
            return false;
        }
        _uiIcon.ChangeSpriteImage(_battle_skill_info.strSkillIconName, _battle_skill_info.eSkillType);
        _uiIcon.SetSkillControllType(_battle_skill_info.eTargetType);
        // Starts the display at 0 of fCoolTime; the CoolTimeCharge call at the end then sets it to
        // full.
        _uiIcon.SetCoolTime(0.0f, _battle_skill_detail.fCoolTime);
        _uiIcon.transform.localPosition = UnityEngine.Vector3.zero;
        _uiIcon.transform.localScale = UnityEngine.Vector3.one;

        _uiIcon.SetSkillUnique(_siSkillUnique);
        _uiIcon.name = MelreLix.StringBuilder.StringFormat("SuppliesIcon {0}", ItemSkill);
        _uiIcon.SetMyItemSkill(ItemSkill);
        _uiIcon.SetActiveLine(false);

        _uiIcon.SetMySkill(number);
        _uiIcon.SetItemAmount(item.i64ItemNum);

        _fCoolTime = _battle_skill_detail.fCoolTime;
        // Arms the projector timer with fGrid_ApplyTime; Charge watches it and clears the area
        // preview when it expires.
        _cProjectorDrawTime.Set(_battle_skill_detail.fGrid_ApplyTime);

        CoolTimeCharge();
        return true;
    }

    /// <summary>
    /// Meant to be called repeatedly. It first ends an expired area preview, then advances the
    /// cooldown ratio. It updates the icon only when the icon exists and the focused actor is
    /// alive.
    /// </summary>
    public void Charge()
    {
        if(_cProjectorDrawTime.CheckTime())
        {
            // Stopping the timer right after the reset makes this branch run once per armed timer.
            InitNonTargetAreaPos();
            _cProjectorDrawTime.Stop();
        }

        if (_bOnCharged)
            return;

        // Example: StartTime 100, now 104, cooldown 8 gives 0.5; at 108 the ratio reaches 1.0 and
        // the skill becomes charged.
        _ChargeTime = (UnityEngine.Time.realtimeSinceStartup - _StartTime) / _fCoolTime;
        if (1.0f <= _ChargeTime)
            _bOnCharged = true;

        // The charged flag is set above before these checks. If the icon is missing or the actor
        // is dead on that call, later calls return at the charged check without touching the icon.
        if (_uiIcon == null)
            return;

        Actor actor = ActorManager.Instance.GetActor(User.Instance.FocusUnique);
        if (actor == null)
            return;

        if (actor.PlayData.isDie())
            return;

        _uiIcon.SetCoolTime(_ChargeTime, _fCoolTime);
        // The icon's own stored value decides when the ready outline and input are enabled.
        if (_uiIcon.GetCoolTime() >= 1.0f)
        {
            if (_uiIcon != null)
                _uiIcon.SetActiveLine(true);

            _uiIcon.SetEnabled(true);
        }
    }

    /// <summary>
    /// Ally-type skills draw from the user's own ally list and all others from the enemy list for
    /// that ally type; every collector and the outline code use this choice.
    /// </summary>
    System.Collections.Generic.List<Actor> _GetTargetActorList()
    {
        if (IsSkillType_UseAlly())
        {
            // 아군
            return ActorManager.Instance.GetActorList(User.Instance.MyAllyType);
        }
        else
        {
            // 적군
            return ActorManager.Instance.GetEnemyActorList(User.Instance.MyAllyType);
        }
    }

    /// <summary>
    /// Spawns the ground grid effect at v and refreshes enemy outlines. It does nothing if the
    /// projector or area object is missing or the code row's GridEffect is "NONE".
    /// </summary>
    public void DrawNonTargetArea(UnityEngine.Vector3 v)
    {
        if (_projector == null) return;
        if (_goNonTargetArea == null) return;

        if (_battle_skill_code.GridEffect == "NONE")
            return;

        UnityEngine.Vector3 pos = v;
        // The effect sits 0.1 above the given point on the y axis.
        pos.y += 0.1f;
        // 이펙트 유지시간
        SFXEffect.BaseData baseData = EffectUtility.MakeEffectBaseData(pos, _battle_skill_detail.fGrid_ApplyTime + 0.2f, _battle_skill_code.GridEffect);
 
        // GridCallback runs for the created effect and applies the detail row's grid size.
        SFXEffect grid = EffectManager.Instance.CreateEffect(baseData, GridCallback);
        if(grid != null && grid.Animator != null)
            grid.Animator.speed = 1.0f / _battle_skill_detail.fGrid_ApplyTime;
                
        if (_matbase != null)
            _matbase.color = _GetMatColor();

        _ComeUnderRange(v);
    }

    /// <summary>
    /// Places the effect under its parent, or under the effect group when no parent is set. It
    /// treats zero rotation or forward as unset, scales it if the effect info scale differs from 1,
    /// and finally sizes the "fx_scale_dummy" child to vGrid_Size.
    /// </summary>
    void GridCallback(SFXEffect sfxEffect)
    {
        if (sfxEffect.baseData.ParentGameObject == null)
            sfxEffect.baseData.ParentGameObject = EffectManager.Instance.EffectGroup;

        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.position = sfxEffect.baseData.Position;
        if (sfxEffect.baseData.Rotation != UnityEngine.Vector3.zero)
            sfxEffect.transform.rotation = UnityEngine.Quaternion.Euler(sfxEffect.baseData.Rotation);
        if (sfxEffect.baseData.Forward != UnityEngine.Vector3.zero)
            sfxEffect.transform.forward = sfxEffect.baseData.Forward;
        if (sfxEffect.baseData.EffectInfo.fScale != 1.0f)
            sfxEffect.SetScale(sfxEffect.baseData.EffectInfo.fScale);
        
        var scale_dummy = MelreLix.ScreenUtility.GetChild(sfxEffect.transform, "fx_scale_dummy");
        scale_dummy.localScale = _battle_skill_detail.vGrid_Size;
    }

    /// <summary>
    /// Attaches a warning effect lasting fInterval to every living actor in the target list within
    /// fAreaScale of v. It compares squared distances, e.g. area 3 gives 9 and an actor 2.5 away
    /// gives 6.25, so it is included.
    /// </summary>
    public void TragetWarningEffect(UnityEngine.Vector3 v)
    {
        System.Collections.Generic.List<Actor> actorLists = _GetTargetActorList();
        if (actorLists == null)
            return;
        for (int i = 0, count = actorLists.Count; i < count; i++)
        {
            if (actorLists[i].PlayData.isDie())
                continue;
            float val = (v - actorLists[i].Position).sqrMagnitude;
            float max = _battle_skill_detail.fAreaScale;

            if (val <= max * max)
            {
                float interval = _battle_skill_detail.fInterval;
                SFXEffect.BaseData effectBase = EffectUtility.MakeEffectBaseData(actorLists[i].gameObject, interval, "FX_DEBUFF_PROVOCATION");
                if(effectBase != null)
                    EffectManager.Instance.CreateEffect(effectBase, EffectUtility.OnCallbak);
            }
        }
    }

    //주변 몬스터들 외곽선 변경 해주는 루틴
    void _ComeUnderRange(UnityEngine.Vector3 v)
    {
        // Marks targets whose body edge lies within fAreaScale of v. It skips actors in the
        // PROBLEM state, dead actors and the current boss target. SetOutline is called only when
        // LineEnable differs from the stored PreLineEnable, so repeated calls with the same result
        // do not re-apply outlines.
        float Range = _battle_skill_detail.fAreaScale;

        System.Collections.Generic.List<Actor> actorLists = _GetTargetActorList();

        if (actorLists == null)
            return;

        UnityEngine.Color color = UnityEngine.Color.white;
        for (int i = 0, count = actorLists.Count; i < count; i++)
        {
            if (actorLists[i].MonoSPU != null && actorLists[i].MonoSPU.StateID == MonoSPU.eStateID.PROBLEM)
                continue;

            if (actorLists[i].PlayData.isDie())
                continue;

            if (actorLists[i].CharUnique == ActorManager.Instance.BossTargetUnique)
                continue;

            float Value = UnityEngine.Vector3.Distance(v, actorLists[i].Position);
            // Subtracting the scaled capsule radius measures to the body edge, e.g. distance 5,
            // scale 2, radius 0.5 gives 4, which counts for a range of 4.
            Value -= (actorLists[i].PlayData.CharInfo.fScale * actorLists[i].PlayData.CharInfo.fCapsuleRadius);

            if ( Value <= Range)
                actorLists[i].PlayData.LineEnable = true;
            else
                actorLists[i].PlayData.LineEnable = false;

            if (actorLists[i].PlayData.PreLineEnable == actorLists[i].PlayData.LineEnable)
                continue;

            actorLists[i].PlayData.PreLineEnable = actorLists[i].PlayData.LineEnable;
            color = _GetMatColor();
            MelreLix.HighlightingSystem.SetOutline(actorLists[i].GetSkinnedMeshRenderer(), color, actorLists[i].PlayData.LineEnable, _OutLineAmount);
        }
    }

    /// <summary>
    /// Single source of the color for the base material and the outlines.
    /// </summary>
    UnityEngine.Color _GetMatColor()
    {
        UnityEngine.Color color = UnityEngine.Color.white;
        return color;
    }

    /// <summary>
    /// Hides the preview by moving both projectors back to the origin and zeroing the collider
    /// position. It stops the pre-draw timer for release-area skills and turns off every outline
    /// that _ComeUnderRange switched on.
    /// </summary>
    public void InitNonTargetAreaPos()
    {
        if (_goNonTargetArea != null)
        {
            _goNonTargetArea.transform.position = UnityEngine.Vector3.zero;
            _vColliderPostion = UnityEngine.Vector3.zero;
        }

        if(_battle_skill_info.eTargetType == Teldetec.COMMON.TargetType.RELEASE_AREA_TARGET_SKILL)
            _cPreDrawTime.Stop();
      
        if (_goRangeArea != null)
            _goRangeArea.transform.position = UnityEngine.Vector3.zero;
        System.Collections.Generic.List<Actor> actorLists = _GetTargetActorList();
        if (actorLists != null)
            for (int i = 0, count = actorLists.Count; i < count; i++)
            {
                if (actorLists[i].PlayData.LineEnable)
                {
                        // Resetting both flags lets the next _ComeUnderRange call see any new
                        // in-range target as a change and draw its outline again.
                        MelreLix.HighlightingSystem.SetOutline(actorLists[i].GetSkinnedMeshRenderer(), MelreLix.ShaderUtility.OUTLINE_COLOR_GREEN, false, _OutLineAmount);
                        actorLists[i].PlayData.LineEnable = false;
                        actorLists[i].PlayData.PreLineEnable = false;
                }
            }
    }

    /// <summary>
    /// Unity's Vector3 equality is approximate, so an area drawn within about 1e-5 of the origin
    /// also reads as not shown. The method needs the area object to exist.
    /// </summary>
    public bool IsAppearTargetArea()
    {
        if (_goNonTargetArea.transform.position == UnityEngine.Vector3.zero)
            return false;

        return true;
    }

    /// <summary>
    /// RevertProjector later restores _matbase.
    /// </summary>
    public void SetChangeArea()
    {
        if (_matAfterSkill != null)
            _projector.material = _matAfterSkill;
    }

   

    /// <summary>
    /// _cProjectorDrawTime is armed in CreateIcon_Supplies and polled by Charge; _cPreDrawTime is
    /// only stopped here, by InitNonTargetAreaPos, for release-area skills.
    /// </summary>
    private MelreLix.TimesUtility.CDelayTime _cProjectorDrawTime = new MelreLix.TimesUtility.CDelayTime();
    private MelreLix.TimesUtility.CDelayTime _cPreDrawTime = new MelreLix.TimesUtility.CDelayTime();

    /// <summary>
    /// Installed by UseEffect as the continue effect's delete callback. It plays the code row's end
    /// effect unless its key is "0". Ground types attach the end effect to the focused actor; other
    /// types use the position UseEffect saved.
    /// </summary>
    void _FieldEffectDeleteCallback()
    {
        Actor actor = ActorManager.Instance.GetActor(User.Instance.FocusUnique);
        if (actor == null)
            return;

        // 광역 임팩트 이펙트
        if (!_battle_skill_code.HitPointEndEffect.Equals("0"))
        {
            if ((_battle_skill_info.eSkillType == Teldetec.COMMON.SkillType.AREA_BELOW_TARGET) ||
                (_battle_skill_info.eSkillType == Teldetec.COMMON.SkillType.AREA_BELOW_TARGET_PARENT))
            {
                SFXEffect sfx = EffectManager.Instance.GetEffectPool(_battle_skill_code.HitPointEndEffect, 0,true);
                if (sfx == null) { return; }
                sfx.baseData.ParentGameObject = actor.gameObject;
                EffectUtility.OnCallbak(sfx);                
            }
            else
            {
                SFXEffect sfx = EffectManager.Instance.GetEffectPool(_battle_skill_code.HitPointEndEffect, 0f,true);
                if (sfx == null) { return; }
                sfx.baseData.Position = _vUseEffectPosition;
                EffectUtility.OnCallbak(sfx);
            }
        }
    }

    /// <summary>
    /// Holds the last UseEffect position, after the 0.1 lift, for the end effect played by
    /// _FieldEffectDeleteCallback.
    /// </summary>
    private UnityEngine.Vector3 _vUseEffectPosition = UnityEngine.Vector3.zero;
    /// <summary>
    /// Plays the code row's continue effect unless its key is "0". A CHAREFFECT entry attaches to
    /// the focused actor with the actor's rotation. Ground-type skills, or isEnvironment, play the
    /// start effect and a continue effect that lasts fApplyTime and chains the end effect.
    /// Everything else plays a plain continue effect at vPos.
    /// </summary>
    public void UseEffect(UnityEngine.Vector3 vPos , bool isEnvironment = false)
    {
        Actor actor = ActorManager.Instance.GetActor(User.Instance.FocusUnique);
        if (actor == null)
            return;

        _vUseEffectPosition = vPos;

        if (_battle_skill_code.HitPointContinueEffect != "0")
        {
            
            NrTableEffect_Unit NrTableeffect_Unit = foundation.NrTSingleton<TableEffect_Unit>.Instance.Get(_battle_skill_code.HitPointContinueEffect);

            if (NrTableeffect_Unit.eEffectType == eEFFECT_TYPE.CHAREFFECT)
            {
                UnityEngine.Vector3 rotation = actor.gameObject.transform.rotation.eulerAngles;
                SFXEffect sfx = EffectManager.Instance.GetEffectPool(_battle_skill_code.HitPointContinueEffect, 0f, true);
                if (sfx == null) { return; }
                sfx.baseData.ParentGameObject = actor.gameObject;
                sfx.baseData.Rotation = rotation;
                EffectUtility.OnCallbak(sfx);
            }
            else
            {
                if (_battle_skill_info.eSkillType == Teldetec.COMMON.SkillType.TOGLE_ATTRIBUTE_TAKE_DAMAGE ||
                    _battle_skill_info.eSkillType == Teldetec.COMMON.SkillType.AREA_BELOW_TARGET ||
                    _battle_skill_info.eSkillType == Teldetec.COMMON.SkillType.DROP_ATTRIBUTE_TAKE_DOTDAMAGE ||
                    _battle_skill_info.eSkillType == Teldetec.COMMON.SkillType.AREA_BELOW_TARGET_PARENT ||
                    isEnvironment == true)
                {
                    // The lifted point is stored as well, so the end effect appears where the
                    // continue effect was.
                    vPos.y += 0.1f;
                    _vUseEffectPosition = vPos;
                    if (!_battle_skill_code.HitPointStartEffect.Equals("0"))
                    {
                        SFXEffect sfx_2 = EffectManager.Instance.GetEffectPool(_battle_skill_code.HitPointStartEffect, 0f, true);
                        if (sfx_2 == null) { return; }
                        sfx_2.baseData.Position = vPos;
                        EffectUtility.OnCallbak(sfx_2);
                    }

                    if (_battle_skill_info.eSkillType == Teldetec.COMMON.SkillType.AREA_BELOW_TARGET ||
                        _battle_skill_info.eSkillType == Teldetec.COMMON.SkillType.AREA_BELOW_TARGET_PARENT)
                    {
                        // Area-below types attach the continue effect to the caster; the other
                        // ground types place it at the point. Both get fApplyTime as lifetime and
                        // the end-effect callback.
                        SFXEffect sfx_3 = EffectManager.Instance.GetEffectPool(_battle_skill_code.HitPointContinueEffect, 0, true);
                        if (sfx_3 == null)
                            return;
                        sfx_3.baseData.ParentGameObject = actor.gameObject;
                        sfx_3.DeleteCallback = _FieldEffectDeleteCallback;
                        sfx_3.baseData.LifeTime = _battle_skill_detail.fApplyTime;
                        EffectUtility.OnCallbak(sfx_3);
                    }
                    else
                    {
                        SFXEffect sfx3 = EffectManager.Instance.GetEffectPool(_battle_skill_code.HitPointContinueEffect, 0f, true);
                        if (sfx3 == null) { return; }
                        sfx3.baseData.Position = vPos;
                        sfx3.DeleteCallback = _FieldEffectDeleteCallback;
                        sfx3.baseData.LifeTime = _battle_skill_detail.fApplyTime;
                        EffectUtility.OnCallbak(sfx3);
                    }
                }
                else
                {
                    SFXEffect sfx = EffectManager.Instance.GetEffectPool(_battle_skill_code.HitPointContinueEffect, 0f, true);
                    if (sfx == null) { return; }
                    sfx.baseData.Position = vPos;
                    EffectUtility.OnCallbak(sfx);
                }
            }
        }
    }

    /// <summary>
    /// Restarts the full table cooldown from now and clears the icon's global-cooldown flag,
    /// replacing any override set by InitCoolTimeExceptUseSkill.
    /// </summary>
    public void InitCoolTIme()
    {        
        _bOnCharged = false;
        _StartTime = UnityEngine.Time.realtimeSinceStartup;
        _fCoolTime = _battle_skill_detail.fCoolTime;
        if (_uiIcon != null)
            _uiIcon.SetGlobalCoolTime(false);
    }

    /// <summary>
    /// Applies a shared cooldown only when it is longer than what remains. Example: cooldown 10
    /// started 7 s ago leaves 3. A coolTime of 5 restarts with 5 and returns true; a coolTime of 2
    /// returns false. A charged skill always takes it.
    /// </summary>
    public bool InitLossCoolTimeExceptUseSkill(float coolTime)
    {
        if (!_bOnCharged)
        {
            float nowTime = _fCoolTime - (UnityEngine.Time.realtimeSinceStartup - _StartTime);
            if (nowTime >= coolTime)
                return false;
        }
        InitCoolTimeExceptUseSkill(coolTime);

        return true;
    }

    /// <summary>
    /// Replaces the cooldown length with coolTime until the next InitCoolTIme, and flags the icon
    /// as showing a global cooldown.
    /// </summary>
    public void InitCoolTimeExceptUseSkill(float coolTime)
    {        
        _bOnCharged = false;
        _StartTime = UnityEngine.Time.realtimeSinceStartup;
        _fCoolTime = coolTime;
        if (_uiIcon != null)
            _uiIcon.SetGlobalCoolTime(true);
    }

    /// <summary>
    /// Marks the skill ready and shows a full icon without touching _StartTime; a later cooldown
    /// restart replaces this.
    /// </summary>
    public void CoolTimeCharge()
    {
        _bOnCharged = true; 
        if (_uiIcon != null)
            _uiIcon.SetCoolTime(1.0f, _fCoolTime);
    }

    // Actor에 적용될 스킬관련 효과. Client 스킬 체크. 내 것만.
    public void ApplyEffect(long targetUnique, UnityEngine.Vector3 pos)
    {
        // Plays the code row's hit-character effect anchored according to the skill type. It
        // returns before anything else when the key is "0" or there is no focused actor.
        // Target-based branches return when the target actor is gone.
        SFXEffect.BaseData effectBase = null;
        string HitCharEff = _battle_skill_code.HitCharContinueEffect;
        if (HitCharEff == "0") { return; }

        Actor actor = ActorManager.Instance.GetActor(User.Instance.FocusUnique);
        if (actor == null)
            return;

        if ((_battle_skill_info.eSkillType == Teldetec.COMMON.SkillType.SPRINT_ATTACK_SKILL) ||
            (_battle_skill_info.eSkillType == Teldetec.COMMON.SkillType.PROJECTILE_TARGET))
        {
            // Sprint and projectile-target skills show the hit effect at the caster's position.
            effectBase = EffectUtility.MakeEffectBaseData(actor.Position, HitCharEff);
        }
        else if ((_battle_skill_info.eSkillType == Teldetec.COMMON.SkillType.DROP_ATTRIBUTE_TAKE_DOTDAMAGE) ||
            (_battle_skill_info.eSkillType == Teldetec.COMMON.SkillType.TOGLE_ATTRIBUTE_TAKE_DAMAGE))
        {
            // Dropped and toggled field types use the position passed in.
            effectBase = EffectUtility.MakeEffectBaseData(pos, HitCharEff);
        }
        else if ((_battle_skill_info.eSkillType == Teldetec.COMMON.SkillType.AREA_BELOW_TARGET) ||
            (_battle_skill_info.eSkillType == Teldetec.COMMON.SkillType.AREA_BELOW_TARGET_PARENT))
        {
            effectBase = EffectUtility.MakeEffectBaseData(actor.gameObject, HitCharEff);
        }
        else if (_battle_skill_info.IsSummonType())         // 소환수일 경우
        {
            effectBase = EffectUtility.MakeEffectBaseData(actor.gameObject, actor.Position, HitCharEff);
        }
        else if ((_battle_skill_info.eSkillType == Teldetec.COMMON.SkillType.PROJECTILE_EFFECT_TARGET) ||
            (_battle_skill_info.eSkillType == Teldetec.COMMON.SkillType.ATTACK_CHARGE_TOGLE_SKILL))
        {
            Actor actorTarget = ActorManager.Instance.GetActor(targetUnique);
            if (actorTarget == null) { return; }

            effectBase = EffectUtility.MakeEffectBaseData(actorTarget.gameObject, HitCharEff);
        }
        else if (_battle_skill_info.eSkillType == Teldetec.COMMON.SkillType.RAID_BOSS_SKILL)
        {
            // Creates one effect per damage count at the position row's raid draw points, so
            // RaidBossDrawPos needs at least siDamageCount entries.
            for (int i = 0; i < _battle_skill_detail.siDamageCount; i++)
            {
                effectBase = EffectUtility.MakeEffectBaseData(_battle_skill_position.RaidBossDrawPos[i], HitCharEff);
                EffectManager.Instance.CreateEffect(effectBase, EffectUtility.OnCallbak);
            }
        }
        else
        {
            Actor actorTarget = ActorManager.Instance.GetActor(targetUnique);
            if (actorTarget == null) { return; }

            if (_battle_skill_info.eSkillType == Teldetec.COMMON.SkillType.NORMAL_ATTACK ||
                   _battle_skill_info.eSkillType == Teldetec.COMMON.SkillType.DAMAGE ||
                 _battle_skill_info.eSkillType == Teldetec.COMMON.SkillType.INSTANTANEOUS_USE)
            {
                effectBase = EffectUtility.MakeEffectBaseData(actorTarget.gameObject, HitCharEff);
            }
            else if (_battle_skill_info.eSkillType == Teldetec.COMMON.SkillType.LINK_ATTACK_SKILL)
            {
                effectBase = EffectUtility.MakeEffectBaseData(actorTarget.gameObject, actorTarget.Position, HitCharEff);
            }
            else if (_battle_skill_info.eSkillType == Teldetec.COMMON.SkillType.NOT_RETURNING_OR_BINDING)
            {
                effectBase = EffectUtility.MakeEffectBaseData(actorTarget.gameObject, HitCharEff);

            }
            else if ((_battle_skill_info.eSkillType == Teldetec.COMMON.SkillType.BUFF) ||
                (_battle_skill_info.eSkillType == Teldetec.COMMON.SkillType.DEBUFF))
            {
                effectBase = EffectUtility.MakeEffectBaseData(actorTarget.gameObject, HitCharEff);
            }
            else if (_battle_skill_info.eSkillType == Teldetec.COMMON.SkillType.HIDEANDSEEK)
            {

                // The effect lasts HitCharStateTime, and its ID is stored on the target as
                // Provoke_effectID.
                effectBase = EffectUtility.MakeEffectBaseData(actorTarget.gameObject, _battle_skill_code.HitCharStateTime, HitCharEff);
                SFXEffect Source = EffectManager.Instance.CreateEffect(effectBase, EffectUtility.OnCallbak);
                if (Source != null)
                {
                    actorTarget.PlayData.Provoke_effectID = Source.ID;
                }
            }
            else if (_battle_skill_info.eSkillType == Teldetec.COMMON.SkillType.REVIVAL)
            {
                effectBase = EffectUtility.MakeEffectBaseData(actorTarget.gameObject, actorTarget.Position, HitCharEff);

            }
            else if ((_battle_skill_info.eSkillType == Teldetec.COMMON.SkillType.BUFF_TO_PARTY) ||
                (_battle_skill_info.eSkillType == Teldetec.COMMON.SkillType.DEBUFF_TO_ENEMY))
            {
                effectBase = EffectUtility.MakeEffectBaseData(actorTarget.gameObject, HitCharEff);
            }
        }

        // Raid and hide-and-seek effects were already created in their branches. Skill types
        // matched by no branch leave effectBase null, so nothing is created for them.
        if (_battle_skill_info.eSkillType != Teldetec.COMMON.SkillType.RAID_BOSS_SKILL && _battle_skill_info.eSkillType != Teldetec.COMMON.SkillType.HIDEANDSEEK && effectBase != null)
        {
            EffectManager.Instance.CreateEffect(effectBase, EffectUtility.OnCallbak);
        }

        CheckSkillUse = true;
    }

    bool bShow = true;
    /// <summary>
    /// bShow starts true, so a first SetActive(true) does nothing; only actual changes reach the
    /// icon.
    /// </summary>
    public void SetActive(bool show)
    {
        if (bShow == show) { return; }

        bShow = show;

        if (_uiIcon != null && _uiIcon.gameObject != null)
            _uiIcon.gameObject.SetActive(bShow);
    }

    /// <summary>
    /// Besides passing the state to the icon, it always clears the area preview and outlines.
    /// </summary>
    public void SetLiveOrDie(bool bLife)
    {
        if(_uiIcon != null)
            _uiIcon.SetLiveOrDie(bLife);

        InitNonTargetAreaPos();
    }

    /// <summary>
    /// Pairs with SetChangeArea; it needs _projector to exist and also clears the area preview.
    /// </summary>
    public void RevertProjector()
    {
        _projector.material = _matbase;
        InitNonTargetAreaPos();
    }

    public Teldetec.COMMON.SkillType GetSkillType()
    {
        return _battle_skill_info.eSkillType;
    }

    // 아군스킬 체크 
    public bool IsSkillType_UseAlly()
    {
        // Five skill types count as ally skills. AREA_BELOW_TARGET_PARENT is not among them, so
        // its targets come from the enemy list.
        bool bUseAlly = false;
        if (_battle_skill_info.eSkillType == Teldetec.COMMON.SkillType.LINK_ATTACK_SKILL ||
            _battle_skill_info.eSkillType == Teldetec.COMMON.SkillType.REVIVAL ||
            _battle_skill_info.eSkillType == Teldetec.COMMON.SkillType.BUFF ||
            _battle_skill_info.eSkillType == Teldetec.COMMON.SkillType.TOGLE_ATTRIBUTE_TAKE_DAMAGE ||
            _battle_skill_info.eSkillType == Teldetec.COMMON.SkillType.AREA_BELOW_TARGET)
            bUseAlly = true;
        return bUseAlly;
    }

    /// <summary>
    /// Rebuilds the target list from loaded, fighting, living actors whose body edge lies within
    /// fAreaScale of pos, as measured by GetSkillAttackRange. The Contains check prevents duplicate
    /// uniques.
    /// </summary>
    public void TargetCollect_Client(UnityEngine.Vector3 pos)
    {
        _targetActorLists.Clear();

        System.Collections.Generic.List<Actor> actorLists = _GetTargetActorList();
        if (actorLists == null)
            return;

        for (int i = 0, count = actorLists.Count; i < count; i++)
        {
            Actor actor = actorLists[i];
            if (actor.FinishLoad == false) { continue; }
            if (actor.PlayData.IsFighting == false) { continue; }
            if (actor.PlayData.isDie()) { continue; }

            float val = GetSkillAttackRange(pos, actor);
            float max = _battle_skill_detail.fAreaScale;

            if (max >= val)
            {
                bool bFind = _targetActorLists.Contains(actor.CharUnique);
                if (bFind == false)
                {                    
                    _targetActorLists.Add(actor.CharUnique);
                }
            }
        }
    }

    // 선형 형태의 스킬. TargetType으로 판단 안하고 ProjectorType으로 판단.

    public UnityEngine.Vector3 TargetCollect_Line_Client(UnityEngine.Vector3 myPos, UnityEngine.Vector3 targetPos)
    {
        // Builds endPos from myPos and targetPos with fAreaScale, and endPos2 and endPos3 from
        // endPos and myPos with plus and minus 11.5 times fAspectRation. A target must lie within
        // fAreaScale of endPos and between endPos2 and endPos3. The method returns endPos at the
        // caster's height.
        UnityEngine.Vector3 endPos = Teldetec.COMMON.COMMON_Type.Math_Line1(myPos.x, myPos.z, targetPos.x, targetPos.z, _battle_skill_detail.fAreaScale);

        UnityEngine.Vector3 endPos2 = Teldetec.COMMON.COMMON_Type.Math_Line2(endPos.x, endPos.z, myPos.x, myPos.z, (_battle_skill_detail.fAspectRation) * (-11.5f));
        UnityEngine.Vector3 endPos3 = Teldetec.COMMON.COMMON_Type.Math_Line2(endPos.x, endPos.z, myPos.x, myPos.z, (_battle_skill_detail.fAspectRation) * (11.5f));

        //두개의 선분 사이에 타겟들이 있는지 체크
        // 세개의 점을 이용해서 두개의 벡터를 만들고
        UnityEngine.Vector3 vectA = endPos3 - endPos2;
        // vectA points from endPos2 to endPos3 and vectB the opposite way; the dot tests below
        // compare each target against both ends.
        UnityEngine.Vector3 vectB = endPos2 - endPos3;
        vectA.Normalize();
        vectB.Normalize();

        _targetActorLists.Clear();

        System.Collections.Generic.List<Actor> actorLists = _GetTargetActorList();

        for (int i = 0, count = actorLists.Count; i < count; i++)
        {
            Actor actor = actorLists[i];
            if (actor.FinishLoad == false) { continue; }
            if (actor.PlayData.IsFighting == false) { continue; }
            if (actor.PlayData.isDie()) { continue; }

            UnityEngine.Vector3 targetPointPos = actorLists[i].GetNearTargetPoint(myPos);
            // Matching endPos's y to the target point removes the height difference from the range
            // check.
            endPos.y = targetPointPos.y;

            UnityEngine.Vector3 val = targetPointPos - endPos;
            float max = _battle_skill_detail.fAreaScale * _battle_skill_detail.fAreaScale;
            if (max >= val.sqrMagnitude)
            {
                UnityEngine.Vector3 StandardPos = targetPointPos;
                StandardPos.y = 0;
                UnityEngine.Vector3 PtoPVect = StandardPos - endPos2;
                UnityEngine.Vector3 PtoPVect2 = StandardPos - endPos3;

                PtoPVect.Normalize();
                PtoPVect2.Normalize();

                // A non-negative dot with vectA means the target is not behind endPos2 along the
                // endPos2-to-endPos3 axis; the second test against vectB does the same from
                // endPos3.
                float ResultMax = UnityEngine.Vector3.Dot(PtoPVect, vectA);
                //혹시 값이 1.5707963267948966 보다 높은지 검사해서 넘는다면 무의미한 테이블 설정값 
                if (ResultMax <= 1.5707963267948966 && ResultMax >= 0)
                {
                    ResultMax = UnityEngine.Vector3.Dot(PtoPVect2, vectB);
                    //혹시 값이 1.5707963267948966 보다 높은지 검사해서 넘는다면 무의미한 테이블 설정값 
                    if (ResultMax <= 1.5707963267948966 && ResultMax >= 0)
                    {
                        _targetActorLists.Add(actor.CharUnique);
                    }
                }
            }
        }
        endPos.y = myPos.y;

        return endPos;
    }

    /// <summary>
    /// Collects targets inside a sector centered on the caster, with radius twice fAreaScale. Its
    /// half-angle is the angle between the direction toward endPos and the direction toward
    /// endPos2. Example: endPos2 30 degrees off gives about 0.524 rad, so an actor 20 degrees off
    /// is taken and one 40 degrees off is not.
    /// </summary>
    public UnityEngine.Vector3 TargetCollect_UseSector_Client(UnityEngine.Vector3 myPos, UnityEngine.Vector3 targetPos)
    {
        float fRange = _battle_skill_detail.fAreaScale * 2f;
        // fOffset is fAspectRation times 10; for example, 3 gives 30.
        float fOffset = _battle_skill_detail.fAspectRation * 10f;

        UnityEngine.Vector3 endPos = Teldetec.COMMON.COMMON_Type.Math_Line1(myPos.x, myPos.z, targetPos.x, targetPos.z, fRange);
        UnityEngine.Vector3 endPos2 = Teldetec.COMMON.COMMON_Type.Math_Line2(myPos.x, myPos.z, endPos.x, endPos.z, fOffset);

        UnityEngine.Vector3 v1 = endPos - myPos;
        v1.y = 0.0f;
        UnityEngine.Vector3 v2 = endPos2 - myPos;
        v2.y = 0.0f;
        v1.Normalize();
        v2.Normalize();
        float dot = UnityEngine.Vector3.Dot(v1, v2);
        float radian = (float)System.Math.Acos(dot);

        _targetActorLists.Clear();

        System.Collections.Generic.List<Actor> actorLists = _GetTargetActorList();

        for (int i = 0, count = actorLists.Count; i < count; i++)
        {
            Actor actor = actorLists[i];
            if (actor.FinishLoad == false) { continue; }
            if (actor.PlayData.IsFighting == false) { continue; }
            if (actor.PlayData.isDie()) { continue; }

            UnityEngine.Vector3 val = actor.Position - myPos;
            // Squared full 3D distance to actor.Position, e.g. fAreaScale 3 gives range 6 and max
            // 36.
            float max = fRange * fRange;

            if (max >= val.sqrMagnitude)
            {
                val.y = 0.0f;
                val.Normalize();
                // Clamping keeps rounding error above 1 from making Acos return NaN.
                float dot2 = UnityEngine.Mathf.Clamp(UnityEngine.Vector3.Dot(v1, val), -1f, 1f);
                float radian2 = (float)System.Math.Acos(dot2);
                if (radian2 <= radian)
                {
                    _targetActorLists.Add(actor.CharUnique);
                }
            }
        }
        endPos.y = myPos.y;
        return endPos;
    }

    /// <summary>
    /// Uses the squared distance from pos to the actor's position, with no capsule subtraction.
    /// </summary>
    public void TargetCollect_Pierce_Client(UnityEngine.Vector3 pos)
    {
        _targetActorLists.Clear();

        System.Collections.Generic.List<Actor> actorLists = _GetTargetActorList();

        for (int i = 0, count = actorLists.Count; i < count; i++)
        {
            Actor actor = actorLists[i];
            if (actor.FinishLoad == false) { continue; }
            if (actor.PlayData.IsFighting == false) { continue; }
            if (actor.PlayData.isDie()) { continue; }

            UnityEngine.Vector3 val = pos - actor.Position;
            float max = _battle_skill_detail.fAreaScale;

            if (max * max >= val.sqrMagnitude)
            {
                _targetActorLists.Add(actor.CharUnique);
            }
        }
    }

    // 단일 타겟
    public bool TargetCollect_Single_Client(long i64TargetUnique)
    {
        // Succeeds only if the unique belongs to a loaded, fighting, living actor in the list from
        // _GetTargetActorList, so for ONLY_MYSELF the caster must be in that list.
        _targetActorLists.Clear();

        System.Collections.Generic.List<Actor> actorLists = _GetTargetActorList();

        for (int i = 0, count = actorLists.Count; i < count; i++)
        {
            Actor actor = actorLists[i];
            if (actor.FinishLoad == false) { continue; }
            if (actor.PlayData.IsFighting == false) { continue; }
            if (actor.PlayData.isDie()) { continue; }

            if (actor.CharUnique == i64TargetUnique)
            {
                _targetActorLists.Add(i64TargetUnique);
                return true;
            }
        }
        return false;
    }

    // 가장 거리가 먼 타겟
    public UnityEngine.Vector3 TargetCollect_DistanceLong_Client(UnityEngine.Vector3 myPos)
    {
        // Returns the position of the farthest eligible actor, or myPos when none qualifies; it
        // leaves _targetActorLists untouched.
        UnityEngine.Vector3 returnPos = myPos;
        float length = 0.0f;

        System.Collections.Generic.List<Actor> actorLists = _GetTargetActorList();

        for (int i = 0, count = actorLists.Count; i < count; i++)
        {

            Actor actor = actorLists[i];
            if (actor == null) { continue; }
            if (actor.FinishLoad == false) { continue; }
            if (actor.PlayData.isDie()) { continue; }
            if (actor.PlayData.IsFighting == false) { continue; }

            UnityEngine.Vector3 distance = actor.Position - myPos;
            float magni = distance.magnitude;
            if (length < magni)
            {
                length = magni;
                returnPos = actor.Position;
            }
        }
        return returnPos;
    }

    public void TargetCollect_Summon_Client(UnityEngine.Vector3 pos)
    {
        _targetActorLists.Clear();

        // For SUMMON_COLLECT the caster's existing summons are deleted first.
        Actor actor = ActorManager.Instance.GetActor(User.Instance.FocusUnique);

        if (_battle_skill_detail.eSummonType == Teldetec.COMMON.eSummonType.SUMMON_COLLECT)
        {
            ActorManager.Instance.DeleteSummonTreeByParentCharUnique(actor);
        }

        for (int i = 0; i < _battle_skill_detail.siSummonCount; i++)
        {
            // The spread is half of fAreaScale, or 1 when fAreaScale is not positive.
            float dev = 1;
            if (_battle_skill_detail.fAreaScale > 0)
            {
                dev = _battle_skill_detail.fAreaScale / 2;
            }

            UnityEngine.Vector3 summonPos = pos;
            int tryCount = 0;

            while (true)
            {
                // Integer Random.Range excludes its maximum, e.g. pos.x 10.7 with spread 2 picks 8
                // to 11. At most 10 picks are tried before the loop gives up.
                summonPos.x = UnityEngine.Random.Range((int)(pos.x - dev), (int)(pos.x + dev));
                summonPos.z = UnityEngine.Random.Range((int)(pos.z - dev), (int)(pos.z + dev));

                if (actor.navGridObs.GetEnableObstacle(summonPos))
                    break;

                if (++tryCount == 10)
                    break;
            }
        }
    }

    /// <summary>
    /// Collects dead actors for revival within fAreaScale, skipping Kind 0, living actors and
    /// actors with a parent.
    /// </summary>
    public void DeadTargetCollect_Client(UnityEngine.Vector3 pos)
    {
        _targetActorLists.Clear();

        System.Collections.Generic.List<Actor> actorLists = _GetTargetActorList();

        for (int i = 0; i < actorLists.Count; i++)
        {
            if (actorLists[i].PlayData.Kind == 0)
                continue;

            if (actorLists[i].PlayData.isDie() == false)
                continue;

            if (actorLists[i].ParentUnique > 0)            // 부모가 있으면 소환수이기 때문에 부활 불가능
                continue;

            float val2 = GetSkillAttackRange(pos, actorLists[i]);
            float max = _battle_skill_detail.fAreaScale;

            if (max >= val2)
            {
                _targetActorLists.Add(actorLists[i].CharUnique);
            }
        }
    }

    /// <summary>
    /// Returns the distance from pos to the target's nearest point minus its scaled capsule radius.
    /// The result is float.MaxValue for a null target, so range checks fail. It can be negative
    /// inside the capsule. Example: 5 - 0.5 * 2 = 4.
    /// </summary>
    public float GetSkillAttackRange(UnityEngine.Vector3 pos, Actor targetActor)
    {
        float val = float.MaxValue;
        if (targetActor == null)
            return val;

        UnityEngine.Vector3 targetPoint = targetActor.GetNearTargetPoint(pos);
        val = (pos - targetPoint).magnitude;

        if (targetActor.PlayData.CharInfo.eEnemyKind != Teldetec.COMMON.eEnemyKind.GIMMICK)      // 기믹 오브젝트는 캡슐 반경 없음!
        {
            val -= targetActor.PlayData.CharInfo.fCapsuleRadius * targetActor.PlayData.CharInfo.fScale;
        }

        return val;
    }

    #region damageTo BnDto ... etc
    /// <summary>
    /// Rolls a random damage between fDamage plus the scaled minimum and fDamage plus the scaled
    /// maximum attack, then reduces it by magic defense. A magic critical multiplies it by 1.5,
    /// e.g. 80 becomes 120. The hit and HP loss are then reported. BITTER defense skips the target
    /// entirely.
    /// </summary>
    void _DamageTo(Actor targetActor)
    {
        if (targetActor.PlayData.DefenseType == Teldetec.COMMON.eDefenseType.BITTER) { return; }

        Actor actor = ActorManager.Instance.GetActor(User.Instance.FocusUnique);
        if (actor == null) { return; }

        Teldetec.COMMON.HitType hitType = Teldetec.COMMON.HitType.ATTACK;
        float min = Teldetec.COMMON.COMMON_Type.GetSkillDamage_P_atk(actor.PlayData.MinAttack, actor.PlayData.BUFF_MinAttack, Skill_Level, _battle_skill_detail.damage_p_atk, _battle_skill_detail.fInc_damage_p_atk);
        float max = Teldetec.COMMON.COMMON_Type.GetSkillDamage_P_atk(actor.PlayData.MaxAttack, actor.PlayData.BUFF_MaxAttack, Skill_Level, _battle_skill_detail.damage_p_atk, _battle_skill_detail.fInc_damage_p_atk);
        float defense = targetActor.PlayData.M_Defense + targetActor.PlayData.BUFF_M_Defense;

        float sMin = _battle_skill_detail.fDamage + min;
        float sMax = _battle_skill_detail.fDamage + max;

        float damageValue = foundation.NrTSingleton<Teldetec.COMMON.clRandom>.Instance.GetRandomMin_Max(sMin, sMax);
        float realDamage = CBattleManager.Instance.GetMagBattleDamage(damageValue, defense);
        if (CBattleManager.Instance.IsMagCritiCal(actor.PlayData.M_Critical + actor.PlayData.BUFF_M_Critical))
        {
            hitType = Teldetec.COMMON.HitType.CRITICAL;
            realDamage *= 1.5f;
        }
        targetActor.MonoSpuSingle.SetSKillHit(actor.CharUnique, _siSkillUnique, realDamage, hitType);
        targetActor.MonoSpuSingle.SetHP(realDamage, hitType, Teldetec.COMMON.StateType.NONE);

        if (!targetActor.PlayData.isDie())
            targetActor.MonoSpuSingle.DamageMotion();
    }

    void _HealTo(Actor targetActor)
    {
        Actor actor = ActorManager.Instance.GetActor(User.Instance.FocusUnique);
        if (actor == null) { return; }

        Teldetec.COMMON.HitType hitType = Teldetec.COMMON.HitType.HEAL;
        // fHeal is a percentage of max HP, capped at missing HP. Example: max 1000, HP 900, fHeal
        // 20 gives 200, capped to 100; SetHP receives -100.
        double Heal = _battle_skill_detail.fHeal * 0.01f * targetActor.PlayData.MAX_HP;
        // 회복
        double value = targetActor.PlayData.MAX_HP - targetActor.PlayData.HP;
        if (value <= Heal)
        {
            Heal = value;
        }

        targetActor.MonoSpuSingle.SetSKillHit(actor.CharUnique, _siSkillUnique, (double)Heal, hitType);

        Heal *= -1;

        targetActor.MonoSpuSingle.SetHP(Heal, hitType, Teldetec.COMMON.StateType.NONE);
    }

    /// <summary>
    /// Unique of the first target in a buff pass; every later target in the same pass reuses it in
    /// ApplyBnD until _InstantlySkill or Clear resets it.
    /// </summary>
    long Buff_DrainTargetUnique = 0;
    void _BuffNDeBuffTo(Actor targetActor, UnityEngine.Vector3 pos, Play_Data.eBnDTpye type , bool bProblem)
    {
        Actor actor = ActorManager.Instance.GetActor(User.Instance.FocusUnique);
        if (actor == null) { return; }

        if (Buff_DrainTargetUnique == 0)
            Buff_DrainTargetUnique = targetActor.CharUnique;

        
        actor.ApplyBnD(_battle_skill_detail.siSkillUnique , _battle_skill_detail.siGrade, Skill_Level, targetActor, pos,type, bProblem, Buff_DrainTargetUnique, false);
    }
  
    /// <summary>
    /// Aggro value = fAggro + (level - 1) * fInc_Aggro + damage_p_atk * average attack. Example:
    /// 100 + 2 * 10 + 0.5 * 50 = 145 at level 3, with attack 40 to 60 and no buffs.
    /// </summary>
    void _ProvokeTo(Actor targetActor)
    {
        Actor actor = ActorManager.Instance.GetActor(User.Instance.FocusUnique);

        float BUFF_ATTACK = actor.PlayData.BUFF_MinAttack + actor.PlayData.BUFF_MaxAttack;
        float Attack = (actor.PlayData.MinAttack + actor.PlayData.MaxAttack + BUFF_ATTACK) / 2;
        
        float ValueIncrease = (Skill_Level - 1) * _battle_skill_detail.fInc_Aggro;
        float Value = _battle_skill_detail.fAggro + ValueIncrease + (_battle_skill_detail.damage_p_atk * Attack);

        targetActor.PlayData.CharAggressive.Set(actor.CharUnique, Value);
    }

    void _RevivalTo(Actor targetActor)
    {
        // Revives with a percentage of max HP, e.g. max 2000, fHeal 30, fInc_Heal 5 at level 3
        // gives 40 percent, or 800. The target is then set alive, gets the hit effect and enters
        // the stay state.
        double val = targetActor.PlayData.MAX_HP * ((_battle_skill_detail.fHeal + _battle_skill_detail.fInc_Heal * (Skill_Level - 1)) * 0.01f);
        targetActor.PlayData.SetHP(val, Teldetec.COMMON.HitType.ATTACK);
        targetActor.MonoSpuSingle.SetLiveOrDie(true);
        ApplyEffect(targetActor.CharUnique, targetActor.Position);
        targetActor.MonoSpuSingle.ChangeState(targetActor.MonoSpuSingle.spuStay);
    }

    #endregion

    /// <summary>
    /// Stores the target point and picks the path: casting, binding, party buff, enemy debuff and
    /// charge-toggle skills hit after the casting hit time; everything else runs after the
    /// animation hit time. Both paths only arm timers, and Update does the work.
    /// </summary>
    public void Use(UnityEngine.Vector3 pos)
    {
        _skillUsePos = pos;

        bool bAfterToUse = false;            
        //캐스팅류
        if (_battle_skill_info.eSkillType == Teldetec.COMMON.SkillType.CASTING_SKILL ||
            _battle_skill_info.eSkillType == Teldetec.COMMON.SkillType.NOT_RETURNING_OR_BINDING ||
            _battle_skill_info.eSkillType == Teldetec.COMMON.SkillType.BUFF_TO_PARTY ||
            _battle_skill_info.eSkillType == Teldetec.COMMON.SkillType.DEBUFF_TO_ENEMY)
            bAfterToUse = true;

        if (_battle_skill_info.eSkillType == Teldetec.COMMON.SkillType.ATTACK_CHARGE_TOGLE_SKILL)
            bAfterToUse = true;

        if (bAfterToUse)
            _AfterToUse();
        else
            _InstantlyToUse();
    }

    void _AfterToUse()
    {
        Actor actor = ActorManager.Instance.GetActor(User.Instance.FocusUnique);
        if (actor == null)
            return;

        // The hit time comes from the character animation table, keyed by the caster's char key
        // and the casting animation type; with no row it is 0.
        Char_Define.eCharAnimationType hitanim_type = _battle_skill_code.CastingAnimation;
        float anim_time = 0.0f;

        string _1hit_time = actor.PlayData.CharInfo.charKey;

        NrTableCharAniHitTime connect_1hit = foundation.NrTSingleton<TableCharAniHitTime>.Instance.Get(_1hit_time);
        if (connect_1hit != null)
        {
            anim_time = connect_1hit.HitTime(ActorManager.Instance.GetCharAniType(hitanim_type));
        }

        _cSkillHitTIme.Set(anim_time);
        _cSkillHitTIme.Play();

        bAfterHit = true;
    }

    void _InstantlyToUse()
    {
        Actor actor = ActorManager.Instance.GetActor(User.Instance.FocusUnique);
        if (actor == null)
            return;

        #region _1hit에서 다음 콤보 Hit 까지의 시간 ( 무조건 진행 하는 케이스 )
        Char_Define.eCharAnimationType hitanim_type = _battle_skill_code.CastingAnimation;
        string character_1hit_key = actor.PlayData.CharInfo.charKey;
        // Same lookup as _AfterToUse, but it arms the animation timer, which leads Update to call
        // _InstantlySkill.
        float anim_time = 0.0f;

        NrTableCharAniHitTime connect_1hit = foundation.NrTSingleton<TableCharAniHitTime>.Instance.Get(character_1hit_key);
        if (connect_1hit != null)
        {
            anim_time = connect_1hit.HitTime(ActorManager.Instance.GetCharAniType(hitanim_type));
        }
        _cSkillAniTIme.Set(anim_time);
        _cSkillAniTIme.Play();
        bSkillAniEnd = true;
        #endregion
    }

    /// <summary>
    /// Checks the hit timer before the animation timer. Each flag is cleared before its handler
    /// runs, so an expired timer triggers the handler only once per Use.
    /// </summary>
    public void Update()
    {
        if (_cSkillHitTIme.CheckTime())
        {
            _cSkillHitTIme.Stop();
            if (bAfterHit)//설치형, 캐스팅류 스킬
            {
                bAfterHit = false;
                _AfterSkill();
            }
        }

        if (_cSkillAniTIme.CheckTime())
        {
            _cSkillAniTIme.Stop();
            if (bSkillAniEnd)//즉시 사용형 스킬
            {
                bSkillAniEnd = false;
                _InstantlySkill();
            }
        }
    }

    /// <summary>
    /// Collects targets along a line for LINE projectors and in a circle around the stored point
    /// otherwise. It skips missing, zero-HP and, for non-ally skills, BITTER targets. Link attacks
    /// heal; all other types apply the state change first and then damage.
    /// </summary>
    void _AfterSkill()
    {
        Actor actor = ActorManager.Instance.GetActor(User.Instance.FocusUnique);
        if (actor == null)
            return;

        // 설치형
        if (_battle_skill_info.eProjectorType == Teldetec.COMMON.ProjectorType.LINE)
            TargetCollect_Line_Client(actor.Position, _skillUsePos);
        else
            TargetCollect_Client(_skillUsePos);

        for (int i = 0; i < _targetActorLists.Count; i++)
        {
            Actor targetActor = ActorManager.Instance.GetActor(_targetActorLists[i]);
            if (targetActor == null)
                continue;
            if (targetActor.PlayData.HP <= 0d)
                continue;
            if (IsSkillType_UseAlly() == false)
            {
                if (targetActor.PlayData.DefenseType == Teldetec.COMMON.eDefenseType.BITTER)
                    continue;
            }

            ApplyEffect(_targetActorLists[i], targetActor.Position);

            if (_battle_skill_info.eSkillType == Teldetec.COMMON.SkillType.LINK_ATTACK_SKILL)
            {
                _HealTo(targetActor);
            }
            else
            {
                _CheckProblem(targetActor);
                _DamageTo(targetActor);
            }
        }
    }


    /// <summary>
    /// Projectile types spawn bullets and field types create a field skill, and both return. Drag
    /// and sprint types do nothing here. All others collect targets by target type and then apply
    /// the per-type action to each remaining target.
    /// </summary>
    void _InstantlySkill()
    {
        Actor actor = ActorManager.Instance.GetActor(User.Instance.FocusUnique);
        if (actor == null)
            return;

        if (_battle_skill_info.eSkillType == Teldetec.COMMON.SkillType.PROJECTILE_EFFECT_TARGET)
        {
            this._SkillBulletObjectCreate(_skillUsePos, true);
            return;
        }
        else if (_battle_skill_info.eSkillType == Teldetec.COMMON.SkillType.PROJECTILE_TARGET)
        {
            this._SkillBulletObjectCreate(_skillUsePos, false);
            return;
        }
        else if (_battle_skill_info.eSkillType == Teldetec.COMMON.SkillType.TOGLE_ATTRIBUTE_TAKE_DAMAGE ||
            _battle_skill_info.eSkillType == Teldetec.COMMON.SkillType.DROP_ATTRIBUTE_TAKE_DOTDAMAGE ||
            _battle_skill_info.eSkillType == Teldetec.COMMON.SkillType.AREA_BELOW_TARGET ||
            _battle_skill_info.eSkillType == Teldetec.COMMON.SkillType.AREA_BELOW_TARGET_PARENT ||
            _battle_skill_info.eSkillType == Teldetec.COMMON.SkillType.TOGLE_ATTRIBUTE_AND_PARTICLECOLLISION)
        {
            CBattleManager.Instance.FieldSkillCreate(actor, Skill_Unique, _skillUsePos, _battle_skill_detail.siGrade, Skill_Level, false, 0);
            return;
        }
        else if (_battle_skill_info.eSkillType == Teldetec.COMMON.SkillType.DRAG_OBJECT)
        {
            return;
        }
        else if (_battle_skill_info.eSkillType == Teldetec.COMMON.SkillType.SPRINT_ATTACK_SKILL)
        {
            return;
        }

        if (_battle_skill_info.eTargetType == Teldetec.COMMON.TargetType.ENEMY_TARGET ||
           _battle_skill_info.eTargetType == Teldetec.COMMON.TargetType.TERRAIN)
        {
            if (_battle_skill_info.eSkillType == Teldetec.COMMON.SkillType.REVIVAL)
            {
                DeadTargetCollect_Client(_skillUsePos);
            }
            else if (_battle_skill_info.IsSummonType())         // 소환수일 경우
            {
                TargetCollect_Summon_Client(_skillUsePos);
            }
            else
            {
                if (_battle_skill_info.eProjectorType == Teldetec.COMMON.ProjectorType.LINE)
                {
                    TargetCollect_Line_Client(actor.Position, _skillUsePos);
                }
                else
                {
                    TargetCollect_Client(_skillUsePos);
                }
            }
        }
        else if (_battle_skill_info.eTargetType == Teldetec.COMMON.TargetType.NOW_CHARPOS)
        {
            TargetCollect_Client(actor.Position);
        }
        else if (_battle_skill_info.eTargetType == Teldetec.COMMON.TargetType.ONLY_MYSELF)
        {
            TargetCollect_Single_Client(actor.CharUnique);
        }

        // Reset before the loop, so the first target that reaches _BuffNDeBuffTo becomes the
        // shared drain target for this use.
        Buff_DrainTargetUnique = 0;
        for (int i = 0; i < _targetActorLists.Count; i++)
        {
            Actor targetActor = ActorManager.Instance.GetActor(_targetActorLists[i]);
            if (targetActor == null)
                continue;
            // Dead or zero-HP targets are kept only for REVIVAL.
            if(targetActor.PlayData.isDie() && _battle_skill_info.eSkillType != Teldetec.COMMON.SkillType.REVIVAL)
                continue;
            if (targetActor.PlayData.IsFighting == false)
                continue;
            if (targetActor.PlayData.HP <= 0d && _battle_skill_info.eSkillType != Teldetec.COMMON.SkillType.REVIVAL)   // 체력 0인 상태이고 부활스킬 아닐때는 제외
                continue;
            if (IsSkillType_UseAlly() == false)
            {
                if (targetActor.PlayData.DefenseType == Teldetec.COMMON.eDefenseType.BITTER)
                    continue;
            }

            // SFX
            ApplyEffect(_targetActorLists[i], targetActor.Position);

            // The state change is applied before the per-type action, and its result goes to the
            // buff and debuff calls as bProblem.
            bool checkapplyproblem = _CheckProblem(targetActor);

            switch (_battle_skill_info.eSkillType)
            {
                case Teldetec.COMMON.SkillType.NORMAL_ATTACK:
                case Teldetec.COMMON.SkillType.DAMAGE:
                case Teldetec.COMMON.SkillType.INSTANTANEOUS_USE:
                    _DamageTo(targetActor);
                    break;
                case Teldetec.COMMON.SkillType.LINK_ATTACK_SKILL:
                    _HealTo(targetActor);
                    break;
                case Teldetec.COMMON.SkillType.BUFF:
                case Teldetec.COMMON.SkillType.DEBUFF:
                    _BuffNDeBuffTo(targetActor, _skillUsePos, Play_Data.eBnDTpye.TIME, checkapplyproblem);

                    break;
                case Teldetec.COMMON.SkillType.DEBUFF_U_SKILL:
                    _BuffNDeBuffTo(targetActor, _skillUsePos, Play_Data.eBnDTpye.POSITION, checkapplyproblem);
                    break;
                // 아래와 같은 Skill_Type은 Character가 발동하는 BuffDebuff가 아님.
                // ItemSkill에서 할당.
                case Teldetec.COMMON.SkillType.BUFF_TO_CHARHP:
                case Teldetec.COMMON.SkillType.DEBUFF_TO_CHARHP:
                    break;
                case Teldetec.COMMON.SkillType.HIDEANDSEEK:
                    _ProvokeTo(targetActor);
                    break;
                case Teldetec.COMMON.SkillType.REVIVAL:
                    _RevivalTo(targetActor);
                    break;

                default:
                    break;
            }
        }
    }


    /// <summary>
    /// Aims a bullet at the point fBullet_Range out toward pos at the caster's height.
    /// Multi-projectile target types fire one centered bullet plus a pair at plus and minus k times
    /// fMultiShot_Angle for k = 1 to siMultiShot_Count. Example: count 2 and 15 degrees give 5
    /// bullets, at 0, ±15 and ±30.
    /// </summary>
    void _SkillBulletObjectCreate(UnityEngine.Vector3 pos, bool bCreateEffect)
    {
        Actor actor = ActorManager.Instance.GetActor(User.Instance.FocusUnique);
        if (actor == null)
            return;

        UnityEngine.Vector3 Range = Teldetec.COMMON.COMMON_Type.Math_Line1(actor.Position.x, actor.Position.z, pos.x, pos.z, _battle_skill_detail.fBullet_Range);
        Range.y = actor.Position.y;

        if (foundation.NrTSingleton<TableBattle_Skill_Info>.Instance.Get(Skill_Unique).eTargetType == Teldetec.COMMON.TargetType.MULTI_PROJECTILE_TARGET ||
           foundation.NrTSingleton<TableBattle_Skill_Info>.Instance.Get(Skill_Unique).eTargetType == Teldetec.COMMON.TargetType.MULTI_PROJECTILE_TARGET_SUMMON)
        {
            int siMultiShot_Count_Count = _battle_skill_detail.siMultiShot_Count;
            float fMultiShot_Angle = _battle_skill_detail.fMultiShot_Angle;

            for (int multiCount = 0; multiCount <= siMultiShot_Count_Count; multiCount++)
            {
                System.Collections.Generic.List<UnityEngine.Vector3> posList = this.GetMultiShotPosList(actor.Position, Range, multiCount, fMultiShot_Angle);
                if (multiCount == 0)
                {
                    CBattleManager.Instance.SkillBulletCreate(actor, null, Skill_Unique, Range, actor.Position, Skill_Level, _battle_skill_detail.siGrade, bCreateEffect);
                }
                else
                {
                    for (int i = 0; i < posList.Count; i++)
                    {
                        UnityEngine.Vector3 updatePos = posList[i];
                        CBattleManager.Instance.SkillBulletCreate(actor, null, Skill_Unique, updatePos, actor.Position, Skill_Level, _battle_skill_detail.siGrade, bCreateEffect);
                    }
                }
            }
        }
        else
        {
            CBattleManager.Instance.SkillBulletCreate(actor, null, Skill_Unique, Range, actor.Position, Skill_Level, _battle_skill_detail.siGrade, bCreateEffect);
        }
    }

    System.Collections.Generic.List<UnityEngine.Vector3> GetMultiShotPosList(UnityEngine.Vector3 actorPos, UnityEngine.Vector3 endPos, int count, float angle)
    {
        // Scaling by count spreads successive pairs, e.g. angle 15 and count 3 give 45.
        angle *= count;

        UnityEngine.Vector3 endPos1 = Teldetec.COMMON.COMMON_Type.Math_Line2(actorPos.x, actorPos.z, endPos.x, endPos.z, angle);
        UnityEngine.Vector3 endPos2 = Teldetec.COMMON.COMMON_Type.Math_Line2(actorPos.x, actorPos.z, endPos.x, endPos.z, -angle);

        endPos1.y = actorPos.y;
        endPos2.y = actorPos.y;

        // Both points keep the caster's height, so the bullets travel level.
        return new System.Collections.Generic.List<UnityEngine.Vector3> { endPos1, endPos2 };
    }

    /// <summary>
    /// Applies the code row's state change to one target and reports whether the target was
    /// eligible. It returns false without a focused actor, at zero HP, above the allowed enemy
    /// grade, with BITTER defense, or when immune. Provoke and UNTARGETABLE return true without a
    /// state change, and a NONE state type also returns true.
    /// </summary>
    bool _CheckProblem(Actor targetActor)
    {
        Actor actor = ActorManager.Instance.GetActor(User.Instance.FocusUnique);
        if (actor == null) return false;

        UnityEngine.Vector3 pos = actor.Position;
        UnityEngine.Vector3 dir = UnityEngine.Vector3.zero;

        // HP 0이하는 패스
        if (targetActor.PlayData.HP <= 0d)
            return false;

        // 적용 가능한 적 등급을 넘으면 실행 금지
        if ((int)targetActor.PlayData.CharInfo.eEnemyKind > (int)_battle_skill_code.HitCharStateApplyEnemyGrade)
            return false;

        if (targetActor.PlayData.DefenseType == Teldetec.COMMON.eDefenseType.BITTER)
            return false;

        // 상태 이상에 대한 Immune이 있을 경우 적용하지 않고 넘어감.
        if (targetActor.PlayData.ImmuneItemCheck(_siSkillUnique))
            return false;

        if (_battle_skill_code.HitCharStateType == Teldetec.COMMON.StateType.Knockback)
        {
            // Knockback pushes from the caster for LINE and SECTOR projectors and from the stored
            // use point for all other types.
            if ((_battle_skill_info.eProjectorType != Teldetec.COMMON.ProjectorType.LINE) && (_battle_skill_info.eProjectorType != Teldetec.COMMON.ProjectorType.SECTOR))
            {
                pos = _skillUsePos;
            }
            dir = Teldetec.COMMON.COMMON_Type.Math_Line3(targetActor.Position.x, targetActor.Position.z, pos.x, pos.z, 3f);
            dir.y = pos.y;
        }
        else if (_battle_skill_code.HitCharStateType == Teldetec.COMMON.StateType.Provoke ||
            _battle_skill_code.HitCharStateType == Teldetec.COMMON.StateType.UNTARGETABLE)
            return true;

        if (_battle_skill_code.HitCharStateType != Teldetec.COMMON.StateType.NONE)
        {
            // Duration example: base 4, skill tree +1 gives 5. Subtracting item 0.5, base
            // reduction 10 percent (0.5) and current factor 0.2 (1.0) leaves 3.0. The result is
            // then clamped to between 0 and 100.
            float value = _battle_skill_code.HitCharStateTime;

            value += foundation.NrTSingleton<SkillTreeManager>.Instance.ActorSkillTreeIncreaseProblemTimeApply(actor, value);

            // 아이템에 의한 상태이상 시간 감소(초단위)
            float ItemMinusValue = foundation.NrTSingleton<ItemManager>.Instance.ActorItemOptionSkillReduceProblemTimeApply(targetActor, value);

            // 기본 유지 감소
            float DefaultMimeus = value * 0.01f * targetActor.PlayData._OriginalAbilities.ReduceProblemTime;

            // 매 프레임당 적용받는 변동된 값
            float PlayMimeus = value * targetActor.PlayData.ReduceProblemTime;

            // 최종 적용값
            value -= ItemMinusValue + PlayMimeus + DefaultMimeus;
            value = System.Math.Min(100.0f, System.Math.Max(0f, value));

            // A raid boss that is casting or using a skill gets the code row's special status
            // type, time and animations instead of the normal state change.
            if (targetActor.IsRaidBoss() &&
                (targetActor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.CASTING ||
                 targetActor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.SKILL))
            {
                targetActor.MonoSpuSingle.ChangeState(targetActor.MonoSpuSingle.spuProblem, _battle_skill_code.hit_char_SpecialStatusType, _battle_skill_code.hit_char_SpecialStatusTime,
                                                                                    _battle_skill_code.hit_char_SpecialStatus_Start_Animation, _battle_skill_code.hit_char_SpecialStatus_Continue_Animation,
                                                                                    _battle_skill_code.hit_char_SpecialStatus_End_Animation, pos, dir,
                                                                                    _battle_skill_code.GetOutValue, _battle_skill_code.GetOutValue, (int)Skill_Unique);
            }
            else
            {
                targetActor.MonoSpuSingle.ChangeState(targetActor.MonoSpuSingle.spuProblem, _battle_skill_code.HitCharStateType, (float)value, (int)0, _battle_skill_code.HitAnimation, (int)0, pos, dir, _battle_skill_code.GetOutValue, _battle_skill_code.GetOutValue, (int)Skill_Unique);
            }
        }

        return true;
    }

    /// <summary>
    /// Nested holder of per-skill stat values with public fields only and no behavior of its own.
    /// </summary>
    public class Base
    {
        public string _strApplyEffectKey;      // 스킬 사용시 적용될 Effect Info

        public float _fApplyTime;

        public float _fAttack_Min;
        public float _fAttack_Max;
        public float _fAttackSpeed;

        public float _fP_Defense;
        public float _fM_Defense;

        public float _fMoveSpeed;

        public float _fP_Critical;
        public float _fM_Critical;

        public float _fP_EvadeRate;
        public float _fP_HitRate;

        public float _fDotDamage;

        public float _fAggro;
        public float _fModelSize;
    }
}
