/*
 * Runs one battle skill for one character. SetAbillity binds the skill to its four table rows and
 * its actor, and CreateIcon sets up the cooldown and its UI icon. Charge then fills the cooldown
 * while SetPreDraw, NextPreDraw and DrawNonTargetArea show ground warnings and outline the
 * characters inside them. Use picks an immediate or a delayed path and only arms timers; Update
 * polls those timers and calls _InstantlySkill or _AfterSkill, which fill the shared
 * _targetActorLists through a TargetCollect_* method and then apply damage, heal, buff, provoke,
 * revive or status effects. _RaidBossProjector_Count, MultiDamageCount and MultiDamagePos carry
 * progress between calls, so the order of these calls matters.
 */
using MelreLix;
using Teldetec.COMMON;
using System;
using System.Collections.Generic;
using UnityEngine;
using foundation;

/// <summary>
/// A plain class, not a component, so its Update only runs when an owner calls it. Most members
/// read the table rows and _actor without null checks, so SetAbillity must have returned true
/// before they are used.
/// </summary>
public class Skill
{
	/// <summary>
	/// Battle_Skill_Info row keyed by skill unique; its eSkillType, eTargetType and eProjectorType
	/// choose nearly every branch below.
	/// </summary>
	private NrTableBattle_Skill_Info _battle_skill_info;

	/// <summary>
	/// Detail row keyed by skill unique and grade; it supplies cooldown, area scale, damage counts,
	/// intervals and the damage and heal numbers.
	/// </summary>
	private NrTableBattle_Skill_Detail _battle_skill_detail;

	/// <summary>
	/// Code row found through the info row's siBattleSkillCodeUnique; it names effects, animations
	/// and the status state to inflict. Its effect strings use "0" to mean no effect.
	/// </summary>
	private NrTableBattle_Skill_Code _battle_skill_code;

	/// <summary>
	/// Position row keyed by skill unique and grade; its RaidBossDrawPos list gives the fixed
	/// points used by multi-sector, projector and reborn-summon skills.
	/// </summary>
	private NrTableBattle_Skill_Position _battle_skill_position;

	public Skill.eItemSkill ItemSkill;

	public long ItemUnique;

	/// <summary>
	/// Character unique passed to SetAbillity; it is resolved once into _actor through
	/// ActorManager.
	/// </summary>
	[SerializeField]
	private long _siCharUnique;

	[SerializeField]
	private long _siSkillUnique;

	/// <summary>
	/// Cooldown copied from the detail row by CreateIcon and InitCoolTIme, kept apart from
	/// _fCoolTime so a temporary cooldown can be undone.
	/// </summary>
	private float _fOriginalCoolTime;

	/// <summary>
	/// Cooldown length currently in force and the divisor in Charge. It is replaced by an item
	/// cooldown or by InitCoolTimeExceptUseSkill and restored by InitCoolTIme.
	/// </summary>
	private float _fCoolTime;

	/// <summary>
	/// Item cooldown that InitCoolTIme prefers over the table value whenever it is above zero.
	/// CreateIcon resets it to 0.
	/// </summary>
	private float _fItemCoolTime;

	/// <summary>
	/// Target point stored by Use and read later by the timed stages, the knockback origin and the
	/// combination effect.
	/// </summary>
	private Vector3 _skillUsePos;

	public Actor _actor;

	public UISkillIcon _uiIcon;

	public UIPortrait_Skill _uiPortraitSkill;

	public Vector3 PreDrawPos;

	public float fInterval;

	/// <summary>
	/// Start angle of the projector sweep in half-turns (Atan2 result divided by pi). NextPreDraw
	/// moves it toward _projector_End_Angle.
	/// </summary>
	public float _projector_Start_Angle;

	public float _projector_End_Angle;

	/// <summary>
	/// Step added to the start angle on each projector pre-draw. SetPreDraw flips its sign when the
	/// sweep has to run toward smaller angles.
	/// </summary>
	public float _projector_Angle_IncreaseValue;

	/// <summary>
	/// Progress through the marks of a multi-mark skill; -1 means not started. DrawNonTargetArea
	/// and SetPreDraw reset it to 0, and it indexes RaidBossDrawPos and MultiDamagePos.
	/// </summary>
	private int _RaidBossProjector_Count = -1;

	public float _projector_Radius;

	/// <summary>
	/// Centre of the projector sweep. SetPreDraw sets it to the caster position at the moment the
	/// pre-draw starts.
	/// </summary>
	public Vector3 _projector_Rotation_Center = Vector3.zero;

	/// <summary>
	/// realtimeSinceStartup when the current cooldown began. SetCoolTime shifts it to delay or
	/// advance readiness.
	/// </summary>
	private float _StartTime;

	/// <summary>
	/// Cooldown progress as a fraction of _fCoolTime, where 1 or more means ready.
	/// </summary>
	private float _ChargeTime;

	/// <summary>
	/// True once the cooldown is complete. Charge stops recomputing while it is set, and
	/// InitCoolTIme and InitCoolTimeExceptUseSkill clear it.
	/// </summary>
	[SerializeField]
	private bool _bOnCharged;

	private bool _UseSkillCameraAction;

	private int _iSLevel;

	/// <summary>
	/// Character uniques hit by the current stage. Each TargetCollect_* method except DistanceLong,
	/// and DeadTargetCollect_Client, clears it and refills it. The apply loops and the
	/// continuous-hit step in Update read it afterwards.
	/// </summary>
	private List<long> _targetActorLists = new List<long>();

	/// <summary>
	/// Paces NextPreDraw. It is started at 0 by SetPreDraw and re-armed with fInterval for
	/// multi-mark skills.
	/// </summary>
	private TimesUtility.CDelayTime _cPreDrawTime = new TimesUtility.CDelayTime();

	/// <summary>
	/// Re-arms UseEffect for multi-damage skills so one effect appears per fInterval until
	/// siDamageCount effects are shown.
	/// </summary>
	private TimesUtility.CDelayTime _cMultiEffectTime = new TimesUtility.CDelayTime();

	/// <summary>
	/// Level and grade default to 1, so every "(level - 1) × increment" bonus below is zero until
	/// SetAbillity runs.
	/// </summary>
	private int m_iSkillLevel = 1;

	private int m_iSkillGrade = 1;

	private eSKILL_INDEX m_skill_index = eSKILL_INDEX.NONE;

	/// <summary>
	/// Slot index of this skill in its owner's list. DrawNonTargetArea compares it with
	/// SkillMgr.GetLastAttakSkill.
	/// </summary>
	private short _nMyListIndex;

	/// <summary>
	/// Last visibility passed to SetActive, so repeated calls with the same value do nothing.
	/// </summary>
	private bool bShow = true;

	/// <summary>
	/// Outline width handed to SetOutline whenever a target's highlight is turned on or off.
	/// </summary>
	private float _OutLineAmount = 0.002f;

	/// <summary>
	/// Set the first time a hero-combination effect is shown, so the camera scissor is applied at
	/// most once per Skill instance.
	/// </summary>
	private bool _isCombinationCamera;

	/// <summary>
	/// Centre of the ground warning now shown; Vector3.zero means none. While it is non-zero,
	/// Update re-runs _ComeUnderRange every frame so outlines follow moving targets.
	/// </summary>
	private Vector3 _GridEffectPos = Vector3.zero;

	/// <summary>
	/// Position of the latest field effect. _FieldEffectDeleteCallback reads it to place the end
	/// effect when the continuing effect expires.
	/// </summary>
	private Vector3 _vUseEffectPosition = Vector3.zero;

	/// <summary>
	/// Pending delayed-hit stage. When _cSkillHitTIme elapses, Update runs _AfterSkill only if this
	/// is still set and the actor is still in a skill state.
	/// </summary>
	private bool bAfterHit;

	private TimesUtility.CDelayTime _cSkillHitTIme = new TimesUtility.CDelayTime();

	/// <summary>
	/// Pending immediate stage, handled like bAfterHit but fed by _cSkillAniTIme and leading to
	/// _InstantlySkill.
	/// </summary>
	private bool bSkillAniEnd;

	private TimesUtility.CDelayTime _cSkillAniTIme = new TimesUtility.CDelayTime();

	/// <summary>
	/// Which of the first three RaidBossDrawPos sectors a multi-sector skill hits next.
	/// _InstantlyToUse resets it to 0 and _InstantlySkill increments it.
	/// </summary>
	private int _i32RaidBossDrawPos_Count;

	/// <summary>
	/// Number of multi-damage hits or effects already done. _AfterToUse resets it, and both
	/// _AfterSkill and UseEffect increment this same counter.
	/// </summary>
	public short MultiDamageCount;

	/// <summary>
	/// Fixed buffer of 20 positions for multi-damage marks, filled by MultiTargetCollect or
	/// DrawNonTargetArea and read by UseEffect and _AfterSkill.
	/// </summary>
	public Vector3[] MultiDamagePos;

	/// <summary>
	/// On state of a FIELD_BUFF_TOGGLE skill, flipped by _InstantlySkill. While true,
	/// DrawNonTargetArea draws nothing and _IsSkillState counts the skill as still running.
	/// </summary>
	public bool _actionChange;

	/// <summary>
	/// First target of the current buff pass, sent to ApplyBnD for every target in that pass.
	/// _InstantlySkill resets it to 0 before each pass.
	/// </summary>
	private long Buff_DrainTargetUnique;

	/// <summary>
	/// Scale child of the latest grid effect; DrawGridEffect sets its localScale to vGrid_Size.
	/// </summary>
	private Transform _dummy;

	/// <summary>
	/// Cached "dmshot" child of the actor, looked up the first time an NPC shot-position effect
	/// needs it and reused after that.
	/// </summary>
	private Transform _trans;

	/// <summary>
	/// Continuous-skill timer armed by _AfterToUse at the animation hit time. When it fires, Update
	/// collects targets and applies status only.
	/// </summary>
	private TimesUtility.CDelayTime _cHit4TIme = new TimesUtility.CDelayTime();

	/// <summary>
	/// Pooled effect ids of the grid warnings now shown, so DisableGridEffect can return all of
	/// them to the pool.
	/// </summary>
	public List<uint> listGridEffectID = new List<uint>();

	public NrTableBattle_Skill_Info Skill_Info
	{
		get
		{
			return this._battle_skill_info;
		}
	}

	public NrTableBattle_Skill_Detail Skill_Detail
	{
		get
		{
			return this._battle_skill_detail;
		}
	}

	public NrTableBattle_Skill_Code Skill_Code
	{
		get
		{
			return this._battle_skill_code;
		}
	}

	public NrTableBattle_Skill_Position SKill_Position
	{
		get
		{
			return this._battle_skill_position;
		}
	}

	public float ORIGINAL_COOL_TIMEMAX
	{
		get
		{
			return this._fOriginalCoolTime;
		}
		set
		{
			this._fOriginalCoolTime = value;
		}
	}

	public float COOL_TIMEMAX
	{
		get
		{
			return this._fCoolTime;
		}
		set
		{
			this._fCoolTime = value;
		}
	}

	public float ITEM_COOL_TIMEMAX
	{
		get
		{
			return this._fItemCoolTime;
		}
		set
		{
			this._fItemCoolTime = value;
		}
	}

	public long Skill_Unique
	{
		get
		{
			return this._siSkillUnique;
		}
	}

	public int Skill_Level
	{
		get
		{
			return this.m_iSkillLevel;
		}
	}

	public int Skill_Grade
	{
		get
		{
			return this.m_iSkillGrade;
		}
	}

	public eSKILL_INDEX Skill_Index
	{
		get
		{
			return this.m_skill_index;
		}
	}

	public float StartTime
	{
		get
		{
			return this._StartTime;
		}
		set
		{
			this._StartTime = value;
		}
	}

	public bool Skill_OnCharged
	{
		get
		{
			return this._bOnCharged;
		}
		set
		{
			this._bOnCharged = value;
		}
	}

	/// <summary>
	/// Set to true by ApplyEffect after it spawns the hit effect, and also when no pooled effect
	/// could be obtained.
	/// </summary>
	public bool CheckSkillUse
	{
		get;
		set;
	}

	/// <summary>
	/// Result of the latest CheckSkillCameraAction roll.
	/// </summary>
	public bool UseSkillCameraAction
	{
		get
		{
			return this._UseSkillCameraAction;
		}
	}

	public int Skill_LV
	{
		get
		{
			return this._iSLevel;
		}
		set
		{
			this._iSLevel = value;
		}
	}

	public short MyListIndex
	{
		get
		{
			return this._nMyListIndex;
		}
	}

	~Skill()
	{
		this._actor = null;
		this._uiIcon = null;
		this._uiPortraitSkill = null;
	}

	/// <summary>
	/// Binds the skill to a character and its table rows. It returns false when the skill unique is
	/// 0, when any of the four rows is missing or when the actor is not found. The checks run in
	/// order and stop at the first failure, so fields set before that point stay set. skill_index
	/// becomes m_skill_index, while skillIndex becomes _nMyListIndex.
	/// </summary>
	public bool SetAbillity(long CharID, long skillUnique, int grade, int SkillLevel, short skill_index = -1, bool isEnvironmentSkill = false, int skillIndex = 0)
	{
		this._siSkillUnique = skillUnique;
		// A zero unique is rejected before any table lookup; _siSkillUnique is already overwritten
		// with 0 at that point.
		if (this._siSkillUnique == 0L)
		{
			return false;
		}
		this._siCharUnique = CharID;
		this.m_iSkillLevel = SkillLevel;
		this.m_iSkillGrade = grade;
		this.m_skill_index = (eSKILL_INDEX)skill_index;
		this._battle_skill_info = foundation.NrTSingleton<TableBattle_Skill_Info>.Instance.Get(skillUnique);
		if (this._battle_skill_info == null)
		{
			UnityEngine.Debug.LogError(string.Format("Battle_Skill_Info is NULL - skillUnique:{0}", skillUnique));
			return false;
		}
		// The code row cannot be found until the info row is loaded, because its key comes from
		// siBattleSkillCodeUnique.
		this._battle_skill_code = foundation.NrTSingleton<TableBattle_Skill_Code>.Instance.Get(this._battle_skill_info.siBattleSkillCodeUnique);
		if (this._battle_skill_code == null)
		{
			UnityEngine.Debug.LogError(string.Format("Battle_Skill_Code is NULL - skillUnique:{0}", this._battle_skill_info.siBattleSkillCodeUnique));
			return false;
		}
		this._actor = ActorManager.Instance.GetActor(this._siCharUnique);
		if (this._actor == null)
		{
			return false;
		}
		this._battle_skill_detail = foundation.NrTSingleton<TableBattle_Skill_Detail>.Instance.Get(skillUnique, grade);
		if (this._battle_skill_detail == null)
		{
			UnityEngine.Debug.LogError(string.Format("Battle_Skill_Detail is NULL - skillUnique:{0}, grade:{1}", skillUnique, grade));
			return false;
		}
		this._battle_skill_position = foundation.NrTSingleton<TableBattle_Skill_Position>.Instance.Get(skillUnique, grade);
		if (this._battle_skill_position == null)
		{
			UnityEngine.Debug.LogError(string.Format("Battle_Skill_Position is NULL - skillUnique:{0}, grade:{1}", skillUnique, grade));
			return false;
		}
		// A start time of 0 makes Charge see the whole time since startup as elapsed. For example,
		// with a cooldown of 10 at realtime 120 the ratio is 12, so a newly bound skill counts as
		// ready on its first Charge.
		this._bOnCharged = false;
		this._StartTime = 0f;
		this.InitMultiDamagePos();
		this._nMyListIndex = (short)skillIndex;
		return true;
	}

	/// <summary>
	/// Creates the 20-slot buffer once and zeroes it on every call. Indexes written later come from
	/// MultiDamageCount and _RaidBossProjector_Count, so they must stay below 20.
	/// </summary>
	public void InitMultiDamagePos()
	{
		if (this.MultiDamagePos == null)
		{
			this.MultiDamagePos = new Vector3[20];
		}
		this.MultiDamageCount = 0;
		for (int i = 0; i < 20; i++)
		{
			this.MultiDamagePos[i] = Vector3.zero;
		}
	}

	/// <summary>
	/// Outline colour used by _ComeUnderRange when it switches a target's highlight.
	/// </summary>
	private Color _GetMatColor()
	{
		return Color.white;
	}

	/// <summary>
	/// Creates the battle UI icon for this skill and starts its cooldown from the detail row. It
	/// returns false only when the character is missing or the icon cannot be made. For characters
	/// outside the local user's ally side, and for summon-type characters, it returns true with no
	/// icon, so _uiIcon stays null and Charge and SetLiveOrDie skip it.
	/// </summary>
	public bool CreateIcon(long charID, short slot, short index, bool bUseSkill)
	{
		Actor actor = ActorManager.Instance.GetActor(charID);
		if (actor == null)
		{
			return false;
		}
		if (actor.AllyType != User.Instance.MyAllyType)
		{
			return true;
		}
		if (actor.PlayData.CharInfo.IsSummonType())
		{
			return true;
		}
		this._uiIcon = UIFormManager.Instance.GetUIForm<UIBattle_Main>("Battle_Main", "UI Root (2D)", global::TsLoadRequest.LoadType.None).CreateSkillIcon(index, charID, this.Skill_Info.eSkillType, this.Skill_Info.eDashType);
		if (null == this._uiIcon)
		{
			return false;
		}
		this._uiIcon.ChangeSpriteImage(this._battle_skill_info.strSkillIconName, this._battle_skill_info.eSkillType);
		this._uiIcon.SetSkillControllType(this._battle_skill_info.eTargetType);
		this._fOriginalCoolTime = this._battle_skill_detail.fCoolTime;
		this._fCoolTime = this._battle_skill_detail.fCoolTime;
		this._fItemCoolTime = 0f;
		// The icon starts at 0 progress, although _bOnCharged may still let the skill count as
		// ready internally.
		this._uiIcon.SetCoolTime(0f, this._fCoolTime);
		this._uiIcon.transform.localPosition = Vector3.zero;
		this._uiIcon.transform.localScale = Vector3.one;
		this._uiIcon.ID = charID;
		this._uiIcon.SetSkillUnique(this._siSkillUnique);
		this._uiIcon.SetMySkill(index, bUseSkill);
		// Only slots 0 and 1 stay visible; icons for higher slots are created and then hidden.
		if (slot > 1)
		{
			this._uiIcon.gameObject.SetActive(false);
		}
		return true;
	}

	/// <summary>
	/// Frame step that runs the timed stages in a fixed order: outline refresh, continuous-skill
	/// status, delayed hit, immediate hit, then repeating multi-damage effects. Each timer is
	/// stopped before its handler runs, so a stage fires once unless its handler re-arms the timer.
	/// </summary>
	public void Update()
	{
		// A dead or unbound actor freezes everything, including pending timers, until it is alive
		// again.
		if (this._actor == null || this._actor.PlayData == null || this._actor.PlayData.isDie())
		{
			return;
		}
		if (this._GridEffectPos != Vector3.zero)
		{
			this._ComeUnderRange(this._GridEffectPos);
		}
		// For continuous skills this stage fires at the animation hit time, before _cSkillHitTIme,
		// which waits fHitTime longer. It collects targets around the use point and applies only
		// status effects here; _AfterSkill later damages the same list.
		if (this._cHit4TIme.CheckTime())
		{
			this._cHit4TIme.Stop();
			if (this._battle_skill_info.eSkillType == SkillType.SKILL_TYPE_CONTINUOUS)
			{
				this.TargetCollect_Client(this._skillUsePos);
				for (int i = 0; i < this._targetActorLists.Count; i++)
				{
					Actor actor = ActorManager.Instance.GetActor(this._targetActorLists[i]);
					if (actor == null)
					{
						continue;
					}
					if (actor.PlayData.HP > 0.0)
					{
						if (this.IsSkillType_UseAlly() || actor.PlayData.DefenseType != eDefenseType.Non_Attackable)
						{
							this._CheckProblem(actor);
						}
					}
				}
			}
		}
		if (this._cSkillHitTIme.CheckTime())
		{
			this._cSkillHitTIme.Stop();
			// If the actor has left the SKILL state, for example after being interrupted, the
			// pending stage is dropped. Warp skills and an active toggle skill still count as
			// being in a skill state.
			if (!this._IsSkillState())
			{
				this.bAfterHit = false;
			}
			if (this.bAfterHit)
			{
				this.bAfterHit = false;
				this._AfterSkill();
			}
		}
		if (this._cSkillAniTIme.CheckTime())
		{
			this._cSkillAniTIme.Stop();
			if (!this._IsSkillState())
			{
				this.bSkillAniEnd = false;
			}
			if (this.bSkillAniEnd)
			{
				this.bSkillAniEnd = false;
				this._InstantlySkill();
			}
		}
		// UseEffect stops this timer itself once MultiDamageCount reaches siDamageCount; the
		// Vector3.zero argument is not used on that path.
		if (this._cMultiEffectTime.CheckTime())
		{
			this.UseEffect(Vector3.zero);
		}
	}

	/// <summary>
	/// Called each frame to advance the cooldown. Progress is elapsed real time divided by
	/// _fCoolTime. For example, with an 8 s cooldown started at 100 and checked at 104, the
	/// progress is 0.5. Once _bOnCharged is set, later calls return early and no longer refresh the
	/// icon.
	/// </summary>
	public void Charge()
	{
		if (this._actor == null)
		{
			return;
		}
		if (this._actor.PlayData.isDie())
		{
			return;
		}
		if (this._bOnCharged)
		{
			return;
		}
		this._ChargeTime = (Time.realtimeSinceStartup - this._StartTime) / this._fCoolTime;
		if (this._ChargeTime >= 1f)
		{
			this._bOnCharged = true;
		}
		if (this._uiIcon == null)
		{
			return;
		}
		// When an icon exists it also decides readiness: the skill becomes charged once the icon
		// reports progress of at least 1, and the icon's ready line and enabled state are then
		// switched on.
		this._uiIcon.SetCoolTime(this._ChargeTime, this._fCoolTime);
		if (this._uiIcon.GetCoolTime() >= 1f)
		{
			this._bOnCharged = true;
			if (this._uiIcon != null)
			{
				this._uiIcon.SetActiveLine(true);
			}
			this._uiIcon.SetEnabled(true);
		}
	}

	public void InitRaidBossProjector_Count()
	{
		this._RaidBossProjector_Count = 0;
	}

	/// <summary>
	/// Targets for this skill. Ally-targeting types (see IsSkillType_UseAlly) draw from the
	/// caster's own side and all others from the enemy side. It returns null only when no actor is
	/// bound.
	/// </summary>
	public List<Actor> GetTargetActorList()
	{
		if (this._actor == null)
		{
			return null;
		}
		if (this.IsSkillType_UseAlly())
		{
			return ActorManager.Instance.GetActorList(this._actor.AllyType);
		}
		return ActorManager.Instance.GetEnemyActorList(this._actor.AllyType);
	}

	/// <summary>
	/// Draws the ground warning for a cast aimed at v and starts the outline refresh. Nothing is
	/// drawn while a toggle skill is active, for an Ally2 actor that IsMyChar says is not the local
	/// user's, or when GridEffect is "NONE".
	/// </summary>
	public void DrawNonTargetArea(Vector3 v)
	{
		NrTableCharInfo charInfo = this._actor.PlayData.CharInfo;
		if (charInfo == null)
		{
			return;
		}
		if (this._actionChange)
		{
			return;
		}
		if (!Teldetec.COMMON.COMMON_Type.IsMyChar(User.Instance.UserID, this._actor.UserID, User.Instance.eRoomType, this._actor.PlayData.BattleSlot) && this._actor.AllyType == eAllyType.eAllyType_Ally2)
		{
			return;
		}
		if (this._battle_skill_code.GridEffect == "NONE")
		{
			return;
		}
		// Multi-sector marks come from RaidBossDrawPos at the current count, turned to face v from
		// the actor. Here the count is only read; NextPreDraw advances it.
		if (this._battle_skill_info.eSkillType == SkillType.SKILL_TYPE_MULTI_SECTOR)
		{
			if (this._RaidBossProjector_Count >= this._battle_skill_detail.siDamageCount)
			{
				return;
			}
			if (this._RaidBossProjector_Count < 0)
			{
				this.InitRaidBossProjector_Count();
			}
			this.DrawGridEffect(this._battle_skill_position.RaidBossDrawPos[this._RaidBossProjector_Count], Quaternion.LookRotation(v - this._actor.Position).eulerAngles.y);
		}
		else if (this.IsMultiDamage() && this._actor.AllyType != User.Instance.MyAllyType)
		{
			if (this._RaidBossProjector_Count < 0)
			{
				this.InitRaidBossProjector_Count();
			}
			if (this._RaidBossProjector_Count >= this._battle_skill_detail.siDamageCount)
			{
				return;
			}
			// Plain MULTIDAMAGE does not advance the counter here. The other multi-damage type
			// advances it after each mark and, for projector shapes, records v into MultiDamagePos
			// at that slot.
			if (this._battle_skill_info.eSkillType == SkillType.MULTIDAMAGE)
			{
				if (this._battle_skill_info.eProjectorType == ProjectorType.PROJECTOR_LINE_BOMB || this._battle_skill_info.eProjectorType == ProjectorType.PROJECTOR_BOX || this._battle_skill_info.eProjectorType == ProjectorType.SECTOR || this._battle_skill_info.eProjectorType == ProjectorType.PROJECTOR_DOUBLE_CIRCLE || this._battle_skill_info.eProjectorType == ProjectorType.PROJECTOR_PARTICLE)
				{
					float num = 0f;
					Vector3 drawGridPoint = this.GetDrawGridPoint(v, ref num);
					this.DrawGridEffect(drawGridPoint, num);
				}
				else
				{
					this.DrawGridEffect(v, 0f);
				}
			}
			else if (this._battle_skill_info.eProjectorType == ProjectorType.PROJECTOR_LINE_BOMB || this._battle_skill_info.eProjectorType == ProjectorType.PROJECTOR_BOX || this._battle_skill_info.eProjectorType == ProjectorType.SECTOR || this._battle_skill_info.eProjectorType == ProjectorType.PROJECTOR_DOUBLE_CIRCLE || this._battle_skill_info.eProjectorType == ProjectorType.PROJECTOR_PARTICLE)
			{
				float num2 = 0f;
				Vector3 drawGridPoint2 = this.GetDrawGridPoint(v, ref num2);
				this.DrawGridEffect(drawGridPoint2, num2);
				this.MultiDamagePos[this._RaidBossProjector_Count] = v;
				this._RaidBossProjector_Count++;
			}
			else
			{
				// For non-projector shapes the mark uses the position already stored in
				// MultiDamagePos at this count; MultiTargetCollect stores it there before calling
				// this method.
				this.DrawGridEffect(this.MultiDamagePos[this._RaidBossProjector_Count], 0f);
				this._RaidBossProjector_Count++;
			}
		}
		else if (this._battle_skill_info.eProjectorType == ProjectorType.PROJECTOR_LINE_BOMB || this._battle_skill_info.eProjectorType == ProjectorType.PROJECTOR_BOX || this._battle_skill_info.eProjectorType == ProjectorType.SECTOR || this._battle_skill_info.eProjectorType == ProjectorType.PROJECTOR_DOUBLE_CIRCLE || this._battle_skill_info.eProjectorType == ProjectorType.PROJECTOR_PARTICLE || this._battle_skill_info.eTargetType == TargetType.TAGET_PROJECTOR)
		{
			float num3 = 0f;
			Vector3 drawGridPoint3 = this.GetDrawGridPoint(v, ref num3);
			this.DrawGridEffect(drawGridPoint3, num3);
		}
		else if (this._battle_skill_info.eProjectorType != ProjectorType.PROJECTOR_PIERCE_BOX)
		{
			this.DrawGridEffect(v, 0f);
		}
		// When the grid has a size and the caster has character attribute 4 or 8 and this skill
		// was its last attack skill, the method returns before the outline refresh and before the
		// centre is stored.
		if (this._battle_skill_detail.vGrid_Size != Vector3.zero)
		{
			NrTableCharInfo nrTableCharInfo = this._actor.PlayData.CharInfo;
			if (nrTableCharInfo != null && (nrTableCharInfo.IsCharAtb(4L) || nrTableCharInfo.IsCharAtb(8L)) && this._actor.SkillMgr.GetLastAttakSkill() == this._nMyListIndex)
			{
				return;
			}
		}
		// Storing the centre keeps Update calling _ComeUnderRange every frame until
		// InitNonTargetAreaPos clears it back to zero.
		this._GridEffectPos = v;
		this._ComeUnderRange(v);
	}

	/// <summary>
	/// Anchor point and yaw for a warning shape that starts at the caster. Heights are dropped for
	/// the distance test, and the caster's body radius (capsule radius × scale) is the distance
	/// argument given to Math_Line1. When v lies within 1 unit of the caster, the direction to v is
	/// unreliable, so the caster's facing is used for both the line and the yaw. The result keeps
	/// v's height.
	/// </summary>
	private Vector3 GetDrawGridPoint(Vector3 v, ref float eulerAngles_Y)
	{
		Vector3 result = Vector3.zero;
		Vector3 b = v;
		b.y = 0f;
		Vector3 a = this._actor.Position;
		a.y = 0f;
		float num = this._actor.PlayData.CharInfo.fCapsuleRadius * this._actor.PlayData.CharInfo.fScale;
		float sqrMagnitude = (a - b).sqrMagnitude;
		if (sqrMagnitude <= 1f)
		{
			float x = this._actor.Position.x + this._actor.transform.forward.x;
			float z = this._actor.Position.z + this._actor.transform.forward.z;
			result = COMMON_Type.Math_Line1(this._actor.Position.x, this._actor.Position.z, x, z, num);
			result.y = v.y;
			eulerAngles_Y = this._actor.transform.eulerAngles.y;
		}
		else
		{
			result = COMMON_Type.Math_Line1(this._actor.Position.x, this._actor.Position.z, v.x, v.z, num);
			result.y = v.y;
			eulerAngles_Y = Quaternion.LookRotation(v - this._actor.Position).eulerAngles.y;
		}
		return result;
	}

	/// <summary>
	/// Takes a warning decal from the effect pool, places it and records its id. In PVP rooms,
	/// actors outside the local user's side use PVPEnemyGridEffect instead. The pool lifetime is
	/// fGrid_ApplyTime plus 0.2.
	/// </summary>
	private void DrawGridEffect(Vector3 pos, float rotationY = 0f)
	{
		string text = this._battle_skill_code.GridEffect;
		if (COMMON_Type.IsBattlePVP(User.Instance.eRoomType) && this._actor.AllyType != User.Instance.MyAllyType)
		{
			text = this._battle_skill_code.PVPEnemyGridEffect;
		}
		global::SFXEffect effectPool = EffectManager.Instance.GetEffectPool(text, this._battle_skill_detail.fGrid_ApplyTime + 0.2f, true);
		if (effectPool == null)
		{
			return;
		}
		if (effectPool.Animator != null && this._battle_skill_detail.fGrid_ApplyTime > 0f)
		{
			// Plays the decal animation over fGrid_ApplyTime. For example, an apply time of 2
			// gives speed 0.5, so a one-second clip lasts two seconds. At an apply time of 0 the
			// speed is left as it is.
			effectPool.Animator.speed = 1f / this._battle_skill_detail.fGrid_ApplyTime;
		}
		this._dummy = ScreenUtility.GetChild(effectPool.transform, "fx_scale_dummy");
		if (this._dummy != null)
		{
			this._dummy.localScale = this._battle_skill_detail.vGrid_Size;
		}
		// The decal is placed 0.1 above the given height, turned only around the vertical axis.
		pos.y += 0.1f;
		Vector3 rotation = new Vector3(0f, rotationY, 0f);
		effectPool.Position = pos;
		effectPool.Rotation = Quaternion.Euler(rotation);
		// The id list is cleared before the new id is added, except when this is a multi-damage
		// skill at count 0 and the actor's CharInfo is null or it is on the local user's side.
		// DisableGridEffect can only remove the ids the list still holds.
		if (this.IsMultiDamage() && this._RaidBossProjector_Count == 0)
		{
			if (this._actor.PlayData.CharInfo != null && this._actor.AllyType != User.Instance.MyAllyType)
			{
				this.listGridEffectID.Clear();
			}
		}
		else
		{
			this.listGridEffectID.Clear();
		}
		this.listGridEffectID.Add(effectPool.ID);
	}

	public void DisableGridEffect()
	{
		for (int i = 0; i < this.listGridEffectID.Count; i++)
		{
			EffectManager.Instance.DisableEffectPool(this.listGridEffectID[i]);
		}
		this.listGridEffectID.Clear();
	}

	/// <summary>
	/// Applies a spawned grid effect's stored base data to its transform. The parent defaults to
	/// EffectManager's EffectGroup. A non-zero Forward is applied after, and so overrides, a
	/// non-zero Rotation. Scale is changed only when it differs from 1, and the fx_scale_dummy
	/// child is sized to vGrid_Size as DrawGridEffect does.
	/// </summary>
	public void GridCallback(global::SFXEffect sfxEffect)
	{
		if (sfxEffect.baseData.ParentGameObject == null)
		{
			sfxEffect.baseData.ParentGameObject = EffectManager.Instance.EffectGroup;
		}
		sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
		sfxEffect.transform.position = sfxEffect.baseData.Position;
		if (sfxEffect.baseData.Rotation != Vector3.zero)
		{
			sfxEffect.transform.rotation = Quaternion.Euler(sfxEffect.baseData.Rotation);
		}
		if (sfxEffect.baseData.Forward != Vector3.zero)
		{
			sfxEffect.transform.forward = sfxEffect.baseData.Forward;
		}
		if (sfxEffect.baseData.EffectInfo.fScale != 1f)
		{
			sfxEffect.SetScale(sfxEffect.baseData.EffectInfo.fScale);
		}
		Transform child = ScreenUtility.GetChild(sfxEffect.transform, "fx_scale_dummy");
		child.localScale = this._battle_skill_detail.vGrid_Size;
	}

	/// <summary>
	/// Updates outlines on targets that fall inside the current warning. It runs only for enemy
	/// actors of raid-boss kind or above, and only the local user's own characters are considered.
	/// Targets that are in PROBLEM state, inactive or dead are skipped.
	/// </summary>
	private void _ComeUnderRange(Vector3 v)
	{
		float fAreaScale = this._battle_skill_detail.fAreaScale;
		NrTableCharInfo charInfo = this._actor.PlayData.CharInfo;
		if (charInfo == null || this._actor.AllyType == User.Instance.MyAllyType || charInfo.eEnemyKind < eEnemyKind.RAIDBOSS_MONSTER)
		{
			return;
		}
		List<Actor> targetActorList = this.GetTargetActorList();
		if (targetActorList == null)
		{
			return;
		}
		Color color = Color.white;
		for (int count = targetActorList.Count, i = 0; i < count; i++)
		{
			if (!(targetActorList[i].MonoSPU != null) || targetActorList[i].MonoSPU.StateID != MonoSPU.eStateID.PROBLEM)
			{
				if (targetActorList[i].gameObject.activeInHierarchy)
				{
					if (!targetActorList[i].PlayData.isDie())
					{
						if (Teldetec.COMMON.COMMON_Type.IsMyChar(User.Instance.UserID, targetActorList[i].UserID, User.Instance.eRoomType, targetActorList[i].PlayData.BattleSlot) || charInfo.eEnemyKind < eEnemyKind.RAIDBOSS_MONSTER)
						{
							// Inside-test per shape: a line bomb uses the rectangle test, and
							// sector-like shapes use the sector test. Once a multi-sector count is
							// running, a target is inside if any of the first three
							// RaidBossDrawPos sectors contains it.
							targetActorList[i].PlayData.LineEnable = false;
							switch (this._battle_skill_info.eProjectorType)
							{
							case ProjectorType.PROJECTOR_LINE_BOMB:
								targetActorList[i].PlayData.LineEnable = this.TargetCollect_Line(v, targetActorList[i].Position);
								break;
							case ProjectorType.SECTOR:
							case ProjectorType.PROJECTOR_DOUBLE_CIRCLE:
							case ProjectorType.PROJECTOR_PARTICLE:
								if (this._RaidBossProjector_Count > 0)
								{
									for (int j = 0; j < 3; j++)
									{
										targetActorList[i].PlayData.LineEnable = this.TargetCollect_Sector(this._battle_skill_position.RaidBossDrawPos[j], targetActorList[i].Position);
										if (targetActorList[i].PlayData.LineEnable)
										{
											break;
										}
									}
								}
								else
								{
									targetActorList[i].PlayData.LineEnable = this.TargetCollect_Sector(v, targetActorList[i].Position);
								}
								break;
							default:
							{
								// Default circle test measures from the body edge. For example,
								// centre distance 6 and a radius of 0.5 (scale 1) give 5.5, so
								// with fAreaScale 5 the target is not outlined.
								float num = Vector3.Distance(v, targetActorList[i].Position);
								num -= targetActorList[i].PlayData.CharInfo.fScale * targetActorList[i].PlayData.CharInfo.fCapsuleRadius;
								if (num <= fAreaScale)
								{
									targetActorList[i].PlayData.LineEnable = true;
								}
								else
								{
									targetActorList[i].PlayData.LineEnable = false;
								}
								break;
							}
							}
							// SetOutline is called only when the in-range flag changes, tracked
							// through PreLineEnable, so a target that stays inside or outside
							// costs nothing per frame.
							if (targetActorList[i].PlayData.PreLineEnable != targetActorList[i].PlayData.LineEnable)
							{
								targetActorList[i].PlayData.PreLineEnable = targetActorList[i].PlayData.LineEnable;
								color = this._GetMatColor();
								MelreLix.HighlightingSystem.SetOutline(targetActorList[i].GetSkinnedMeshRenderer(), color, targetActorList[i].PlayData.LineEnable, this._OutLineAmount);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Rectangle hit test for line-bomb skills, using flat x/z positions. vector is a start point
	/// taken with Math_Line1 from the caster toward v with 0.9 as its distance argument, and
	/// vector2 lies fAreaScale further along. vector3 and vector4 come from Math_Line2 with widths
	/// of opposite sign (±(fAspectRation + 0.78)). The target must be within fAreaScale of the
	/// start point and between vector3 and vector4 along the axis joining them.
	/// </summary>
	public bool TargetCollect_Line(Vector3 v, Vector3 target)
	{
		Vector3 vector = COMMON_Type.Math_Line1(this._actor.Position.x, this._actor.Position.z, v.x, v.z, 0.9f);
		vector.y = this._actor.Position.y;
		Vector3 vector2 = COMMON_Type.Math_Line1(vector.x, vector.z, v.x, v.z, this._battle_skill_detail.fAreaScale);
		Vector3 vector3 = COMMON_Type.Math_Line2(vector2.x, vector2.z, vector.x, vector.z, -this._battle_skill_detail.fAspectRation - 0.78f);
		Vector3 vector4 = COMMON_Type.Math_Line2(vector2.x, vector2.z, vector.x, vector.z, this._battle_skill_detail.fAspectRation + 0.78f);
		Vector3 vector5 = vector4 - vector3;
		Vector3 vector6 = vector3 - vector4;
		vector5.Normalize();
		vector6.Normalize();
		Vector3 vector7 = target;
		vector7.y = 0f;
		Vector3 vector8 = vector7 - vector3;
		Vector3 vector9 = vector7 - vector4;
		vector8.Normalize();
		vector9.Normalize();
		Vector3 vector10 = target - vector;
		vector10.y = 0f;
		float sqrMagnitude = vector10.sqrMagnitude;
		float fAreaScale = this._battle_skill_detail.fAreaScale;
		if (sqrMagnitude <= fAreaScale * fAreaScale)
		{
			// Both vectors are unit length, so the dot product lies in [-1, 1] and this test
			// amounts to a dot product of at least 0, meaning the target is not beyond vector3 on
			// its side. The second test checks the same from vector4.
			float fEpsilon = Vector3.Dot(vector8, vector5);
			if (fEpsilon <= 1.5707963267948966 && fEpsilon >= 0.0)
			{
				fEpsilon = Vector3.Dot(vector9, vector6);
				if (fEpsilon <= 1.5707963267948966 && fEpsilon >= 0.0)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Sector hit test using flat positions. The tip point uses 2 × fAreaScale toward v, and the
	/// half-angle is the angle between caster→tip and caster→(Math_Line2 point with 10 ×
	/// fAspectRation). The target must lie within fAreaScale of the tip, not of the caster, and
	/// within that half-angle of the caster's forward line. TargetCollect_UseSector_Client measures
	/// range from the caster instead.
	/// </summary>
	public bool TargetCollect_Sector(Vector3 v, Vector3 target)
	{
		Vector3 position = COMMON_Type.Math_Line1(this._actor.Position.x, this._actor.Position.z, v.x, v.z, this._battle_skill_detail.fAreaScale * 2f);
		Vector3 vector = COMMON_Type.Math_Line2(this._actor.Position.x, this._actor.Position.z, position.x, position.z, this._battle_skill_detail.fAspectRation * 10f);
		Vector3 vector2 = position - this._actor.Position;
		vector2.y = 0f;
		Vector3 vector3 = vector - this._actor.Position;
		vector3.y = 0f;
		vector2.Normalize();
		vector3.Normalize();
		position.y = target.y;
		float sqrMagnitude = (target - position).sqrMagnitude;
		float fAreaScale = this._battle_skill_detail.fAreaScale;
		if (sqrMagnitude <= fAreaScale * fAreaScale)
		{
			Vector3 vector4 = target - this._actor.Position;
			vector4.y = 0f;
			vector4.Normalize();
			// Clamping keeps rounding from pushing the dot product past ±1, which would make Acos
			// return NaN and the angle comparison fail.
			float fEpsilon = Mathf.Clamp(Vector3.Dot(vector2, vector4), -1f, 1f);
			float num = (float)Math.Acos((double)fEpsilon);
			float fEpsilon2 = Vector3.Dot(vector2, vector3);
			float num2 = (float)Math.Acos((double)fEpsilon2);
			if (num <= num2)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Removes all warning decals, stops the per-frame outline refresh by zeroing _GridEffectPos,
	/// and turns off outlines on targets that were lit. PreLineEnable is reset too, so the next
	/// _ComeUnderRange sees a change and outlines again.
	/// </summary>
	public void InitNonTargetAreaPos()
	{
		this.DisableGridEffect();
		this._GridEffectPos = Vector3.zero;
		List<Actor> targetActorList = this.GetTargetActorList();
		if (targetActorList == null)
		{
			return;
		}
		for (int count = targetActorList.Count, i = 0; i < count; i++)
		{
			if (!(targetActorList[i] == null))
			{
				if (!(targetActorList[i].PlayData == null))
				{
					if (targetActorList[i].PlayData.LineEnable)
					{
						targetActorList[i].PlayData.LineEnable = false;
						targetActorList[i].PlayData.PreLineEnable = false;
						MelreLix.HighlightingSystem.SetOutline(targetActorList[i].GetSkinnedMeshRenderer(), ShaderUtility.OUTLINE_COLOR_GREEN, false, this._OutLineAmount);
					}
				}
			}
		}
	}

	/// <summary>
	/// Delete callback set on the continuing field effects in UseEffect. It drops the user's
	/// tracking entry for this skill and, unless HitPointEndEffect is "0", spawns the end effect.
	/// Magic-field types attach the end effect to the caster; other field types place it at
	/// _vUseEffectPosition.
	/// </summary>
	private void _FieldEffectDeleteCallback()
	{
		User.Instance.RemoveEffectToList(this._siSkillUnique);
		if (!this._battle_skill_code.HitPointEndEffect.Equals("0"))
		{
			if (this._battle_skill_info.eSkillType == SkillType.SKILL_TYPE_MAGIC_FIELD_WEAPON || this._battle_skill_info.eSkillType == SkillType.SKILL_TYPE_MAGIC_FIELD_SKILL_ATTACK)
			{
				global::SFXEffect effectPool = EffectManager.Instance.GetEffectPool(this._battle_skill_code.HitPointEndEffect, 0f, true);
				if (effectPool == null)
				{
					UnityEngine.Debug.LogError("_FieldEffectDeleteCallback - SFXEffect is NULL - 1");
					return;
				}
				effectPool.baseData.ParentGameObject = this._actor.gameObject;
				EffectUtility.OnCallbak(effectPool);
				// Weapon key from the caster's weapon type, with "_HERO" appended for leader
				// characters; every effect spawned in this class follows the same pattern.
				string text = ActorManager.Instance.GetWeaponType(this._actor.PlayData.CharInfo.eWeaponType);
				if (this._actor.PlayData.CharInfo.IsLeader())
				{
					text = MelreLix.StringBuilder.StringFormat("{0}{1}", new object[]
					{
						text,
						"_HERO"
					});
				}
				effectPool.SetWeapon(text);
			}
			else
			{
				global::SFXEffect effectPool2 = EffectManager.Instance.GetEffectPool(this._battle_skill_code.HitPointEndEffect, 0f, true);
				if (effectPool2 == null)
				{
					UnityEngine.Debug.LogError("_FieldEffectDeleteCallback - SFXEffect is NULL - 2");
					return;
				}
				effectPool2.baseData.Position = this._vUseEffectPosition;
				effectPool2.ParticleCheck = true;
				EffectUtility.OnCallbak(effectPool2);
				string text2 = ActorManager.Instance.GetWeaponType(this._actor.PlayData.CharInfo.eWeaponType);
				if (this._actor.PlayData.CharInfo.IsLeader())
				{
					text2 = MelreLix.StringBuilder.StringFormat("{0}{1}", new object[]
					{
						text2,
						"_HERO"
					});
				}
				effectPool2.SetWeapon(text2);
			}
		}
	}

	/// <summary>
	/// Spawns the skill's main effect. Nothing happens when HitPointContinueEffect is "0". The
	/// branch is chosen in this order: character effect unit, field skill, multi-sector or
	/// projector, line bomb, enemy multi-damage, then default. Each branch returns early when the
	/// pool yields no effect.
	/// </summary>
	public void UseEffect(Vector3 vPos)
	{
		this._vUseEffectPosition = vPos;
		if (!this._battle_skill_code.HitPointContinueEffect.Equals("0"))
		{
			NrTableEffect_Unit nrTableEffect_Unit = foundation.NrTSingleton<TableEffect_Unit>.Instance.Get(this._battle_skill_code.HitPointContinueEffect);
			if (nrTableEffect_Unit != null && nrTableEffect_Unit.eEffectType == eEFFECT_TYPE.CHAREFFECT)
			{
				global::SFXEffect effectPool = EffectManager.Instance.GetEffectPool(nrTableEffect_Unit.EffectCode, 0f, true);
				global::SFXEffect.BaseData baseData = null;
				if (effectPool == null)
				{
					return;
				}
				baseData = effectPool.baseData;
				baseData.ParentGameObject = this._actor.gameObject;
				// NPC effects fired from the shot point take a yaw from the direction that runs
				// from RaidBossDrawPos[0] to the caster's "dmshot" child, plus the caster's own
				// yaw. Every other character effect copies the caster's rotation.
				if (this._actor.PlayData.CharInfo.eEnemyKind == eEnemyKind.NPC && baseData.EffectInfo.eEffectPos == eEFFECT_POS.SHOT)
				{
					if (this._trans == null)
					{
						this._trans = ScreenUtility.GetChild(this._actor.transform, "dmshot");
					}
					Vector3 position = this._trans.position;
					baseData.Rotation = new Vector3(0f, Quaternion.LookRotation(position - this._battle_skill_position.RaidBossDrawPos[0]).eulerAngles.y + this._actor.gameObject.transform.rotation.eulerAngles.y, 0f);
				}
				else
				{
					baseData.Rotation = this._actor.gameObject.transform.rotation.eulerAngles;
				}
				EffectUtility.OnCallbak(effectPool);
				string text = ActorManager.Instance.GetWeaponType(this._actor.PlayData.CharInfo.eWeaponType);
				if (this._actor.PlayData.CharInfo.IsLeader())
				{
					text = MelreLix.StringBuilder.StringFormat("{0}{1}", new object[]
					{
						text,
						"_HERO"
					});
				}
				effectPool.SetWeapon(text);
			}
			else if (this._battle_skill_info.eSkillType == SkillType.BUFF_FIELD || this._battle_skill_info.eSkillType == SkillType.SKILL_TYPE_MAGIC_FIELD_WEAPON || this._battle_skill_info.eSkillType == SkillType.SKILL_TYPE_FIELD_ATTACK || this._battle_skill_info.eSkillType == SkillType.SKILL_TYPE_MAGIC_FIELD_SKILL_ATTACK || this._battle_skill_info.eSkillType == SkillType.SKILL_TYPE_FIELD_BUFF_TOGGLE)
			{
				// Field effects sit 0.1 above the point, and that raised point is kept for the end
				// effect. An optional start effect plays first. The continuing effect then lasts
				// fApplyTime, ends through _FieldEffectDeleteCallback and is registered with the
				// user under this skill unique.
				vPos.y += 0.1f;
				this._vUseEffectPosition = vPos;
				if (!this._battle_skill_code.HitPointStartEffect.Equals("0"))
				{
					global::SFXEffect effectPool2 = EffectManager.Instance.GetEffectPool(this._battle_skill_code.HitPointStartEffect, 0f, true);
					if (effectPool2 == null)
					{
						return;
					}
					effectPool2.baseData.Position = vPos;
					effectPool2.ParticleCheck = true;
					EffectUtility.OnCallbak(effectPool2);
					string text2 = ActorManager.Instance.GetWeaponType(this._actor.PlayData.CharInfo.eWeaponType);
					if (this._actor.PlayData.CharInfo.IsLeader())
					{
						text2 = MelreLix.StringBuilder.StringFormat("{0}{1}", new object[]
						{
							text2,
							"_HERO"
						});
					}
					effectPool2.SetWeapon(text2);
				}
				if (this._battle_skill_info.eSkillType == SkillType.SKILL_TYPE_MAGIC_FIELD_WEAPON || this._battle_skill_info.eSkillType == SkillType.SKILL_TYPE_MAGIC_FIELD_SKILL_ATTACK)
				{
					global::SFXEffect effectPool3 = EffectManager.Instance.GetEffectPool(this._battle_skill_code.HitPointContinueEffect, this._battle_skill_detail.fApplyTime, true);
					if (effectPool3 == null)
					{
						return;
					}
					effectPool3.baseData.ParentGameObject = this._actor.gameObject;
					effectPool3.DeleteCallback = new global::SFXEffect.DeleteCallBack(this._FieldEffectDeleteCallback);
					EffectUtility.OnCallbak(effectPool3);
					string text3 = ActorManager.Instance.GetWeaponType(this._actor.PlayData.CharInfo.eWeaponType);
					if (this._actor.PlayData.CharInfo.IsLeader())
					{
						text3 = MelreLix.StringBuilder.StringFormat("{0}{1}", new object[]
						{
							text3,
							"_HERO"
						});
					}
					effectPool3.SetWeapon(text3);
					User.Instance.SetEffect(this._siSkillUnique, effectPool3.ID);
				}
				else
				{
					global::SFXEffect effectPool4 = EffectManager.Instance.GetEffectPool(this._battle_skill_code.HitPointContinueEffect, this._battle_skill_detail.fApplyTime, true);
					if (effectPool4 == null)
					{
						return;
					}
					effectPool4.baseData.Position = vPos;
					effectPool4.DeleteCallback = new global::SFXEffect.DeleteCallBack(this._FieldEffectDeleteCallback);
					effectPool4.ParticleCheck = true;
					EffectUtility.OnCallbak(effectPool4);
					string text4 = ActorManager.Instance.GetWeaponType(this._actor.PlayData.CharInfo.eWeaponType);
					if (this._actor.PlayData.CharInfo.IsLeader())
					{
						text4 = MelreLix.StringBuilder.StringFormat("{0}{1}", new object[]
						{
							text4,
							"_HERO"
						});
					}
					effectPool4.SetWeapon(text4);
					User.Instance.SetEffect(this._siSkillUnique, effectPool4.ID);
				}
			}
			else if (this._battle_skill_info.eSkillType == SkillType.SKILL_TYPE_MULTI_SECTOR || this._battle_skill_info.eTargetType == TargetType.TAGET_PROJECTOR)
			{
				// One effect per damage count, each placed from the caster toward its
				// RaidBossDrawPos entry with Math_Line1 and distance argument 15. Each keeps that
				// entry's height and is turned toward the caster.
				for (int i = 0; i < this._battle_skill_detail.siDamageCount; i++)
				{
					Vector3 vector = this._battle_skill_position.RaidBossDrawPos[i];
					vector = COMMON_Type.Math_Line1(this._actor.Position.x, this._actor.Position.z, vector.x, vector.z, 15f);
					vector.y = this._battle_skill_position.RaidBossDrawPos[i].y;
					Vector3 rotation = new Vector3(0f, Quaternion.LookRotation(this._actor.Position - vector).eulerAngles.y, 0f);
					global::SFXEffect effectPool5 = EffectManager.Instance.GetEffectPool(this._battle_skill_code.HitPointContinueEffect, 0f, true);
					if (effectPool5 == null)
					{
						return;
					}
					effectPool5.baseData.Position = vector;
					effectPool5.baseData.Rotation = rotation;
					EffectUtility.OnCallbak(effectPool5);
					string text5 = ActorManager.Instance.GetWeaponType(this._actor.PlayData.CharInfo.eWeaponType);
					if (this._actor.PlayData.CharInfo.IsLeader())
					{
						text5 = MelreLix.StringBuilder.StringFormat("{0}{1}", new object[]
						{
							text5,
							"_HERO"
						});
					}
					effectPool5.SetWeapon(text5);
				}
			}
			else if (this._battle_skill_info.eProjectorType == ProjectorType.PROJECTOR_LINE_BOMB)
			{
				// Line bombs spawn at the caster with a yaw taken from the direction that runs
				// from vPos to the caster.
				Vector3 rotation2 = new Vector3(0f, Quaternion.LookRotation(this._actor.Position - vPos).eulerAngles.y, 0f);
				global::SFXEffect effectPool6 = EffectManager.Instance.GetEffectPool(this._battle_skill_code.HitPointContinueEffect, 0f, true);
				if (effectPool6 == null)
				{
					return;
				}
				effectPool6.baseData.Position = this._actor.Position;
				effectPool6.baseData.Rotation = rotation2;
				EffectUtility.OnCallbak(effectPool6);
				string text6 = ActorManager.Instance.GetWeaponType(this._actor.PlayData.CharInfo.eWeaponType);
				if (this._actor.PlayData.CharInfo.IsLeader())
				{
					text6 = MelreLix.StringBuilder.StringFormat("{0}{1}", new object[]
					{
						text6,
						"_HERO"
					});
				}
				effectPool6.SetWeapon(text6);
			}
			else if (this.IsMultiDamage() && this._actor.AllyType != User.Instance.MyAllyType)
			{
				// Shows one multi-damage effect per call at MultiDamagePos[MultiDamageCount], then
				// re-arms _cMultiEffectTime with fInterval so Update calls again. When the count
				// reaches siDamageCount the timer is stopped instead.
				if (this.MultiDamageCount >= this._battle_skill_detail.siDamageCount)
				{
					this._cMultiEffectTime.Stop();
					return;
				}
				Vector3 position = this.MultiDamagePos[(int)this.MultiDamageCount];
				global::SFXEffect effectPool7 = EffectManager.Instance.GetEffectPool(this._battle_skill_code.HitPointContinueEffect, 0f, true);
				if (effectPool7 == null)
				{
					return;
				}
				effectPool7.baseData.Position = position;
				EffectUtility.OnCallbak(effectPool7);
				string text7 = ActorManager.Instance.GetWeaponType(this._actor.PlayData.CharInfo.eWeaponType);
				if (this._actor.PlayData.CharInfo.IsLeader())
				{
					text7 = MelreLix.StringBuilder.StringFormat("{0}{1}", new object[]
					{
						text7,
						"_HERO"
					});
				}
				effectPool7.SetWeapon(text7);
				this._cMultiEffectTime.Set(this._battle_skill_detail.fInterval);
				this._cMultiEffectTime.Play();
				this.MultiDamageCount += 1;
			}
			else
			{
				global::SFXEffect effectPool8 = EffectManager.Instance.GetEffectPool(this._battle_skill_code.HitPointContinueEffect, 0f, true);
				if (effectPool8 == null)
				{
					return;
				}
				// A hero combination cast by the focused character starts the combination scene
				// and places the effect at the stored use point, 15 higher when the effect unit is
				// marked TOP. The first time, a child camera that covers the full screen height
				// (rect height 1) is passed to QualityManager.CameraScissor.
				if (this.Skill_Info.eSkillUseType == SkillUseType.HERO_COMBINATION && this._actor.CharUnique == User.Instance.FocusUnique)
				{
					ActorManager.Instance.GetUICharacters.StartCombinationScene();
					Vector3 position2 = this._skillUsePos;
					if (nrTableEffect_Unit.eEffectPos == eEFFECT_POS.TOP)
					{
						position2.y += 15f;
					}
					effectPool8.baseData.Position = position2;
					if (!this._isCombinationCamera)
					{
						this._isCombinationCamera = true;
						Camera componentInChildren = effectPool8.gameObject.GetComponentInChildren<Camera>();
						if (componentInChildren != null && componentInChildren.rect.height == 1f)
						{
							foundation.NrTSingleton<QualityManager>.Instance.CameraScissor(componentInChildren);
						}
					}
				}
				else
				{
					effectPool8.baseData.Position = vPos;
				}
				effectPool8.baseData.Forward = this._actor.transform.forward;
				EffectUtility.OnCallbak(effectPool8);
				string text8 = ActorManager.Instance.GetWeaponType(this._actor.PlayData.CharInfo.eWeaponType);
				if (this._actor.PlayData.CharInfo.IsLeader())
				{
					text8 = MelreLix.StringBuilder.StringFormat("{0}{1}", new object[]
					{
						text8,
						"_HERO"
					});
				}
				effectPool8.SetWeapon(text8);
			}
		}
	}

	/// <summary>
	/// Restarts the cooldown from now. An item cooldown above 0 takes priority; otherwise both the
	/// original and the current cooldown are reloaded from the detail row, which undoes any
	/// temporary cooldown. The icon is told this is not a global cooldown.
	/// </summary>
	public void InitCoolTIme()
	{
		this._bOnCharged = false;
		this._StartTime = Time.realtimeSinceStartup;
		if (this.ITEM_COOL_TIMEMAX > 0f)
		{
			this._fCoolTime = this.ITEM_COOL_TIMEMAX;
		}
		else if (this._battle_skill_detail != null)
		{
			this._fOriginalCoolTime = this._battle_skill_detail.fCoolTime;
			this._fCoolTime = this._battle_skill_detail.fCoolTime;
		}
		if (this._uiIcon != null)
		{
			this._uiIcon.SetGlobalCoolTime(false);
		}
	}

	/// <summary>
	/// Applies a shared cooldown only if it leaves the skill waiting longer than it already would.
	/// For example, a 10 s cooldown started 3 s ago has 7 s left: a request of 5 returns false and
	/// changes nothing, while 9 is applied. A skill that is already charged always takes the
	/// request.
	/// </summary>
	public bool InitLossCoolTimeExceptUseSkill(float coolTime)
	{
		if (!this._bOnCharged)
		{
			float num = this._fCoolTime - (Time.realtimeSinceStartup - this._StartTime);
			if (num >= coolTime)
			{
				return false;
			}
		}
		this.InitCoolTimeExceptUseSkill(coolTime);
		return true;
	}

	/// <summary>
	/// Restarts the cooldown with a temporary length in _fCoolTime, which Charge divides by, and
	/// marks the icon as showing a global cooldown. InitCoolTIme later restores the table length.
	/// </summary>
	public void InitCoolTimeExceptUseSkill(float coolTime)
	{
		this._bOnCharged = false;
		this._StartTime = Time.realtimeSinceStartup;
		this._fCoolTime = coolTime;
		if (this._uiIcon != null)
		{
			this._uiIcon.SetGlobalCoolTime(true);
		}
	}

	/// <summary>
	/// Makes the skill ready at once and fills the icon, without touching the start time.
	/// </summary>
	public void CoolTimeCharge()
	{
		this._bOnCharged = true;
		if (this._uiIcon != null)
		{
			this._uiIcon.SetCoolTime(1f, this._fCoolTime);
		}
	}

	/// <summary>
	/// Moves the cooldown start by coolTime seconds. For example, start 100 with +2 becomes 102, so
	/// readiness comes 2 s later; a negative value brings it closer.
	/// </summary>
	public void SetCoolTime(long coolTime)
	{
		this._StartTime += (float)coolTime;
	}

	public void SetChangeArea()
	{
	}

	/// <summary>
	/// Starts or ends a buff's visuals on a target. FIRST plays the hit effect for 1 s, attaches
	/// the buff effect for fApplyTime and registers it with the target so DisableBuffEffect can
	/// remove it on LAST. The buff effect is skipped when BuffEffect is "none".
	/// </summary>
	public void ApplyBuffEffect(eBuffEffect_Progress effectProgresss, Actor target)
	{
		if (effectProgresss == eBuffEffect_Progress.FIRST)
		{
			int siBattleSkillCodeUnique = this.Skill_Info.siBattleSkillCodeUnique;
			string hitCharContinueEffect = this.Skill_Code.HitCharContinueEffect;
			if (hitCharContinueEffect != "0")
			{
				global::SFXEffect effectPool = EffectManager.Instance.GetEffectPool(hitCharContinueEffect, 0f, true);
				if (effectPool != null)
				{
					effectPool.baseData.LifeTime = 1f;
					effectPool.baseData.ParentGameObject = target.gameObject;
					EffectUtility.OnCallbak(effectPool);
				}
			}
			string buffEffect = foundation.NrTSingleton<TableBattle_Skill_Code>.Instance.Get(siBattleSkillCodeUnique).BuffEffect;
			if (buffEffect != "none")
			{
				global::SFXEffect effectPool2 = EffectManager.Instance.GetEffectPool(buffEffect, this._battle_skill_detail.fApplyTime, true);
				if (effectPool2 != null)
				{
					effectPool2.baseData.LifeTime = this._battle_skill_detail.fApplyTime;
					effectPool2.baseData.ParentGameObject = target.gameObject;
					EffectUtility.OnCallbak(effectPool2);
					target.PlayData.SetBuffEffect(this.Skill_Unique, effectPool2.ID);
				}
			}
			// The target's scale is multiplied on FIRST and divided by the same fModel_Size on
			// LAST, so a matched pair restores it (for example ×1.5 then ÷1.5).
			target.gameObject.transform.localScale *= this._battle_skill_detail.fModel_Size;
			// FIRST switches a BATTLE-pose target to dash animations: Dash1 when staying,
			// Dash_Walk1 when in any move state. LAST switches a NORMAL-pose target to BStay1 or
			// BRun1 in the same way.
			if (target.PlayData.CharPose == Pose.BATTLE)
			{
				if (target.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.STAY)
				{
					target.SetAnimation(Char_Define.eCharAnimationType.Dash1, 0.04f);
				}
				else if (target.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.FORCEMOVE || target.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.MOVEFOLLOW || target.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.MOVETO || target.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.MOVETOBACK || target.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.MOVETOSKILL)
				{
					target.SetAnimation(Char_Define.eCharAnimationType.Dash_Walk1, 0.04f);
				}
			}
		}
		else if (effectProgresss == eBuffEffect_Progress.LAST)
		{
			target.PlayData.DisableBuffEffect(this.Skill_Unique);
			target.gameObject.transform.localScale /= this.Skill_Detail.fModel_Size;
			if (target.PlayData.CharPose == Pose.NORMAL)
			{
				if (target.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.STAY)
				{
					target.SetAnimation(Char_Define.eCharAnimationType.BStay1, 0.04f);
				}
				else if (target.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.FORCEMOVE || target.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.MOVEFOLLOW || target.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.MOVETO || target.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.MOVETOBACK || target.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.MOVETOSKILL)
				{
					target.SetAnimation(Char_Define.eCharAnimationType.BRun1, 0.04f);
				}
			}
		}
	}

	/// <summary>
	/// Plays the hit effect for one target and then sets CheckSkillUse. Targets that cannot be
	/// attacked are skipped unless the skill targets allies. The parent object and position depend
	/// on the skill type: caster, target, field point or, for multi-sector skills, every
	/// RaidBossDrawPos entry.
	/// </summary>
	public void ApplyEffect(long targetUnique, Vector3 pos)
	{
		string hitCharContinueEffect = this._battle_skill_code.HitCharContinueEffect;
		if (hitCharContinueEffect == "0")
		{
			return;
		}
		GameObject gameObject = null;
		Vector3 origin = Vector3.zero;
		Vector3 rotation = Vector3.zero;
		List<Vector3> list = null;
		float lifeTime = 0f;
		Actor actor = ActorManager.Instance.GetActor(targetUnique);
		if (!this.IsSkillType_UseAlly() && actor.PlayData.DefenseType == eDefenseType.Non_Attackable)
		{
			return;
		}
		global::SFXEffect effectPool = EffectManager.Instance.GetEffectPool(hitCharContinueEffect, 0f, true);
		if (effectPool == null)
		{
			this.CheckSkillUse = true;
			return;
		}
		string text = ActorManager.Instance.GetWeaponType(this._actor.PlayData.CharInfo.eWeaponType);
		if (this._actor.PlayData.CharInfo.IsLeader())
		{
			text = MelreLix.StringBuilder.StringFormat("{0}{1}", new object[]
			{
				text,
				"_HERO"
			});
		}
		effectPool.SetWeapon(text);
		if (this._battle_skill_info.eSkillType == SkillType.SKILL_TYPE_WEPONMAGIC_BUFF || this._battle_skill_info.eSkillType == SkillType.SKILL_TYPE_MAGIC_ATTACK)
		{
			origin = this._actor.Position;
			gameObject = this._actor.gameObject;
		}
		else if (this._battle_skill_info.eSkillType == SkillType.SKILL_TYPE_FIELD_ATTACK || this._battle_skill_info.eSkillType == SkillType.BUFF_FIELD)
		{
			origin = pos;
		}
		else if (this._battle_skill_info.eSkillType == SkillType.SKILL_TYPE_MAGIC_FIELD_WEAPON || this._battle_skill_info.eSkillType == SkillType.SKILL_TYPE_MAGIC_FIELD_SKILL_ATTACK)
		{
			gameObject = this._actor.gameObject;
		}
		else if (this._battle_skill_info.IsSummonType())
		{
			gameObject = actor.gameObject;
			origin = actor.Position;
		}
		else if (this._battle_skill_info.eSkillType == SkillType.SKILL_TYPE_MAGIC_SINGLE_PIERCE || this._battle_skill_info.eSkillType == SkillType.SKILL_TYPE_MAGIC_MULTIPLE_PIERCE)
		{
			if (actor == null)
			{
				return;
			}
			gameObject = actor.gameObject;
		}
		else if (this._battle_skill_info.eSkillType == SkillType.SKILL_TYPE_MULTI_SECTOR)
		{
			list = this._battle_skill_position.RaidBossDrawPos;
		}
		else
		{
			if (actor == null)
			{
				return;
			}
			gameObject = actor.gameObject;
			switch (this._battle_skill_info.eSkillType)
			{
			case SkillType.HEAL:
				origin = actor.Position;
				break;
			case SkillType.PROVOKE:
				gameObject = actor.gameObject;
				lifeTime = this._battle_skill_code.HitCharStateTime;
				break;
			case SkillType.REVIVAL:
				origin = actor.Position;
				break;
			}
		}
		// Types that give no list use a single position. The same pooled effect is repositioned
		// and started once per list entry.
		if (list == null)
		{
			list = new List<Vector3>();
			list.Add(origin);
		}
		for (int i = 0; i < list.Count; i++)
		{
			if (gameObject == null)
			{
				UnityEngine.Debug.LogError(MelreLix.StringBuilder.StringFormat("objParent is NULL - {0} {1}", new object[]
				{
					hitCharContinueEffect,
					this._battle_skill_info.eSkillType
				}));
			}
			else
			{
				effectPool.baseData.ParentGameObject = gameObject;
			}
			effectPool.baseData.Position = list[i];
			effectPool.baseData.Rotation = rotation;
			if (lifeTime > 0f)
			{
				effectPool.baseData.LifeTime = lifeTime;
			}
			EffectUtility.OnCallbak(effectPool);
			// Provoke records its effect id on the target; its lifetime was set from
			// HitCharStateTime above.
			if (this._battle_skill_info.eSkillType == SkillType.PROVOKE)
			{
				actor.PlayData.Provoke_effectID = effectPool.ID;
			}
		}
		this.CheckSkillUse = true;
	}

	/// <summary>
	/// Shows or hides the icon only when the requested visibility differs from the last one
	/// applied.
	/// </summary>
	public void SetActive(bool show)
	{
		if (this.bShow == show)
		{
			return;
		}
		this.bShow = show;
		if (this._uiIcon.gameObject != null)
		{
			this._uiIcon.gameObject.SetActive(this.bShow);
		}
	}

	/// <summary>
	/// Passes the live state to the icon when there is one, and always clears the ground warning
	/// and outlines.
	/// </summary>
	public void SetLiveOrDie(bool bLife)
	{
		if (this._uiIcon != null)
		{
			this._uiIcon.SetLiveOrDie(bLife);
		}
		this.InitNonTargetAreaPos();
	}

	/// <summary>
	/// Prepares the warning sequence; the timer is started at 0 so the first NextPreDraw draws at
	/// once. For projector skills the start and end angles are taken around the caster in
	/// half-turns. For example, with the centre at the origin, a start point of (5, 0, 0) gives
	/// Atan2(5, 0)/pi = 0.5 and an end point of (0, 0, 5) gives 0. Because the start is not below
	/// the end, the step is negated and the sweep runs downward.
	/// </summary>
	public void SetPreDraw(Vector3 pos, float interval)
	{
		this.PreDrawPos = pos;
		this.fInterval = interval;
		this._cPreDrawTime.Set(0f);
		this._cPreDrawTime.Play();
		if (this._battle_skill_info.eTargetType == TargetType.TAGET_PROJECTOR)
		{
			Vector3 projector_StartPos = this._battle_skill_position.Projector_StartPos;
			Vector3 projector_EndPos = this._battle_skill_position.Projector_EndPos;
			this._projector_Rotation_Center = this._actor.Position;
			this._projector_Angle_IncreaseValue = this._battle_skill_position.Projector_Angle_IncreaseValue;
			this._projector_Start_Angle = Mathf.Atan2(projector_StartPos.x - this._projector_Rotation_Center.x, projector_StartPos.z - this._projector_Rotation_Center.z) / 3.14159274f;
			this._projector_End_Angle = Mathf.Atan2(projector_EndPos.x - this._projector_Rotation_Center.x, projector_EndPos.z - this._projector_Rotation_Center.z) / 3.14159274f;
			this._projector_Radius = Vector3.Distance(projector_StartPos, this._projector_Rotation_Center);
			if (this._projector_Start_Angle >= this._projector_End_Angle)
			{
				this._projector_Angle_IncreaseValue *= -1f;
			}
			// Turns the start angle back into a point on the circle: angle 0.5 on radius 5 gives x
			// = 5·sin(pi/2) = 5 and z = 5·cos(pi/2) = 0. The radius comes from the start point
			// alone.
			this.PreDrawPos.x = this._projector_Rotation_Center.x + this._projector_Radius * Mathf.Sin(this._projector_Start_Angle * 3.14159274f);
			this.PreDrawPos.z = this._projector_Rotation_Center.z + this._projector_Radius * Mathf.Cos(this._projector_Start_Angle * 3.14159274f);
		}
		else if (this._battle_skill_info.eSkillType == SkillType.SKILL_TYPE_MULTI_SECTOR)
		{
			this.InitRaidBossProjector_Count();
		}
	}

	/// <summary>
	/// Draws the next warning when the pre-draw timer has elapsed. A projector takes one clamped
	/// step toward its end angle and stops the timer, so another SetPreDraw is needed before it
	/// moves again. Multi-sector skills advance through RaidBossDrawPos until siDamageCount marks
	/// exist. Enemy multi-damage skills re-arm with fInterval, and all others replay the timer.
	/// </summary>
	public void NextPreDraw()
	{
		if (this._cPreDrawTime.isPlay() && this._cPreDrawTime.CheckTime())
		{
			this.DrawNonTargetArea(this.PreDrawPos);
			if (this._battle_skill_info.eTargetType == TargetType.TAGET_PROJECTOR)
			{
				this._projector_Start_Angle += this._projector_Angle_IncreaseValue;
				if (this._projector_Angle_IncreaseValue >= 0f)
				{
					if (this._projector_Start_Angle >= this._projector_End_Angle)
					{
						this._projector_Start_Angle = this._projector_End_Angle;
					}
				}
				else if (this._projector_Start_Angle <= this._projector_End_Angle)
				{
					this._projector_Start_Angle = this._projector_End_Angle;
				}
				this.PreDrawPos.x = this._projector_Rotation_Center.x + this._projector_Radius * Mathf.Sin(this._projector_Start_Angle * 3.14159274f);
				this.PreDrawPos.z = this._projector_Rotation_Center.z + this._projector_Radius * Mathf.Cos(this._projector_Start_Angle * 3.14159274f);
				this._cPreDrawTime.Stop();
			}
			else if (this._battle_skill_info.eSkillType == SkillType.SKILL_TYPE_MULTI_SECTOR)
			{
				this._RaidBossProjector_Count++;
				if (this._RaidBossProjector_Count >= this._battle_skill_detail.siDamageCount)
				{
					return;
				}
				this.PreDrawPos = this._battle_skill_position.RaidBossDrawPos[this._RaidBossProjector_Count];
				this._cPreDrawTime.Set(this.fInterval);
				this._cPreDrawTime.Play();
			}
			else if (this.IsMultiDamage() && this._actor.AllyType != User.Instance.MyAllyType)
			{
				this._cPreDrawTime.Set(this.fInterval);
				this._cPreDrawTime.Play();
			}
			else
			{
				this._cPreDrawTime.Play();
			}
		}
	}

	public SkillType GetSkillType()
	{
		return this._battle_skill_info.eSkillType;
	}

	/// <summary>
	/// Skill types that use the caster's own side as candidates: HEAL, REVIVAL,
	/// SKILL_TYPE_MAGIC_BUFF, BUFF_FIELD and SKILL_TYPE_MAGIC_FIELD_WEAPON. These also ignore the
	/// Non_Attackable defense type in the apply loops.
	/// </summary>
	public bool IsSkillType_UseAlly()
	{
		bool result = false;
		if (this._battle_skill_info.eSkillType == SkillType.HEAL || this._battle_skill_info.eSkillType == SkillType.REVIVAL || this._battle_skill_info.eSkillType == SkillType.SKILL_TYPE_MAGIC_BUFF || this._battle_skill_info.eSkillType == SkillType.BUFF_FIELD || this._battle_skill_info.eSkillType == SkillType.SKILL_TYPE_MAGIC_FIELD_WEAPON)
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// The two types that hit several times in sequence and share MultiDamageCount and
	/// MultiDamagePos.
	/// </summary>
	public bool IsMultiDamage()
	{
		return this._battle_skill_info.eSkillType == SkillType.MULTIDAMAGE || this._battle_skill_info.eSkillType == SkillType.SKILL_TYPE_MULTI_CIRCLE_DAMAGE;
	}

	public float GetSkillBulletRange()
	{
		return this._battle_skill_detail.fBullet_Range;
	}

	public Char_Define.eCharAnimationType GetSkillAnimation()
	{
		return this._battle_skill_code.CastingAnimation;
	}

	/// <summary>
	/// Rolls whether the skill camera action plays. It never plays when the caster has no
	/// SkillActionCamera or while the action editor is in use. The roll is 0.00 to 99.99 in steps
	/// of 0.01 (integer Random.Range excludes 10000), so a BlackOutProbAbility of 30 passes for
	/// 3000 of 10000 rolls, which is 30%.
	/// </summary>
	public bool CheckSkillCameraAction()
	{
		this._UseSkillCameraAction = false;
		if (this._actor.PlayData.SkillActionCamera == null)
		{
			return this._UseSkillCameraAction;
		}
		if (CameraBattle.Instance.UseSkillActionEditor)
		{
			return this._UseSkillCameraAction;
		}
		float num = (float)UnityEngine.Random.Range(0, 10000) * 0.01f;
		if (this._battle_skill_info.BlackOutProbAbility <= num)
		{
			return this._UseSkillCameraAction;
		}
		this._UseSkillCameraAction = true;
		return this._UseSkillCameraAction;
	}

	/// <summary>
	/// Circle collection around pos. Candidates must be loaded, fighting, alive and active, and
	/// within fAreaScale measured by GetSkillAttackRange, which subtracts the body radius. Each
	/// unique is added once. DrainTarget_CharUnique ends as the last target added, and
	/// _GetSkillDamage drains HP only from that target.
	/// </summary>
	public void TargetCollect_Client(Vector3 pos)
	{
		this._targetActorLists.Clear();
		this._actor.DrainTarget_CharUnique = 0L;
		List<Actor> targetActorList = this.GetTargetActorList();
		if (targetActorList == null)
		{
			return;
		}
		for (int count = targetActorList.Count, i = 0; i < count; i++)
		{
			Actor actor = targetActorList[i];
			if (actor.FinishLoad && actor.PlayData.IsFighting && !actor.PlayData.isDie() && actor.gameObject.activeInHierarchy)
			{
				float skillAttackRange = this.GetSkillAttackRange(pos, actor);
				if ((double)this._battle_skill_detail.fAreaScale >= (double)skillAttackRange && !this._targetActorLists.Contains(actor.CharUnique))
				{
					this._targetActorLists.Add(actor.CharUnique);
					this._actor.DrainTarget_CharUnique = actor.CharUnique;
				}
			}
		}
	}

	/// <summary>
	/// Line-bomb collection. It works like TargetCollect_Line, but the start point is offset by the
	/// caster's body radius instead of 0.9, and each candidate is tested at the point it reports as
	/// nearest to that start. It returns the far end of the line at the start height, for use as an
	/// end point.
	/// </summary>
	public Vector3 TargetCollect_Line_Client(Vector3 myPos, Vector3 targetPos)
	{
		float num = this._actor.PlayData.CharInfo.fCapsuleRadius * this._actor.PlayData.CharInfo.fScale;
		Vector3 vector = COMMON_Type.Math_Line1(myPos.x, myPos.z, targetPos.x, targetPos.z, num);
		vector.y = myPos.y;
		Vector3 vector2 = COMMON_Type.Math_Line1(vector.x, vector.z, targetPos.x, targetPos.z, this._battle_skill_detail.fAreaScale);
		Vector3 vector3 = COMMON_Type.Math_Line2(vector2.x, vector2.z, vector.x, vector.z, -this._battle_skill_detail.fAspectRation - 0.78f);
		Vector3 vector4 = COMMON_Type.Math_Line2(vector2.x, vector2.z, vector.x, vector.z, this._battle_skill_detail.fAspectRation + 0.78f);
		Vector3 vector5 = vector4 - vector3;
		Vector3 vector6 = vector3 - vector4;
		vector5.Normalize();
		vector6.Normalize();
		this._targetActorLists.Clear();
		this._actor.DrainTarget_CharUnique = 0L;
		List<Actor> targetActorList = this.GetTargetActorList();
		if (targetActorList != null)
		{
			int count = targetActorList.Count;
			for (int i = 0; i < count; i++)
			{
				Actor actor = targetActorList[i];
				if (actor.FinishLoad && actor.PlayData.IsFighting && !actor.PlayData.isDie() && actor.gameObject.activeInHierarchy)
				{
					Vector3 nearTargetPoint = actor.GetNearTargetPoint(vector);
					Vector3 vector7 = nearTargetPoint - vector;
					vector7.y = 0f;
					float num2 = this._battle_skill_detail.fAreaScale * this._battle_skill_detail.fAreaScale;
					if (num2 >= vector7.sqrMagnitude)
					{
						Vector3 a = nearTargetPoint;
						a.y = 0f;
						Vector3 vector8 = a - vector3;
						Vector3 a2 = a - vector4;
						vector8.Normalize();
						a2.Normalize();
						float fEpsilon = Vector3.Dot(vector8, vector5);
						if (fEpsilon <= 1.5707963267948966 && fEpsilon >= 0.0)
						{
							fEpsilon = Vector3.Dot(a2, vector6);
							if (fEpsilon <= 1.5707963267948966 && fEpsilon >= 0.0)
							{
								this._targetActorLists.Add(actor.CharUnique);
								this._actor.DrainTarget_CharUnique = actor.CharUnique;
							}
						}
					}
				}
			}
		}
		vector2.y = vector.y;
		return vector2;
	}

	/// <summary>
	/// Sector collection measured from myPos. Range is 2 × fAreaScale from the caster and the
	/// half-angle comes from the 10 × fAspectRation side point. It returns the sector tip at the
	/// caster's height.
	/// </summary>
	public Vector3 TargetCollect_UseSector_Client(Vector3 myPos, Vector3 targetPos)
	{
		float num = this._battle_skill_detail.fAreaScale * 2f;
		float value = this._battle_skill_detail.fAspectRation * 10f;
		Vector3 vector = COMMON_Type.Math_Line1(myPos.x, myPos.z, targetPos.x, targetPos.z, num);
		Vector3 vector2 = COMMON_Type.Math_Line2(myPos.x, myPos.z, vector.x, vector.z, value);
		Vector3 vector3 = vector - myPos;
		vector3.y = 0f;
		Vector3 vector4 = vector2 - myPos;
		vector4.y = 0f;
		vector3.Normalize();
		vector4.Normalize();
		float fEpsilon = Vector3.Dot(vector3, vector4);
		float num2 = (float)Math.Acos((double)fEpsilon);
		this._targetActorLists.Clear();
		this._actor.DrainTarget_CharUnique = 0L;
		List<Actor> targetActorList = this.GetTargetActorList();
		if (targetActorList != null)
		{
			int count = targetActorList.Count;
			for (int i = 0; i < count; i++)
			{
				Actor actor = targetActorList[i];
				if (actor.FinishLoad && actor.PlayData.IsFighting && !actor.PlayData.isDie() && actor.gameObject.activeInHierarchy)
				{
					Vector3 vector5 = actor.Position - myPos;
					if (num * num >= vector5.sqrMagnitude)
					{
						vector5.y = 0f;
						vector5.Normalize();
						float fEpsilon2 = Mathf.Clamp(Vector3.Dot(vector3, vector5), -1f, 1f);
						float num3 = (float)Math.Acos((double)fEpsilon2);
						if (num3 <= num2)
						{
							this._targetActorLists.Add(actor.CharUnique);
							this._actor.DrainTarget_CharUnique = actor.CharUnique;
						}
					}
				}
			}
		}
		vector.y = myPos.y;
		return vector;
	}

	/// <summary>
	/// Circle collection that measures to each candidate's centre, with no body-radius allowance,
	/// within fAreaScale of pos.
	/// </summary>
	public void TargetCollect_Pierce_Client(Vector3 pos)
	{
		this._targetActorLists.Clear();
		this._actor.DrainTarget_CharUnique = 0L;
		List<Actor> targetActorList = this.GetTargetActorList();
		if (targetActorList == null)
		{
			return;
		}
		int count = targetActorList.Count;
		for (int i = 0; i < count; i++)
		{
			Actor actor = targetActorList[i];
			if (actor.FinishLoad && actor.PlayData.IsFighting && !actor.PlayData.isDie() && actor.gameObject.activeInHierarchy)
			{
				Vector3 vector = pos - actor.Position;
				float num = this._battle_skill_detail.fAreaScale * this._battle_skill_detail.fAreaScale;
				if (num >= vector.sqrMagnitude)
				{
					this._targetActorLists.Add(actor.CharUnique);
					this._actor.DrainTarget_CharUnique = actor.CharUnique;
				}
			}
		}
	}

	/// <summary>
	/// Collects only the given unique, and only if it is among the candidates and is loaded,
	/// fighting, alive and active. It returns whether it was added.
	/// </summary>
	public bool TargetCollect_Single_Client(long i64TargetUnique)
	{
		this._targetActorLists.Clear();
		this._actor.DrainTarget_CharUnique = 0L;
		List<Actor> targetActorList = this.GetTargetActorList();
		if (targetActorList == null)
		{
			return false;
		}
		int count = targetActorList.Count;
		for (int i = 0; i < count; i++)
		{
			Actor actor = targetActorList[i];
			if (actor.FinishLoad && actor.PlayData.IsFighting && !actor.PlayData.isDie() && actor.gameObject.activeInHierarchy)
			{
				if (actor.CharUnique == i64TargetUnique)
				{
					this._targetActorLists.Add(i64TargetUnique);
					this._actor.DrainTarget_CharUnique = actor.CharUnique;
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the position of the farthest valid candidate from myPos, or myPos itself when there
	/// is none. It does not touch _targetActorLists.
	/// </summary>
	public Vector3 TargetCollect_DistanceLong_Client(Vector3 myPos)
	{
		Vector3 result = myPos;
		float num = 0f;
		List<Actor> targetActorList = this.GetTargetActorList();
		if (targetActorList != null)
		{
			int count = targetActorList.Count;
			for (int i = 0; i < count; i++)
			{
				Actor actor = targetActorList[i];
				if (!(actor == null))
				{
					if (actor.FinishLoad)
					{
						if (!actor.PlayData.isDie())
						{
							if (actor.PlayData.IsFighting)
							{
								if (actor.gameObject.activeInHierarchy)
								{
									Vector3 vector = actor.Position - myPos;
									float magnitude = vector.magnitude;
									if (num < magnitude)
									{
										num = magnitude;
										result = actor.Position;
									}
								}
							}
						}
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Creates siSummonCount summons at pos. A SINGLE summon type first deletes the caster's
	/// existing summon tree. Reborn summons each take their own RaidBossDrawPos entry and stop when
	/// the entries run out.
	/// </summary>
	public void TargetCollect_Summon_Client(Vector3 pos)
	{
		this._targetActorLists.Clear();
		if (this._battle_skill_detail.eSummonType == eSummonType.SINGLE)
		{
			ActorManager.Instance.DeleteSummonTreeByParentCharUnique(this._actor);
		}
		for (int i = 0; i < this._battle_skill_detail.siSummonCount; i++)
		{
			if (this._battle_skill_info.eSkillType == SkillType.SKILL_TYPE_SUMMON_REBORN && this._battle_skill_position.RaidBossDrawPos.Count <= i)
			{
				return;
			}
			long num = Battle.Instance.NewCharactersUnique();
			Vector3 vector = pos;
			if (this._battle_skill_info.eSkillType == SkillType.SKILL_TYPE_SUMMON_RANDOM)
			{
				float num2 = 1f;
				if (this._battle_skill_detail.fAreaScale > 0f)
				{
					num2 = this._battle_skill_detail.fAreaScale;
				}
				// Random summons try up to 10 integer points inside ±fAreaScale (1 when the scale
				// is not positive) and keep the first one GetEnableObstacle accepts; if none is
				// accepted, the last point tried is used. For example, x 10.7 with range 2 calls
				// Random.Range(8, 12), giving 8 to 11 because the integer upper bound is excluded.
				for (int j = 0; j < 10; j++)
				{
					vector.x = (float)UnityEngine.Random.Range((int)(pos.x - num2), (int)(pos.x + num2));
					vector.z = (float)UnityEngine.Random.Range((int)(pos.z - num2), (int)(pos.z + num2));
					if (this._actor.navGridObs.GetEnableObstacle(vector))
					{
						break;
					}
				}
			}
			else if (this._battle_skill_info.eSkillType == SkillType.SKILL_TYPE_SUMMON_REBORN)
			{
				vector = this._battle_skill_position.RaidBossDrawPos[i];
			}
			ActorCreateAgent.CreateSummon(this._actor.UserID, num, this._battle_skill_detail.siSummonUnique, vector, (short)this.m_iSkillLevel, 0.0, this._actor.CharUnique, this._actor.PlayData.GRADE, this._actor.PlayData.Rarity, (long)this._battle_skill_detail.siSummonLifeTime, this._actor.AllyType, this._battle_skill_info.siBattleSkillCodeUnique, eElementType.NONE);
		}
	}

	/// <summary>
	/// Collects dead, non-summon characters with no parent that are active and within fAreaScale of
	/// pos, for revival. It does not check loading or fighting state.
	/// </summary>
	public void DeadTargetCollect_Client(Vector3 pos)
	{
		this._targetActorLists.Clear();
		List<Actor> targetActorList = this.GetTargetActorList();
		if (targetActorList == null)
		{
			return;
		}
		for (int i = 0; i < targetActorList.Count; i++)
		{
			if (targetActorList[i].PlayData.Kind != Kind.S_SUMMON)
			{
				if (targetActorList[i].PlayData.isDie())
				{
					if (targetActorList[i].ParentUnique <= 0L)
					{
						if (targetActorList[i].gameObject.activeInHierarchy)
						{
							float skillAttackRange = this.GetSkillAttackRange(pos, targetActorList[i]);
							if ((double)this._battle_skill_detail.fAreaScale >= (double)skillAttackRange)
							{
								this._targetActorLists.Add(targetActorList[i].CharUnique);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Distance from pos to the point the target reports as nearest. For non-NPC targets the body
	/// radius (capsule radius × scale) is subtracted, so 4 with radius 0.5 × scale 2 gives 3. A
	/// null target yields float.MaxValue so no range test passes.
	/// </summary>
	public float GetSkillAttackRange(Vector3 pos, Actor targetActor)
	{
		float num = 3.40282347E+38f;
		if (targetActor == null)
		{
			return num;
		}
		Vector3 nearTargetPoint = targetActor.GetNearTargetPoint(pos);
		num = (pos - nearTargetPoint).magnitude;
		if (targetActor.PlayData.CharInfo.eEnemyKind != eEnemyKind.NPC)
		{
			num -= targetActor.PlayData.CharInfo.fCapsuleRadius * targetActor.PlayData.CharInfo.fScale;
		}
		return num;
	}

	/// <summary>
	/// Computes magic skill damage to targetActor and applies its side effects to the caster: HP
	/// drain on the drain target and reflected damage. It returns at least 1, or 0 for
	/// Non_Attackable targets.
	/// </summary>
	private double _GetSkillDamage(ref HitType hitType, Actor targetActor)
	{
		if (targetActor.PlayData.DefenseType == eDefenseType.Non_Attackable)
		{
			return 0.0;
		}
		// Attack-scaled parts from the caster's min and max attack, buffs included, for the
		// current level.
		float skillDamage_P_atk = COMMON_Type.GetSkillDamage_P_atk(this._actor.PlayData.MinAttack, this._actor.PlayData.BUFF_MinAttack, this.Skill_Level, this._battle_skill_detail.damage_p_atk, this._battle_skill_detail.fInc_damage_p_atk);
		float skillDamage_P_atk2 = COMMON_Type.GetSkillDamage_P_atk(this._actor.PlayData.MaxAttack, this._actor.PlayData.BUFF_MaxAttack, this.Skill_Level, this._battle_skill_detail.damage_p_atk, this._battle_skill_detail.fInc_damage_p_atk);
		// Target magic defense including buffs, reduced by the caster's skill-tree penetration.
		float num = targetActor.PlayData.M_Defense + targetActor.PlayData.BUFF_M_Defense;
		SkillTreeManager instance = foundation.NrTSingleton<SkillTreeManager>.Instance;
		float num2 = num;
		num -= instance.ActorSkillTreeSkillDefPenetrateApply(this._actor, num2);
		// Base damage grows by fInc_Damage per level above 1. For example, fDamage 100,
		// fInc_Damage 10 and level 3 give 120 plus the attack part; the roll then picks a value
		// between the min and max results.
		float num3 = (float)(this.m_iSkillLevel - 1) * this._battle_skill_detail.fInc_Damage;
		float num4 = this._battle_skill_detail.fDamage + num3 + skillDamage_P_atk;
		float num5 = this._battle_skill_detail.fDamage + num3 + skillDamage_P_atk2;
		float num6 = foundation.NrTSingleton<clRandom>.Instance.GetRandomMin_Max(num4, num5);
		// Item-option bonus based on the average attack part from the caster's original, unbuffed
		// attack.
		float skillDamage_P_atk3 = COMMON_Type.GetSkillDamage_P_atk(this._actor.PlayData._OriginalAbilities.MinAttack, 0f, this.Skill_Level, this._battle_skill_detail.damage_p_atk, this._battle_skill_detail.fInc_damage_p_atk);
		float skillDamage_P_atk4 = COMMON_Type.GetSkillDamage_P_atk(this._actor.PlayData._OriginalAbilities.MaxAttack, 0f, this.Skill_Level, this._battle_skill_detail.damage_p_atk, this._battle_skill_detail.fInc_damage_p_atk);
		float num7 = (skillDamage_P_atk3 + skillDamage_P_atk4) * 0.5f;
		float num8 = foundation.NrTSingleton<ItemManager>.Instance.GetBattleDamageItemOptionApply(this._actor, targetActor, num7);
		// num9 keeps the damage before defense; it later becomes the base for reflected damage.
		double num9 = (double)(num6 + num8);
		num6 = CBattleManager.Instance.GetMagBattleDamage(num6 + num8, num);
		double num10 = (double)num6;
		// Critical chance is reduced by the target's item, buffed and original resistances and
		// floored at 0.
		float num11 = foundation.NrTSingleton<ItemManager>.Instance.ActorRateReduceSkillCriHitChanceApply(targetActor, this._actor.PlayData.M_Critical + this._actor.PlayData.BUFF_M_Critical);
		num11 -= targetActor.PlayData.ReduceSkillCriHitChance;
		num11 -= targetActor.PlayData._OriginalAbilities.ReduceSkillCriHitChance;
		num11 = Math.Max(num11, 0f);
		foundation.NrTSingleton<PassiveManager>.Instance.PassiveSkillHitApply(this._actor);
		// A critical hit deals 1.5 × the post-defense damage plus item, skill-tree and percent
		// bonuses. For example, 200 becomes 300 before those bonuses.
		if (CBattleManager.Instance.IsMagCritiCal(num11))
		{
			hitType = HitType.CRITICAL;
			foundation.NrTSingleton<PassiveManager>.Instance.PassiveSkillHitCriticalApply(this._actor);
			float num12 = foundation.NrTSingleton<ItemManager>.Instance.ActorSkillCriAttackApply(this._actor, hitType, num6);
			float addValue = foundation.NrTSingleton<SkillTreeManager>.Instance.ActorAttackCriDamageSkillTreeApply(this._actor, hitType, num6);
			float num13 = num6 * this._actor.PlayData.AddSkillCriDamage;
			float num14 = 0.01f * num6 * this._actor.PlayData._OriginalAbilities.AddSkillCriDamage;
			num10 = (double)num14 + num10 * 1.5 + (double)num12 + (double)num13 + (double)addValue;
		}
		// num15 is a snapshot, so the attack item option and both AddDamage bonuses are all based
		// on the same pre-bonus value and do not build on each other.
		double num15 = num10;
		num10 += (double)foundation.NrTSingleton<ItemManager>.Instance.ActorAttackItemOptionApply(this._actor, targetActor, hitType, num15);
		num10 += num15 * (double)this._actor.PlayData.AddDamage;
		num10 += num15 * 0.00999999977648258 * (double)this._actor.PlayData._OriginalAbilities.AddDamage;
		foundation.NrTSingleton<PassiveManager>.Instance.PassiveSkillDefenseApply(this._actor, targetActor, hitType);
		// The target's defense item option is reduced by its ReduceHitDamage shares, and the sum
		// is added to the damage.
		double num16 = (double)foundation.NrTSingleton<ItemManager>.Instance.ActorDefenseItemOptionApply(targetActor, num10);
		num16 -= num10 * (double)targetActor.PlayData.ReduceHitDamage;
		num16 -= num10 * 0.00999999977648258 * (double)targetActor.PlayData._OriginalAbilities.ReduceHitDamage;
		num10 += num16;
		// Flat additions that bypass defense: item, buff, skill tree and original
		// IgnoreSkillDefDamage.
		float num17 = foundation.NrTSingleton<ItemManager>.Instance.ActorSkillAddAttackApply(this._actor);
		num17 += this._actor.PlayData.IgnoreSkillDefDamage;
		num17 += foundation.NrTSingleton<SkillTreeManager>.Instance.ActorSkillAddAttackApply(this._actor);
		num17 += this._actor.PlayData._OriginalAbilities.IgnoreSkillDefDamage;
		num10 += (double)num17;
		num10 = (double)CBattleManager.Instance.GetElementDamage(num10, this._actor, targetActor);
		// Player targets get a per-weapon-type battle constant multiplier when their weapon maps
		// to one.
		if (targetActor.PlayData.CharInfo.eChartype == eCharType.Player)
		{
			eBattleConstantType weaponTypeByBattleConstantType = COMMON_Type.GetWeaponTypeByBattleConstantType(targetActor.PlayData.CharInfo.eWeaponType);
			if (weaponTypeByBattleConstantType != eBattleConstantType.eBattleConstant_NONE)
			{
				num10 *= (double)foundation.NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo(weaponTypeByBattleConstantType).Value;
			}
		}
		// Drain heals the caster only when this target is the one recorded as
		// DrainTarget_CharUnique. The total is capped at HP_DRAIN_LIMIT_SKILL percent of max HP,
		// so 1000 HP with a limit of 5 allows at most 50. A positive drain is raised to at least 1
		// and applied as a negative HP change, which heals.
		if (this._actor.DrainTarget_CharUnique == targetActor.CharUnique)
		{
			double num18 = 0.0;
			double num19 = (double)foundation.NrTSingleton<ItemManager>.Instance.ActorItemOptionSkillHPDrainApply(this._actor, num10);
			double num20 = num10 * (double)this._actor.PlayData.AddSkillHPDrain;
			double num21 = (double)foundation.NrTSingleton<SkillTreeManager>.Instance.ActorSkillTreeSkillHPDrainApply(this._actor, num10);
			num18 = num19 + num20 + num21;
			num18 += num10 * 0.00999999977648258 * (double)this._actor.PlayData._OriginalAbilities.AddSkillHPDrain;
			float floatValue = foundation.NrTSingleton<TableBattle_ConstantInfo>.Instance.GetFloatValue(eBattleConstantType.HP_DRAIN_LIMIT_SKILL);
			double num22 = (double)this._actor.PlayData.MAX_HP * 0.00999999977648258 * (double)floatValue;
			if (num18 > num22)
			{
				num18 = num22;
			}
			if (num18 > 0.0)
			{
				double num23 = Math.Min(this._actor.PlayData.MAX_HP - this._actor.PlayData.HP, num18);
				num18 = Math.Max(1.0, num18);
				this._actor.PlayData.SetDamage(num18, HitType.HEAL, false);
				this._actor.MonoSpuSingle.SetHP(-num18, HitType.HEAL, StateType.NONE);
			}
		}
		// Reflect base is the pre-defense damage minus the final damage, floored at 1. Any
		// positive reflect total from the target's item, buff, skill-tree and original values hits
		// the caster for at least 1.
		num9 -= num10;
		if (num9 < 1.0)
		{
			num9 = 1.0;
		}
		double num24 = 0.0;
		double num25 = (double)foundation.NrTSingleton<ItemManager>.Instance.ActorSkillDefenseETCItemOptionApply(targetActor, this._actor, num9);
		double num26 = num9 * (double)targetActor.PlayData.ReflectSkillDamage;
		double num27 = (double)foundation.NrTSingleton<SkillTreeManager>.Instance.ActorSkillDefenseETCSkillTreeApply(targetActor, num9);
		num24 = num25 + num26 + num27;
		num24 += num9 * 0.00999999977648258 * (double)targetActor.PlayData._OriginalAbilities.ReflectSkillDamage;
		if (num24 > 0.0)
		{
			num24 = Math.Max(1.0, num24);
			this._actor.PlayData.SetDamage(num24, HitType.ATTACK, false);
			this._actor.MonoSpuSingle.SetHP(num24, HitType.ATTACK, StateType.NONE);
		}
		// The recommended-battle-power adjustment is applied last, and the result is floored at 1.
		num10 = (double)Battle.Instance.Recommend_BattlePower(this._actor, num10);
		if (num10 < 1.0)
		{
			num10 = 1.0;
		}
		return num10;
	}

	/// <summary>
	/// Finish-attack skills take their damage from the caster's normal damage path, scaled by
	/// damage_p_atk.
	/// </summary>
	private double _GetFinshAttackDamage(ref HitType hitType, Actor targetActor)
	{
		double num = this._actor.MonoSpuSingle.GetDamage(ref hitType, targetActor, this._battle_skill_detail.damage_p_atk, SkillUseType.FINISH_ATTACK_SKILL);
		return num;
	}

	/// <summary>
	/// Deals one hit. Finish-attack skills use the normal damage path and all others use
	/// _GetSkillDamage. The code row's status type is passed only when _CheckProblem succeeded.
	/// </summary>
	private void _DamageTo(Actor targetActor, bool bProblem)
	{
		if (targetActor.PlayData.DefenseType == eDefenseType.Non_Attackable)
		{
			return;
		}
		HitType hitType = HitType.ATTACK;
		double num = 0.0;
		if (this.Skill_Info.eSkillUseType == SkillUseType.FINISH_ATTACK_SKILL || this.Skill_Info.eDamageType == eDAMAGE_TYPE.FINISH_ATK)
		{
			num = this._GetFinshAttackDamage(ref hitType, targetActor);
		}
		else
		{
			num = this._GetSkillDamage(ref hitType, targetActor);
		}
		StateType stateType = StateType.NONE;
		if (bProblem)
		{
			stateType = this._battle_skill_code.HitCharStateType;
		}
		targetActor.MonoSpuSingle.SetSKillHit(this._actor.CharUnique, this._siSkillUnique, num, hitType);
		targetActor.MonoSpuSingle.SetHP(num, hitType, stateType);
		// The attacker's aggression on the target is min(damage × rate, limit); for example, 400
		// damage at rate 0.5 with limit 100 gives 100. A target searching by cognition switches to
		// the big-aggression search.
		float value = foundation.NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo(eBattleConstantType.AGGRESSIVE_ATTACK_SET_RATE).Value;
		float value2 = foundation.NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo(eBattleConstantType.AGGRESSIVE_ATTACK_SET_LIMIT).Value;
		targetActor.PlayData.CharAggressive.Set(this._actor.CharUnique, (float)Math.Min(num * (double)value, (double)value2));
		if (targetActor.MonoApu != null)
		{
			if (targetActor.MonoApu.SearchConditionType == MonoAPU.eSearchConditionType.eSEARCH_COGNITION)
			{
				targetActor.MonoApu.SearchConditionType = MonoAPU.eSearchConditionType.eSEARCH_AGGRESSIVE_BIG;
			}
		}
		// The damage motion plays only if the target survives, no status was applied and it is not
		// already in PROBLEM, so it does not override a knockback or stun animation.
		if (!targetActor.PlayData.isDie() && !bProblem && targetActor.MonoSpuSingle.StateID != MonoSPU_Single.eStateID.PROBLEM)
		{
			targetActor.MonoSpuSingle.DamageMotion();
		}
	}

	/// <summary>
	/// Heals one target by fHeal plus fInc_Heal per level above 1, plus a random value between the
	/// min and max attack parts. The amount is reported as a hit and then sent to SetHP as a
	/// negative value. Every active enemy's aggression toward the healer is then set from the
	/// amount and the AGGRESSIVE_HEAL constants, bounded by Math.Min with the limit.
	/// </summary>
	private void _HealTo(Actor targetActor)
	{
		HitType hitType = HitType.HEAL;
		foundation.NrTSingleton<PassiveManager>.Instance.PassiveSkillHitApply(this._actor);
		foundation.NrTSingleton<PassiveManager>.Instance.PassiveSkillDefenseApply(this._actor, targetActor, hitType);
		float skillDamage_P_atk = COMMON_Type.GetSkillDamage_P_atk(this._actor.PlayData.MinAttack, this._actor.PlayData.BUFF_MinAttack, this.Skill_Level, this._battle_skill_detail.damage_p_atk, this._battle_skill_detail.fInc_damage_p_atk);
		float skillDamage_P_atk2 = COMMON_Type.GetSkillDamage_P_atk(this._actor.PlayData.MaxAttack, this._actor.PlayData.BUFF_MaxAttack, this.Skill_Level, this._battle_skill_detail.damage_p_atk, this._battle_skill_detail.fInc_damage_p_atk);
		float num = UnityEngine.Random.Range(skillDamage_P_atk, skillDamage_P_atk2);
		float num2 = (float)(this.m_iSkillLevel - 1) * this._battle_skill_detail.fInc_Heal;
		double num3 = (double)(this._battle_skill_detail.fHeal + num2 + num);
		targetActor.MonoSpuSingle.SetSKillHit(this._actor.CharUnique, this._siSkillUnique, num3, hitType);
		num3 *= -1.0;
		targetActor.MonoSpuSingle.SetHP(num3, hitType, StateType.NONE);
		float value = foundation.NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo(eBattleConstantType.AGGRESSIVE_HEAL_SET_VALUE).Value;
		float value2 = foundation.NrTSingleton<TableBattle_ConstantInfo>.Instance.Get_BattleConstantInfo(eBattleConstantType.AGGRESSIVE_HEAL_SET_LIMIT).Value;
		List<Actor> enemyActorList = ActorManager.Instance.GetEnemyActorList(this._actor.AllyType);
		for (int i = 0; i < enemyActorList.Count; i++)
		{
			Actor actor = enemyActorList[i];
			if (!(actor == null))
			{
				if (actor.gameObject.activeInHierarchy)
				{
					actor.PlayData.CharAggressive.Set(this._actor.CharUnique, (float)Math.Min(num3 * (double)value, (double)value2));
				}
			}
		}
	}

	/// <summary>
	/// Applies the buff or debuff through the caster. The first target of the pass is remembered
	/// and handed to ApplyBnD for every later target in the same pass.
	/// </summary>
	private void _BuffNDeBuffTo(Actor targetActor, Vector3 pos, Play_Data.eBnDTpye type, bool bProblem)
	{
		if (this.Buff_DrainTargetUnique == 0L)
		{
			this.Buff_DrainTargetUnique = targetActor.CharUnique;
		}
		this._actor.ApplyBnD(this._siSkillUnique, this.m_iSkillGrade, this.m_iSkillLevel, targetActor, pos, type, bProblem, this.Buff_DrainTargetUnique, false);
		foundation.NrTSingleton<PassiveManager>.Instance.PassiveSkillDefenseApply(this._actor, targetActor, HitType.BUFF);
	}

	/// <summary>
	/// Provoke aggression is GetBuffValue_B of the aggro values plus damage_p_atk × the average
	/// total attack. For example, attack 100–200 with buffs 20 and 40 averages (300 + 60)/2 = 180;
	/// with damage_p_atk 0.5 that adds 90.
	/// </summary>
	private void _ProvokeTo(Actor targetActor)
	{
		float num = this._actor.PlayData.BUFF_MinAttack + this._actor.PlayData.BUFF_MaxAttack;
		float num2 = (this._actor.PlayData.MinAttack + this._actor.PlayData.MaxAttack + num) / 2f;
		float buffValue_B = CBattleManager.Instance.GetBuffValue_B(this._battle_skill_detail.fAggro, this._battle_skill_detail.fInc_Aggro, this.Skill_Level);
		float num3 = buffValue_B + this._battle_skill_detail.damage_p_atk * num2;
		targetActor.PlayData.CharAggressive.Set(this._actor.CharUnique, num3);
	}

	/// <summary>
	/// Revives with a percentage of max HP: fHeal plus fInc_Heal per level above 1. For example,
	/// 2000 HP at 30 + 2 × 5 = 40 percent gives 800. The target is marked alive, the hit effect
	/// plays and it returns to stay.
	/// </summary>
	private void _RevivalTo(Actor targetActor)
	{
		double num = targetActor.PlayData.MAX_HP * (double)((this._battle_skill_detail.fHeal + (float)(this.Skill_Level - 1) * this._battle_skill_detail.fInc_Heal) * 0.01f);
		targetActor.PlayData.SetHP(num, HitType.ATTACK);
		targetActor.MonoSpuSingle.SetLiveOrDie(true);
		this.ApplyEffect((int)targetActor.CharUnique, targetActor.Position);
		targetActor.MonoSpuSingle.ChangeState(targetActor.MonoSpuSingle.spuStay, new ValueType[0]);
	}

	/// <summary>
	/// Starts a cast at pos. Warp skills dash first, then item use options apply, and passive use
	/// effects apply to near attacks that are not finish attacks. Multi-hit, continuous, warp,
	/// special-passive and multiple-pierce skills take the delayed path; all others take the
	/// immediate path.
	/// </summary>
	public void Use(Vector3 pos)
	{
		this._skillUsePos = pos;
		if (this._battle_skill_info.eSkillType == SkillType.SKILL_TYPE_WARP)
		{
			this._WarpActor();
		}
		foundation.NrTSingleton<ItemManager>.Instance.ActorSkillUseOptionApply(this._actor, this._siSkillUnique);
		if (this._battle_skill_info.eSkillUseType != SkillUseType.FINISH_ATTACK_SKILL && this._battle_skill_info.eDamageType == eDAMAGE_TYPE.NEAR_ATK)
		{
			foundation.NrTSingleton<PassiveManager>.Instance.PassiveSkillUseApply(this._actor);
		}
		if (this._battle_skill_info.eSkillType == SkillType.SKILL_TYPE_WARP || this._battle_skill_info.eSkillType == SkillType.SKILL_TYPE_PASSIVE_SPECIAL || this._battle_skill_info.eSkillType == SkillType.SKILL_TYPE_CONTINUOUS || this.IsMultiDamage() || this._battle_skill_info.eSkillType == SkillType.SKILL_TYPE_MAGIC_MULTIPLE_PIERCE)
		{
			this._AfterToUse();
		}
		else
		{
			this._InstantlyToUse();
		}
	}

	/// <summary>
	/// Sends the caster dashing toward the use point, with Math_Line1 given fBullet_Range as its
	/// distance argument and the caster's height kept.
	/// </summary>
	private void _WarpActor()
	{
		Vector3 vector = COMMON_Type.Math_Line1(this._actor.Position.x, this._actor.Position.z, this._skillUsePos.x, this._skillUsePos.z, this._battle_skill_detail.fBullet_Range);
		vector.y = this._actor.Position.y;
		this._actor.MonoSpuSingle.ChangeState(this._actor.MonoSpuSingle.spuDash, new ValueType[]
		{
			vector
		});
	}

	/// <summary>
	/// Arms the delayed hit. The hit time comes from the character's animation hit table; multi-hit
	/// skills use the key "&lt;animation&gt;_0" because the count is reset first. Finish attacks
	/// divide it by attack speed, so speed 2 halves it. The hit fires fHitTime after that, and
	/// continuous skills also arm _cHit4TIme at the bare hit time.
	/// </summary>
	private void _AfterToUse()
	{
		Char_Define.eCharAnimationType castingAnimation = this._battle_skill_code.CastingAnimation;
		float num = 0f;
		string text = string.Empty;
		this.MultiDamageCount = 0;
		if (this.IsMultiDamage() || this._battle_skill_info.eSkillType == SkillType.SKILL_TYPE_MAGIC_MULTIPLE_PIERCE)
		{
			text = StringBuilder.StringFormat("{0}_{1}", new object[]
			{
				ActorManager.Instance.GetCharAniType(castingAnimation),
				this.MultiDamageCount
			});
		}
		else
		{
			text = ActorManager.Instance.GetCharAniType(castingAnimation);
		}
		string charKey = this._actor.PlayData.CharInfo.charKey;
		NrTableCharAniHitTime nrTableCharAniHitTime = foundation.NrTSingleton<TableCharAniHitTime>.Instance.Get(charKey);
		if (nrTableCharAniHitTime != null)
		{
			num = nrTableCharAniHitTime.HitTime(text);
		}
		if (this.Skill_Info.eSkillUseType == SkillUseType.FINISH_ATTACK_SKILL)
		{
			num /= this._actor.PlayData.GetAttackSpeed();
		}
		this._cSkillHitTIme.Set(this._battle_skill_detail.fHitTime + num);
		this._cSkillHitTIme.Play();
		this.bAfterHit = true;
		if (this._battle_skill_info.eSkillType == SkillType.SKILL_TYPE_CONTINUOUS)
		{
			this._cHit4TIme.Set(num);
			this._cHit4TIme.Play();
		}
	}

	/// <summary>
	/// Arms the immediate stage at the casting animation's hit time, scaled by attack speed for
	/// finish attacks, and resets the multi-sector step to 0.
	/// </summary>
	private void _InstantlyToUse()
	{
		Char_Define.eCharAnimationType castingAnimation = this._battle_skill_code.CastingAnimation;
		string charKey = this._actor.PlayData.CharInfo.charKey;
		float num = 0f;
		NrTableCharAniHitTime nrTableCharAniHitTime = foundation.NrTSingleton<TableCharAniHitTime>.Instance.Get(charKey);
		if (nrTableCharAniHitTime != null)
		{
			num = nrTableCharAniHitTime.HitTime(ActorManager.Instance.GetCharAniType(castingAnimation));
		}
		if (this.Skill_Info.eSkillUseType == SkillUseType.FINISH_ATTACK_SKILL)
		{
			num /= this._actor.PlayData.GetAttackSpeed();
		}
		this._cSkillAniTIme.Set(num);
		this._cSkillAniTIme.Play();
		this._i32RaidBossDrawPos_Count = 0;
		this.bSkillAniEnd = true;
	}

	/// <summary>
	/// Resolves an immediate cast. Pierce and magic-attack types fire bullets, DOT types fire a
	/// bullet at each of up to 5 collected targets, and field types create a field. Toggle fields
	/// alternate between create and finish, and SKILL_TYPE_WEPONMAGIC_BUFF does nothing here. Every
	/// other type collects targets and applies per-type effects.
	/// </summary>
	private void _InstantlySkill()
	{
		if (this._battle_skill_info.eSkillType == SkillType.SKILL_TYPE_MAGIC_SINGLE_PIERCE || this._battle_skill_info.eSkillType == SkillType.SKILL_TYPE_MAGIC_PIERCE)
		{
			this._SkillBulletObjectCreate(this._skillUsePos, true);
		}
		else if (this._battle_skill_info.eSkillType == SkillType.SKILL_TYPE_MAGIC_ATTACK)
		{
			this._SkillBulletObjectCreate(this._skillUsePos, false);
		}
		else if (this._battle_skill_info.eSkillType == SkillType.SKILL_TYPE_MAGIC_DOT)
		{
			this.TargetCollect_Client(this._skillUsePos);
			for (int i = 0; i < this._targetActorLists.Count; i++)
			{
				if (i >= 5)
				{
					return;
				}
				Actor actor = ActorManager.Instance.GetActor(this._targetActorLists[i]);
				if (!(actor == null))
				{
					if (!actor.PlayData.isDie())
					{
						if (actor.PlayData.IsFighting)
						{
							if (actor.gameObject.activeInHierarchy)
							{
								CBattleManager.Instance.SkillBulletCreate(this._actor, actor, this.Skill_Unique, actor.Position, this._actor.Position, this.Skill_Level, this.Skill_Grade, true);
							}
						}
					}
				}
			}
		}
		else
		{
			if (this._battle_skill_info.eSkillType == SkillType.BUFF_FIELD || this._battle_skill_info.eSkillType == SkillType.SKILL_TYPE_FIELD_ATTACK || this._battle_skill_info.eSkillType == SkillType.SKILL_TYPE_MAGIC_FIELD_WEAPON || this._battle_skill_info.eSkillType == SkillType.SKILL_TYPE_MAGIC_FIELD_SKILL_ATTACK || this._battle_skill_info.eSkillType == SkillType.SKILL_TYPE_MAGIC_FIELD_BUFF)
			{
				CBattleManager.Instance.FieldSkillCreate(this._actor, this.Skill_Unique, this._skillUsePos, this._battle_skill_detail.siGrade, this.Skill_Level, false, 0);
				return;
			}
			if (this._battle_skill_info.eSkillType == SkillType.SKILL_TYPE_FIELD_BUFF_TOGGLE)
			{
				if (!this._actionChange)
				{
					CBattleManager.Instance.FieldSkillCreate(this._actor, this.Skill_Unique, this._skillUsePos, this._battle_skill_detail.siGrade, this.Skill_Level, false, 0);
					this._actionChange = true;
					return;
				}
				CBattleManager.Instance.FieldSkillFinsh(this.Skill_Unique);
				this._actionChange = false;
				return;
			}
			else
			{
				if (this._battle_skill_info.eSkillType == SkillType.SKILL_TYPE_WEPONMAGIC_BUFF)
				{
					return;
				}
				if (this._battle_skill_info.eSkillType == SkillType.SKILL_TYPE_MULTI_SECTOR)
				{
					// Multi-sector skills hit one of the first three sectors per call and re-arm
					// _cSkillAniTIme with fInterval, so Update calls again for the next sector
					// while the actor stays in a skill state.
					if (this._i32RaidBossDrawPos_Count >= 3)
					{
						return;
					}
					this.TargetCollect_UseSector_Client(this._actor.Position, this._battle_skill_position.RaidBossDrawPos[this._i32RaidBossDrawPos_Count]);
					for (int j = 0; j < this._targetActorLists.Count; j++)
					{
						Actor actor2 = ActorManager.Instance.GetActor(this._targetActorLists[j]);
						if (!(actor2 == null))
						{
							if (actor2.PlayData.HP > 0.0)
							{
								bool bProblem = this._CheckProblem(actor2);
								this._DamageTo(actor2, bProblem);
							}
						}
					}
					this._cSkillAniTIme.Set(this._battle_skill_detail.fInterval);
					this._cSkillAniTIme.Play();
					this._targetActorLists.Clear();
					this._i32RaidBossDrawPos_Count++;
					this.bSkillAniEnd = true;
					return;
				}
				// Cone and circle skills collect by use point, with revival, summon and line-bomb
				// variants. NOW_CHARPOS collects around the caster and ONLY_MYSELF selects the
				// caster. For any other target type no collection runs here, so the loop below
				// works on whatever _targetActorLists already holds.
				if (this._battle_skill_info.eTargetType == TargetType.TARGET_CONE || this._battle_skill_info.eTargetType == TargetType.TARGET_CIRCLE)
				{
					if (this._battle_skill_info.eSkillType == SkillType.REVIVAL)
					{
						this.DeadTargetCollect_Client(this._skillUsePos);
					}
					else if (this._battle_skill_info.IsSummonType())
					{
						this.TargetCollect_Summon_Client(this._skillUsePos);
					}
					else if (this._battle_skill_info.eProjectorType == ProjectorType.PROJECTOR_LINE_BOMB)
					{
						this.TargetCollect_Line_Client(this._actor.Position, this._skillUsePos);
					}
					else
					{
						this.TargetCollect_Client(this._skillUsePos);
					}
				}
				else if (this._battle_skill_info.eTargetType == TargetType.NOW_CHARPOS)
				{
					this.TargetCollect_Client(this._actor.Position);
				}
				else if (this._battle_skill_info.eTargetType == TargetType.ONLY_MYSELF)
				{
					this.TargetCollect_Single_Client(this._actor.CharUnique);
				}
				this.Buff_DrainTargetUnique = 0L;
				for (int k = 0; k < this._targetActorLists.Count; k++)
				{
					Actor actor3 = ActorManager.Instance.GetActor(this._targetActorLists[k]);
					if (!(actor3 == null))
					{
						if (!actor3.PlayData.isDie())
						{
							if (actor3.PlayData.IsFighting)
							{
								if (actor3.gameObject.activeInHierarchy)
								{
									if (actor3.PlayData.HP <= 0.0)
									{
										if (this._battle_skill_info.eSkillType != SkillType.REVIVAL)
										{
											continue;
										}
									}
									// Each valid target receives the hit effect and a status roll,
									// then the action for the skill type. Types not listed in the
									// switch get only the effect and the status.
									if (this.IsSkillType_UseAlly() || actor3.PlayData.DefenseType != eDefenseType.Non_Attackable)
									{
										this.ApplyEffect(this._targetActorLists[k], actor3.Position);
										bool bProblem2 = this._CheckProblem(actor3);
										switch (this._battle_skill_info.eSkillType)
										{
										case SkillType.SKILL_TYPE_MAGIC:
										case SkillType.SKILL_TYPE_PASSIVE_ATTACK:
										case SkillType.SKILL_TYPE_FATALITY:
											this._DamageTo(actor3, bProblem2);
											break;
										case SkillType.HEAL:
											this._HealTo(actor3);
											break;
										case SkillType.SKILL_TYPE_MAGIC_BUFF:
										case SkillType.SKILL_TYPE_MAGIC_DEBUFF:
											this._BuffNDeBuffTo(actor3, this._skillUsePos, Play_Data.eBnDTpye.TIME, bProblem2);
											break;
										case SkillType.SKILL_TYPE_CHARAGGRO_UP:
											this._BuffNDeBuffTo(actor3, this._skillUsePos, Play_Data.eBnDTpye.POSITION, bProblem2);
											break;
										case SkillType.PROVOKE:
											this._ProvokeTo(actor3);
											break;
										case SkillType.REVIVAL:
											this._RevivalTo(actor3);
											break;
										}
									}
								}
							}
						}
					}
				}
				return;
			}
		}
	}

	/// <summary>
	/// Resolves one delayed hit. Multiple-pierce and multi-damage skills re-arm the hit timer and
	/// set bAfterHit, so Update calls again until MultiDamageCount reaches siDamageCount.
	/// Continuous skills collect nothing here and damage the list filled at the _cHit4TIme step.
	/// </summary>
	private void _AfterSkill()
	{
		string charKey = this._actor.PlayData.CharInfo.charKey;
		if (this._battle_skill_info.eSkillType == SkillType.SKILL_TYPE_MAGIC_MULTIPLE_PIERCE)
		{
			if (this.MultiDamageCount >= this._battle_skill_detail.siDamageCount)
			{
				return;
			}
			Char_Define.eCharAnimationType castingAnimation = this._battle_skill_code.CastingAnimation;
			NrTableCharAniHitTime nrTableCharAniHitTime = foundation.NrTSingleton<TableCharAniHitTime>.Instance.Get(charKey);
			if (nrTableCharAniHitTime != null)
			{
				float num = nrTableCharAniHitTime.HitTime(StringBuilder.StringFormat("{0}_{1}", new object[]
				{
					ActorManager.Instance.GetCharAniType(castingAnimation),
					this.MultiDamageCount
				}));
				float num2 = nrTableCharAniHitTime.HitTime(StringBuilder.StringFormat("{0}_{1}", new object[]
				{
					ActorManager.Instance.GetCharAniType(castingAnimation),
					this.MultiDamageCount + 1
				}));
				// The wait until the next pierce shot is the gap between successive hit keys; for
				// example, hit times 0.4 for "_0" and 0.7 for "_1" give 0.3 s. If the character
				// has no hit table, the timer is not re-armed.
				this._cSkillHitTIme.Set(num2 - num);
				this._cSkillHitTIme.Play();
			}
			this._SkillBulletObjectCreate(this._skillUsePos, true);
			this.MultiDamageCount += 1;
			this.bAfterHit = true;
			return;
		}
		else if (this.IsMultiDamage())
		{
			if (this.MultiDamageCount >= this._battle_skill_detail.siDamageCount)
			{
				return;
			}
			// Circle multi-damage hits the stored mark for this count and waits fInterval. Other
			// shapes hit around the use point and wait the gap between animation hit keys.
			if (this._battle_skill_info.eTargetType == TargetType.TARGET_CIRCLE)
			{
				this.TargetCollect_Client(this.MultiDamagePos[(int)this.MultiDamageCount]);
				this._cSkillHitTIme.Set(this._battle_skill_detail.fInterval);
				this._cSkillHitTIme.Play();
			}
			else
			{
				if (this._battle_skill_info.eProjectorType == ProjectorType.PROJECTOR_LINE_BOMB)
				{
					this.TargetCollect_Line_Client(this._actor.Position, this._skillUsePos);
				}
				else
				{
					this.TargetCollect_Client(this._skillUsePos);
				}
				Char_Define.eCharAnimationType castingAnimation2 = this._battle_skill_code.CastingAnimation;
				NrTableCharAniHitTime nrTableCharAniHitTime2 = foundation.NrTSingleton<TableCharAniHitTime>.Instance.Get(charKey);
				if (nrTableCharAniHitTime2 != null)
				{
					float num3 = nrTableCharAniHitTime2.HitTime(StringBuilder.StringFormat("{0}_{1}", new object[]
					{
						ActorManager.Instance.GetCharAniType(castingAnimation2),
						this.MultiDamageCount
					}));
					float num4 = nrTableCharAniHitTime2.HitTime(StringBuilder.StringFormat("{0}_{1}", new object[]
					{
						ActorManager.Instance.GetCharAniType(castingAnimation2),
						this.MultiDamageCount + 1
					}));
					this._cSkillHitTIme.Set(num4 - num3);
					this._cSkillHitTIme.Play();
				}
			}
			this.MultiDamageCount += 1;
			this.bAfterHit = true;
		}
		else
		{
			if (this._battle_skill_info.eSkillType != SkillType.SKILL_TYPE_CONTINUOUS)
			{
				if (this._battle_skill_info.eProjectorType == ProjectorType.PROJECTOR_LINE_BOMB)
				{
					this.TargetCollect_Line_Client(this._actor.Position, this._skillUsePos);
				}
				else if (this._battle_skill_info.eTargetType == TargetType.NOW_CHARPOS)
				{
					this.TargetCollect_Client(this._actor.Position);
				}
				else if (this._battle_skill_info.eTargetType == TargetType.ONLY_MYSELF)
				{
					this.TargetCollect_Single_Client(this._actor.CharUnique);
				}
				else
				{
					this.TargetCollect_Client(this._skillUsePos);
				}
			}
		}
		// Heal skills heal each target. Every other type damages each target and, except for
		// continuous skills whose status was already applied in Update, first rolls a status
		// effect.
		for (int i = 0; i < this._targetActorLists.Count; i++)
		{
			Actor actor = ActorManager.Instance.GetActor(this._targetActorLists[i]);
			if (!(actor == null))
			{
				if (!actor.PlayData.isDie())
				{
					if (this.IsSkillType_UseAlly() || actor.PlayData.DefenseType != eDefenseType.Non_Attackable)
					{
						this.ApplyEffect(this._targetActorLists[i], actor.Position);
						if (this._battle_skill_info.eSkillType == SkillType.HEAL)
						{
							this._HealTo(actor);
						}
						else
						{
							bool bProblem = false;
							if (this._battle_skill_info.eSkillType != SkillType.SKILL_TYPE_CONTINUOUS)
							{
								bProblem = this._CheckProblem(actor);
							}
							this._DamageTo(actor, bProblem);
						}
					}
				}
			}
		}
		// After a hero combination the caster is put into a problem state that plays revivedown1
		// for its table length, or BStay1 for 1 s when that length is unknown. The animator is set
		// to always animate during this.
		if (this.Skill_Info.eSkillUseType == SkillUseType.HERO_COMBINATION)
		{
			float num5 = 0f;
			Char_Define.eCharAnimationType stateAniType = Char_Define.eCharAnimationType.revivedown1;
			NrTableCharAniInfo nrTableCharAniInfo = foundation.NrTSingleton<TableCharAniInfo>.Instance.Get(this._actor.PlayData.CharInfo.charKey);
			if (nrTableCharAniInfo != null)
			{
				num5 = nrTableCharAniInfo.AniTime(stateAniType.ToString());
			}
			if (num5 <= 0f)
			{
				stateAniType = Char_Define.eCharAnimationType.BStay1;
				num5 = 1f;
			}
			this._actor.animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
			this._actor.MonoSpuSingle.ChangeState(this._actor.MonoSpuSingle.spuProblem, new ValueType[]
			{
				StateType.SKILL_ATTACK,
				num5,
				0,
				stateAniType,
				0,
				this._actor.Position,
				this._actor.Position,
				0,
				0,
				0
			});
		}
	}

	/// <summary>
	/// Fires skill bullets toward a point fBullet_Range ahead along the caster's facing. Multi-shot
	/// target types fire the centre bullet and then siMultiShot_Count pairs at growing angles, 1 +
	/// 2 × count bullets in all. For example, count 2 with angle 10 fires at 0, ±10 and ±20.
	/// </summary>
	private void _SkillBulletObjectCreate(Vector3 pos, bool bCreateEffect)
	{
		Vector3 forward = this._actor.Position + this._actor.transform.forward * this._battle_skill_detail.fBullet_Range;
		Vector3 vector = COMMON_Type.Math_Line1(this._actor.Position.x, this._actor.Position.z, forward.x, forward.z, this._battle_skill_detail.fBullet_Range);
		vector.y = this._actor.Position.y;
		if (foundation.NrTSingleton<TableBattle_Skill_Info>.Instance.Get(this.Skill_Unique).eTargetType == TargetType.TARGET_CONE_MULTI_SHOT || foundation.NrTSingleton<TableBattle_Skill_Info>.Instance.Get(this.Skill_Unique).eTargetType == TargetType.TARGET_PROJECTOR_MULTI_SHOT)
		{
			int siMultiShot_Count = this._battle_skill_detail.siMultiShot_Count;
			float fMultiShot_Angle = this._battle_skill_detail.fMultiShot_Angle;
			for (int i = 0; i <= siMultiShot_Count; i++)
			{
				if (i == 0)
				{
					CBattleManager.Instance.SkillBulletCreate(this._actor, null, this.Skill_Unique, vector, this._actor.Position, this.Skill_Level, this.Skill_Grade, bCreateEffect);
				}
				else
				{
					List<Vector3> multiShotPosList = this.GetMultiShotPosList(this._actor.Position, vector, i, fMultiShot_Angle);
					for (int j = 0; j < multiShotPosList.Count; j++)
					{
						Vector3 v = multiShotPosList[j];
						CBattleManager.Instance.SkillBulletCreate(this._actor, null, this.Skill_Unique, v, this._actor.Position, this.Skill_Level, this.Skill_Grade, bCreateEffect);
					}
				}
			}
		}
		else
		{
			CBattleManager.Instance.SkillBulletCreate(this._actor, null, this.Skill_Unique, vector, this._actor.Position, this.Skill_Level, this.Skill_Grade, bCreateEffect);
		}
	}

	/// <summary>
	/// Returns the pair of end points turned by +count × angle and −count × angle from
	/// actorPos→endPos through Math_Line2, both at the actor's height.
	/// </summary>
	private List<Vector3> GetMultiShotPosList(Vector3 actorPos, Vector3 endPos, int count, float angle)
	{
		angle *= (float)count;
		Vector3 item = COMMON_Type.Math_Line2(actorPos.x, actorPos.z, endPos.x, endPos.z, angle);
		Vector3 item2 = COMMON_Type.Math_Line2(actorPos.x, actorPos.z, endPos.x, endPos.z, -angle);
		item.y = actorPos.y;
		item2.y = actorPos.y;
		return new List<Vector3>
		{
			item,
			item2
		};
	}

	/// <summary>
	/// Rolls and applies the code row's status effect to a target and returns whether it was
	/// applied. It refuses when there is no status type, when the target is at 0 HP or cannot be
	/// attacked, or when it is above the allowed enemy grade or immune. Finish attacks also refuse
	/// targets already in PROBLEM or in a continuing problem-clear state.
	/// </summary>
	private bool _CheckProblem(Actor targetActor)
	{
		if (this._battle_skill_code.HitCharStateType == StateType.NONE || targetActor.PlayData.HP <= 0.0 || targetActor.PlayData.DefenseType == eDefenseType.Non_Attackable)
		{
			return false;
		}
		if (this._battle_skill_info.eSkillUseType == SkillUseType.FINISH_ATTACK_SKILL && (targetActor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.PROBLEM || targetActor.ProblemState == StateType.PROBLEM_CLEAR_CONTINUE))
		{
			return false;
		}
		NrTableCharInfo charInfo = targetActor.PlayData.CharInfo;
		if ((int)charInfo.eEnemyKind > (int)this._battle_skill_code.HitCharStateApplyEnemyGrade)
		{
			return false;
		}
		if (targetActor.PlayData.ImmuneMagicCheck(this._siSkillUnique))
		{
			return false;
		}
		// Chance = rate × rate / (rate + resist + reductions), with rate = fStateProblem_Rate plus
		// its increment per level above 1. For example, rate 50 against a total resist of 30 gives
		// 50 × 50 / 80 = 31.25, rolled out of 100; a failed roll shows the resist text.
		float num = this._battle_skill_detail.fStateProblem_Rate + (float)(this.m_iSkillLevel - 1) * this._battle_skill_detail.fInc_StateProblem_Rate;
		int resist = targetActor.PlayData.GetResist(this._battle_skill_code.HitCharStateType);
		float b = 0f;
		float num2 = foundation.NrTSingleton<ItemManager>.Instance.ActorItemOptionSkillReduceProblemApply(targetActor, num);
		float num3 = foundation.NrTSingleton<SkillTreeManager>.Instance.ActorSkillTreeSkillReduceProblemApply(targetActor, num);
		b = num2 + num3;
		float num4 = num * (num / (num + ((float)resist + b + (float)targetActor.PlayData._OriginalAbilities.ReduceProblem + (float)targetActor.PlayData.ReduceProblem)));
		UnityEngine.Debug.Log("TargetName=" + targetActor.name + "  " + num4);
		if (!foundation.NrTSingleton<clRandom>.Instance.IsRandomPassCheck(num4, 100f))
		{
			targetActor.PlayData.ResistText(this._siSkillUnique);
			return false;
		}
		Vector3 position = this._actor.Position;
		Vector3 position2 = Vector3.zero;
		// Knockback pushes from the use point, but when the target stands within 0.1 of it
		// (squared distance 0.01) the origin is taken along the caster→target line instead. Line
		// bombs and sectors keep the caster as origin. The destination comes from Math_Line3 with
		// distance argument 3 at the caster's height.
		if (this._battle_skill_code.HitCharStateType == StateType.Knockback)
		{
			if (this._battle_skill_info.eProjectorType != ProjectorType.PROJECTOR_LINE_BOMB && this._battle_skill_info.eProjectorType != ProjectorType.SECTOR)
			{
				if ((this._skillUsePos - targetActor.Position).sqrMagnitude >= 0.01f)
				{
					position = this._skillUsePos;
				}
				else
				{
					position = COMMON_Type.Math_Line1(this._actor.Position.x, this._actor.Position.z, targetActor.Position.x, targetActor.Position.z, 1f);
				}
			}
			position2 = COMMON_Type.Math_Line3(targetActor.Position.x, targetActor.Position.z, position.x, position.z, 3f);
			position2.y = this._actor.Position.y;
		}
		else if (this._battle_skill_code.HitCharStateType == StateType.PROBLEM_KNOCKBACK_ANOTHER)
		{
			if (this._battle_skill_info.eProjectorType != ProjectorType.PROJECTOR_LINE_BOMB && this._battle_skill_info.eProjectorType != ProjectorType.SECTOR)
			{
				float sqrMagnitude = (this._skillUsePos - targetActor.Position).sqrMagnitude;
				if (sqrMagnitude <= 0.25f)
				{
					position = targetActor.Position;
				}
				else
				{
					position = COMMON_Type.Math_Line1(this._skillUsePos.x, this._skillUsePos.z, targetActor.Position.x, targetActor.Position.z, 0.5f);
				}
			}
			if (this._battle_skill_info.eTargetType == TargetType.NOW_CHARPOS)
			{
				position2 = COMMON_Type.Math_Line1(position.x, position.z, targetActor.Position.x, targetActor.Position.z, this._actor.PlayData.CharInfo.fCapsuleRadius);
				position2.y = position.y;
			}
			else
			{
				position2 = position;
			}
		}
		// Duration is HitCharStateTime increased by the caster's skill tree, then reduced by the
		// target's item option, its buff ReduceProblemTime share and its original percent.
		float num5 = this._battle_skill_code.HitCharStateTime;
		num5 += foundation.NrTSingleton<SkillTreeManager>.Instance.ActorSkillTreeIncreaseProblemTimeApply(this._actor, num5);
		float num6 = foundation.NrTSingleton<ItemManager>.Instance.ActorItemOptionSkillReduceProblemTimeApply(targetActor, num5);
		float num7 = num5 * 0.01f * targetActor.PlayData._OriginalAbilities.ReduceProblemTime;
		float num8 = num5 * targetActor.PlayData.ReduceProblemTime;
		num5 -= num6 + num8 + num7;
		Math.Min(100f, Math.Max(0f, num5));
		targetActor.MonoSpuSingle.ChangeState(targetActor.MonoSpuSingle.spuProblem, new ValueType[]
		{
			this._battle_skill_code.HitCharStateType,
			num5,
			0,
			this._battle_skill_code.HitAnimation,
			0,
			position,
			position2,
			this._battle_skill_code.GetOutType,
			this._battle_skill_code.GetOutValue,
			(int)this.Skill_Unique
		});
		return true;
	}

	/// <summary>
	/// Scatters siDamageCount marks around RaidBossDrawPos[0] at integer offsets, up to 13 along x
	/// and 5 along z, stores them in MultiDamagePos and draws each. For example, x 40.6 calls
	/// Random.Range(27, 53), giving 27 to 52.
	/// </summary>
	public void MultiTargetCollect()
	{
		for (int i = 0; i < this._battle_skill_detail.siDamageCount; i++)
		{
			float x = (float)UnityEngine.Random.Range((int)(this._battle_skill_position.RaidBossDrawPos[0].x - 13f), (int)(this._battle_skill_position.RaidBossDrawPos[0].x + 13f));
			float z = (float)UnityEngine.Random.Range((int)(this._battle_skill_position.RaidBossDrawPos[0].z - 5f), (int)(this._battle_skill_position.RaidBossDrawPos[0].z + 5f));
			this.MultiDamagePos[i].x = x;
			this.MultiDamagePos[i].y = this._battle_skill_position.RaidBossDrawPos[0].y;
			this.MultiDamagePos[i].z = z;
			this.DrawNonTargetArea(this.MultiDamagePos[i]);
		}
	}

	/// <summary>
	/// True while the cast should continue: the actor is in the SKILL state, the skill is a warp,
	/// or a toggle field is active. Update drops pending stages when this is false.
	/// </summary>
	private bool _IsSkillState()
	{
		if (this._actor.MonoSpuSingle.StateID == MonoSPU_Single.eStateID.SKILL || this._battle_skill_info.eSkillType == SkillType.SKILL_TYPE_WARP)
		{
			return true;
		}
		if (this._battle_skill_info.eSkillType == SkillType.SKILL_TYPE_FIELD_BUFF_TOGGLE && this._actionChange)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// IsNot and None take the implicit values 0 and 1; Left and Right are fixed at 2 and 3.
	/// </summary>
	public enum eItemSkill
	{
		IsNot,
		None,
		Left = 2,
		Right = 3
	}

	/// <summary>
	/// Plain holder of stat modifier values in public fields, with no behaviour of its own.
	/// </summary>
	public class Base
	{
		public string _strApplyEffectKey;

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

		public double _fDotDamage;

		public float _fAggro;

		public float _fModelSize;
	}
}
