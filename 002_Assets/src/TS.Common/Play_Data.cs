/*
 * Holds one character's combat state: base stats loaded from the character, hero and monster
 * tables, summed buff deltas, status resistances, and the name bar, icons and effects that show
 * them. SetDescriptionToPlayData calls Init, which allocates the timed-buff, passive and icon slot
 * arrays; until then the slot lookups return null. ApplyAbilitySingle and
 * PassiveApplyAbilitySingle add a slot's deltas to the live totals, and DelBnD and DelPassiveBnD
 * subtract the same fields. _Update, called from outside each frame, expires slots, icons,
 * invulnerability and summon lifetime. HP changes go through SetHP, which refreshes every HP
 * display and reports death to the wave system in single battles.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

using foundation;
using MelreLix;

using Teldetec.COMMON;

/// 캐릭터 PlayData 클래스..
public class Play_Data : MonoBehaviour
{

    //////////////////////////////////////////////////////////////////////
    /// BEGIN - CharInfoData
    //////////////////////////////////////////////////////////////////////

    [SerializeField] double _fMaxHP = 0f;
    /// <summary>
    /// Current HP backing field. SetHP writes it directly, and isDie reads it through HP, so a
    /// fresh component with the default 0 counts as dead until stats are loaded. ItemManager also
    /// writes it and _fMaxHP by ref in the single-battle hero path, which skips the MAX_HP setter.
    /// </summary>
    [SerializeField] double _fHP = 0f;

    /// <summary>
    /// Base values from the tables. Most timed and passive buffs do not change these; they go into
    /// the separate BUFF_ totals below. Move speed is the exception: buffs add to MoveSpeed itself,
    /// and SetDefaultMoveSpeed rebuilds it from the table plus every active slot.
    /// </summary>
    [SerializeField] float _fMoveSpeed = 0f;
    [SerializeField] float _fAttackSpeed = 1f;
    [SerializeField] float _fMaxAttack = 0f; // (최대 데미지 )
    [SerializeField] float _fMinAttack = 0f; // (최소 데미지 )
    [SerializeField] float _fP_Defense = 0f; // (물리 방어력.. 방어구?)
    [SerializeField] float _fM_Defense = 0f; // (마법 방어력.. 방어구?)
    [SerializeField] float _fAttackRange = 3f;
    [SerializeField] float _fP_Critical = 0f;
    [SerializeField] float _fM_Critical = 0f;
    [SerializeField] float _fP_EvadeRate = 0f;
    [SerializeField] float _fP_HitRate = 0f;

    /// <summary>
    /// Snapshot of the table values taken during SetDescriptionToPlayData, kept apart from the live
    /// fields that buffs change. SetDotDamage and ReduceCoolTime_OriginalAbilities read
    /// whole-number percentages from it and scale them by 0.01. In the enemy branch only stats and
    /// resistances are copied, so its extra-effect fields stay at whatever its Init leaves.
    /// </summary>
    public OriginalAbilities _OriginalAbilities = new OriginalAbilities();
    /// <summary>
    /// Resistance values per status type, copied from the hero or monster detail row. GetResist
    /// maps a StateType to one of these, and it returns 0 for any type that has no field here.
    /// </summary>
    public int RESIST_Silence = 0;
    public int RESIST_Oppression = 0;
    public int RESIST_Knockback = 0;
    public int RESIST_Pull = 0;
    public int RESIST_Stun = 0;
    public int RESIST_Bind = 0;
    public int RESIST_Airborne = 0;
    public int RESIST_Terror = 0;
    public int RESIST_Sleep = 0;
    public int RESIST_Shock = 0;
    public int RESIST_Norecover = 0;
    public int RESIST_Provoke = 0;
    public int RESIST_Debuff = 0;

    /// <summary>
    /// Running sums of every active slot's deltas. ApplyAbilitySingle and PassiveApplyAbilitySingle
    /// add to them, the two Del methods subtract, and Init zeroes them. They stay apart from the
    /// base fields, so removing a buff restores the base without a table reload. GetAttackSpeed is
    /// where the attack-speed sum is combined with the base.
    /// </summary>
    public float BUFF_MinAttack = 0f;
    public float BUFF_MaxAttack = 0f;
    public float BUFF_AttackSpeed = 0f;
    public float BUFF_P_Defense = 0f;
    public float BUFF_M_Defense = 0f;
    public float BUFF_P_Critical = 0f;
    public float BUFF_M_Critical = 0f;
    public float BUFF_P_EvadeRate = 0f;
    public float BUFF_P_HitRate = 0f;

    /// <summary>
    /// Extra combat modifiers that use the same add-on-apply, subtract-on-remove pattern as the
    /// BUFF_ totals. The hero table's own values for these go into _OriginalAbilities, not here, so
    /// these live fields begin at zero after Init and hold only buff contributions.
    /// </summary>
    public double AddDamage = 0f;
    public float ReduceHitDamage = 0f;
    public float AddPhyCriDamage = 0f;
    public float AddSkillCriDamage = 0f;
    public float ReduceCoolTime = 0f;
    public float AddPhyHPDrain = 0f;
    public float AddSkillHPDrain = 0f;
    public float ReducePhyCriHitChance = 0f;
    public float ReduceSkillCriHitChance = 0f;
    public float IgnorePhyDefDamage = 0f;
    public float IgnoreSkillDefDamage = 0f;
    public int HPRegen = 0;
    public float ReflectPhyDamage = 0f;
    public float ReflectSkillDamage = 0f;
    public float ReduceProblem = 0f;
    public float ReduceProblemTime = 0f;

    /// <summary>
    /// Death flag set by SetLiveOrDie and SetLiveOrDiePVP. It is separate from isDie, which tests
    /// HP only, so the two can disagree when HP is changed without going through those methods.
    /// </summary>
    [SerializeField] bool _bCharacterDie = false; // 캐릭터 사망 플레그.
    /// <summary>
    /// Changed only through the Kind setter, which also reloads _CharInfo. SetDescriptionToPlayData
    /// takes its own kind argument and does not update this field, but SetDefaultMoveSpeed reads
    /// Kind, so Kind has to be assigned before stats are loaded.
    /// </summary>
    int m_kind = 0;   //    캐릭터 종류..    NrTableCharInfo 참조.
    eElementType _elementType = eElementType.NONE; // 캐릭터 속성  ( 전역변수 NrTableCharInfo 참조 아이템 데이터의 속성과는 젼혀 다름.. -_-;)
    /// <summary>
    /// Party slot index. It selects the row in the party panel for SetBuffIcon, SetAllBuffIcon and
    /// SetHP_MyChar, and slot 0 decides whether the name bar is taken as non-skipped in
    /// CreateHpAndName.
    /// </summary>
    byte m_battleslot = 0;
    byte m_Rarity = 0;

    string m_UserName = string.Empty;
    short m_level = 1;
    byte m_Grade = 1;

    bool m_IsDash = false;

    /// <summary>
    /// Shared builder for the error messages. Each use clears it with Remove(0, Length) before
    /// AppendFormat, so messages from different methods do not run together.
    /// </summary>
    System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();

    /// <summary>
    /// Assigning MAX_HP also sets HP to the same value, which refills the character. Any later HP
    /// override, such as the boss-battle HP, must be assigned after MAX_HP or it is lost.
    /// </summary>
    public double MAX_HP
    {
        get
        {
            return _fMaxHP;
        }
        set
        {
            _fMaxHP = value;
            HP = value;
        }
    }

    public double HP
    {
        get
        {
            return _fHP;
        }
        set
        {
            _fHP = value;
        }
    }

    public float MoveSpeed
    {
        get
        {
            return _fMoveSpeed;
        }
        set
        {
            _fMoveSpeed = value;
        }
    }

    public float AttackSpeed
    {
        get
        {
            return _fAttackSpeed;
        }
        set
        {
            _fAttackSpeed = value;
        }
    }

    /// <summary>
    /// Defaults to true, so a component counts as fighting until told otherwise. The buff and
    /// passive update loops and SetAllBuffIcon return early while it is false.
    /// </summary>
    [SerializeField] bool m_IsFighting = true;
    public float MaxAttack
    {
        get
        {
            return _fMaxAttack;
        }
        set
        {
            _fMaxAttack = value;
        }
    }
    public float MinAttack
    {
        get
        {
            return _fMinAttack;
        }
        set
        {
            _fMinAttack = value;
        }
    }
    public float P_Defense
    {
        get
        {
            return _fP_Defense;
        }
        set
        {
            _fP_Defense = value;
        }
    }
    public float M_Defense
    {
        get
        {
            return _fM_Defense;
        }
        set
        {
            _fM_Defense = value;
        }
    }

    public float AttackRange
    {
        get
        {
            return _fAttackRange;
        }
        set
        {
            _fAttackRange = value;
        }
    }
    // 크리티컬
    public float P_Critical
    {
        get
        {
            return _fP_Critical;
        }
        set
        {
            _fP_Critical = value;
        }
    }
    public float M_Critical
    {
        get
        {
            return _fM_Critical;
        }
        set
        {
            _fM_Critical = value;
        }
    }
    // 회피
    public float P_EvadeRate
    {
        get
        {
            return _fP_EvadeRate;
        }
        set
        {
            _fP_EvadeRate = value;
        }
    }

    //  명중
    public float P_HitRate
    {
        get
        {
            return _fP_HitRate;
        }
        set
        {
            _fP_HitRate = value;
        }
    }

    //////////////////////////////////////////////////////////////////////
    /// END - CharInfoData
    //////////////////////////////////////////////////////////////////////

    //  공격속도 가져오기 (버프중 공격속도. 증감이 있을경우를 위해서..)
    public float GetAttackSpeed()
    {
        // Example: AttackSpeed 1.2 and BUFF_AttackSpeed -0.2 give 1.0. Only an exact sum of 0 is
        // replaced, so a sum of -0.5 is returned as -0.5.
        float fAttackSpeed = AttackSpeed + BUFF_AttackSpeed;
        //  공격속도 0이면 안됨.
        if (fAttackSpeed == 0f) // 공격속도 최초허용 값.
        {
            // Replacing an exact zero keeps the sum non-zero, so callers that use it as a divisor
            // or rate never get exactly 0.
            fAttackSpeed = 0.001f;
        }

        return fAttackSpeed;
    }

    //  캐릭터의 모델 사이즈를 설정.  FBX 의 워크맥스 설정에 0.01 이 되어있다. 때문에 이수치가 1 일경우 1:1 의 사이즈가 된다.
    public float CharSize
    {
        get
        {
            return _fCharSize;
        }
        set
        {
            _fCharSize = value;
        }
    }

    //  캐릭터 사망 설정.
    public bool CharacterDie
    {
        get
        {
            return _bCharacterDie;
        }
        set
        {
            _bCharacterDie = value;
        }
    }

    //  캐릭터의 규격.
    public int Kind
    {
        get
        {
            return m_kind;
        }
        set
        {
            // Reloads the table row only when the value changes. Assigning the same kind again
            // keeps the current _CharInfo, even if that row was never loaded because the first
            // value happened to equal the default 0.
            if (m_kind != value)
            {
                m_kind = value;

                // This is the only place _CharInfo is set. CreateHpAndName, CreateBossHP, SetHP,
                // the immune checks and the boss-icon tests all return early or behave as non-boss
                // while it is null.
                _CharInfo = TableCharInfo.Instance.Get(m_kind);
            }
        }
    }

    //  캐릭터의 속성.
    public eElementType ElementType
    {
        get
        {
            return _elementType;
        }
        set
        {
            _elementType = value;
        }
    }


    //  유저명
    public string UserName
    {
        get
        {
            return m_UserName;
        }
        set
        {
            m_UserName = value;
        }
    }

    //  배틀 슬롯.
    public byte BattleSlot
    {
        get
        {
            return m_battleslot;
        }
        set
        {
            m_battleslot = value;
        }
    }


    //  레벨 (헤로는 슈퍼NPC의 레벨)
    public short LEVEL
    {
        get
        {
            return m_level;
        }
        set
        {
            m_level = value;
        }
    }

    //    헤로 등급.
    public byte GRADE
    {
        get
        {
            return m_Grade;
        }
        set
        {
            m_Grade = value;
        }
    }

    // 히어로 희귀도
    public byte Rarity
    {
        get
        {
            return m_Rarity;
        }
        set
        {
            m_Rarity = value;
        }
    }

    public bool IsDash
    {
        get
        {
            return m_IsDash;
        }
        set
        {
            m_IsDash = value;
        }
    }

    public bool IsFighting
    {
        get
        {
            return m_IsFighting;
        }
        set
        {
            // The value is stored before the UI and actor-list work below, so SetAllBuffIcon,
            // which returns early while m_IsFighting is false, sees the new state.
            m_IsFighting = value;

            //  출동 상태 -> 전투 상태로 인해 전투 준비 상태가 되면 HP 디스플레이 가능 상태로..
            if (uiName != null)
            {
                uiName.SetHPEnabled(m_IsFighting);
            }

            if (m_IsFighting)
            {
                // Runs each time true is assigned, so the actor is handed to the update list again
                // on each such assignment. Icons are then pushed to the UI again because they may
                // have changed while the character was not fighting.
                ActorManager.Instance.AddActor_Update(this.GetActor);
                SetAllBuffIcon();
            }
        }
    }

    //    적 생성 번호.    더미몹 구분용..
    int m_dummyTeamID = 0;
    //  소환몬스터 수명..
    float m_fSummon_LifeTime = 0f;
    //  팀 유니크 번호.
    long m_i64TeamID = 0;
    // 구속 ON/OFF 셋팅 ( 구속 -> 넉다운 -> 스턴 스킬이 걸린다 )
    bool m_bPreLineEnable = false;
    // 넉다운 ON/OFF 셋팅 ( 넉다운 -> 스턴 스킬이 걸린다 )
    bool m_bLineEnable = false;
    // 헤드 UIOverlay 깜박이는 Effect.
    SFXEffect m_warringEffect = null;
    // 캐릭터 속도 증감 버프 관련.
    float m_fAddSpeed = 0f;

    private Pose ePose = Pose.Base;

    //  유니크 구속 방어 관련 플레그
    eDefenseType _eDefenseType = eDefenseType.eNormal;

    //  유니크 소환 타입
    eENEMY_CREATE_TYPE _eCREATE_TYPE = eENEMY_CREATE_TYPE.NONE;

    //  어그로 레벨 ( 높을수록 타겟이 될 확률이 높음 )
    Aggressive m_Aggressive = null;

    //  지정 이동 변수
    //  0 - 중심,  1 - 위,  2 - 아래,  3 - 오른,  4 - 왼
    public int _Invoke_Index = 0;
    public int _Invoke_Time = 0;
    public int[] _Patrol_Index = new int[(int)ePatrol_Index.COUNT];

    /// <summary>
    /// One-shot flag. CheckInvokeTime sets it when the invoke timer runs out, and reading
    /// IsInvokeAggro clears it.
    /// </summary>
    bool _Invoke_Aggro = false;

    /// <summary>
    /// Timers used by the summon-lifetime and invoke checks. Both are driven from this class:
    /// Summon_LifeTime and _CheckSummonLifeTime use the first; SetInvokeCheck and CheckInvokeTime
    /// use the second.
    /// </summary>
    MelreLix.TimesUtility.CDelayTime _cSummonLifeTime = new MelreLix.TimesUtility.CDelayTime();
    MelreLix.TimesUtility.CDelayTime _cTime_InvokeCheck = new MelreLix.TimesUtility.CDelayTime();

    /// <summary>
    /// Cached Actor on the same GameObject. GetActor fills it lazily, and SetHP,
    /// _DrawDirectionGrid_Ally and the aggro code read the field directly, so GetActor must have
    /// been read once before those run.
    /// </summary>
    Actor _MyActor = null;
    FOWRevealer m_revealer = null;

    public int i32DummyTeamID
    {
        get
        {
            return m_dummyTeamID;
        }
        set
        {
            m_dummyTeamID = value;
        }
    }

    public float Summon_LifeTime
    {
        get
        {
            return m_fSummon_LifeTime;
        }
        set
        {
            m_fSummon_LifeTime = value;
            // Setting the lifetime restarts the timer immediately. _CheckSummonLifeTime then
            // forces the death state when it runs out, but only in single battles and only for
            // summons.
            _cSummonLifeTime.Set(m_fSummon_LifeTime);
            _cSummonLifeTime.Play();
        }
    }

    public long I64TeamID
    {
        get
        {
            return m_i64TeamID;
        }
        set
        {
            m_i64TeamID = value;
        }
    }

    public bool PreLineEnable
    {
        get
        {
            return m_bPreLineEnable;
        }
        set
        {
            m_bPreLineEnable = value;
        }
    }

    public bool LineEnable
    {
        get
        {
            return m_bLineEnable;
        }
        set
        {
            m_bLineEnable = value;
        }
    }

    public SFXEffect WarringEffect
    {
        get
        {
            return m_warringEffect;
        }
        set
        {
            m_warringEffect = value;
        }
    }

    public float AddSpeed
    {
        get
        {
            return m_fAddSpeed;
        }
        set
        {
            m_fAddSpeed = value;
        }
    }

    public Pose CharPose
    {
        get
        {
            return ePose;
        }
        set
        {
            ePose = value;
        }
    }

    public eDefenseType DefenseType
    {
        get
        {
            return _eDefenseType;
        }
        set
        {
            _eDefenseType = value;
        }
    }

    public eENEMY_CREATE_TYPE CREATE_TYPE
    {
        get
        {
            return _eCREATE_TYPE;
        }
        set
        {
            _eCREATE_TYPE = value;
        }
    }

    public Aggressive CharAggressive
    {
        get
        {
            return m_Aggressive;
        }
    }

    public bool IsInvokeAggro
    {
        get
        {
            // Reading this property changes state. The first read after CheckInvokeTime fires
            // returns true and clears the flag, so a second read in the same frame returns false.
            // Read it once per decision.
            if (_Invoke_Aggro)
            {
                _Invoke_Aggro = false;
                return true;
            }

            return false;
        }
    }

    public Actor GetActor
    {
        get
        {
            // GetComponent runs only while the cache is null, so each later read is a field
            // access. OnDestroy clears the cache.
            if (_MyActor == null)
            {
                _MyActor = this.gameObject.GetComponent<Actor>();
            }

            return _MyActor;
        }
    }


    public float GetTotalMoveSpeed()
    {
        // Example: base 4.0 with AddSpeed 0.5 gives 4.5. Buff deltas already added into
        // _fMoveSpeed by ApplyAbilitySingle are included, because they live in the same field.
        return (_fMoveSpeed + m_fAddSpeed);
    }

    /// <summary>
    /// Resets the per-battle state and allocates new slot arrays. Any Base, PassiveBase or
    /// BuffIconInfo reference held from before this call points to an object that is no longer in
    /// the arrays.
    /// </summary>
    void Init()
    {
        m_fSummon_LifeTime = 0f;

        //  지정 이동 초기화
        _Invoke_Index = 0;
        _Invoke_Time = 0;
        _Invoke_Aggro = false;
        _cTime_InvokeCheck.Stop();

        //  무적상태 검사 초기화
        _cUnbeatableTime.Stop();


        //  버프 능력치 초기화..
        BUFF_MinAttack = 0f;
        BUFF_MaxAttack = 0f;
        BUFF_AttackSpeed = 0f;
        BUFF_P_Defense = 0f;
        BUFF_M_Defense = 0f;
        BUFF_P_Critical = 0f;
        BUFF_M_Critical = 0f;
        BUFF_P_EvadeRate = 0f;
        BUFF_P_HitRate = 0f;

        // ----------
        AddDamage = 0f;
        ReduceHitDamage = 0f;
        AddPhyCriDamage = 0f;
        AddSkillCriDamage = 0f;
        ReduceCoolTime = 0f;
        AddPhyHPDrain = 0f;
        AddSkillHPDrain = 0f;
        ReducePhyCriHitChance = 0f;
        ReduceSkillCriHitChance = 0f;
        IgnorePhyDefDamage = 0f;
        IgnoreSkillDefDamage = 0f;
        HPRegen = 0;
        ReflectPhyDamage = 0f;
        ReflectSkillDamage = 0f;
        ReduceProblem = 0f;
        ReduceProblemTime = 0f;

        //  특수 버프
        BnDLists = new Base[(int)eBuff.COUNT];
        for (int i = 0; i < (int)eBuff.COUNT; ++i)
        {
            BnDLists[i] = new Base();
        }

        PassiveBnDLists = new PassiveBase[(int)ePassiveBuff.COUNT];
        for (int i = 0; i < (int)ePassiveBuff.COUNT; ++i)
        {
            PassiveBnDLists[i] = new PassiveBase();
        }

        // New BuffIconInfo entries start with a null spriteName. DeleteBuffIconAll, run right
        // after Init in SetDescriptionToPlayData, calls Init on each so the name becomes an empty
        // string before SetAllBuffIcon sends it to the UI.
        BuffIconLists = new BuffIconInfo[(int)eBuffIcon.MAX];
        for (int i = 0; i < (int)eBuffIcon.MAX; ++i)
        {
            BuffIconLists[i] = new BuffIconInfo();
        }
    }

    NrTableCharInfo _CharInfo = null; // 1캐릭터의 기본 데이터.

    /// <summary>
    /// Rebuilds the character's stats for a battle. The order matters: reset the slots and icons,
    /// convert the kind, read the table row, then fill stats by enemy or hero rules, and last apply
    /// scale and move speed. The charInfo row is used without a null check, so an unknown kind
    /// fails at the first field access.
    /// </summary>
    public void SetDescriptionToPlayData(int kind, ITEM_ABILITY itemAbility)
    {
        Init();
        // Runs after Init, so it clears the freshly allocated icons and, through SetAllBuffIcon,
        // sends empty names to the UI slots. This wipes icons left from an earlier battle on this
        // component.
        DeleteBuffIconAll();
        DisableAllBuffEffect();

        if (BnDLists != null)
        {
            // Calling Init on the new slots is what sets fModelSize to 1. Without it, the first
            // ApplyAbilitySingle on a slot that did not set its own size would multiply the model
            // scale by 0.
            for (int i = 0; i < BnDLists.Length; ++i)
            {
                if (BnDLists[i] != null)
                {
                    BnDLists[i].Init();
                }
            }
        }

        if (PassiveBnDLists != null)
        {
            for (int i = 0; i < PassiveBnDLists.Length; ++i)
            {
                if (PassiveBnDLists[i] != null)
                {
                    PassiveBnDLists[i].Init();
                }
            }
        }

        // The converted kind is used for every lookup below and for the trail effect. The Kind
        // property is left as it was.
        kind = COMMON_Type.ConvertPVPCharKind_Player(kind);

        NrTableCharInfo charInfo = TableCharInfo.Instance.Get(kind);

        //  기본 공격시 사정거리 설정
        AttackRange = charInfo.fAttackrange;


        // Reset before either branch so values from an earlier character do not survive into
        // fields this load does not fill.
        _OriginalAbilities.Init();


        // Enemy stats come from the monster detail row keyed by type, grade and current m_level,
        // so LEVEL must be set before this call. If the row is missing, every stat keeps its
        // earlier value.
        if (charInfo.eChartype == eCharType.Enemy)
        {
            NrTableMonster_Detail monsterDetail = TableMonster_Detail.Instance.Get(charInfo.mon_typeid, charInfo.iGrade, m_level);

            if (monsterDetail != null)
            {
                MAX_HP = monsterDetail.hp;

                // The MAX_HP setter has already set HP. This line matters only because the
                // boss-battle override below must come after it.
                HP = MAX_HP;

                // PVE 유니크 보스전 - 공통 HP 처리
                if (User.Instance.eRoomType == eBattleRoomType.BOSSBATTLE)
                {
                    // The shared boss HP replaces the full-HP start only when it is positive. A
                    // stored value of 0 or less leaves the boss at MAX_HP.
                    long bossCurrentHP = User.Instance.m_NewDepravityTempleManager.GetBossHP(SpawnManager.Instance.CurrentBattleMapDifficultLevel, SpawnManager.Instance.CurrentFloorUnique);
                    if (bossCurrentHP > 0)
                    {
                        HP = bossCurrentHP;
                    }
                }

                MaxAttack = monsterDetail.Attack_Max;
                MinAttack = monsterDetail.Attack_Min;

                P_Defense = monsterDetail.Phy_Defense;
                M_Defense = monsterDetail.MAG_Defense;
                P_EvadeRate = monsterDetail.P_EvadeRate;
                P_HitRate = monsterDetail.P_Hitrate;

                AttackSpeed = monsterDetail.AttackSpeed;
                MoveSpeed = monsterDetail.movespeed;

                P_Critical = monsterDetail.P_Critical;
                M_Critical = monsterDetail.M_Critical;

                RESIST_Silence = monsterDetail.Resist_Silence;
                RESIST_Oppression = monsterDetail.Resist_Oppression;
                RESIST_Knockback = monsterDetail.Resist_Knockback;
                RESIST_Pull = monsterDetail.Resist_Pull;
                RESIST_Stun = monsterDetail.Resist_Stun;
                RESIST_Bind = monsterDetail.Resist_Bind;
                RESIST_Airborne = monsterDetail.Resist_Airborne;
                RESIST_Terror = monsterDetail.Resist_Terror;
                RESIST_Sleep = monsterDetail.Resist_Sleep;
                RESIST_Shock = monsterDetail.Resist_Shock;
                RESIST_Norecover = monsterDetail.Resist_Norecover;
                RESIST_Provoke = monsterDetail.Resist_Provoke;
                RESIST_Debuff = monsterDetail.Resist_Debuff;

                _OriginalAbilities.AttackSpeed = AttackSpeed;
                _OriginalAbilities.MoveSpeed = MoveSpeed;
                _OriginalAbilities.P_Critical = P_Critical;
                _OriginalAbilities.M_Critical = M_Critical;
                _OriginalAbilities.P_Defense = P_Defense;
                _OriginalAbilities.M_Defense = M_Defense;
                _OriginalAbilities.MinAttack = MinAttack;
                _OriginalAbilities.MaxAttack = MaxAttack;
                _OriginalAbilities.MaxHP = MAX_HP;
                _OriginalAbilities.P_HitRate = P_HitRate;
                _OriginalAbilities.P_EvadeRate = P_EvadeRate;
                _OriginalAbilities.RESIST_Silence = monsterDetail.Resist_Silence;
                _OriginalAbilities.RESIST_Oppression = monsterDetail.Resist_Oppression;
                _OriginalAbilities.RESIST_Knockback = monsterDetail.Resist_Knockback;
                _OriginalAbilities.RESIST_Pull = monsterDetail.Resist_Pull;
                _OriginalAbilities.RESIST_Stun = monsterDetail.Resist_Stun;
                _OriginalAbilities.RESIST_Bind = monsterDetail.Resist_Bind;
                _OriginalAbilities.RESIST_Airborne = monsterDetail.Resist_Airborne;
                _OriginalAbilities.RESIST_Terror = monsterDetail.Resist_Terror;
                _OriginalAbilities.RESIST_Sleep = monsterDetail.Resist_Sleep;
                _OriginalAbilities.RESIST_Shock = monsterDetail.Resist_Shock;
                _OriginalAbilities.RESIST_Norecover = monsterDetail.Resist_Norecover;
                _OriginalAbilities.RESIST_Provoke = monsterDetail.Resist_Provoke;
                _OriginalAbilities.RESIST_Debuff = monsterDetail.Resist_Debuff;
            }
        }
        else
        {
            // With an empty hero key the method logs and returns here. It also skips CharSize and
            // SetDefaultMoveSpeed, so base stats keep earlier values while the buff totals were
            // already zeroed.
            if (charInfo.charKey == string.Empty)
            {
                strBuilder.Remove(0, strBuilder.Length);
                strBuilder = strBuilder.AppendFormat("SetDescriptionToPlayData NOT HeroCode CharInfo HeroCode : {0} , Kind : {1}",
                                                    charInfo.charKey, kind);

                Debug.LogError(strBuilder.ToString());
                return;
            }


            // The hero row is keyed by this.GRADE, so GRADE must be assigned before this call.
            // SetDefaultMoveSpeed, by contrast, reads the row with the table grade.
            NrTableHero_Detail heroDetail = TableHero_Detail.Instance.Get(charInfo.siUnique, this.GRADE);

            if (heroDetail != null)
            {
                // The weapon trail is loaded only when a battle room type is set, and
                // _LoadTrailEffect also returns for non-leader kinds.
                if (User.Instance.eRoomType != eBattleRoomType.eBattleRoomType_NONE)
                {
                    _LoadTrailEffect(kind);
                }
            }

            if (null != heroDetail)
            {
                // Single battles with equipment get HP, attack and defense computed by ItemManager
                // from the item, grade, rarity and level. Other rooms, or a null itemAbility, take
                // the else branch, which leaves HP, attack, defense and move speed as they were.
                if (COMMON_Type.IsBattleSingle(User.Instance.eRoomType) && itemAbility != null)
                {
                    // 장비에 대한 능력치 반영,
                    ItemManager.Instance.GetPlayMAXHPValue(charInfo, itemAbility, m_Grade, m_Rarity, m_level, ref _fMaxHP);
                    // The ref calls write the backing fields and bypass the MAX_HP setter, so
                    // current HP has to be filled here by hand.
                    _fHP = _fMaxHP; // 현재값을 최대값으로 설정.
                    ItemManager.Instance.GetPlayAttackValue(charInfo, itemAbility, m_Grade, m_Rarity, m_level, ref _fMaxAttack, ref _fMinAttack, 0);
                    ItemManager.Instance.GetPlayDefeseValue(charInfo, itemAbility, m_Grade, m_Rarity, m_level, ref _fP_Defense, ref _fM_Defense, 0);

                    AttackSpeed = heroDetail.fattack_speed;
                    MoveSpeed = heroDetail.fmove_speed;

                    P_Critical = heroDetail.P_Critical;
                    M_Critical = heroDetail.M_Critical;

                    P_HitRate = heroDetail.P_HitRate;
                    P_EvadeRate = heroDetail.P_EvadeRate;

                    RESIST_Silence = heroDetail.Resist_Silence;
                    RESIST_Oppression = heroDetail.Resist_Oppression;
                    RESIST_Knockback = heroDetail.Resist_Knockback;
                    RESIST_Pull = heroDetail.Resist_Pull;
                    RESIST_Stun = heroDetail.Resist_Stun;
                    RESIST_Bind = heroDetail.Resist_Bind;
                    RESIST_Airborne = heroDetail.Resist_Airborne;
                    RESIST_Terror = heroDetail.Resist_Terror;
                    RESIST_Sleep = heroDetail.Resist_Sleep;
                    RESIST_Shock = heroDetail.Resist_Shock;
                    RESIST_Norecover = heroDetail.Resist_Norecover;
                    RESIST_Provoke = heroDetail.Resist_Provoke;
                    RESIST_Debuff = heroDetail.Resist_Debuff;

                    _OriginalAbilities.AttackSpeed = AttackSpeed;
                    _OriginalAbilities.MoveSpeed = MoveSpeed;
                    _OriginalAbilities.P_Critical = P_Critical;
                    _OriginalAbilities.M_Critical = M_Critical;
                    _OriginalAbilities.P_Defense = P_Defense;
                    _OriginalAbilities.M_Defense = M_Defense;
                    _OriginalAbilities.MinAttack = MinAttack;
                    _OriginalAbilities.MaxAttack = MaxAttack;
                    _OriginalAbilities.MaxHP = MAX_HP;
                    _OriginalAbilities.P_HitRate = P_HitRate;
                    _OriginalAbilities.P_EvadeRate = P_EvadeRate;
                    _OriginalAbilities.RESIST_Silence = heroDetail.Resist_Silence;
                    _OriginalAbilities.RESIST_Oppression = heroDetail.Resist_Oppression;
                    _OriginalAbilities.RESIST_Knockback = heroDetail.Resist_Knockback;
                    _OriginalAbilities.RESIST_Pull = heroDetail.Resist_Pull;
                    _OriginalAbilities.RESIST_Stun = heroDetail.Resist_Stun;
                    _OriginalAbilities.RESIST_Bind = heroDetail.Resist_Bind;
                    _OriginalAbilities.RESIST_Airborne = heroDetail.Resist_Airborne;
                    _OriginalAbilities.RESIST_Terror = heroDetail.Resist_Terror;
                    _OriginalAbilities.RESIST_Sleep = heroDetail.Resist_Sleep;
                    _OriginalAbilities.RESIST_Shock = heroDetail.Resist_Shock;
                    _OriginalAbilities.RESIST_Norecover = heroDetail.Resist_Norecover;
                    _OriginalAbilities.RESIST_Provoke = heroDetail.Resist_Provoke;
                    _OriginalAbilities.RESIST_Debuff = heroDetail.Resist_Debuff;
                    _OriginalAbilities.AddDamage = heroDetail.AddDamage;
                    _OriginalAbilities.ReduceHitDamage = heroDetail.ReduceHitDamage;
                    _OriginalAbilities.AddPhyCriDamage = heroDetail.AddPhyCriDamage;
                    _OriginalAbilities.AddSkillCriDamage = heroDetail.AddSkillCriDamage;
                    _OriginalAbilities.ReduceCoolTime = heroDetail.ReduceCoolTime;
                    _OriginalAbilities.AddPhyHPDrain = heroDetail.AddPhyHPDrain;
                    _OriginalAbilities.AddSkillHPDrain = heroDetail.AddSkillHPDrain;
                    _OriginalAbilities.ReducePhyCriHitChance = heroDetail.ReducePhyCriHitChance;
                    _OriginalAbilities.ReduceSkillCriHitChance = heroDetail.ReduceSkillCriHitChance;
                    _OriginalAbilities.IgnorePhyDefDamage = heroDetail.IgnorePhyDefDamage;
                    _OriginalAbilities.IgnoreSkillDefDamage = heroDetail.IgnoreSkillDefDamage;
                    _OriginalAbilities.HPRegen = heroDetail.HPRegen;
                    _OriginalAbilities.ReflectPhyDamage = heroDetail.ReflectPhyDamage;
                    _OriginalAbilities.ReflectSkillDamage = heroDetail.ReflectSkillDamage;
                    _OriginalAbilities.ReduceProblem = heroDetail.ReduceProblem;
                    _OriginalAbilities.ReduceProblemTime = heroDetail.ReduceProblemTime;
                }
                else
                {
                    // Without item data only the rates and resistances are refreshed, and
                    // _OriginalAbilities receives resistances only. Its stat fields stay at the
                    // values its Init gave them at the start of this method.
                    AttackSpeed = heroDetail.fattack_speed;
                    P_Critical = heroDetail.P_Critical;
                    M_Critical = heroDetail.M_Critical;
                    P_EvadeRate = heroDetail.P_EvadeRate;
                    P_HitRate = heroDetail.P_HitRate;
                    RESIST_Silence = heroDetail.Resist_Silence;
                    RESIST_Oppression = heroDetail.Resist_Oppression;
                    RESIST_Knockback = heroDetail.Resist_Knockback;
                    RESIST_Pull = heroDetail.Resist_Pull;
                    RESIST_Stun = heroDetail.Resist_Stun;
                    RESIST_Bind = heroDetail.Resist_Bind;
                    RESIST_Airborne = heroDetail.Resist_Airborne;
                    RESIST_Terror = heroDetail.Resist_Terror;
                    RESIST_Sleep = heroDetail.Resist_Sleep;
                    RESIST_Shock = heroDetail.Resist_Shock;
                    RESIST_Norecover = heroDetail.Resist_Norecover;
                    RESIST_Provoke = heroDetail.Resist_Provoke;
                    RESIST_Debuff = heroDetail.Resist_Debuff;

                    _OriginalAbilities.RESIST_Silence = heroDetail.Resist_Silence;
                    _OriginalAbilities.RESIST_Oppression = heroDetail.Resist_Oppression;
                    _OriginalAbilities.RESIST_Knockback = heroDetail.Resist_Knockback;
                    _OriginalAbilities.RESIST_Pull = heroDetail.Resist_Pull;
                    _OriginalAbilities.RESIST_Stun = heroDetail.Resist_Stun;
                    _OriginalAbilities.RESIST_Bind = heroDetail.Resist_Bind;
                    _OriginalAbilities.RESIST_Airborne = heroDetail.Resist_Airborne;
                    _OriginalAbilities.RESIST_Terror = heroDetail.Resist_Terror;
                    _OriginalAbilities.RESIST_Sleep = heroDetail.Resist_Sleep;
                    _OriginalAbilities.RESIST_Shock = heroDetail.Resist_Shock;
                    _OriginalAbilities.RESIST_Norecover = heroDetail.Resist_Norecover;
                    _OriginalAbilities.RESIST_Provoke = heroDetail.Resist_Provoke;
                    _OriginalAbilities.RESIST_Debuff = heroDetail.Resist_Debuff;
                }
            }
        }

        //  캐릭터 모델 크기.
        CharSize = charInfo.fScale;

        // 캐릭터 기본 스피드 조정
        SetDefaultMoveSpeed(itemAbility);
    }

    /// <summary>
    /// PVP setup. It does not call Init, so slots and buff totals keep their state, and it reads
    /// the hero row by the table grade without checking the row for null. Only attack speed, crit,
    /// hit and evade rates and scale are set before move speed is rebuilt.
    /// </summary>
    public void SetDescriptionToPlayDataPVP(int kind)
    {
        NrTableCharInfo charInfo = TableCharInfo.Instance.Get(kind);
        if (charInfo.charKey == string.Empty)
        {
            strBuilder.Remove(0, strBuilder.Length);
            strBuilder = strBuilder.AppendFormat("SetDescriptionToPlayDataPVP NOT HeroCode CharInfo HeroCode : {0} , Kind : {1}",
                                                charInfo.charKey, kind);
            Debug.LogError(strBuilder.ToString());
            return;
        }

        NrTableHero_Detail heroDetail = TableHero_Detail.Instance.Get(charInfo.siUnique, charInfo.iGrade);

        AttackSpeed = heroDetail.fattack_speed;
        P_Critical = heroDetail.P_Critical;
        M_Critical = heroDetail.M_Critical;
        P_HitRate = heroDetail.P_HitRate;
        P_EvadeRate = heroDetail.P_EvadeRate;

        CharSize = charInfo.fScale;

        SetDefaultMoveSpeed(null);
    }

    /// <summary>
    /// Rebuilds MoveSpeed from the table and then adds back the move-speed delta of every occupied
    /// slot. Example: table speed 5, one timed slot with fMoveSpeed 1 and one passive with 0.5 give
    /// 6.5. It reads this.Kind, not the kind passed to the setup methods.
    /// </summary>
    public void SetDefaultMoveSpeed(ITEM_ABILITY _ItemAbility)
    {
        int charKind = COMMON_Type.ConvertPVPCharKind_Player(this.Kind);

        NrTableCharInfo charInfo = TableCharInfo.Instance.Get(charKind);

        if (charInfo.charKey == string.Empty)
        {
            strBuilder.Remove(0, strBuilder.Length);
            strBuilder = strBuilder.AppendFormat("SetDefaultMoveSpeed NOT HeroCode CharInfo HeroCode : {0} , Kind : {1}",
                                                charInfo.charKey, charKind);
            Debug.LogError(strBuilder.ToString());
            return;
        }

        // Heroes read speed from the hero row at the table grade; enemies read it from the monster
        // row at m_level. If the row is missing, MoveSpeed keeps its current value and the buff
        // deltas are still added on top.
        if (charInfo.eChartype != eCharType.Enemy)
        {

            NrTableHero_Detail heroDetail = TableHero_Detail.Instance.Get(charInfo.siUnique, charInfo.iGrade);

            if (null != heroDetail)
            {
                if (null != _ItemAbility)
                {
                    MoveSpeed = heroDetail.fmove_speed;
                }
                else
                {
                    MoveSpeed = heroDetail.fmove_speed;
                }
                // The original snapshot takes the table speed before buff deltas are added, so
                // later percentage logic works from the unbuffed value. Only the hero branch
                // updates it.
                _OriginalAbilities.MoveSpeed = MoveSpeed;
            }
        }
        else
        {
            NrTableMonster_Detail monsterDetail = TableMonster_Detail.Instance.Get(charInfo.mon_typeid, charInfo.iGrade, m_level);

            if (monsterDetail != null)
            {
                MoveSpeed = monsterDetail.movespeed;
            }
        }


        // Only slots with fApplyTime exactly 0 count as empty. A passive with a negative
        // fApplyTime, which the passive update never expires, is still counted here.
        if (BnDLists != null)
        {
            for (int i = 0; i < BnDLists.Length; ++i)
            {
                if (BnDLists[i].fApplyTime == 0f)
                {
                    continue;
                }

                MoveSpeed += BnDLists[i].fMoveSpeed;
            }
        }

        if (PassiveBnDLists != null)
        {
            for (int i = 0; i < PassiveBnDLists.Length; ++i)
            {
                if (PassiveBnDLists[i].fApplyTime == 0f)
                {
                    continue;
                }

                // The slot loops do not check array entries for null; they rely on Init having
                // filled every slot.
                MoveSpeed += PassiveBnDLists[i].fMoveSpeed;
            }
        }

        // 대시스킬 사용 종료 시 버프 아이템 옵션값 재적용 체크
        ItemManager.Instance.ExitDashItemOptionApply(this.GetActor);
    }

    /// <summary>
    /// MAX_HP grows linearly with level. Example: LEVEL 10, HP 100 and INC_HP 20 give 9 × 20 + 100
    /// = 280, and HP is refilled to 280.
    /// </summary>
    void _GetPlayerHPValue(NrTableHero_Detail heroDetail, NrTableCharInfo charInfo)
    {
        MAX_HP = ((LEVEL - 1) * heroDetail.INC_HP + heroDetail.HP);
        HP = MAX_HP;
    }

    void _GetPlayerDefenseValue(NrTableHero_Detail heroDetail, NrTableCharInfo charInfo, ITEM_ABILITY itemAbility)
    {
        // Example: PHY_DEFENSE 50, INC_PHY_DEFENSE 5 at LEVEL 3 and item PHY_DEFENSE 10 give 50 +
        // 2 × 5 + 10 = 70. itemAbility is dereferenced, so it must not be null.
        P_Defense = heroDetail.PHY_DEFENSE + (LEVEL - 1) * heroDetail.INC_PHY_DEFENSE + itemAbility.PHY_DEFENSE;
        M_Defense = heroDetail.MAG_DEFENSE + (LEVEL - 1) * heroDetail.INC_MAG_DEFENSE + itemAbility.MAG_DEFENSE;
    }

    [SerializeField] Actor _TargetActor = null;
    public Actor TargetActor
    {
        get
        {
            return _TargetActor;
        }
        set
        {
            _TargetActor = value;
        }
    }
    /// <summary>
    /// Plain storage for the current target's unique, the last attacker and an effect id. Nothing
    /// in this class reads them.
    /// </summary>
    public long TargetUnique { get; set; }
    public long AttackActorID { get; set; }
    public uint ApplyEffectID { get; set; }

    /// <summary>
    /// Read-only view of the row loaded by the Kind setter. It is null until Kind is set to a
    /// non-default value.
    /// </summary>
    public NrTableCharInfo CharInfo
    {
        get
        {
            return _CharInfo;
        }
    }

    private UIName _uiName = null; // 유니크 명
    private UIBattle_Main _uiBattleMain = null; // 유니크 HP
    private UICharacters _uiCharacters = null;
    private SFXEffect _fxBossAura = null;
    public UIName uiName
    {
        get
        {
            return _uiName;
        }
    }

    //@{ 보스 오라 이펙트
    public SFXEffect BossAura
    {
        get
        {
            return _fxBossAura;
        }
    }
    //@}

    //  캐릭터 정보 관련..
    private UITalkText _uiTalkText = null;
    private GameObject _goUIParent = null;
    public UITalkText uiTalkText
    {
        get
        {
            return _uiTalkText;
        }
    }

    //  캐릭터 HP 초상화.
    private UINavi _uiNaviPortrait = null;
    public UINavi NaviPortrait
    {
        get
        {
            return _uiNaviPortrait;
        }
        set
        {
            _uiNaviPortrait = value;
        }
    }

    //  캐릭터 버프 아이콘 초상화.
    private UIBuffIcon _uiBuffIcon = null;
    public UIBuffIcon BuffIcon
    {
        get
        {
            return _uiBuffIcon;
        }
        set
        {
            _uiBuffIcon = value;
        }
    }

    //@{ 스킬 연출 카메라 - 몬스터에 없음 - 소환수는 있음.
    private GameObject _SkillActionCamera = null;
    public GameObject SkillActionCamera
    {
        get
        {
            return _SkillActionCamera;
        }
    }
    //@}

    MelreLix.TimesUtility.CDelayTime _cUnbeatableTime = new MelreLix.TimesUtility.CDelayTime();

    Transform _defaultGrid = null;
    Transform _directionGrid = null;
    public GameObject MonsterShadow = null;

    /// <summary>
    /// uint.MaxValue is the default before a provoke effect id is stored. RemoveProvokeEffect
    /// passes whatever is stored to EffectManager.
    /// </summary>
    public uint Provoke_effectID = uint.MaxValue;
    public void RemoveProvokeEffect()
    {
        EffectManager.Instance.RemoveEffect(Provoke_effectID);
    }

    /// <summary>
    /// Pooled records that pair a buff's skill unique with its visual effect id. DisableBuffEffect,
    /// DisableAllBuffEffect and OnDestroy return them to the pool, and SetPauseBnD uses them to
    /// pause the effect instances.
    /// </summary>
    List<BuffEffect> _buffEffectList = new List<BuffEffect>();
    public void SetBuffEffect(long skillUnique, uint efffectID)
    {
        // Records come from the shared object pool and are added without a duplicate check. Two
        // buffs from the same skill create two records, and DisableBuffEffect removes one per
        // call.
        BuffEffect buffEffect = Core.Memory.ObjectPools.Acquire<BuffEffect>();
        buffEffect.efffectID = efffectID;
        buffEffect.skillUnique = skillUnique;
        _buffEffectList.Add(buffEffect);

    }
    /// <summary>
    /// Finds the first record for the skill, disables its pooled effect, and then releases and
    /// removes that one record after the loop, so the list is not changed while it is being
    /// scanned.
    /// </summary>
    public void DisableBuffEffect(long skillUnique)
    {
        BuffEffect buffEffect = null;
        for (int i = 0; i < _buffEffectList.Count; ++i)
        {
            if (_buffEffectList[i] == null)
            {
                continue;
            }
            if (_buffEffectList[i].skillUnique == skillUnique)
            {
                buffEffect = _buffEffectList[i];
                EffectManager.Instance.DisableEffectPool(buffEffect.efffectID);
                break;
            }
        }

        if (buffEffect != null)
        {
            Core.Memory.ObjectPools.Release(buffEffect);
            _buffEffectList.Remove(buffEffect);
        }
    }
    /// <summary>
    /// Disables every effect and returns every record to the pool, then clears the list so no
    /// released record is used again.
    /// </summary>
    public void DisableAllBuffEffect()
    {
        for (int i = 0, max = _buffEffectList.Count; i < max; ++i)
        {
            EffectManager.Instance.DisableEffectPool(_buffEffectList[i].efffectID);
            Core.Memory.ObjectPools.Release(_buffEffectList[i]);
        }
        _buffEffectList.Clear();
    }

    /// <summary>
    /// Static, so one enemy target ring is shared by every Play_Data. OnDestroy of any instance
    /// resets these three fields, which lets the next CreateSharedCursorEnemy build a new ring.
    /// </summary>
    static bool _isSharedCreat = false; // 빈번한 생성을 막기위해 최초1회 생성후 Active 로 On / Off 를 제어함.
    static uint _iEffectID = uint.MaxValue; // 빈번한 생성을 막기위해 최초1회 생성후 Active 로 On / Off 를 제어함.
    static SFXEffect _sharedEffect = null;
    /// <summary>
    /// Selection state behind IsSelectedChar. It is stored even while dead, but the ring is toggled
    /// only while alive.
    /// </summary>
    bool _bSelect = false;

    //////////////////////////////////////////////////////////////////////
    /// BildBigData
    //////////////////////////////////////////////////////////////////////
    Base[] BnDLists;

    /// <summary>
    /// Returns the first slot whose fApplyTime is 0. The caller has to give it a non-zero
    /// fApplyTime before ApplyAbilitySingle, or the next call hands out the same slot again. It
    /// returns null before Init or when every slot is busy.
    /// </summary>
    public Base GetEmptyBnD()
    {
        if (BnDLists == null)
        {
            return null;
        }

        for (int i = 0; i < (int)eBuff.COUNT; ++i)
        {
            if (BnDLists[i].fApplyTime == 0f)
            {
                return BnDLists[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Matches only on siSkillUnique. Init clears that field to 0, so a lookup for unique 0 returns
    /// the first free slot, and a lookup for any other unique can return a slot whose fApplyTime is
    /// 0.
    /// </summary>
    public Base GetEqualUniqueBnD(long skillunique)
    {
        if (BnDLists == null)
        {
            return null;
        }

        for (int i = 0; i < (int)eBuff.COUNT; ++i)
        {
            if (BnDLists[i].siSkillUnique != skillunique)
            {
                continue;
            }
            return BnDLists[i];
        }

        return null;
    }

    public void ApplyAbilitySingle(Base baseData)
    {
        // Icons, state text and the skill's start effect are shown only when bApplyBnD is set. The
        // stat deltas below are applied either way.
        if (baseData.bApplyBnD == true)
        {
            SetStateText(baseData.siSkillUnique);
            // TargetActor is dereferenced here and on the next line, so a slot flagged for display
            // must carry its caster.
            AddActiveBuffIcon(baseData.siSkillUnique, baseData.fApplyTime, baseData.TargetActor.AllyType);

            Skill skill_Info = baseData.TargetActor.SkillMgr.GetSkillByUnique(baseData.siSkillUnique);
            if (skill_Info != null)
            {
                skill_Info.ApplyBuffEffect(eBuffEffect_Progress.FIRST, GetActor);
            }
        }

        //  이동
        MoveSpeed += baseData.fMoveSpeed;

        //  공격력
        BUFF_MinAttack += baseData.fAttack_Min;
        BUFF_MaxAttack += baseData.fAttack_Max;

        //  공격속도
        BUFF_AttackSpeed += baseData.fAttackSpeed;

        //  방어력
        BUFF_P_Defense += baseData.fP_Defense;
        BUFF_M_Defense += baseData.fM_Defense;

        //  크리티컬
        BUFF_P_Critical += baseData.fP_Critical;
        BUFF_M_Critical += baseData.fM_Critical;

        //  회피치.
        BUFF_P_EvadeRate += baseData.fP_EvadeRate;

        //  명중.
        BUFF_P_HitRate += baseData.fP_HitRate;

        // ----------
        AddDamage += baseData.fAddDamage;
        ReduceHitDamage += baseData.fReduceHitDamage;
        AddPhyCriDamage += baseData.fAddPhyCriDamage;
        AddSkillCriDamage += baseData.fAddSkillCriDamage;
        ReduceCoolTime += baseData.fReduceCoolTime;
        AddPhyHPDrain += baseData.fAddPhyHPDrain;
        AddSkillHPDrain += baseData.fAddSkillHPDrain;
        ReducePhyCriHitChance += baseData.fReducePhyCriHitChance;
        ReduceSkillCriHitChance += baseData.fReduceSkillCriHitChance;
        IgnorePhyDefDamage += baseData.fIgnorePhyDefDamage;
        IgnoreSkillDefDamage += baseData.fIgnoreSkillDefDamage;
        HPRegen += baseData.i32HPRegen;
        ReflectPhyDamage += baseData.fReflectPhyDamage;
        ReflectSkillDamage += baseData.fReflectSkillDamage;
        ReduceProblem += baseData.fReduceProblem;
        ReduceProblemTime += baseData.fReduceProblemTime;

        //  모델 변경
        this.gameObject.transform.localScale *= baseData.fModelSize;

        //  캐릭터 상태변화
        ePose = baseData.ePose;

        // The duration timer and the dot timer start together. _BnDCheckType_Time tests the
        // duration only when the dot timer fires, so expiry is noticed on a dot tick.
        baseData.BnD_Time.Set(baseData.fApplyTime);
        baseData.BnD_Time.Play();
        baseData.BnD_DotTime.Set(baseData.fDotInterval);
        baseData.BnD_DotTime.Play();

        // The first damage or heal tick happens right away, before any dot interval has passed.
        SetDotDamage(baseData);
    }
    /// <summary>
    /// Reverses ApplyAbilitySingle by subtracting the values the slot holds at call time. The slot
    /// must not change between apply and delete for the totals to return to their earlier values,
    /// and the slot has to be cleared with Init afterwards.
    /// </summary>
    public void DelBnD(Base baseData)
    {
        if (baseData.bApplyBnD == true)
        {

            // Visual cleanup, the pose reset and the end effect happen only for displayed buffs.
            // The pose is reset to Base even if another active slot had also set a pose.
            DisableBuffEffect(baseData.siSkillUnique);
            ePose = Pose.Base;

            // The animation is set again because a pose change may have replaced it: stay states
            // get the stay loop, move states get the run loop, and any other state is left alone.
            if (GetActor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.STAY)
            {
                GetActor.SetAnimation(Char_Define.eCharAnimationType.BStay1, 0.04f);
            }
            else if (GetActor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.FORCEMOVE ||
                     GetActor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.MOVEFOLLOW ||
                     GetActor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.MOVETO ||
                     GetActor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.MOVETOBACK ||
                     GetActor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.MOVETOSKILL)
            {
                GetActor.SetAnimation(Char_Define.eCharAnimationType.BRun1, 0.04f);
            }


            //  캐릭터 버프 상태 종료 - 스킬쪽에서..
            if (baseData.TargetActor != null && baseData.TargetActor.SkillMgr != null)
            {
                Skill skill_Info = baseData.TargetActor.SkillMgr.GetSkillByUnique(baseData.siSkillUnique);
                if (skill_Info != null)
                {
                    skill_Info.ApplyBuffEffect(eBuffEffect_Progress.LAST, GetActor);
                }
            }
        }


        //  이동
        MoveSpeed -= baseData.fMoveSpeed;

        //  공격력
        BUFF_MinAttack -= baseData.fAttack_Min;
        BUFF_MaxAttack -= baseData.fAttack_Max;

        //  공격속도
        BUFF_AttackSpeed -= baseData.fAttackSpeed;

        //  방어력
        BUFF_P_Defense -= baseData.fP_Defense;
        BUFF_M_Defense -= baseData.fM_Defense;

        //  크리티컬
        BUFF_P_Critical -= baseData.fP_Critical;
        BUFF_M_Critical -= baseData.fM_Critical;

        //  회피치.
        BUFF_P_EvadeRate -= baseData.fP_EvadeRate;

        //  명중.
        BUFF_P_HitRate -= baseData.fP_HitRate;

        // ----------
        AddDamage -= baseData.fAddDamage;
        ReduceHitDamage -= baseData.fReduceHitDamage;
        AddPhyCriDamage -= baseData.fAddPhyCriDamage;
        AddSkillCriDamage -= baseData.fAddSkillCriDamage;
        ReduceCoolTime -= baseData.fReduceCoolTime;
        AddPhyHPDrain -= baseData.fAddPhyHPDrain;
        AddSkillHPDrain -= baseData.fAddSkillHPDrain;
        ReducePhyCriHitChance -= baseData.fReducePhyCriHitChance;
        ReduceSkillCriHitChance -= baseData.fReduceSkillCriHitChance;
        IgnorePhyDefDamage -= baseData.fIgnorePhyDefDamage;
        IgnoreSkillDefDamage -= baseData.fIgnoreSkillDefDamage;
        HPRegen -= baseData.i32HPRegen;
        ReflectPhyDamage -= baseData.fReflectPhyDamage;
        ReflectSkillDamage -= baseData.fReflectSkillDamage;
        ReduceProblem -= baseData.fReduceProblem;
        ReduceProblemTime -= baseData.fReduceProblemTime;

        //  모델 변경
        this.gameObject.transform.localScale /= baseData.fModelSize;
    }

    /// <summary>
    /// Removes every occupied timed slot, reverses its deltas and model scale, then calls Init so
    /// the slot is free. It returns quietly if SetDescriptionToPlayData has not run.
    /// </summary>
    public void DisableAll_BnD()
    {
        if (BnDLists == null)
        {
            return;
        }

        for (int i = 0; i < BnDLists.Length; ++i)
        {
            if (BnDLists[i].fApplyTime == 0f)
            {
                continue;
            }

            DelBnD(BnDLists[i]);
            BnDLists[i].Init();
        }
    }

    //////////////////////////////////////////////////////////////////////
    /// PassiveBuffDataisMaxHP
    //////////////////////////////////////////////////////////////////////
    PassiveBase[] PassiveBnDLists;

    /// <summary>
    /// Same free-slot rule as GetEmptyBnD: a slot is free while fApplyTime is exactly 0.
    /// </summary>
    public PassiveBase GetEmptyPassiveBnD()
    {
        if (PassiveBnDLists == null)
        {
            return null;
        }

        for (int i = 0; i < (int)ePassiveBuff.COUNT; ++i)
        {
            if (PassiveBnDLists[i].fApplyTime == 0f)
            {
                return PassiveBnDLists[i];
            }
        }

        return null;
    }

    /// <summary>
    /// A passive slot is matched by both unique and condition type, so one passive can occupy
    /// several slots, one per condition type.
    /// </summary>
    public PassiveBase GetEqualUniquePassiveBnD(long skillunique, byte condition_type)
    {
        if (PassiveBnDLists == null)
        {
            return null;
        }

        for (int i = 0; i < (int)ePassiveBuff.COUNT; ++i)
        {
            if (PassiveBnDLists[i].siPassiveUnique != skillunique)
            {
                continue;
            }

            if (PassiveBnDLists[i].byPassiveType != condition_type)
            {
                continue;
            }

            return PassiveBnDLists[i];
        }

        return null;
    }

    /// <summary>
    /// Unlike the timed version, state text and icons are always shown. Percent and flat defense
    /// are added into the same BUFF_ totals. A duration timer starts only for a positive
    /// fApplyTime, so a negative value makes the passive last until it is removed directly.
    /// </summary>
    public void PassiveApplyAbilitySingle(PassiveBase passivebaseData)
    {
        //  문구.
        SetStateText(passivebaseData.siPassiveUnique);
        AddPassiveBuffIcon(passivebaseData.siPassiveUnique, passivebaseData.fApplyTime, passivebaseData.TargetActor.AllyType);

        //  이동
        MoveSpeed += passivebaseData.fMoveSpeed;

        //  공격력
        BUFF_MinAttack += passivebaseData.fAttack_Min;
        BUFF_MaxAttack += passivebaseData.fAttack_Max;

        //  방어력
        BUFF_P_Defense += passivebaseData.fP_Percent_Defense;
        BUFF_P_Defense += passivebaseData.fP_Defense;
        BUFF_M_Defense += passivebaseData.fM_Percent_Defense;
        BUFF_M_Defense += passivebaseData.fM_Defense;

        //  공격속도
        BUFF_AttackSpeed += passivebaseData.fAttackSpeed;

        //  명중.
        BUFF_P_HitRate += passivebaseData.fP_HitRate;

        //  회피치.
        BUFF_P_EvadeRate += passivebaseData.fP_EvadeRate;

        //  크리티컬
        BUFF_P_Critical += passivebaseData.fP_Critical;
        BUFF_M_Critical += passivebaseData.fM_Critical;

        // ----------
        AddDamage += passivebaseData.fAddDamage;
        ReduceHitDamage += passivebaseData.fReduceHitDamage;
        AddPhyCriDamage += passivebaseData.fAddPhyCriDamage;
        AddSkillCriDamage += passivebaseData.fAddSkillCriDamage;
        ReduceCoolTime += passivebaseData.fReduceCoolTime;
        AddPhyHPDrain += passivebaseData.fAddPhyHPDrain;
        AddSkillHPDrain += passivebaseData.fAddSkillHPDrain;
        ReducePhyCriHitChance += passivebaseData.fReducePhyCriHitChance;
        ReduceSkillCriHitChance += passivebaseData.fReduceSkillCriHitChance;
        IgnorePhyDefDamage += passivebaseData.fIgnorePhyDefDamage;
        IgnoreSkillDefDamage += passivebaseData.fIgnoreSkillDefDamage;
        HPRegen += passivebaseData.i32HPRegen;
        ReflectPhyDamage += passivebaseData.fReflectPhyDamage;
        ReflectSkillDamage += passivebaseData.fReflectSkillDamage;
        ReduceProblem += passivebaseData.fReduceProblem;
        ReduceProblemTime += passivebaseData.fReduceProblemTime;

        // With fApplyTime 3 the timer runs for 3 and _PassiveBnDListUpdate removes the passive
        // after that. With -1 no timer starts and the update loop skips the slot.
        if (passivebaseData.fApplyTime > 0f)
        {
            passivebaseData.PassiveBnD_Time.Set(passivebaseData.fApplyTime);
            passivebaseData.PassiveBnD_Time.Play();
        }
    }

    /// <summary>
    /// Subtracts the same fields PassiveApplyAbilitySingle added. It does not remove icons or text;
    /// those expire through the icon timers.
    /// </summary>
    public void DelPassiveBnD(PassiveBase passivebaseData)
    {
        //  이동
        MoveSpeed -= passivebaseData.fMoveSpeed;

        //  공격력
        BUFF_MinAttack -= passivebaseData.fAttack_Min;
        BUFF_MaxAttack -= passivebaseData.fAttack_Max;

        //  방어력
        BUFF_P_Defense -= passivebaseData.fP_Percent_Defense;
        BUFF_P_Defense -= passivebaseData.fP_Defense;
        BUFF_M_Defense -= passivebaseData.fM_Percent_Defense;
        BUFF_M_Defense -= passivebaseData.fM_Defense;

        //  공격속도
        BUFF_AttackSpeed -= passivebaseData.fAttackSpeed;

        //  명중.
        BUFF_P_HitRate -= passivebaseData.fP_HitRate;

        //  회피치.
        BUFF_P_EvadeRate -= passivebaseData.fP_EvadeRate;

        //  크리티컬
        BUFF_P_Critical -= passivebaseData.fP_Critical;
        BUFF_M_Critical -= passivebaseData.fM_Critical;

        // ----------
        AddDamage -= passivebaseData.fAddDamage;
        ReduceHitDamage -= passivebaseData.fReduceHitDamage;
        AddPhyCriDamage -= passivebaseData.fAddPhyCriDamage;
        AddSkillCriDamage -= passivebaseData.fAddSkillCriDamage;
        ReduceCoolTime -= passivebaseData.fReduceCoolTime;
        AddPhyHPDrain -= passivebaseData.fAddPhyHPDrain;
        AddSkillHPDrain -= passivebaseData.fAddSkillHPDrain;
        ReducePhyCriHitChance -= passivebaseData.fReducePhyCriHitChance;
        ReduceSkillCriHitChance -= passivebaseData.fReduceSkillCriHitChance;
        IgnorePhyDefDamage -= passivebaseData.fIgnorePhyDefDamage;
        IgnoreSkillDefDamage -= passivebaseData.fIgnoreSkillDefDamage;
        HPRegen -= passivebaseData.i32HPRegen;
        ReflectPhyDamage -= passivebaseData.fReflectPhyDamage;
        ReflectSkillDamage -= passivebaseData.fReflectSkillDamage;
        ReduceProblem -= passivebaseData.fReduceProblem;
        ReduceProblemTime -= passivebaseData.fReduceProblemTime;
    }

    /// <summary>
    /// Same sweep as DisableAll_BnD for passive slots, including slots with a negative fApplyTime.
    /// </summary>
    public void DisableAll_PassiveBnD()
    {
        if (PassiveBnDLists == null)
        {
            return;
        }

        for (int i = 0; i < PassiveBnDLists.Length; ++i)
        {
            if (PassiveBnDLists[i].fApplyTime == 0f)
            {
                continue;
            }

            DelPassiveBnD(PassiveBnDLists[i]);
            PassiveBnDLists[i].Init();
        }
    }

    //  메세지 스프라이트 이름 갖고오깅..
    public void SetStateText(long skillunique)
    {
        // Two lookups: skill info, then the skill code row that holds the text sprite name. If
        // either is missing, or the name bar does not exist, nothing is shown.
        NrTableBattle_Skill_Info skillsystem = TableBattle_Skill_Info.Instance.Get(skillunique);

        if (skillsystem != null)
        {
            NrTableBattle_Skill_Code skill = TableBattle_Skill_Code.Instance.Get(skillsystem.siBattleSkillCodeUnique);

            if (skill != null)
            {
                if (_uiName != null)
                {
                    _uiName.SetStateText(new string[] { skill.skill_text_effect });
                }
            }
        }
    }

    //  버프 아이콘을 추가로 생성하자.
    public void AddActiveBuffIcon(long skillunique, float applyTime, eAllyType Target_allyType)
    {
        //  적은 보스 몹만..
        if (User.Instance.UserID != this.GetActor.UserID && (_CharInfo == null || (int)_CharInfo.eEnemyKind < (int)eEnemyKind.Boss))
        {
            // Characters of other users get icons only when their table row marks them as Boss or
            // a higher enemy kind. A null _CharInfo counts as non-boss.
            return;
        }

        NrTableBattle_Skill_Info skillsystem = TableBattle_Skill_Info.Instance.Get(skillunique);

        if (skillsystem == null)
        {
            return;
        }

        NrTableBattle_Skill_Code skill = TableBattle_Skill_Code.Instance.Get(skillsystem.siBattleSkillCodeUnique);

        if (skill == null)
        {
            return;
        }

        // Each icon category is checked on its own, so one skill can add several icons. The ally
        // list is used when this character is on the caster's side and the enemy list otherwise.
        // Entries equal to "none" are skipped.
        for (int i = 0; i < (int)BnS_Buff_Icon_Define.eBnS_Buff_Icon.COUNT; ++i)
        {
            //  내가 타겟일 경우.
            if (this.GetActor.AllyType == Target_allyType)
            {
                if (skill.ally_buff_icon[i] == "none")
                {
                    continue;
                }

                SetBuffIcon(skillunique, applyTime, skill.ally_buff_icon[i]);
            }
            else //  상대가 타겟일 경우.
            {
                if (skill.enemy_buff_icon[i] == "none")
                {
                    continue;
                }

                SetBuffIcon(skillunique, applyTime, skill.enemy_buff_icon[i]);
            }
        }
    }

    public void AddPassiveBuffIcon(long skillunique, float applyTime, eAllyType Target_allyType)
    {
        //  적은 보스 몹만..
        if (User.Instance.UserID != this.GetActor.UserID && (_CharInfo == null || (int)_CharInfo.eEnemyKind < (int)eEnemyKind.Boss))
        {
            return;
        }

        // Passive icons come from the passive code table, not the battle skill tables that
        // AddActiveBuffIcon uses. The category loop works the same way.
        NrTablePassive_Code skill = TablePassive_Code.Instance.Get(skillunique);

        if (skill == null)
        {
            return;
        }

        for (int i = 0; i < (int)BnS_Buff_Icon_Define.eBnS_Buff_Icon.COUNT; ++i)
        {
            //  내가 타겟일 경우.
            if (this.GetActor.AllyType == Target_allyType)
            {
                if (skill.ally_buff_icon[i] == "none")
                {
                    continue;
                }

                SetBuffIcon(skillunique, applyTime, skill.ally_buff_icon[i]);
            }
            else //  상대가 타겟일 경우.
            {
                if (skill.enemy_buff_icon[i] == "none")
                {
                    continue;
                }

                SetBuffIcon(skillunique, applyTime, skill.enemy_buff_icon[i]);
            }
        }

    }




    //  스킬힛시 나오는 버프 아이콘 갱신
    BuffIconInfo[] BuffIconLists;



    /// <summary>
    /// Places or renews one icon. Slots are scanned in order, and each slot is first tested for the
    /// same sprite and then for being empty, so the first empty slot ends the search. If all slots
    /// are busy with other sprites, the icon is dropped.
    /// </summary>
    void SetBuffIcon(long skillunique, float applyTime, string spriteName)
    {

        // The panel is looked up on every call because it may not have existed when the character
        // was created.
        if (User.Instance.UserID == this.GetActor.UserID)
        {
            _uiCharacters = UIFormManager.Instance.GetUIForm<UICharacters>("CHARACTERS", "UI Root (2D)", TsLoadRequest.LoadType.None);
        }
        else
        {
            //  적 인 경우
            if (_CharInfo != null && (int)_CharInfo.eEnemyKind >= (int)eEnemyKind.Boss)
            {
                _uiBattleMain = UIFormManager.Instance.GetUIForm<UIBattle_Main>("Battle_Main", "UI Root (2D)", TsLoadRequest.LoadType.None);
            }
        }


        for (int i = 0; i < (int)eBuffIcon.MAX; ++i)
        {
            //  기존 버프가 똑같이 걸려있을때.
            if (BuffIconLists[i].spriteName == spriteName)
            {
                //  아직 버프 남았을 경우. // 들어오는 적용시간 설정중 버프의 유지시간이 길다면? 갱신 되어야 햐기 때문에 - 기존 보더 같거나 작으면 리턴
                if (BuffIconLists[i].Icon_Time.GetCheckTime() > applyTime)
                {
                    // Example: an icon with 4 left by GetCheckTime and a new applyTime of 3 is
                    // kept as it is. A new applyTime of 5 takes the renew branch below.
                    return;
                }
                else // 이미 버프가 유지중이지만 새로운 버프 유지시간이 더 길면 갱신 한다.
                {
                    // Renewing restarts the timer with the new duration and takes over the new
                    // skill unique. The sprite stays, so the UI is not updated here.
                    BuffIconLists[i].Icon_Time.Set(applyTime);
                    BuffIconLists[i].Icon_Time.Play();
                    BuffIconLists[i].skillunique = skillunique;

                    return;
                }
            }



            //  버프 없이 스킬에 해당하는 버프 최초의 버프 아이콘 셋팅.
            if (BuffIconLists[i].skillunique == 0)
            {

                // A skillunique of 0 marks an empty slot. Filling it sets all three fields so
                // _BnDIconListUpdate and DeleteBuffIcon see a complete entry.
                BuffIconLists[i].Icon_Time.Set(applyTime);
                BuffIconLists[i].Icon_Time.Play();
                BuffIconLists[i].skillunique = skillunique;
                BuffIconLists[i].spriteName = spriteName;


                // Own characters update the party panel row chosen by BattleSlot; boss enemies
                // update the boss panel at the same slot index.
                if (User.Instance.UserID == this.GetActor.UserID)
                {
                    _uiCharacters.SetBuffIcon(BattleSlot, i, spriteName);
                }
                else
                {
                    //  적 인 경우
                    if (_CharInfo != null && (int)_CharInfo.eEnemyKind >= (int)eEnemyKind.Boss)
                    {
                        _uiBattleMain.SetBossBuffIcon(i, spriteName);
                    }
                }
                // Return after the first fill so one call never occupies two slots.
                return;
            }
        }
    }



    //  버프가 없어짐 버프 아이콘 앞으로 당기기.
    void DeleteBuffIcon(int index)
    {
        // Clears the slot and then moves each later entry one step forward, carrying its remaining
        // time. Example: slots [A, B, C, empty] after deleting index 0 become [B, C, empty,
        // empty].
        BuffIconLists[index].Init();

        //  (index + 1) 버프 아이템 계속 당겨오기. 아이템이 없을때까지..
        for (int i = index; i < (int)eBuffIcon.MAX; ++i)
        {
            //  에러 체크.
            if (i + 1 >= (int)eBuffIcon.MAX)
            {
                // The last slot has no neighbour to pull from, so the loop goes on without reading
                // past the end of the array.
                continue;
            }

            // An empty neighbour is not moved. The loop keeps going, so a filled entry after a gap
            // is still pulled forward one step.
            if (BuffIconLists[i + 1].skillunique == 0)
            {
                continue;
            }

            //  한발씩 앞으로.
            BuffIconLists[i].Icon_Time.Set(BuffIconLists[i + 1].Icon_Time.RestTime());
            BuffIconLists[i].Icon_Time.Play();
            // The copy and Init only change the icon slots. The UI is redrawn later through
            // SetAllBuffIcon, after _BnDIconListUpdate sets its refresh flag.
            BuffIconLists[i].skillunique = BuffIconLists[i + 1].skillunique;
            BuffIconLists[i].spriteName = BuffIconLists[i + 1].spriteName;

            BuffIconLists[i + 1].Init();
        }
    }

    //  버프 아이콘 최초 셋팅..
    void SetAllBuffIcon()
    {
        // Redraws every icon slot in the UI from BuffIconLists. It does nothing while not fighting
        // or before Init.
        if (m_IsFighting == false)
        {
            return;
        }

        if (BuffIconLists == null)
        {
            return;
        }

        if (User.Instance.UserID == this.GetActor.UserID)
        {
            // An own character that is not on the player's current ally side has no row in the
            // party panel, so nothing is drawn.
            if (User.Instance.MyAllyType != this.GetActor.AllyType)
            {
                return;
            }

            _uiCharacters = UIFormManager.Instance.GetUIForm<UICharacters>("CHARACTERS", "UI Root (2D)", TsLoadRequest.LoadType.None);
            if (_uiCharacters == null)
            {
                return;
            }

            for (int i = 0; i < (int)eBuffIcon.MAX; ++i)
            {
                // Every slot is written, including empty ones whose name is an empty string, so
                // icons left from removed buffs are cleared as well.
                _uiCharacters.SetBuffIcon(BattleSlot, i, BuffIconLists[i].spriteName);
            }
        }
        else
        {
            //  적 인 경우
            if (_CharInfo != null && (int)_CharInfo.eEnemyKind >= (int)eEnemyKind.Boss)
            {
                // Only Boss or higher enemies are drawn, in the boss panel. Other enemies return
                // without any UI call.
                _uiBattleMain = UIFormManager.Instance.GetUIForm<UIBattle_Main>("Battle_Main", "UI Root (2D)", TsLoadRequest.LoadType.None);
                if (_uiBattleMain == null)
                {
                    return;
                }

                for (int i = 0; i < (int)eBuffIcon.MAX; ++i)
                {
                    _uiBattleMain.SetBossBuffIcon(i, BuffIconLists[i].spriteName);
                }
            }
            else
            {
                return;
            }
        }
    }

    //  버프 아이콘 다 삭제.
    void DeleteBuffIconAll()
    {
        // Clears all icon data and then redraws, so the UI loses every icon at once. Buff slots
        // and their stat effects are not touched.
        if (BuffIconLists == null)
        {
            return;
        }

        for (int i = 0; i < (int)eBuffIcon.MAX; ++i)
        {
            if (BuffIconLists[i] == null)
            {
                continue;
            }

            BuffIconLists[i].Init();
        }

        SetAllBuffIcon();
    }

    /// <summary>
    /// Pooled pairing of a visual effect id with the skill that made it, used so buff visuals can
    /// be found and disabled by skill.
    /// </summary>
    public class BuffEffect
    {
        public uint efffectID;
        public long skillUnique;
    }

    /// <summary>
    /// Set when at least one icon expires during _BnDIconListUpdate, so the UI is redrawn once
    /// after the loop rather than once per deleted icon.
    /// </summary>
    bool bRefresh_BuffIconLists = false;

    //  갱신에 관련된 함수는 update 에서 처리하도록 변경 //  함수 호출 방식 변경


    public void _Update()
    {
        // Per-frame work called from outside this class. Timed buffs run before passives, and both
        // run before the icon sweep, so an icon whose timer ran out this frame is removed in the
        // same call.
        _BnDListUpdate();
        _PassiveBnDListUpdate();
        _BnDIconListUpdate();
        _CheckUnbeatable();
        _DrawDirectionGrid_Ally();
        _CheckSummonLifeTime();
    }

    /// <summary>
    /// Ends a summon when its lifetime runs out, only in single battles, only for summons, and only
    /// while alive and while the timer is running. The timer is stopped before the death state
    /// change so the death is forced once.
    /// </summary>
    void _CheckSummonLifeTime()
    {
        if (User.Instance.IsBattleSingle() == false)
        {
            return;
        }

        if (GetActor.IsSummon == false)
        {
            return;
        }

        if (this.isDie() == true)
        {
            return;
        }

        if (_cSummonLifeTime.isPlay() == false)
        {
            return;
        }

        if (_cSummonLifeTime.CheckTime() == false)
        {
            return;
        }

        _cSummonLifeTime.Stop();
        GetActor.MonoSpuSingle.ChangeState(GetActor.MonoSpuSingle.spuDie, true);
    }

    /// <summary>
    /// Expires and ticks timed slots in single battles only; other room types return here. Slots
    /// are skipped while the character is dead, so their timers keep running without ticks until
    /// revival or removal.
    /// </summary>
    public void _BnDListUpdate()
    {
        if (!m_IsFighting || BnDLists == null)
        {
            return;
        }

        if (User.Instance.IsBattleSingle() == false)
        {
            return;
        }

        int max = BnDLists.Length;
        //  버프 갸수 0 일때는 리턴.
        if (max <= 0)
        {
            return;
        }

        for (int i = 0; i < max; ++i)
        {

            //    버프의 시전 시간이 0이라는 뜻은 대기상태라는 뜻. 
            if (BnDLists[i].fApplyTime == 0f)
            {
                continue;
            }

            if (GetActor.PlayData.isDie())
            {
                continue;
            }


            //  타켄 지속시간 타입일 경우.
            if (BnDLists[i].eTpye == Play_Data.eBnDTpye.TIME)
            {
                // Time-based slots tick damage or heal on each dot interval and are removed when
                // the duration has passed.
                _BnDCheckType_Time(i);
            }
            //  타켄 지속위치 타입일 경우.
            else if (BnDLists[i].eTpye == Play_Data.eBnDTpye.POSITION)
            {
                // Position-based slots wait until the character reaches vTargetePos, then tick
                // once and are removed.
                _BnDCheckType_Position(i);
            }

        }
    }

    /// <summary>
    /// Pauses or resumes every timer tied to buffs: timed slots, buff visual effects, passives and
    /// icons. Pausing calls Stop, and resuming calls UnPause only where IsPause reports true. The
    /// arrays are not checked for null, so this needs SetDescriptionToPlayData to have run.
    /// </summary>
    public void SetPauseBnD(bool bPause)
    {
        for (int i = 0; i < BnDLists.Length; ++i)
        {
            if (BnDLists[i].fApplyTime == 0f)
            {
                continue;
            }

            if (GetActor.PlayData.isDie())
            {
                continue;
            }

            if (BnDLists[i].eTpye == Play_Data.eBnDTpye.TIME)
            {
                if (bPause)
                {
                    BnDLists[i].BnD_Time.Stop();
                    BnDLists[i].BnD_DotTime.Stop();
                }
                else
                {
                    if (BnDLists[i].BnD_Time.IsPause())
                    {
                        BnDLists[i].BnD_Time.UnPause();
                    }
                    if (BnDLists[i].BnD_DotTime.IsPause())
                    {
                        BnDLists[i].BnD_DotTime.UnPause();
                    }
                }
            }
        }

        // Buff visuals are paused through the effect instances found by the stored ids. Effects
        // already returned to their pool are skipped.
        for (int i = 0; i < _buffEffectList.Count; ++i)
        {
            SFXEffect eff = EffectManager.Instance.GetEffectPool(_buffEffectList[i].efffectID);
            if (eff == null)
            {
                continue;
            }
            if (eff.EffectInstant == null)
            {
                continue;
            }
            eff.EffectInstant.SetPause(bPause);
        }

        // Passive timers are handled the same way as timed slots, but they have no dot timer.
        for (int i = 0; i < PassiveBnDLists.Length; ++i)
        {
            if (PassiveBnDLists[i].fApplyTime == 0f)
            {
                continue;
            }

            if (GetActor.PlayData.isDie())
            {
                continue;
            }

            if (bPause)
            {
                PassiveBnDLists[i].PassiveBnD_Time.Stop();
            }
            else
            {
                if (PassiveBnDLists[i].PassiveBnD_Time.IsPause())
                {
                    PassiveBnDLists[i].PassiveBnD_Time.UnPause();
                }
            }
        }
        
        // Icon timers are paused too, so icons do not run out during a pause while the buffs they
        // stand for are frozen.
        for(int i = 0; i < BuffIconLists.Length; ++i)
        {
            if(BuffIconLists[i].skillunique == 0)
            {
                continue;
            }

            if (GetActor.PlayData.isDie())
            {
                continue;
            }

            if (bPause)
            {
                BuffIconLists[i].Icon_Time.Stop();
            }
            else
            {
                if (BuffIconLists[i].Icon_Time.IsPause())
                {
                    BuffIconLists[i].Icon_Time.UnPause();
                }
            }
        }
    }

    //  지속시간 타입 인차.
    void _BnDCheckType_Time(int index)
    {
        //  도트 시간 넘어갔는지 체크.. 항상 체크해서 버프를 끌수가 있기 때문.
        if (BnDLists[index].BnD_DotTime.CheckTime() == true)
        {
            //  지속시간 넘어갔는지 체크.
            if (BnDLists[index].BnD_Time.CheckTime() == true)
            {
                // Expiry is checked only on a dot tick. Example: fApplyTime 5 and fDotInterval 1
                // tick once at apply and then on each interval; on the tick where the duration
                // check also passes, the slot is removed with no further damage.
                DelBnD(BnDLists[index]);
                BnDLists[index].Init();
            }
            else
            {
                // Not expired yet, so this interval's damage or heal is applied.
                SetDotDamage(BnDLists[index]);
            }

            // The dot timer is restarted every time it fires. After a removal this runs on the
            // cleared slot, which the update loop then skips because its fApplyTime is 0.
            BnDLists[index].BnD_DotTime.Stop();
            BnDLists[index].BnD_DotTime.Set(BnDLists[index].fDotInterval);
            BnDLists[index].BnD_DotTime.Play();
        }
    }

    //  지속위치 타입 인차.
    void _BnDCheckType_Position(int index)
    {
        Vector3 vLength = BnDLists[index].vTargetePos - GetActor.Position;
        // The squared distance is compared with 1.0, so the slot fires within 1 unit of the target
        // without a square root. Example: 0.8 units away gives 0.64 and fires; 1.2 units away
        // gives 1.44 and waits.
        float fLengthSq = vLength.sqrMagnitude;
        //  도착했으면.
        if (fLengthSq < 1.0f)
        {
            //  도착 했으니 바로 데미지..
            SetDotDamage(BnDLists[index]);
            //  도착 했으니 삭제해버림.
            DelBnD(BnDLists[index]);
            // The tick and the removal happen above; Init then frees the slot for GetEmptyBnD.
            BnDLists[index].Init();
        }
    }

    /// <summary>
    /// Single-battle only, like _BnDListUpdate. Passives are removed when their duration timer
    /// reports true; no dot ticks are involved.
    /// </summary>
    public void _PassiveBnDListUpdate()
    {
        if (!m_IsFighting || PassiveBnDLists == null)
        {
            return;
        }

        if (User.Instance.IsBattleSingle() == false)
        {
            return;
        }

        int max = PassiveBnDLists.Length;
        if (max <= 0)
        {
            return;
        }

        for (int i = 0; i < max; ++i)
        {
            if (PassiveBnDLists[i].fApplyTime == 0f)
            {
                continue;
            }

            // A negative fApplyTime marks a passive with no timer, so it is never expired here and
            // stays until removed directly.
            if (PassiveBnDLists[i].fApplyTime < 0f)
            {
                continue;
            }

            if (GetActor.PlayData.isDie())
            {
                continue;
            }

            // When the timer runs out the deltas are reversed and the slot is cleared so it can be
            // reused.
            if (PassiveBnDLists[i].PassiveBnD_Time.CheckTime() == true)
            {
                DelPassiveBnD(PassiveBnDLists[i]);
                PassiveBnDLists[i].Init();
            }
        }
    }

    /// <summary>
    /// Expires icons on their own timers, separate from the buff slots. It runs for own characters
    /// and for Boss-or-higher enemies only.
    /// </summary>
    public void _BnDIconListUpdate()
    {
        //  체크 부담 줄이기.
        if (BuffIconLists == null)
        {
            return;
        }

        if (User.Instance.UserID != this.GetActor.UserID)
        {
            //  적 인 경우
            if (_CharInfo == null || _CharInfo.eEnemyKind < eEnemyKind.Boss)
            {
                return;
            }
        }

        // Slots are scanned from last to first so DeleteBuffIcon, which pulls later entries
        // forward, never moves an unchecked entry into an index the loop has already passed.
        if (BuffIconLists.Length <= 0)
        {
            return;
        }

        //  9 -> 0.  아이콘 지울경우 삭제후 뒤에거 땡겨오고.. 정지해버림.
        for (int i = ((int)eBuffIcon.MAX - 1); i >= 0; i--)
        {
            //  비어있거나 무한 버프일 경우 다음.
            if (BuffIconLists[i].skillunique == 0)
            {
                continue;
            }

            if (GetActor.PlayData.isDie())
            {
                continue;
            }

            //  타임 초과 했슴?
            if (BuffIconLists[i].Icon_Time.CheckTime() == true)
            {
                // Example: icons at indexes 2 and 5 both expire. Index 5 is deleted first, then
                // index 2, which pulls 3 and 4 forward; the flag then triggers one redraw.
                DeleteBuffIcon(i);
                bRefresh_BuffIconLists = true;
            }
        }

        if (bRefresh_BuffIconLists == true)
        {
            SetAllBuffIcon();
            bRefresh_BuffIconLists = false;
        }
    }


    /// <summary>
    /// Puts the character in the unbeatable defense state for the given time. _CheckUnbeatable,
    /// called from _Update, sets it back to eNormal when the timer reports true.
    /// </summary>
    public void SetUnbeatable(float time)
    {
        _cUnbeatableTime.Set(time);
        _cUnbeatableTime.Play();

        DefenseType = eDefenseType.eUnbeatable;
    }

    /// <summary>
    /// The timer is stopped before the state is reset, so the reset happens once per SetUnbeatable
    /// call.
    /// </summary>
    void _CheckUnbeatable()
    {
        if (_cUnbeatableTime.CheckTime() == true)
        {
            _cUnbeatableTime.Stop();

            DefenseType = eDefenseType.eNormal;
        }
    }

    void Start()
    {
        TargetActor = null;

        // The aggro table is created here, so SetDotDamage and CharAggressive return null or fail
        // before Start has run.
        m_Aggressive = new Aggressive();
        m_Aggressive.ClearAll();

        for (int i = 0; i < (int)ePatrol_Index.COUNT; ++i)
        {
            _Patrol_Index[i] = 0;
        }

        _Invoke_Index = 0;
        _Invoke_Aggro = false;

        // The ally direction lists are cleared at Start. Markers registered before Start through
        // CreateDirectionGrid_Ally are dropped from both lookups.
        _allyCharUniqueList.Clear();
        _dicDirectionGrid_Ally.Clear();
    }

    /// <summary>
    /// Resets the pooled name object with Initialize before letting go of it, so the next character
    /// that takes it starts clean.
    /// </summary>
    public void ClearUIName()
    {
        if (_uiName == null)
        {
            return;
        }

        _uiName.Initialize();

        _uiName = null;
    }

    /// <summary>
    /// Destroys the UI and effect objects this character created and returns pooled records. The
    /// shared enemy ring statics are reset even though other instances may still use that ring.
    /// </summary>
    void OnDestroy()
    {
        if (null != _MyActor)
        {
            _MyActor = null;
        }

        if (null != _TargetActor)
        {
            _TargetActor = null;
        }
        //  유니크 카메라도 삭제
        if (null != _SkillActionCamera)
        {
            GameObject.Destroy(_SkillActionCamera.gameObject);
            _SkillActionCamera = null;
        }

        if (null != _fxBossAura)
        {
            GameObject.Destroy(_fxBossAura.gameObject);
            _fxBossAura = null;
        }

        for (int i = 0, max = _buffEffectList.Count; i < max; ++i)
        {
            if (_buffEffectList[i] == null)
            {
                continue;
            }
            Core.Memory.ObjectPools.Release(_buffEffectList[i]);
        }
        _buffEffectList.Clear();


        if (null != _uiName)
        {
            _uiName = null;
        }

        if (null != _uiTalkText)
        {
            Destroy(_uiTalkText.gameObject);
        }

        if (null != _goUIParent)
        {
            Destroy(_goUIParent);
        }

        if (null != _uiNaviPortrait)
        {
            Destroy(_uiNaviPortrait.gameObject);
        }

        if (null != _uiBuffIcon)
        {
            Destroy(_uiBuffIcon.gameObject);
        }

        // Resetting the shared statics lets the next CreateSharedCursorEnemy call build a new
        // ring.
        _isSharedCreat = false;
        _iEffectID = uint.MaxValue;
        _sharedEffect = null;
        MonsterShadow = null;
        _uiBuffIcon = null;
        _goUIParent = null;
        _uiBattleMain = null;
        _uiCharacters = null;
        _uiTalkText = null;
        _uiNaviPortrait = null;

        if (_defaultGrid != null)
        {
            Destroy(_defaultGrid);
            _defaultGrid = null;
        }
        if (_directionGrid != null)
        {
            Destroy(_directionGrid);
            _directionGrid = null;
        }
        if (null != _fxSTFEffectBall)
        {
            GameObject.Destroy(_fxSTFEffectBall.gameObject);
            _fxSTFEffectBall = null;
        }

        if (_trailEffect != null)
        {
            GameObject.Destroy(_trailEffect.gameObject);
            _trailEffect = null;
        }

        // Runs after the list was already released and cleared above, so this call finds an empty
        // list.
        DisableAllBuffEffect();
    }

    //    UI 생성 관련.
    public void CreateBossHP()
    {
        // Without a table row there is no enemy kind to decide the panel layout, so nothing is
        // created.
        if (null == _CharInfo)
        {
            return;
        }
        // The panel is not opened while the battle is finishing and its data is being reset.
        if (User.Instance.BattleReLaod.IsFinishBattle == true)
        {
            return;  // 게임종료후 데이터 초기화중 생성시 에러 발생함.		                
        }

        // Opens the boss panel and fills its HP from the current values. World bosses keep the
        // panel hidden, while it still receives HP.
        _uiBattleMain = UIFormManager.Instance.OpenUIForm<UIBattle_Main>("Battle_Main", TsLoadRequest.LoadType.None, "UI Root (2D)");

        if (_CharInfo.eEnemyKind == eEnemyKind.WorldBoss)
        {
            _uiBattleMain.Hide();
        }
        _uiBattleMain.SetMaxHP(MAX_HP);
        _uiBattleMain.SetHP(_fHP);

        // Only the Boss kind gets the aura effect; WeekBoss and WorldBoss do not.
        if (_CharInfo.eEnemyKind == eEnemyKind.Boss)
        {
            SFXEffect.BaseData sfxData = EffectUtility.MakeEffectBaseData(gameObject, "ETC_FX_BOSS_AURA");
            _fxBossAura = EffectManager.Instance.CreateEffect(sfxData, new SFXEffect.CallBack(EffectUtility.OnCallbak));

            sfxData.EffectInfo.fScale *= gameObject.transform.localScale.x;
        }
    }

    //  카메라 변수
    public void SetSkillActionCamera(Transform target)
    {
        // Cleared first, so a non-leader or a model without the camera child leaves no camera from
        // an earlier call.
        _SkillActionCamera = null;

        //  헤로 외에는 카메라가 존재 하지 않는다.
        if (CharInfo == null || !CharInfo.IsLeader())
        {
            return;
        }

        // The camera is found under a child transform named "dmaction1". If that child has a
        // Camera as its first child, QualityManager adjusts it before the child is stored and
        // deactivated.
        Transform cam = target.FindChild("dmaction1");
        if (cam != null)
        {
            if (cam.childCount > 0)
            {
                Camera actionCam = cam.GetChild(0).GetComponent<Camera>();
                if (actionCam != null)
                {
                    QualityManager.Instance.CameraScissor(actionCam);
                }

                _SkillActionCamera = cam.gameObject;
                _SkillActionCamera.SetActive(false);

            }
        }
    }

    SFXEffect _fxSTFEffectBall = null;
    /// <summary>
    /// Creates the effect attached to this object and keeps it so EnableSTFEffectBall can toggle it
    /// and OnDestroy can destroy it.
    /// </summary>
    public void CreateSTFEffectBall()
    {
        SFXEffect.BaseData sfxData = EffectUtility.MakeEffectBaseData(this.gameObject, "FX_STF_BOLL");
        _fxSTFEffectBall = EffectManager.Instance.CreateEffect(sfxData, new SFXEffect.CallBack(EffectUtility.OnCallbak));
    }

    /// <summary>
    /// SetActive is called only when the active state differs from the requested one.
    /// </summary>
    public void EnableSTFEffectBall(bool enable)
    {
        if (_fxSTFEffectBall != null && _fxSTFEffectBall.gameObject.activeInHierarchy != enable)
        {
            _fxSTFEffectBall.gameObject.SetActive(enable);
        }
    }

    /// <summary>
    /// Builds the head name and HP bar once per character. It returns early without a table row,
    /// when a bar already exists, or when the names panel cannot supply one.
    /// </summary>
    public void CreateHpAndName(Transform target, long userID, bool bNameEnable, byte battleSolt, bool bSetName)
    {
        if (null == _CharInfo)
        {
            return;
        }
        if (null != _uiName)
        {
            return; // 이미 생성된상태인경우.
        }

        // True when this character is not on the player's side.
        bool enemyEnable = (this.GetActor.AllyType != User.Instance.MyAllyType ? true : false);

        //    이미 자신이 조종하는 파티면 1번 인덱스 제외
        bool bSkip = (battleSolt == 0 ? false : true);
        // Example: battleSolt 0 on the player's side gives false; battleSolt 2, or any enemy,
        // gives true. The value is passed to GetNameObject along with the name type.
        bSkip |= enemyEnable; //  적은 모두 스킵

        UINames _uiNames = UIFormManager.Instance.GetUIForm<UINames>("NAMES", "UI Root (2D)", TsLoadRequest.LoadType.None);


        //  곧 사라질 애들..
        if (_uiNames != null)
        {
            // The name object type follows the table row: summon, BARROW attribute, or normal.
            if (_CharInfo.IsSummonType())
            {
                _uiName = _uiNames.GetNameObject(bSkip, UINames.NameType.Summon);
            }
            else if (_CharInfo.IsCharAtb(eCharAtb.BARROW))
            {
                _uiName = _uiNames.GetNameObject(bSkip, UINames.NameType.Defence);
            }
            else
            {
                _uiName = _uiNames.GetNameObject(bSkip, UINames.NameType.Normal);
            }
        }

        if (null == _uiName)
        {
            return;    //  이름 없애기.
        }

        // The UI object is named after the target so it can be told apart in the hierarchy.
        _uiName.name = target.name;

        // BardEnemy characters get the name object but skip the HP bar setup, bone binding, HP
        // ratio, name and UseStart.
        if (this.CharInfo.eEnemyKind == eEnemyKind.BardEnemy)
        {
            return;
        }
        //  소환몹 이면.
        if (_CharInfo.IsSummonType())
        {
            // Summons show their lifetime, so Summon_LifeTime should be set before this call.
            _uiName.SetSummon(m_fSummon_LifeTime);
        }

        //--------------------------
        // 캐릭터 - HP 바 갱신.
        //--------------------------
        if (enemyEnable == false)
        {
            //  히어로 일때.
            _uiName.uiSpriteHP.spriteName = "Hero_Hp_Gauge";
            _uiName.uiSpriteHPBG.spriteName = "Hp_Gauge_Back";

            // The player's own characters cache the party panel so SetHP can update their row
            // later.
            if (User.Instance.UserID == userID)
            {
                _uiCharacters = UIFormManager.Instance.GetUIForm<UICharacters>("CHARACTERS", "UI Root (2D)", TsLoadRequest.LoadType.None);
            }
            else
            {
                //  친구 아지트 일때는 다름.
                if (COMMON_Type.IsMyChar(User.Instance.UserID, userID, User.Instance.eRoomType, battleSolt) == false || _CharInfo.IsSummonType())
                {
                    // Other users' heroes and all summons get the friend gauge, except BARROW
                    // characters and except in the friend dungeon stage. An unnamed one with
                    // userID 0 is also marked as AI.
                    if (!_CharInfo.IsCharAtb(eCharAtb.BARROW))
                    {
                        if (InHouse.Framework.StageSystem.GetCurrentStageID() != (int)Stage.eSTAGELIST.FriendDungeon)
                        {
                            _uiName.uiSpriteHP.spriteName = "Friends_Hp_Gauge";

                            if (bNameEnable == false && userID == 0)
                            {
                                _uiName.SetShowAI(true);
                            }
                        }
                    }
                }
            }

            // BARROW characters always get their own gauge sprites, which replace any sprite set
            // above.
            if (_CharInfo.IsCharAtb(eCharAtb.BARROW))
            {
                _uiName.uiSpriteHP.spriteName = "barbecue_hp_guage";
                _uiName.uiSpriteHPBG.spriteName = "barbecue_hp_back_white";
            }
        }
        else
        {
            //  적 일때.
            _uiName.uiSpriteHP.spriteName = "Enemy_Hp_Gauge";
            _uiName.uiSpriteHPBG.spriteName = "Hp_Gauge_Back";
        }

        _uiName.uiSpriteHP.color = Color.white;

        // World bosses bind the bar to a different bone. If the bone is missing, m_dmName keeps
        // its earlier value.
        string bone = string.Empty;
        if (CharInfo.eEnemyKind == eEnemyKind.WorldBoss)
        {
            bone = "dmname1";
        }
        else
        {
            bone = "dmname";
        }

        Transform bind = target.FindChild(bone);
        if (bind != null)
        {
            _uiName.m_dmName = bind;
        }
        // The bar starts at HP divided by MAX_HP. Example: 350 of 500 gives 0.7. With MAX_HP 0 the
        // double division gives NaN or infinity.
        _uiName.SetHP((float)(_fHP / MAX_HP));

        if (bSetName)
        {
            _uiName.SetName(m_UserName);

        }
        else
        {
            _uiName.SetName(string.Empty);
        }
        _uiName.ActorPos = target.transform;

        _uiName.AllyType = GetActor.AllyType;

        // Bars of characters not on the player's side are made fully transparent.
        if (GetActor.AllyType != User.Instance.MyAllyType)
        {
            _uiName.uiSpriteHPBar.alpha = 0f;
        }

        if (_CharInfo.eEnemyKind == eEnemyKind.Boss)
        {
            _uiName.bIsBoss = true;

        }
        else if (_CharInfo.eEnemyKind == eEnemyKind.WeekBoss)
        {
            _uiName.bIsWeekBoss = true;

        }
        else if (_CharInfo.eEnemyKind == eEnemyKind.WorldBoss)
        {
            _uiName.bIsWorldBoss = true;
        }

        // && binds tighter than ||, so the HP display is hidden when the name is enabled, or when
        // an own-side non-BARROW character is in the depravity temple room, or when not fighting.
        if (bNameEnable == true ||
            GetActor.AllyType == User.Instance.MyAllyType && User.Instance.eRoomType == eBattleRoomType.eBattleRoomType_DEPRAVITY_TEMPLE && !_CharInfo.IsCharAtb(eCharAtb.BARROW) ||
            (IsFighting == false))
        {
            _uiName.SetHPEnabled(false);
        }
        else
        {
            _uiName.SetHPEnabled(true);
        }

        // Called last, after every field and sprite on the name object has been set.
        _uiName.UseStart();
    }

    /// <summary>
    /// Floating text is shown only when both a table row and a name bar exist.
    /// </summary>
    public void ShowText(string name, HitType type, string textColor = null)
    {
        if (_CharInfo != null && _uiName != null)
        {
            _uiName.ShowText(name, type, GetActor.AllyType, textColor);
        }
    }

    /// <summary>
    /// Shows floating damage or heal text only; HP is not changed here. Heals on a character with
    /// no recovery are shown as 0.
    /// </summary>
    public void SetDamage(double hp, HitType type, bool bIsSelected = false)
    {
        //  회복 불가 상태 관련 작업.
        if (GetActor.ProblemState == StateType.Norecover && type == HitType.HEAL) // 회복 불가 상태일때 회복기이면. 데미지 표시 하지 않음.
        {
            hp = 0.0f;
        }

        if (null == _CharInfo)
        {
            return;
        }
        if (null == _uiName)
        {
            return;    //  이름 없애기.
        }

        //  적 인 경우. 보스 체력바.
        if (_CharInfo.eEnemyKind == eEnemyKind.Boss)
        {
            // The boss flags are set again on each damage display, matching the setup done in
            // CreateHpAndName.
            _uiName.bIsBoss = true;

        }
        else if (_CharInfo.eEnemyKind == eEnemyKind.WeekBoss)
        {
            _uiName.bIsWeekBoss = true;

        }
        else if (_CharInfo.eEnemyKind == eEnemyKind.WorldBoss)
        {
            _uiName.bIsWorldBoss = true;
        }

        if (_uiName != null)
        {
            //  상태 텍스트도 같이 있으면 편할듯..
            _uiName.SetHPText(hp, type, GetActor.AllyType, bIsSelected);
        }
    }

    /// <summary>
    /// The single writer of current HP for combat. Heals are dropped entirely under no-recovery,
    /// and without a table row the method returns before _fHP is stored, so HP does not change at
    /// all.
    /// </summary>
    public void SetHP(double hp, HitType hitType = HitType.ATTACK)
    {
        //  회복 불가 상태 관련 작업.
        if (GetActor.ProblemState == StateType.Norecover && hitType == HitType.HEAL) // 회복 불가 상태일때 회복기이면. 체력 호출 차단.
        {
            return;
        }

        if (null == _CharInfo)
        {
            return;
        }

        if (null != _uiName)
        {
            // The fill ratio goes to every display. Example: hp 250 with MAX_HP 1000 gives 0.25.
            float hpannount = (float)(hp / MAX_HP);
            _uiName.SetHP(hpannount);

            // _MyActor is safe to read here because GetActor was read by the no-recovery check
            // above.
            if (null != _uiCharacters && User.Instance.UserID == _MyActor.UserID)
            {
                _uiCharacters.SetHP_MyChar(BattleSlot, hpannount, hitType);
            }

            // Bosses also get the raw HP value in the boss panel.
            if (_CharInfo.eEnemyKind >= eEnemyKind.Boss && null != _uiBattleMain)
            {
                _uiBattleMain.SetHP(hp);
            }
        }

        // HP is stored after the UI updates but before the passive HP check, so that check sees
        // the new value.
        _fHP = hp; // 능력치에 대한 부분 HP는 _fHP 만드시 이것을 써야함.

        //  패시브 스킬중 HP 보유 확인하는 함수라 실시간 체력 갱신이 필요.
        PassiveManager.Instance.PassiveMySelfHp(GetActor);

        //  데미지 (음수) 로 값이 들어가는 경우도 있음으로 그냥 0 이하로 하자
        if (_fHP <= 0)
        {
            // Death is reported to the wave system at 0 or below, and only in single battles.
            if (User.Instance.IsBattleSingle())
            {
                Battle.Instance.WaveSystemCheckAFTERDIE(GetActor.Create_Index, GetActor.CharUnique);
            }
        }
    }

    /// <summary>
    /// Returns the stored current HP, without any UI ratio.
    /// </summary>
    public double GetHP()
    {
        return HP;
    }

    /// <summary>
    /// Returns the bar's fill amount rather than HP/MAX_HP, or 0 without a name bar.
    /// </summary>
    public float GetUIHpAmount()
    {
        float ret = 0;

        if (uiName != null)
        {
            ret = uiName.uiSpriteHP.fillAmount;
        }

        return ret;
    }

    /// <summary>
    /// _CharInfo is read without a null check, so this must not be called before Kind is set.
    /// </summary>
    public void SetSkillGague(float Time)
    {
        if (_CharInfo.eEnemyKind >= eEnemyKind.Boss && null != _uiBattleMain)
        {
            _uiBattleMain.SetSkillGague(Time);
        }
    }

    /// <summary>
    /// Clears the icon data and redraws empty slots through whichever panel this character uses. It
    /// returns early if that panel was never cached, and the icon data is then left as it was.
    /// </summary>
    public void InitAllBuffIcon()
    {

        if (User.Instance.UserID == this.GetActor.UserID)
        {
            if (_uiCharacters == null)
            {
                return;
            }

            for (int i = 0; i < (int)eBuffIcon.MAX; ++i)
            {
                BuffIconLists[i].Init();
                _uiCharacters.SetBuffIcon(BattleSlot, i, BuffIconLists[i].spriteName);
            }

        }
        else
        {
            //  적 인 경우
            if (_CharInfo != null && (int)_CharInfo.eEnemyKind >= (int)eEnemyKind.Boss)
            {
                if (_uiBattleMain == null)
                {
                    return;
                }

                for (int i = 0; i < (int)eBuffIcon.MAX; ++i)
                {
                    BuffIconLists[i].Init();
                    _uiBattleMain.SetBossBuffIcon(i, BuffIconLists[i].spriteName);
                }
            }
            else
            {
                return;
            }
        }
    }

    public void SetLiveOrDiePortrait(bool bLive)
    {

    }

    /// <summary>
    /// Alive means HP above 0, read through the HP property.
    /// </summary>
    public bool isDie()
    {
        return ((HP <= 0.0f) ? true : false);
    }

    /// <summary>
    /// Adds to current HP and caps at MAX_HP. Example: HP 80, MAX_HP 100 and recovery 30 give 110,
    /// so SetHP(100). It passes HitType.ATTACK, so SetHP's no-recovery block does not apply.
    /// </summary>
    public void SetRecovery(double recoveryHP)
    {
        if (isDie() == true)
        {
            return;
        }

        recoveryHP += _fHP;

        if (recoveryHP >= MAX_HP)
        {
            SetHP(MAX_HP, HitType.ATTACK);
        }
        else
        {
            SetHP(recoveryHP, HitType.ATTACK);
        }
    }

    /// <summary>
    /// Returns the state actually applied: a dead character is always hidden. _uiName must exist.
    /// </summary>
    public bool SetActiveUiName(bool isVisible)
    {
        bool isActive = isVisible;
        if (isDie() == true)
        {
            isActive = false;
        }

        _uiName.gameObject.SetActive(isActive);

        return isActive;
    }

    /// <summary>
    /// Loads the talk text prefab and places it under a per-character parent in the names panel.
    /// The parent is created once and named after the target.
    /// </summary>
    public void CreateTalkText(Transform target, eAllyType allyType = eAllyType.eAllyType_Ally1)
    {
        GameObject go = MelreLix.ResourcesUtility.CreatePrefab("Mobile/UI/Controls/TalkText", true);

        if (null != go)
        {
            _uiTalkText = go.GetComponent<UITalkText>();
            if (null != _uiTalkText)
            {
                UINames _uiNames = UIFormManager.Instance.GetUIForm<UINames>("NAMES", "UI Root (2D)", TsLoadRequest.LoadType.None);
                if (_uiNames == null)
                {
                    Debug.LogError("Play_Data::CreateTalkText - NAMES Panel is null");
                    return;
                }

                // The parent is reused on later calls and destroyed in OnDestroy together with the
                // talk text.
                if (_goUIParent == null)
                {
                    _goUIParent = new GameObject();
                    _goUIParent.transform.parent = _uiNames.UIObject.transform;
                    _goUIParent.transform.localScale = Vector3.one;
                    _goUIParent.name = target.name;
                }

                _uiTalkText.transform.parent = _goUIParent.transform;
                _uiTalkText.transform.localScale = Vector3.one;
                _uiTalkText.SetCharacterTransfromEx(target, allyType);
                _uiTalkText.SetActorName(this.m_UserName);
            }
        }
    }

    /// <summary>
    /// Outside single battles, adds a buff icon prefab under the party panel's numbered slot given
    /// by index. The transform is reset so the icon sits at the slot's origin with unit scale.
    /// </summary>
    public void CreateBuffSkill(int index)
    {
        if (User.Instance.BattleReLaod.IsFinishBattle == true)
        {
            return;
        }

        if (COMMON_Type.IsBattleSingle(User.Instance.eRoomType) == false)
        {
            UICharacters _uiCharacter = UIFormManager.Instance.OpenUIForm<UICharacters>("CHARACTERS", TsLoadRequest.LoadType.None, "UI Root (2D)");

            GameObject go = MelreLix.ResourcesUtility.AddChildPrefab("Mobile/UI/Prefabs/Buff_SkillIcon",
                                                                        _uiCharacter.transform.FindChild("TopRight_Skill/Buff/" + index.ToString()), false);
            if (null != go)
            {
                _uiBuffIcon = go.GetComponent<UIBuffIcon>();
                _uiBuffIcon.transform.localPosition = Vector3.zero;
                _uiBuffIcon.transform.localScale = Vector3.one;
            }
        }
    }

    /// <summary>
    /// Own characters get the green ring plus a direction arrow; other player characters get the
    /// blue ring. Both rings are shown at once.
    /// </summary>
    public void CreateCursorPlayer(bool bIsMyChar)
    {
        if (bIsMyChar)
        {
            _CreateDefaultGrid("FX_TARGET_GREENRING", true);
            _CreateDirectionGrid(0.8f);
        }
        else
        {
            _CreateDefaultGrid("FX_TARGET_BLUERING", true);
        }
    }

    public void CreateSharedCursorEnemy()
    {
        _CreateSharedGrid("FX_TARGET_REDRING");
    }

    /// <summary>
    /// Builds the shared red ring once for all enemies. It skips if the static flag is set or if
    /// the effect stored by id still exists. World bosses set _sharedEffect to null and return
    /// without creating a ring.
    /// </summary>
    void _CreateSharedGrid(string fxName)
    {
        if (_isSharedCreat == true)
        {
            return;
        }

        if (EffectManager.Instance.GetEffect(_iEffectID) != null)
        {
            return;
        }

        _sharedEffect = null;
        if (CharInfo.eEnemyKind == eEnemyKind.WorldBoss)
        {
            return;
        }

        SFXEffect.BaseData sfxData = EffectUtility.MakeEffectBaseData(this.gameObject, fxName);
        EffectManager.Instance.CreateEffect(sfxData, new SFXEffect.CallBack(_sharedGridEffectCallback));

        // The flag is set right away, but _sharedEffect and _iEffectID are filled only when the
        // callback runs.
        _isSharedCreat = true;
    }

    /// <summary>
    /// The shared ring is created hidden, and its id is kept so _CreateSharedGrid can tell whether
    /// it still exists.
    /// </summary>
    void _sharedGridEffectCallback(SFXEffect sfxEffect)
    {
        sfxEffect.name = "fx_defaultGrid";
        sfxEffect.transform.localPosition = new Vector3(0, 0.05f, 0.0f);
        sfxEffect.SetActive(false);

        _sharedEffect = sfxEffect;
        _iEffectID = _sharedEffect.ID;
    }

    public void CreateCursorEnemy(bool bShow)
    {
        _CreateDefaultGrid("FX_TARGET_REDRING", bShow);
    }

    public void CreateCursorLobbyPlayer(bool bIsMyChar)
    {
        if (bIsMyChar)
        {
            _CreateDefaultGrid("FX_TARGET_GREENRING", true);
        }
    }

    /// <summary>
    /// Outside PVP, toggles the character's own ring if it has one; otherwise it moves the shared
    /// enemy ring under this character and toggles it. Only one enemy can show the shared ring at a
    /// time.
    /// </summary>
    public void SetDefaultGrid(bool bActive)
    {
        if (User.Instance.eRoomType == eBattleRoomType.eBattleRoomType_PVP)
        {
            return;
        }

        if (_defaultGrid != null)
        {
            _defaultGrid.gameObject.SetActive(bActive);
        }
        else if (_sharedEffect != null)
        {
            _sharedEffect.transform.parent = this.transform;
            _sharedEffect.transform.localPosition = new Vector3(0f, 0.05f, 0f);
            _sharedEffect.gameObject.SetActive(bActive);
        }
    }

    /// <summary>
    /// PVP rings are toggled only through this method, since SetDefaultGrid returns in PVP rooms.
    /// </summary>
    public void SetDefaultGrid_PVP(bool isActive)
    {
        if (User.Instance.eRoomType != eBattleRoomType.eBattleRoomType_PVP)
        {
            return;
        }

        if (null != _defaultGrid)
        {
            _defaultGrid.gameObject.SetActive(isActive);
        }
    }

    /// <summary>
    /// World bosses never get a ring. The callback decides whether the ring starts shown or hidden.
    /// </summary>
    void _CreateDefaultGrid(string fxName, bool isShow)
    {
        if (CharInfo.eEnemyKind == eEnemyKind.WorldBoss)
        {
            return;
        }

        SFXEffect.BaseData sfxData = EffectUtility.MakeEffectBaseData(this.gameObject, fxName);
        if (isShow)
        {
            EffectManager.Instance.CreateEffect(sfxData, new SFXEffect.CallBack(_DefaultGridEffectCallback_Show));
        }
        else
        {
            EffectManager.Instance.CreateEffect(sfxData, new SFXEffect.CallBack(_DefaultGridEffectCallback_Hide));
        }

    }

    /// <summary>
    /// Parents the ring to the object that made it and records its transform in _defaultGrid.
    /// </summary>
    void _DefaultGridEffectCallback(SFXEffect sfxEffect)
    {
        sfxEffect.name = "fx_defaultGrid";
        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.localPosition = new Vector3(0f, 0.05f, 0f); // 해당 이펙트는 게임 로직상의 위치로 충돌체와 연결되기때문에 변경해서는 안됨.
        _defaultGrid = sfxEffect.transform;
    }
    void _DefaultGridEffectCallback_Show(SFXEffect sfxEffect)
    {
        _DefaultGridEffectCallback(sfxEffect);
        sfxEffect.SetActive(true);
    }
    void _DefaultGridEffectCallback_Hide(SFXEffect sfxEffect)
    {
        _DefaultGridEffectCallback(sfxEffect);
        sfxEffect.SetActive(false);
    }

    /// <summary>
    /// Example: pos 0.8 gives a local offset of (0.8, 1.0, 0.8). The arrow is created hidden and
    /// moved later by SetDirectionGrid.
    /// </summary>
    void _CreateDirectionGrid(float pos)
    {
        Vector3 vPos = Vector3.zero;
        vPos.x = pos;
        vPos.y = 1.0f;
        vPos.z = pos;

        SFXEffect.BaseData sfxData = EffectUtility.MakeEffectBaseData(vPos, "FX_TARGET_DIRECTION");
        EffectManager.Instance.CreateEffect(sfxData, new SFXEffect.CallBack(_DirectionGridEffectCallback));
    }

    void _DirectionGridEffectCallback(SFXEffect sfxEffect)
    {
        sfxEffect.name = "FX_TARGET_DIRECTION";
        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.localPosition = sfxEffect.baseData.Position;
        _directionGrid = sfxEffect.transform;
        sfxEffect.SetActive(false);
    }

    /// <summary>
    /// Creates one ally marker and records it by the ally's unique. The id is stored only when
    /// CreateEffect returns an effect, and a second call for the same ally keeps the first id.
    /// </summary>
    public void CreateDirectionGrid_Ally(long charUnique, float pos)
    {
        Vector3 vPos = Vector3.zero;
        vPos.x = pos;
        vPos.y = 1.0f;
        vPos.z = pos;

        SFXEffect.BaseData sfxData = EffectUtility.MakeEffectBaseData(vPos, "FX_TARGET_DIRECTION_ALLY");
        SFXEffect effect = EffectManager.Instance.CreateEffect(sfxData, new SFXEffect.CallBack(_DirectionGridEffectCallback_Ally));

        if (!_allyCharUniqueList.Contains(charUnique))
        {
            _allyCharUniqueList.Add(charUnique);
        }

        if (!_dicDirectionGrid_Ally.ContainsKey(charUnique) && effect != null)
        {
            _dicDirectionGrid_Ally.Add(charUnique, effect.ID);
        }
    }

    void _DirectionGridEffectCallback_Ally(SFXEffect sfxEffect)
    {
        sfxEffect.name = "FX_TARGET_DIRECTION_ALLY";
        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.localPosition = sfxEffect.baseData.Position;
    }

    /// <summary>
    /// The flag is always stored. While dead the setter returns before touching the ring, and it
    /// toggles only the character's own ring, never the shared one.
    /// </summary>
    public bool IsSelectedChar
    {
        get
        {
            return _bSelect;
        }
        set
        {
            _bSelect = value;
            if (isDie() == true)
            {
                return;
            }

            if (null != _defaultGrid)
            {
                SetDefaultGrid(_bSelect);
            }
        }
    }

    /// <summary>
    /// Example for death: SetHP(0) comes first so isDie is true, the selection setter then stores
    /// false without touching the ring, buffs and icons are cleared, and SetDefaultGrid(false)
    /// hides the ring. SetHP stores 0 only when a table row exists.
    /// </summary>
    public void SetLiveOrDie(bool bLife)
    {
        if (bLife == false)
        {
            //  임시로 0 HP로 설정.
            SetHP(0.0f);
            IsSelectedChar = bLife;
            DisableAll_BnD();
            InitAllBuffIcon();
        }

        // The death flag is set on both paths, so passing true clears it after a revival.
        _bCharacterDie = !bLife;

        SetLiveOrDiePortrait(bLife);
        SetDefaultGrid(bLife);
    }

    /// <summary>
    /// Same order as SetLiveOrDie, plus hiding the name bar and switching the fog-of-war revealer.
    /// uiName must exist or the call fails.
    /// </summary>
    public void SetLiveOrDiePVP(bool bLife)
    {
        if (bLife == false)
        {
            //  임시로 0 HP로 설정.
            SetHP(0f);
            IsSelectedChar = bLife;
            DisableAll_BnD();
            InitAllBuffIcon();
        }
        SetLiveOrDiePortrait(bLife);

        CharacterDie = !bLife;
        uiName.gameObject.SetActive(bLife);

        //  FOW 처리.
        if (m_revealer == null)
        {
            // The revealer is looked up once and cached. Without one, fog-of-war is not changed.
            m_revealer = this.gameObject.GetComponent<FOWRevealer>();
        }

        if (m_revealer != null)
        {
            m_revealer.isActive = bLife;
        }

        SetDefaultGrid(bLife);
    }

    /// <summary>
    /// Unique ids of summons this character created, checked by BeSummon.
    /// </summary>
    List<long> _SummonList = new List<long>();
    public void SetSummonID(long id)
    {
        _SummonList.Add(id);
    }

    public void RemoveSummon()
    {
        _SummonList.Clear();
    }

    /// <summary>
    /// True if any recorded summon unique matches an actor in the enemy list for the player's ally
    /// type. The loops do not stop early, so the result is the same; only the work grows with both
    /// counts.
    /// </summary>
    public bool BeSummon()
    {
        bool summon = false;
        List<Actor> enemylist = ActorManager.Instance.GetEnemyActorList(User.Instance.MyAllyType);

        int max = _SummonList.Count;
        int num = enemylist.Count;
        for (int i = 0; i < max; ++i)
        {
            for (int j = 0; j < num; j++)
            {
                if (enemylist[j].CharUnique == _SummonList[i])
                {
                    summon = true;
                }
            }
        }

        return summon;
    }

    public TrailEffect _trailEffect = null;

    /// <summary>
    /// Loads a weapon trail for leader kinds only, once per component. The code is built from body
    /// style and weapon and created only if the effect table has that code.
    /// </summary>
    void _LoadTrailEffect(int charKind)
    {
        var charInfo = TableCharInfo.Instance.Get(charKind);
        if (charInfo.IsLeader() == false)
        {
            return;
        }

        if (_trailEffect != null)
        {
            return;
        }

        // The BODY4 attribute selects the female body; every other kind uses the male one.
        eBodyStyle bodyStyle = charInfo.IsCharAtb(eCharAtb.BODY4) ? eBodyStyle.eHumanFemale : eBodyStyle.eHumanMale;
        string effectCode = _GetTrailEffectCode(bodyStyle, charInfo.eWeaponType);
        if (TableEffect_Unit.Instance.Get(effectCode) != null)
        {
            SFXEffect.BaseData sfxData = EffectUtility.MakeEffectBaseData(this.gameObject, effectCode);
            EffectManager.Instance.CreateEffect(sfxData, new SFXEffect.CallBack(_TrailEffectCallback));
        }

    }

    /// <summary>
    /// The trail component is found in the spawned effect and kept for PlayTrailEffect. Until this
    /// callback runs, PlayTrailEffect does nothing.
    /// </summary>
    void _TrailEffectCallback(SFXEffect sfxEffect)
    {
        sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
        sfxEffect.transform.localScale = Vector3.one;
        sfxEffect.transform.localPosition = Vector3.zero;
        _trailEffect = sfxEffect.gameObject.GetComponentInChildren<TrailEffect>();
    }

    string _GetTrailEffectCode(eBodyStyle bodyStyle, eWEAPON_TYPE weaponType)
    {
        string bodyType = _GetTrailEffectCodeByBody(bodyStyle);
        string weaponCode = _GetTrailEffectCodeByWeapon(weaponType);
        // Example: female body with a bow gives "FX_FEMALE_BOW_TRAIL". An unlisted weapon gives
        // "FX_MALE__TRAIL", and that code only loads if the effect table has it.
        string result = MelreLix.StringBuilder.StringFormat("FX_{0}_{1}_TRAIL", bodyType, weaponCode);

        return result;
    }

    string _GetTrailEffectCodeByBody(eBodyStyle bodyStyle)
    {
        switch (bodyStyle)
        {
            case eBodyStyle.eHumanFemale:
                return "FEMALE";
            case eBodyStyle.eHumanMale:
                return "MALE";
            default:
                return string.Empty;
        }
    }

    string _GetTrailEffectCodeByWeapon(eWEAPON_TYPE weaponType)
    {
        switch (weaponType)
        {
            case eWEAPON_TYPE.WEAPON_SWORD:
                return "SWORD";
            case eWEAPON_TYPE.WEAPON_SPEAR:
                return "SPEAR";
            case eWEAPON_TYPE.WEAPON_AXE:
                return "AXE";
            case eWEAPON_TYPE.WEAPON_BOW:
                return "BOW";
            case eWEAPON_TYPE.WEAPON_STAFF:
                return "STAFF";
            default:
                return string.Empty;
        }
    }

    public void PlayTrailEffect(Char_Define.eCharAnimationType aniType, float fAniSpeed)
    {
        if (_trailEffect != null)
        {
            _trailEffect.PlayTrailEffect(aniType, fAniSpeed);
        }
    }

    /// <summary>
    /// Places the arrow at pos and turns it about the vertical axis only. The yaw comes from
    /// LookRotation of pos minus targetPos, and targetPos is reused to hold the Euler angles.
    /// </summary>
    public void SetDirectionGrid(Vector3 pos, Vector3 targetPos)
    {
        if (_directionGrid != null)
        {
            _directionGrid.position = pos;

            targetPos.y = Quaternion.LookRotation(pos - targetPos).eulerAngles.y;
            targetPos.x = 0;
            targetPos.z = 0;
            _directionGrid.eulerAngles = targetPos;
        }
    }

    public void SetActiveDirectionGrid(bool bValue)
    {
        if (null != _directionGrid)
        {
            _directionGrid.gameObject.SetActive(bValue);
        }
    }


    /// <summary>
    /// Allies that have direction markers, kept in the same order as they were registered. The
    /// dictionary maps each ally unique to its marker effect id.
    /// </summary>
    List<long> _allyCharUniqueList = new List<long>();
    Dictionary<long, uint> _dicDirectionGrid_Ally = new Dictionary<long, uint>();
    /// <summary>
    /// Lets outside code turn the ally marker update off. While false, markers keep their last
    /// state.
    /// </summary>
    public bool bDirectionGrid = true;
    /// <summary>
    /// Only the character the player is focused on shows ally markers; every other character hides
    /// all of its markers.
    /// </summary>
    void _DrawDirectionGrid_Ally()
    {
        if (bDirectionGrid == false)
        {
            return;
        }

        if (_MyActor.CharUnique != User.Instance.FocusUnique)
        {
            SetAllActiveDirectionGrid_Ally(false);
            return;
        }

        Vector3 myActorPos = _MyActor.Position;
        for (int i = 0, allyCount = _allyCharUniqueList.Count; i < allyCount; ++i)
        {
            Actor allyActor = ActorManager.Instance.GetActor(_allyCharUniqueList[i]);

            // Dead and non-fighting allies take the hide path at the end of the loop body.
            if (allyActor != null &&
                !allyActor.PlayData.isDie() && allyActor.PlayData.IsFighting == true) //  핑 표시가 이제 아군의 죽은 상태도 체크한다.
            {
                Vector3 allyPos = allyActor.Position;
                Vector3 front = Teldetec.COMMON.COMMON_Type.Math_Line1(myActorPos.x, myActorPos.z, allyPos.x, allyPos.z, 0);
                front.y = myActorPos.y;

                // Markers appear only when the ally stands on a navigable grid cell.
                Core.NavMeshPlus.GridCell cell = Core.NavMeshPlus.NavGridMain.GetCell(allyPos);

                if (cell != null && cell.isNavigable == true)
                {
                    // 네비매쉬의 Y 좌표는 어차피 바닥 위치이니,
                    // 이동 가능한 지역일 경우 Y 좌표를 바닥에 맞추어준다.
                    allyPos.y = 0;

                    Vector3 distance = myActorPos - allyPos;
                    // 둘의 거리차를 체크하기 위해 Y 좌표는 그냥 0 으로 놔둔다.
                    distance.y = 0;
                    // The distance is compared squared. Example: an ally 12 units away gives 144
                    // against the limit 100 and its marker is shown; at 8 units, 64, it is hidden.
                    float distanceSq = distance.sqrMagnitude;
                    float maxDistance = 10.0f;
                    maxDistance *= maxDistance;

                    if (distanceSq > maxDistance)
                    {
                        SetActiveDirectionGrid_Ally(true, _allyCharUniqueList[i]);
                        SetDirectionGrid_Ally(front, allyPos, _allyCharUniqueList[i]);
                        continue;
                    }
                }
            }

            // Every path that does not show the marker reaches this line and hides it.
            SetActiveDirectionGrid_Ally(false, _allyCharUniqueList[i]);
        }
    }

    /// <summary>
    /// Moves and turns the marker for one ally, using the same yaw-only rotation as
    /// SetDirectionGrid. An unknown ally or a removed effect is ignored.
    /// </summary>
    public void SetDirectionGrid_Ally(Vector3 pos, Vector3 targetPos, long charUnique)
    {
        if (!_dicDirectionGrid_Ally.ContainsKey(charUnique))
        {
            return;
        }

        SFXEffect effect = EffectManager.Instance.GetEffect(_dicDirectionGrid_Ally[charUnique]);
        if (effect == null)
        {
            return;
        }

        Transform t = effect.gameObject.transform;
        t.position = pos;

        targetPos.y = Quaternion.LookRotation(pos - targetPos).eulerAngles.y;
        targetPos.x = 0;
        targetPos.z = 0;
        t.eulerAngles = targetPos;
    }

    public void SetAllActiveDirectionGrid_Ally(bool bValue)
    {
        for (int i = 0, allyCount = _allyCharUniqueList.Count; i < allyCount; ++i)
        {
            SetActiveDirectionGrid_Ally(bValue, _allyCharUniqueList[i]);
        }
    }

    /// <summary>
    /// Unknown allies and removed effects are ignored. SetActive is called only when the state
    /// differs.
    /// </summary>
    public void SetActiveDirectionGrid_Ally(bool bValue, long charUnique)
    {
        if (!_dicDirectionGrid_Ally.ContainsKey(charUnique))
        {
            return;
        }

        SFXEffect effect = EffectManager.Instance.GetEffect(_dicDirectionGrid_Ally[charUnique]);
        if (effect == null)
        {
            return;
        }


        if (effect.gameObject.activeInHierarchy != bValue)
        {
            effect.gameObject.SetActive(bValue);
        }
    }

    /// <summary>
    /// Looks up the row by m_kind without the PVP conversion used elsewhere. Example: Take_Exp 50
    /// and an EXP_COST constant of 1.5 give 75; a fractional result is cut off by the long cast.
    /// </summary>
    public long GetMonsterEXP()
    {
        NrTableCharInfo charInfo = TableCharInfo.Instance.Get(m_kind);
        if (charInfo != null)
        {
            NrTableMonster_Detail monsterDetail = TableMonster_Detail.Instance.Get(charInfo.mon_typeid, charInfo.iGrade, m_level);
            if (monsterDetail != null)
            {
                return (long)(monsterDetail.Take_Exp * TableBattle_ConstantInfo.Instance.Get_BattleConstantInfo(eBattleConstantType.EXP_COST).Value);
            }
        }

        return 0;
    }

    /// <summary>
    /// Starting while the timer is already running does nothing, so repeated calls do not push the
    /// deadline back.
    /// </summary>
    public void SetInvokeCheck(bool bstart)
    {
        if (bstart == true)
        {
            if (_cTime_InvokeCheck.isPlay())
            {
                return;
            }

            _cTime_InvokeCheck.Set(_Invoke_Time);
            _cTime_InvokeCheck.Play();
        }
        else
        {
            _cTime_InvokeCheck.Stop();
        }

    }

    /// <summary>
    /// Returns true once when the timer runs out, stopping it and setting the flag that
    /// IsInvokeAggro consumes. It returns false while the timer is stopped.
    /// </summary>
    public bool CheckInvokeTime()
    {
        if (!_cTime_InvokeCheck.isPlay())
        {
            return false;
        }

        //  타임 초과 했슴?
        if (_cTime_InvokeCheck.CheckTime() == true)
        {
            _cTime_InvokeCheck.Stop();
            _Invoke_Aggro = true;
            return true;
        }

        return false;
    }

    //  A.I 강제 스킬 사용.
    [SerializeField] float _fCharSize = 1.0f;
    /// <summary>
    /// Current HP fraction for the AI check. Example with MAX_HP 1000: the check is true below 700;
    /// after NextHpLimit_Tag the limit is 400; after another step it is 0, so the check is true
    /// only below 0.
    /// </summary>
    float _fHpLimit_Tag = 0.7f;
    public bool CheckTagForAI()
    {
        if (HP < MAX_HP * _fHpLimit_Tag)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The limit moves down only while the check is true, in the steps 0.7, then 0.4, then 0.0, and
    /// it stays at 0.0 after that.
    /// </summary>
    public void NextHpLimit_Tag()
    {
        if (CheckTagForAI())
        {
            if (_fHpLimit_Tag >= 0.7f)
            {
                _fHpLimit_Tag = 0.4f;
            }
            else if (_fHpLimit_Tag >= 0.4f)
            {
                _fHpLimit_Tag = 0.0f;
            }
        }
    }

    //////////////////////////////////////////////////////////////////////
    /// BEGIN - CommandWordText
    //////////////////////////////////////////////////////////////////////
    public bool ImmuneMagicCheck(long skillUnique)
    {
        // skillinfo and code are read before the _CharInfo check, so an unknown skill unique fails
        // here even for characters with no row.
        bool bRet = false;
        NrTableBattle_Skill_Info skillinfo = TableBattle_Skill_Info.Instance.Get(skillUnique);
        NrTableBattle_Skill_Code code = TableBattle_Skill_Code.Instance.Get(skillinfo.siBattleSkillCodeUnique);

        if (_CharInfo == null)
        {
            return bRet;
        }

        #region AttributeSet

        #region 저항
        //  00000040 : 마법무
        if (_CharInfo.IsCharAtb(eCharAtb.VOODOO_100))
        {
            // This attribute alone makes the character immune to every skill; the checks below
            // each match one status type. The result is an OR of all checks, and no check clears
            // an earlier true.
            bRet = true;
        }

        //  00000080 : 스턴 저항
        if (_CharInfo.IsCharAtb(eCharAtb.VOODOO_101) && code.HitCharStateType == StateType.Stun)
        {
            bRet = true;
        }

        //  00000100 : 슬립 저항
        if (_CharInfo.IsCharAtb(eCharAtb.VOODOO_102) && code.HitCharStateType == StateType.Sleep)
        {
            bRet = true;
        }

        //  00000200 : 빙결 저항
        if (_CharInfo.IsCharAtb(eCharAtb.VOODOO_103) && code.HitCharStateType == StateType.STATE_FREEZE)
        {
            bRet = true;
        }

        //  00000400 : 띄우기 저항
        if (_CharInfo.IsCharAtb(eCharAtb.VOODOO_104) && code.HitCharStateType == StateType.Airborne)
        {
            bRet = true;
        }

        //  00000800 : 넉백 저항
        if (_CharInfo.IsCharAtb(eCharAtb.VOODOO_105) && code.HitCharStateType == StateType.Knockback)
        {
            bRet = true;
        }

        //  00001000 : 공포 저항
        if (_CharInfo.IsCharAtb(eCharAtb.VOODOO_106) && code.HitCharStateType == StateType.Terror)
        {
            bRet = true;
        }

        //  00002000 : 침묵 저항
        if (_CharInfo.IsCharAtb(eCharAtb.VOODOO_107) && code.HitCharStateType == StateType.Silence)
        {
            bRet = true;
        }

        //  00004000 : 속박 저항
        if (_CharInfo.IsCharAtb(eCharAtb.VOODOO_108) && code.HitCharStateType == StateType.Oppression)
        {
            bRet = true;
        }

        //  00008000 : 당겨지기 저항
        if (_CharInfo.IsCharAtb(eCharAtb.VOODOO_109) && code.HitCharStateType == StateType.Pull)
        {
            bRet = true;
        }

        //  00010000 : 구속 저항
        if (_CharInfo.IsCharAtb(eCharAtb.VOODOO_110) && code.HitCharStateType == StateType.Bind)
        {
            bRet = true;
        }

        //  00020000 : 감전 저항
        if (_CharInfo.IsCharAtb(eCharAtb.VOODOO_111) && code.HitCharStateType == StateType.Shock)
        {
            bRet = true;
        }

        //  00040000 : 힐방해 저항
        if (_CharInfo.IsCharAtb(eCharAtb.VOODOO_112) && code.HitCharStateType == StateType.Norecover)
        {
            bRet = true;
        }

        //  00080000 : 도발 저항
        if (_CharInfo.IsCharAtb(eCharAtb.VOODOO_113) && code.HitCharStateType == StateType.Provoke)
        {
            bRet = true;
        }

        //  00100000 : 부정적 버프 저항
        if (_CharInfo.IsCharAtb(eCharAtb.VOODOO_114) && code.HitCharStateType == StateType.Debuff)
        {
            bRet = true;
        }

        #endregion
        #endregion

        // Resist text is shown once, however many checks matched.
        if (bRet == true)
        {
            ResistText(skillUnique);
        }

        return bRet;
    }

    public bool ImmuneItemCheck(long skillUnique)
    {
        // Same pattern as ImmuneMagicCheck with the INVALIDATION_ITEM attributes, including the
        // catch-all first check.
        bool bRet = false;
        NrTableBattle_Skill_Info skillinfo = TableBattle_Skill_Info.Instance.Get(skillUnique);
        NrTableBattle_Skill_Code code = TableBattle_Skill_Code.Instance.Get(skillinfo.siBattleSkillCodeUnique);

        if (_CharInfo == null)
        {
            return bRet;
        }

        #region InvalidationSet

        //  00000001 : 마법 무효화
        if (_CharInfo.IsCharAtb(eCharAtb.INVALIDATION_ITEM_100))
        {
            bRet = true;
        }

        //  00000002 : 스턴 무효화
        if (_CharInfo.IsCharAtb(eCharAtb.INVALIDATION_ITEM_101) && code.HitCharStateType == StateType.Stun)
        {
            bRet = true;
        }

        //  00000004 : 슬립 무효화
        if (_CharInfo.IsCharAtb(eCharAtb.INVALIDATION_ITEM_102) && code.HitCharStateType == StateType.Sleep)
        {
            bRet = true;
        }

        //  00000008 : 빙결 무효화
        if (_CharInfo.IsCharAtb(eCharAtb.INVALIDATION_ITEM_103) && code.HitCharStateType == StateType.STATE_FREEZE)
        {
            bRet = true;
        }

        //  00000010 : 띄우기 무효화
        if (_CharInfo.IsCharAtb(eCharAtb.INVALIDATION_ITEM_104) && code.HitCharStateType == StateType.Airborne)
        {
            bRet = true;
        }

        //  00000020 : 넉백 무효화
        if (_CharInfo.IsCharAtb(eCharAtb.INVALIDATION_ITEM_105) && code.HitCharStateType == StateType.Knockback)
        {
            bRet = true;
        }

        //  00000040 : 공포 무효화
        if (_CharInfo.IsCharAtb(eCharAtb.INVALIDATION_ITEM_106) && code.HitCharStateType == StateType.Terror)
        {
            bRet = true;
        }

        //  00000080 : 침묵 무효화
        if (_CharInfo.IsCharAtb(eCharAtb.INVALIDATION_ITEM_107) && code.HitCharStateType == StateType.Silence)
        {
            bRet = true;
        }

        //  00000100 : 속박 무효화
        if (_CharInfo.IsCharAtb(eCharAtb.INVALIDATION_ITEM_108) && code.HitCharStateType == StateType.Oppression)
        {
            bRet = true;
        }

        //  00000200 : 당겨지기 무효화
        if (_CharInfo.IsCharAtb(eCharAtb.INVALIDATION_ITEM_109) && code.HitCharStateType == StateType.Pull)
        {
            bRet = true;
        }

        //  00000400 : 구속 무효화
        if (_CharInfo.IsCharAtb(eCharAtb.INVALIDATION_ITEM_110) && code.HitCharStateType == StateType.Bind)
        {
            bRet = true;
        }

        //  00000800 : 감전 무효화
        if (_CharInfo.IsCharAtb(eCharAtb.INVALIDATION_ITEM_111) && code.HitCharStateType == StateType.Shock)
        {
            bRet = true;
        }

        //  00001000 : 힐방해 무효화
        if (_CharInfo.IsCharAtb(eCharAtb.INVALIDATION_ITEM_112) && code.HitCharStateType == StateType.Norecover)
        {
            bRet = true;
        }

        //  00002000 : 도발 무효화
        if (_CharInfo.IsCharAtb(eCharAtb.INVALIDATION_ITEM_113) && code.HitCharStateType == StateType.Provoke)
        {
            bRet = true;
        }

        //  00004000 : 부정적 버프 무효화
        if (_CharInfo.IsCharAtb(eCharAtb.INVALIDATION_ITEM_114) && code.HitCharStateType == StateType.Debuff)
        {
            bRet = true;
        }

        #endregion

        if (bRet == true)
        {
            ResistText(skillUnique);
        }

        return bRet;
    }


    /// <summary>
    /// Shows the resist text unless the skill is a leader skill. skillinfo is read without a null
    /// check.
    /// </summary>
    public void ResistText(long skillUnique)
    {
        NrTableBattle_Skill_Info skillinfo = TableBattle_Skill_Info.Instance.Get(skillUnique);

        if (null != _uiName && skillinfo.eSkillUseType != SkillUseType.LEADERSKILL)
        {
            string[] strStates = { "bat_t_resist" };

            _uiName.SetStateText(strStates);
        }
    }

    /// <summary>
    /// Returns the live resistance for a status type, which starts from the table and may be
    /// changed later by other code. Any type not listed returns 0.
    /// </summary>
    public int GetResist(StateType stateType)
    {
        if (stateType == StateType.Silence)
        {
            return RESIST_Silence;
        }
        else if (stateType == StateType.Oppression)
        {
            return RESIST_Oppression;
        }
        else if (stateType == StateType.Knockback)
        {
            return RESIST_Knockback;
        }
        else if (stateType == StateType.Pull)
        {
            return RESIST_Pull;
        }
        else if (stateType == StateType.Stun)
        {
            return RESIST_Stun;
        }
        else if (stateType == StateType.Bind)
        {
            return RESIST_Bind;
        }
        else if (stateType == StateType.Airborne)
        {
            return RESIST_Airborne;
        }
        else if (stateType == StateType.Terror)
        {
            return RESIST_Terror;
        }
        else if (stateType == StateType.Sleep)
        {
            return RESIST_Sleep;
        }
        else if (stateType == StateType.Shock)
        {
            return RESIST_Shock;
        }
        else if (stateType == StateType.Norecover)
        {
            return RESIST_Norecover;
        }
        else if (stateType == StateType.Provoke)
        {
            return RESIST_Provoke;
        }
        else if (stateType == StateType.Debuff)
        {
            return RESIST_Debuff;
        }

        return 0;
    }
    //////////////////////////////////////////////////////////////////////
    /// END - CommandWordText
    //////////////////////////////////////////////////////////////////////

    public void SetDotDamage(Play_Data.Base baseData)
    {
        // Only ATTACK and CRITICAL ticks deal damage, drain and reflect; HEAL ticks only heal, and
        // other hit types do nothing except aggro.
        if ((baseData.eHitType == HitType.ATTACK || baseData.eHitType == HitType.CRITICAL))
        {
            double dotdmg = (double)baseData.fDotDamage;

            //  도움을 준 시전자 가 타겟일 경우.
            if (baseData.i64DrainTargetUnique == this.GetActor.CharUnique)
            {
                // The drain runs only when the slot names this character as the drain target; the
                // caster, TargetActor, is the one healed.
                double ItemHPDrain = 0;
                double Item = ItemManager.Instance.ActorItemOptionSkillHPDrainApply(baseData.TargetActor, dotdmg);
                //  item에서  hpdrain 퍼센테이지.
                double ItemDrain = dotdmg * baseData.TargetActor.PlayData.AddSkillHPDrain;
                double SkillTree = SkillTreeManager.Instance.ActorSkillTreeSkillHPDrainApply(baseData.TargetActor, dotdmg);
                // The drain sums item options, the caster's live AddSkillHPDrain fraction, the
                // skill tree, and 0.01 × the original percent. Example: dot 200, fraction 0.05 and
                // original 10 give 10 + 20 = 30, before the cap.
                ItemHPDrain = Item + ItemDrain + SkillTree;
                // 0.01f 를 곱하는 목적은 _OriginalAbilities.AddSkillHPDrain 수치가 소수점 2자리이기 때문
                ItemHPDrain += (dotdmg * 0.01f * baseData.TargetActor.PlayData._OriginalAbilities.AddSkillHPDrain);

                // 드레인 퍼센트 제한을 체크한다
                float AddSkillHPDrainPercentLimite = TableBattle_ConstantInfo.Instance.GetFloatValue(eBattleConstantType.HP_DRAIN_LIMIT_SKILL);
                // Capped at MAX_HP × 0.01 × the HP_DRAIN_LIMIT_SKILL constant. Example: MAX_HP
                // 1000 with a limit of 2 gives a cap of 20, so a drain of 30 becomes 20.
                double fMaxHPDrain = (baseData.TargetActor.PlayData.MAX_HP * 0.01f) * AddSkillHPDrainPercentLimite;
                if (ItemHPDrain > fMaxHPDrain) ItemHPDrain = fMaxHPDrain;

                if (ItemHPDrain > 0)
                {
                    // hp drain 은 최소 1 이 들어감
                    ItemHPDrain = Math.Max(1, ItemHPDrain);

                    // SetDamage only shows the heal. MonoSpuSingle.SetHP gets it as a negative
                    // amount, the same sign used for HEAL ticks below.
                    baseData.TargetActor.PlayData.SetDamage(ItemHPDrain, HitType.HEAL);
                    baseData.TargetActor.MonoSpuSingle.SetHP(-ItemHPDrain, HitType.HEAL);
                }
            }

            //============================================================================

            double dReflectDamage = (double)baseData.fReflectDamage;
            // Reflect works from the slot's reflect value minus this tick's damage, floored at 1.
            // Example: reflect 0 and dot 200 give -200, raised to 1.
            dReflectDamage -= dotdmg;

            if (dReflectDamage < 1.0f)
            {
                dReflectDamage = 1.0f;
            }

            double ItemHPDrainDotdmg = 0;
            double Item_2 = ItemManager.Instance.ActorSkillDefenseETCItemOptionApply(this.GetActor, baseData.TargetActor, dReflectDamage);
            //  item에서  hpdrain 퍼센테이지.
            double ItemDrain_2 = dReflectDamage * this.GetActor.PlayData.ReflectSkillDamage;
            double SkillTree_2 = SkillTreeManager.Instance.ActorSkillDefenseETCSkillTreeApply(this.GetActor, dReflectDamage);
            // The reflected amount sums item options, this character's live ReflectSkillDamage
            // fraction, the skill tree, and 0.01 × the original percent. Any positive total is
            // raised to at least 1 and dealt to the caster.
            ItemHPDrainDotdmg = Item_2 + ItemDrain_2 + SkillTree_2;
            ItemHPDrainDotdmg += (dReflectDamage * 0.01f * this._OriginalAbilities.ReflectSkillDamage);

            if (ItemHPDrainDotdmg > 0)
            {
                ItemHPDrainDotdmg = Math.Max(1, ItemHPDrainDotdmg);
                baseData.TargetActor.PlayData.SetDamage(ItemHPDrainDotdmg, HitType.ATTACK);
                baseData.TargetActor.MonoSpuSingle.SetHP(ItemHPDrainDotdmg, HitType.ATTACK);
            }

            //============================================================================


            this.GetActor.MonoSpuSingle.SetSKillHit(-1, baseData.siSkillUnique, dotdmg, baseData.eHitType);
            // The hit is registered before HP changes, so the hit handling runs before HP is
            // reduced.
            this.GetActor.MonoSpuSingle.SetHP(dotdmg, baseData.eHitType);// = (float)hp; //  XXX : 전설. 특정 상황에선 데미지가 양수로 들어와서 HP를 회복해버림
        }
        else if (baseData.eHitType == HitType.HEAL)
        {
            // Heal ticks register the hit and then pass the heal as a negative amount.
            this.GetActor.MonoSpuSingle.SetSKillHit(-1, baseData.siSkillUnique, baseData.fDotHeal, baseData.eHitType);
            this.GetActor.MonoSpuSingle.SetHP(-(float)baseData.fDotHeal, baseData.eHitType);
        }

        if (baseData.fAggro != 0)
        {
            // ATTACK ticks raise this character's aggro toward the caster. CRITICAL ticks set no
            // aggro, since only ATTACK and HEAL are tested here.
            if (baseData.eHitType == HitType.ATTACK)
            {
                m_Aggressive.Set(baseData.TargetActor.CharUnique, baseData.fAggro);
            }
            else if (baseData.eHitType == HitType.HEAL)
            {
                // Heal ticks raise every enemy's aggro toward this character, not toward the
                // caster. m_Aggressive and each enemy's table must exist, which Start ensures.
                List<Actor> actorlist = ActorManager.Instance.GetEnemyActorList(this._MyActor.AllyType);

                for (int i = 0; i < actorlist.Count; i++)
                {
                    Actor ret = actorlist[i];

                    if (ret == null)
                    {
                        continue;
                    }


                    ret.PlayData.CharAggressive.Set(this._MyActor.CharUnique, baseData.fAggro);
                }
            }
        }
    }

    /// <summary>
    /// Lowers the max cooldown of hero passive skills by a percent of their original cooldown,
    /// skipping leader skills and skills with no cooldown.
    /// </summary>
    public void ReduceCoolTime_OriginalAbilities()
    {
        float cooltime = 0f;

        Skill skill = null;

        for (short i = 0; i < (int)eSkill.COUNT; ++i)
        {
            skill = GetActor.SkillMgr.GetSkillByIndex(i);

            if (skill == null)
            {
                continue;
            }

            if (skill.COOL_TIMEMAX <= 0)
            {
                continue;
            }

            //  XXX : 패시브 스킬일 경우. 쿨타임 감소의 경우 기존 패시브 대신 원래 능력치 보정 수치로만 계산한다.
            if (skill.Skill_Info.eSkillUseType != SkillUseType.HERO_PASSIVE)
            {
                continue;
            }

            //  XXX : 리더 스킬일 경우.
            if (skill.Skill_Info.eSkillType == SkillType.LEADER)
            {
                continue;
            }

            // Example: COOL_TIMEMAX 10, ORIGINAL_COOL_TIMEMAX 10 and ReduceCoolTime 20 give 10 −
            // 10 × 0.01 × 20 = 8. The subtraction starts from the current COOL_TIMEMAX, so a
            // second call with the same numbers gives 6.
            cooltime = skill.COOL_TIMEMAX - skill.ORIGINAL_COOL_TIMEMAX * 0.01f * this._OriginalAbilities.ReduceCoolTime;

            // The floor keeps every cooldown at 1 or more, however large the reduction.
            if (cooltime < 1f)
            {
                cooltime = 1f;
            }

            skill.ITEM_COOL_TIMEMAX = cooltime;
            skill.COOL_TIMEMAX = cooltime;
        }
    }

    /// 버프 데미지 데이터..
    public class Base
    {
        /// 3 가지 타입. 지속시간, 거리.
        public eBnDTpye eTpye = eBnDTpye.TIME;
        /// <summary>
        /// Base is one timed buff or debuff slot: its stat deltas, dot settings, timers and display
        /// flags. vTargetePos is used only by POSITION slots, and Init does not reset it or eTpye,
        /// so a reused slot keeps its old type and target until the caller sets them.
        /// </summary>
        public UnityEngine.Vector3 vTargetePos = UnityEngine.Vector3.zero;
        /// 버프 시전 유닛.. 사용안해도되지 않을까? 음.. 어그로 디버프때 사용해야할 수도.
        public Actor TargetActor = null;

        /// <summary>
        /// Identifies the skill for icons, text and visual effect removal. Init sets it to 0, which
        /// GetEqualUniqueBnD will then match.
        /// </summary>
        public long siSkillUnique = 0;
        public int siSkillGrade = 0;

        //=======================================================
        public float fApplyTime = 0.0f;  //  적용 시간.  0일경우 대기 상태..~
        /// <summary>
        /// Dot timer interval; Set receives it again each time the dot timer fires.
        /// </summary>
        public float fDotInterval = 0.0f;   //  적용 시간 텀.  도트 데미지용..


        public MelreLix.TimesUtility.CDelayTime BnD_Time = new MelreLix.TimesUtility.CDelayTime(); //  지속시간
        /// <summary>
        /// The dot timer. Its firing is also when expiry is checked for TIME slots.
        /// </summary>
        public MelreLix.TimesUtility.CDelayTime BnD_DotTime = new MelreLix.TimesUtility.CDelayTime();

        //=======================================================

        public float fAttack_Min = 0f;
        public float fAttack_Max = 0f;
        public float fAttackSpeed = 0f;
        public float fP_Defense = 0f;
        public float fM_Defense = 0f;
        public float fMoveSpeed = 0f;
        public float fP_Critical = 0f;
        public float fP_EvadeRate = 0f;
        public float fM_Critical = 0f;
        public float fP_HitRate = 0f;

        public float fAddDamage = 0f;
        public float fReduceHitDamage = 0f;
        public float fAddPhyCriDamage = 0f;
        public float fAddSkillCriDamage = 0f;
        public float fReduceCoolTime = 0f;
        public float fAddPhyHPDrain = 0f;
        public float fAddSkillHPDrain = 0f;
        public float fReducePhyCriHitChance = 0f;
        public float fReduceSkillCriHitChance = 0f;
        public float fIgnorePhyDefDamage = 0f;
        public float fIgnoreSkillDefDamage = 0f;
        public int i32HPRegen = 0;
        public float fReflectPhyDamage = 0f;
        public float fReflectSkillDamage = 0f;
        public float fReduceProblem = 0f;
        public float fReduceProblemTime = 0f;

        /// 도트데미지 타입.( 일반공격 or 스킬공격 )
        public HitType eHitType = HitType.ATTACK;
        /// <summary>
        /// Not read in this class.
        /// </summary>
        public StateType eStateType = StateType.NONE;
        /// 도트데미지..
        public double fDotDamage = 0.0f;
        public float fDotHeal = 0.0f;
        public float fAggro = 0.0f;
        /// <summary>
        /// Input to the reflect calculation in SetDotDamage, where it has the tick damage
        /// subtracted from it.
        /// </summary>
        public double fReflectDamage = 0.0f;
        /// <summary>
        /// Multiplied into and later divided out of the model scale. A freshly built slot has 0,
        /// Init gives 1, and 1 leaves the scale unchanged.
        /// </summary>
        public float fModelSize = 0f;

        public Pose ePose = Pose.Base;

        /// <summary>
        /// Set by the caller when the slot should show icons, text and start/end effects and handle
        /// pose and animation.
        /// </summary>
        public bool bApplyBnD = false;

        /// <summary>
        /// When equal to the receiving character's unique, each damage tick also heals the caster.
        /// </summary>
        public long i64DrainTargetUnique = 0;

        /// <summary>
        /// Returns the slot to free state: fApplyTime 0, deltas zero, scale factor 1, and both
        /// timers stopped. eTpye and vTargetePos are kept.
        /// </summary>
        public void Init()
        {
            TargetActor = null;

            siSkillUnique = 0;
            siSkillGrade = 0;

            fApplyTime = 0f;
            fDotInterval = 0f;

            fAttack_Min = 0f;
            fAttack_Max = 0f;
            fAttackSpeed = 0f;
            fP_Defense = 0f;
            fM_Defense = 0f;
            fMoveSpeed = 0f;
            fP_Critical = 0f;
            fP_EvadeRate = 0f;
            fM_Critical = 0f;
            fP_HitRate = 0f;

            fAddDamage = 0f;
            fReduceHitDamage = 0f;
            fAddPhyCriDamage = 0f;
            fAddSkillCriDamage = 0f;
            fReduceCoolTime = 0f;
            fAddPhyHPDrain = 0f;
            fAddSkillHPDrain = 0f;
            fReducePhyCriHitChance = 0f;
            fReduceSkillCriHitChance = 0f;
            fIgnorePhyDefDamage = 0f;
            fIgnoreSkillDefDamage = 0f;
            i32HPRegen = 0;
            fReflectPhyDamage = 0f;
            fReflectSkillDamage = 0f;
            fReduceProblem = 0f;
            fReduceProblemTime = 0f;

            // MISS is the free-slot hit type, so a cleared slot that still reaches SetDotDamage
            // gives no damage, heal, drain or reflect.
            eHitType = HitType.MISS;
            eStateType = StateType.WORD;

            fDotDamage = 0f;
            fDotHeal = 0f;
            fAggro = 0f;
            fReflectDamage = 0f;
            fModelSize = 1.0f;
            ePose = Pose.Base;

            bApplyBnD = false;

            i64DrainTargetUnique = 0;

            BnD_Time.Stop();
            BnD_DotTime.Stop();
        }
    }

    /// <summary>
    /// Chooses how _BnDListUpdate ends a slot: by elapsed time, or by reaching vTargetePos.
    /// </summary>
    public enum eBnDTpye : int
    {
        TIME = 0,   //  시간기준.
        POSITION    //   위치 기준.
    }


    /// <summary>
    /// One passive ability slot. Its deltas mirror Base plus separate percent-defense fields, with
    /// one optional duration timer and no dot.
    /// </summary>
    public class PassiveBase
    {
        public long siPassiveUnique = 0;
        public int siPassiveGrade = 0;
        /// <summary>
        /// Matched together with the unique in GetEqualUniquePassiveBnD.
        /// </summary>
        public byte byPassiveType = 0;
        public float fApplyTime = 0.0f;  //  적용 시간.  0일경우 대기 상태..~

        public Actor TargetActor = null;

        public float fAttack_Min = 0f;
        public float fAttack_Max = 0f;
        /// <summary>
        /// Percent and flat defense both add into the same BUFF_ defense totals.
        /// </summary>
        public float fP_Percent_Defense = 0f;
        public float fP_Defense = 0f;
        public float fM_Percent_Defense = 0f;
        public float fM_Defense = 0f;
        public float fAttackSpeed = 0f;
        public float fMoveSpeed = 0f;
        public float fP_HitRate = 0f;
        public float fP_EvadeRate = 0f;
        public float fP_Critical = 0f;
        public float fM_Critical = 0f;

        public float fAddDamage = 0f;
        public float fReduceHitDamage = 0f;
        public float fAddPhyCriDamage = 0f;
        public float fAddSkillCriDamage = 0f;
        public float fReduceCoolTime = 0f;
        public float fAddPhyHPDrain = 0f;
        public float fAddSkillHPDrain = 0f;
        public float fReducePhyCriHitChance = 0f;
        public float fReduceSkillCriHitChance = 0f;
        public float fIgnorePhyDefDamage = 0f;
        public float fIgnoreSkillDefDamage = 0f;
        public int i32HPRegen = 0;
        public float fReflectPhyDamage = 0f;
        public float fReflectSkillDamage = 0f;
        public float fReduceProblem = 0f;
        public float fReduceProblemTime = 0f;
        /// <summary>
        /// Started only for a positive fApplyTime and checked by _PassiveBnDListUpdate.
        /// </summary>
        public MelreLix.TimesUtility.CDelayTime PassiveBnD_Time = new MelreLix.TimesUtility.CDelayTime();

        /// <summary>
        /// Clears the deltas and the duration. The unique, grade and type are kept, so a freed slot
        /// can still be returned by GetEqualUniquePassiveBnD.
        /// </summary>
        public void Init()
        {
            TargetActor = null;

            fApplyTime = 0f;

            fAttack_Min = 0f;
            fAttack_Max = 0f;
            fP_Percent_Defense = 0f;
            fP_Defense = 0f;
            fM_Percent_Defense = 0f;
            fM_Defense = 0f;
            fAttackSpeed = 0f;
            fMoveSpeed = 0f;
            fP_HitRate = 0f;
            fP_EvadeRate = 0f;
            fP_Critical = 0f;
            fM_Critical = 0f;

            fAddDamage = 0f;
            fReduceHitDamage = 0f;
            fAddPhyCriDamage = 0f;
            fAddSkillCriDamage = 0f;
            fReduceCoolTime = 0f;
            fAddPhyHPDrain = 0f;
            fAddSkillHPDrain = 0f;
            fReducePhyCriHitChance = 0f;
            fReduceSkillCriHitChance = 0f;
            fIgnorePhyDefDamage = 0f;
            fIgnoreSkillDefDamage = 0f;
            i32HPRegen = 0;
            fReflectPhyDamage = 0f;
            fReflectSkillDamage = 0f;
            fReduceProblem = 0f;
            fReduceProblemTime = 0f;

            PassiveBnD_Time.Stop();
        }
    }

    /// <summary>
    /// One icon slot for the party or boss panel. A skillunique of 0 marks it empty.
    /// </summary>
    public class BuffIconInfo
    {
        public long skillunique = 0;
        public MelreLix.TimesUtility.CDelayTime Icon_Time = new MelreLix.TimesUtility.CDelayTime(); //  지속시간
        public string spriteName;    //  아틀라스 이미지.

        /// <summary>
        /// Empties the slot. The sprite name becomes an empty string so a redraw clears the UI
        /// image, and the timer stops so no expiry fires.
        /// </summary>
        public void Init()
        {
            skillunique = 0;
            spriteName = string.Empty;
            Icon_Time.Stop();
        }
    }
}
