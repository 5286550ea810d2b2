/// <summary>
/// Drives the on-screen panel for one agit building type, reading state from User.Instance and the
/// static tables. Init binds controls whose names end in the type's integer value, fills the list
/// of work types the building can run, and starts a one-second timer. Each Update call refreshes,
/// whenever the timer's interval has passed, the progress gauge for the first running work, the
/// forge's item-making counters and the upgrade-complete button. The mining widget exists only for
/// types at or above STORAGE and is updated on every call. Init must run before Update, because the
/// controls, the work list and the timer are all set up there.
/// </summary>
public class UIAgitBuildingInfo
{
	/// <summary>
	/// Set once by Init; cast to byte it keys the User and table lookups, and its int value is the
	/// suffix of the bound control names.
	/// </summary>
	private Teldetec.COMMON.eAGIT_BUILDING_TYPE _AgitType;

	public UIButton Btn_Building_Menu;

	public UIButton Btn_Building_Complete;

	public UILabel _lbBuildingName;

	public UnityEngine.Transform tfTimeGauge;

	public UISprite Sp_TimeGauge;

	public UILabel Label_RemainTime;

	public UILabel Label_Action;

	public UILabel Label_HelpNum;

	public UnityEngine.Transform	trMakingItem_Complete;

	public UnityEngine.Transform	trMakingItem_Onstream;

	public UILabel				Label_MakingItem_Complete;

	public UILabel				Label_MakingItem_Onstream;

	/// <summary>
	/// Stays null unless _bindUIControls finds the type at or above STORAGE, which is why every
	/// method that forwards to it checks for null first.
	/// </summary>
	public UIMiningRes cMiningRes;

	/// <summary>
	/// Work types this building can run, in the order _init adds them; GetCurrentWorkData and
	/// IsWork_ALL stop at the first match, so order decides which running work the gauge shows. A
	/// type with no case in _init leaves it empty.
	/// </summary>
	private System.Collections.Generic.List<Teldetec.COMMON.eAGIT_WORK_TYPE> _listWorkType = new System.Collections.Generic.List<Teldetec.COMMON.eAGIT_WORK_TYPE>();

	/// <summary>
	/// Gates the periodic checks in Update; _init gives it a one-second interval and starts it.
	/// </summary>
	private MelreLix.TimesUtility.CDelayTime _cCheckWorkTime = new MelreLix.TimesUtility.CDelayTime();

	public UIAgitBuildingInfo()
	{
		this._listWorkType.Clear();
	}

	/// <summary>
	/// The order matters: the type must be stored before binding because the control names depend
	/// on it, events need the bound buttons, and _init comes last because SetBuildingName writes to
	/// the bound name label.
	/// </summary>
	public void Init(UIForm form, Teldetec.COMMON.eAGIT_BUILDING_TYPE buidingType)
	{
		this._AgitType = buidingType;
		this._bindUIControls(form);
		this._bindUIEvents(form);
		this._init();
	}

	private void _bindUIControls(UIForm form)
	{
		// Each name is a base plus the building type's int value, so for a value of 3 this binds
		// "ImgBtn_OpenMenu_3".
		form.BindControl<UIButton>(ref this.Btn_Building_Menu, MelreLix.StringBuilder.StringFormat("ImgBtn_OpenMenu_{0}", new object[]
		{
			(int)this._AgitType
		}));
		form.BindControl<UIButton>(ref this.Btn_Building_Complete, MelreLix.StringBuilder.StringFormat("Btn_Upgrade_Confirm_{0}", new object[]
		{
			(int)this._AgitType
		}));
		form.BindControl<UILabel>(ref this._lbBuildingName, MelreLix.StringBuilder.StringFormat("Label_BuildingName_{0}", new object[]
		{
			(int)this._AgitType
		}));
		form.BindControl<UISprite>(ref this.Sp_TimeGauge, MelreLix.StringBuilder.StringFormat("Sprite_Time_Gauge_{0}", new object[]
		{
			(int)this._AgitType
		}));
		form.BindControl<UILabel>(ref this.Label_RemainTime, MelreLix.StringBuilder.StringFormat("Label_Time_{0}", new object[]
		{
			(int)this._AgitType
		}));
		form.BindControl<UILabel>(ref this.Label_Action, MelreLix.StringBuilder.StringFormat("Label_Action_{0}", new object[]
		{
			(int)this._AgitType
		}));
		form.BindControl<UILabel>(ref this.Label_HelpNum, MelreLix.StringBuilder.StringFormat("Label_Help_Num_{0}", new object[]
		{
			(int)this._AgitType
		}));
		// The gauge sprite's parent is what gets shown and hidden, so the sprite and its siblings
		// toggle together; this needs Sp_TimeGauge to have been bound just above.
		this.tfTimeGauge = this.Sp_TimeGauge.gameObject.transform.parent;

		// These four names have no type suffix, so every instance binds the same objects; only the
		// forge ever updates them, in _CheckMakeItem.
		form.BindControl<UnityEngine.Transform>(ref this.trMakingItem_Complete, "MakingItem_Complete");
		form.BindControl<UnityEngine.Transform>(ref this.trMakingItem_Onstream, "MakingItem_OnStream");
		form.BindControl<UILabel>(ref this.Label_MakingItem_Complete, "Label_MakingInfo_Complete");
		form.BindControl<UILabel>(ref this.Label_MakingItem_Onstream, "Label_MakingInfo_OnStream");

		// Relies on enum order: STORAGE and every type declared after it get a mining widget,
		// earlier types do not.
		if(_AgitType >= Teldetec.COMMON.eAGIT_BUILDING_TYPE.STORAGE)
		{
			cMiningRes = new UIMiningRes();
			cMiningRes.Init(form, _AgitType);
		}
	}

	private void _bindUIEvents(UIForm form)
	{
		form.BindEvent(this.Btn_Building_Menu, new EventDelegate.Callback(this.BtnClick_OpenMenu));
		form.BindEvent(this.Btn_Building_Complete, new EventDelegate.Callback(this.BtnClick_Complete));
	}

	private void _init()
	{
		// Clearing first keeps a second call from adding the same entries twice.
		this._listWorkType.Clear();
		Teldetec.COMMON.eAGIT_BUILDING_TYPE agitType = this._AgitType;
		// In every case the building's own upgrade work comes first, so when an upgrade is running
		// GetCurrentWorkData returns it ahead of any research or making work.
		switch (agitType)
		{
		case Teldetec.COMMON.eAGIT_BUILDING_TYPE.ACADEMY:
			this._listWorkType.Add(Teldetec.COMMON.eAGIT_WORK_TYPE.UPGRADE_RESERECH_LAB);
			this._listWorkType.Add(Teldetec.COMMON.eAGIT_WORK_TYPE.RESEARCH_1_TYPE);
			this._listWorkType.Add(Teldetec.COMMON.eAGIT_WORK_TYPE.RESEARCH_2_TYPE);
			break;
		case Teldetec.COMMON.eAGIT_BUILDING_TYPE.FORGE:
			this._listWorkType.Add(Teldetec.COMMON.eAGIT_WORK_TYPE.UPGRADE_WORKSHOP);
			this._listWorkType.Add(Teldetec.COMMON.eAGIT_WORK_TYPE.MAKING_1_TYPE);
			this._listWorkType.Add(Teldetec.COMMON.eAGIT_WORK_TYPE.MAKING_2_TYPE);
			this._listWorkType.Add(Teldetec.COMMON.eAGIT_WORK_TYPE.MAKE_SKILL_MAKE_HELMET);
			this._listWorkType.Add(Teldetec.COMMON.eAGIT_WORK_TYPE.MAKE_SKILL_MAKE_ARMOR);
			this._listWorkType.Add(Teldetec.COMMON.eAGIT_WORK_TYPE.MAKE_SKILL_MAKE_GLOVE);
			this._listWorkType.Add(Teldetec.COMMON.eAGIT_WORK_TYPE.MAKE_SKILL_MAKE_BOOTS);
			this._listWorkType.Add(Teldetec.COMMON.eAGIT_WORK_TYPE.MAKE_SKILL_MAKE_ACCESSORY);
			this._listWorkType.Add(Teldetec.COMMON.eAGIT_WORK_TYPE.MAKE_SKILL_MAKE_WEAPON_SWORD);
			this._listWorkType.Add(Teldetec.COMMON.eAGIT_WORK_TYPE.MAKE_SKILL_MAKE_WEAPON_SPEAR);
			this._listWorkType.Add(Teldetec.COMMON.eAGIT_WORK_TYPE.MAKE_SKILL_MAKE_WEAPON_AXE);
			this._listWorkType.Add(Teldetec.COMMON.eAGIT_WORK_TYPE.MAKE_SKILL_MAKE_WEAPON_BOW);
			this._listWorkType.Add(Teldetec.COMMON.eAGIT_WORK_TYPE.MAKE_SKILL_MAKE_WEAPON_STAFF);
			// Only the forge lists the ITEM_MAKE slots, so the item counters return 0 for every
			// other building.
			this._listWorkType.Add(Teldetec.COMMON.eAGIT_WORK_TYPE.ITEM_MAKE_1);
			this._listWorkType.Add(Teldetec.COMMON.eAGIT_WORK_TYPE.ITEM_MAKE_2);
			this._listWorkType.Add(Teldetec.COMMON.eAGIT_WORK_TYPE.ITEM_MAKE_3);
			this._listWorkType.Add(Teldetec.COMMON.eAGIT_WORK_TYPE.ITEM_MAKE_4);
			this._listWorkType.Add(Teldetec.COMMON.eAGIT_WORK_TYPE.ITEM_MAKE_5);
			break;
		case Teldetec.COMMON.eAGIT_BUILDING_TYPE.ENVIRONMENT_LAB:
			this._listWorkType.Add(Teldetec.COMMON.eAGIT_WORK_TYPE.UPGRADE_ENVIRMENT_LAB);
			this._listWorkType.Add(Teldetec.COMMON.eAGIT_WORK_TYPE.ENVIRMENT_1_TYPE);
			this._listWorkType.Add(Teldetec.COMMON.eAGIT_WORK_TYPE.ENVIRMENT_2_TYPE);
			this._listWorkType.Add(Teldetec.COMMON.eAGIT_WORK_TYPE.AGIT_STRATEGY_BENEFIT_1);
			this._listWorkType.Add(Teldetec.COMMON.eAGIT_WORK_TYPE.AGIT_STRATEGY_BENEFIT_2);
			this._listWorkType.Add(Teldetec.COMMON.eAGIT_WORK_TYPE.AGIT_STRATEGY_BOW);
			this._listWorkType.Add(Teldetec.COMMON.eAGIT_WORK_TYPE.AGIT_STRATEGY_CATAPULT);
			this._listWorkType.Add(Teldetec.COMMON.eAGIT_WORK_TYPE.AGIT_STRATEGY_GATE);
			this._listWorkType.Add(Teldetec.COMMON.eAGIT_WORK_TYPE.AGIT_STRATEGY_MATCH);
			this._listWorkType.Add(Teldetec.COMMON.eAGIT_WORK_TYPE.AGIT_STRATEGY_OIL);
			this._listWorkType.Add(Teldetec.COMMON.eAGIT_WORK_TYPE.AGIT_STRATEGY_DALTA);
			break;
		case Teldetec.COMMON.eAGIT_BUILDING_TYPE.GOVERNMENT:
			this._listWorkType.Add(Teldetec.COMMON.eAGIT_WORK_TYPE.UPGRADE_COMMAND);
			this._listWorkType.Add(Teldetec.COMMON.eAGIT_WORK_TYPE.RESEARCH_1_TYPE_COMMAND);
			this._listWorkType.Add(Teldetec.COMMON.eAGIT_WORK_TYPE.RESEARCH_2_TYPE_COMMAND);
			break;
		case Teldetec.COMMON.eAGIT_BUILDING_TYPE.STORAGE:
			this._listWorkType.Add(Teldetec.COMMON.eAGIT_WORK_TYPE.UPGRADE_STORAGE);
			this._listWorkType.Add(Teldetec.COMMON.eAGIT_WORK_TYPE.UPGRADE_1_TYPE_STORAGE);
			this._listWorkType.Add(Teldetec.COMMON.eAGIT_WORK_TYPE.UPGRADE_2_TYPE_STORAGE);
			break;
		case Teldetec.COMMON.eAGIT_BUILDING_TYPE.MINE:
			this._listWorkType.Add(Teldetec.COMMON.eAGIT_WORK_TYPE.UPGRADE_MINE);
			this._listWorkType.Add(Teldetec.COMMON.eAGIT_WORK_TYPE.UPGRADE_1_TYPE_MINE);
			this._listWorkType.Add(Teldetec.COMMON.eAGIT_WORK_TYPE.UPGRADE_2_TYPE_MINE);
			break;
		case Teldetec.COMMON.eAGIT_BUILDING_TYPE.AGIT_DEFENSE:
			this._listWorkType.Add(Teldetec.COMMON.eAGIT_WORK_TYPE.UPGRADE_AGIT_DEFENSE);
			this._listWorkType.Add(Teldetec.COMMON.eAGIT_WORK_TYPE.UPGRADE_1_TYPE_AGIT_DEFENSE);
			this._listWorkType.Add(Teldetec.COMMON.eAGIT_WORK_TYPE.UPGRADE_2_TYPE_AGIT_DEFENSE);
			break;
		}
		// The name is shown at once; everything else waits for the timer to fire in Update.
		this.SetBuildingName();
		this._cCheckWorkTime.SetDotInterval(1f);
		this._cCheckWorkTime.Play();
	}

	public void Update()
	{
		// The three checks run only when the timer reports its interval has passed, while the
		// mining widget below is updated on every call.
		if (this._cCheckWorkTime.CheckDotInterval())
		{
			this._CheckTimeGauge();
			this._CheckMakeItem();
			this._CheckCompleteUpgrade();
		}
		if(cMiningRes != null)
			cMiningRes.Update();
	}

	public void Close()
	{
		if(cMiningRes != null)
			cMiningRes.Close();
	}

	public void Open()
	{
		if(cMiningRes != null)
			cMiningRes.Open();
	}

	/// <summary>
	/// The level is 0 when the user has no record of this building, and the name is empty when the
	/// table has no row, so level 5 named "Forge" reads "Lv.5 Forge" and the fallback reads "Lv.0
	/// ".
	/// </summary>
	public void SetBuildingName()
	{
		string text = string.Empty;
		byte b = 0;
		Agit_Building agitBuilding = User.Instance.GetAgitBuilding((byte)this._AgitType);
		if (agitBuilding != null)
		{
			b = agitBuilding.byLevel;
		}
		NrTableAgit_Building_Info agit_Building_Info = foundation.NrTSingleton<TableAgit_Building_Info>.Instance.GetAgit_Building_Info((byte)this._AgitType);
		if (agit_Building_Info != null)
		{
			text = foundation.NrTSingleton<TableText>.Instance.GetText(agit_Building_Info.strTextGroupType, agit_Building_Info.strTextNameKey);
		}
		this._lbBuildingName.text = MelreLix.StringBuilder.StringFormat("Lv.{0} {1}", new object[]
		{
			b,
			text
		});
	}

	/// <summary>
	/// Returns the full duration in seconds of the next step of the given work, used as the gauge's
	/// denominator. It stays -1 when the building is missing, when no table row exists, and for
	/// ITEM_MAKE and unlisted types.
	/// </summary>
	private long _GetUpgradeTime(Teldetec.COMMON.eAGIT_WORK_TYPE work_Data)
	{
		long result = -1L;
		Agit_Building agitBuilding = User.Instance.GetAgitBuilding((byte)this._AgitType);
		if (agitBuilding != null)
		{
			byte b = 0;
			// The next research for slot 0 is looked up before the switch and used by the
			// first-type cases; the second-type cases look up slot 1 themselves.
			short i16Research = agitBuilding._Research[(int)b].i16Research;
			short nextResearchUnique = User.Instance.GetNextResearchUnique(b, i16Research, (byte)this._AgitType);
			NrTableAgit_Research_Info agit_Research_Info = foundation.NrTSingleton<TableAgit_Research_Info>.Instance.GetAgit_Research_Info(nextResearchUnique);
			switch (work_Data)
			{
			case Teldetec.COMMON.eAGIT_WORK_TYPE.UPGRADE_RESERECH_LAB:
			case Teldetec.COMMON.eAGIT_WORK_TYPE.UPGRADE_WORKSHOP:
			case Teldetec.COMMON.eAGIT_WORK_TYPE.UPGRADE_ENVIRMENT_LAB:
			case Teldetec.COMMON.eAGIT_WORK_TYPE.UPGRADE_COMMAND:
			case Teldetec.COMMON.eAGIT_WORK_TYPE.UPGRADE_STORAGE:
			case Teldetec.COMMON.eAGIT_WORK_TYPE.UPGRADE_MINE:
			case Teldetec.COMMON.eAGIT_WORK_TYPE.UPGRADE_AGIT_DEFENSE:
			{
				// The duration is the one for the next level; the sum is cast back to byte, so a
				// level of 255 would wrap to 0.
				byte level = (byte)(agitBuilding.byLevel + 1);
				NrTableAgit_Building_Upgrade_Info agit_Building_Upgrade_Info = foundation.NrTSingleton<TableAgit_Building_Upgrade>.Instance.GetAgit_Building_Upgrade_Info((byte)this._AgitType, level);
				if (agit_Building_Upgrade_Info != null)
				{
					// Only building upgrades pass the table seconds through User's
					// GetAgitBuildingUpgradeTime; the research and strategy cases use the table
					// value as it stands.
					result = User.Instance.GetAgitBuildingUpgradeTime(agit_Building_Upgrade_Info.i64Upgrade_Time_Second);
				}
				break;
			}
			case Teldetec.COMMON.eAGIT_WORK_TYPE.RESEARCH_1_TYPE:
			case Teldetec.COMMON.eAGIT_WORK_TYPE.MAKING_1_TYPE:
			case Teldetec.COMMON.eAGIT_WORK_TYPE.ENVIRMENT_1_TYPE:
			case Teldetec.COMMON.eAGIT_WORK_TYPE.RESEARCH_1_TYPE_COMMAND:
			case Teldetec.COMMON.eAGIT_WORK_TYPE.UPGRADE_1_TYPE_STORAGE:
			case Teldetec.COMMON.eAGIT_WORK_TYPE.UPGRADE_1_TYPE_MINE:
			case Teldetec.COMMON.eAGIT_WORK_TYPE.UPGRADE_1_TYPE_AGIT_DEFENSE:
				if (agit_Research_Info != null)
				{
					result = agit_Research_Info.i64ResearchTimeSecond;
				}
				break;
			case Teldetec.COMMON.eAGIT_WORK_TYPE.RESEARCH_2_TYPE:
			case Teldetec.COMMON.eAGIT_WORK_TYPE.MAKING_2_TYPE:
			case Teldetec.COMMON.eAGIT_WORK_TYPE.ENVIRMENT_2_TYPE:
			case Teldetec.COMMON.eAGIT_WORK_TYPE.RESEARCH_2_TYPE_COMMAND:
			case Teldetec.COMMON.eAGIT_WORK_TYPE.UPGRADE_2_TYPE_STORAGE:
			case Teldetec.COMMON.eAGIT_WORK_TYPE.UPGRADE_2_TYPE_MINE:
			case Teldetec.COMMON.eAGIT_WORK_TYPE.UPGRADE_2_TYPE_AGIT_DEFENSE:
			{
				byte b2 = 1;
				short i16Research2 = agitBuilding._Research[(int)b2].i16Research;
				short nextResearchUnique2 = User.Instance.GetNextResearchUnique(b2, i16Research2, (byte)this._AgitType);
				agit_Research_Info = foundation.NrTSingleton<TableAgit_Research_Info>.Instance.GetAgit_Research_Info(nextResearchUnique2);
				if (agit_Research_Info != null)
				{
					result = agit_Research_Info.i64ResearchTimeSecond;
				}
				break;
			}
			case Teldetec.COMMON.eAGIT_WORK_TYPE.MAKE_SKILL_MAKE_HELMET:
			case Teldetec.COMMON.eAGIT_WORK_TYPE.MAKE_SKILL_MAKE_ARMOR:
			case Teldetec.COMMON.eAGIT_WORK_TYPE.MAKE_SKILL_MAKE_GLOVE:
			case Teldetec.COMMON.eAGIT_WORK_TYPE.MAKE_SKILL_MAKE_BOOTS:
			case Teldetec.COMMON.eAGIT_WORK_TYPE.MAKE_SKILL_MAKE_ACCESSORY:
			case Teldetec.COMMON.eAGIT_WORK_TYPE.MAKE_SKILL_MAKE_WEAPON_SWORD:
			case Teldetec.COMMON.eAGIT_WORK_TYPE.MAKE_SKILL_MAKE_WEAPON_SPEAR:
			case Teldetec.COMMON.eAGIT_WORK_TYPE.MAKE_SKILL_MAKE_WEAPON_AXE:
			case Teldetec.COMMON.eAGIT_WORK_TYPE.MAKE_SKILL_MAKE_WEAPON_BOW:
			case Teldetec.COMMON.eAGIT_WORK_TYPE.MAKE_SKILL_MAKE_WEAPON_STAFF:
			{
				// The skill index is the offset from MAKE_SKILL_MAKE_HELMET plus one, so HELMET
				// gives 1 and each later enum value one more, up to STAFF.
				byte b3 = (byte)(work_Data - Teldetec.COMMON.eAGIT_WORK_TYPE.MAKE_SKILL_MAKE_HELMET + 1);
				Agit_Make_Skill agitMakeSkill = User.Instance.GetAgitMakeSkill(b3);
				// A skill with type and level both 0 has not been started; its type is taken from
				// the first table row for that skill so the level 1 lookup below can find a row.
				// This writes into the object that GetAgitMakeSkill returned.
				if (agitMakeSkill.byMakeSkillType == 0 && agitMakeSkill.byMakeSkillLevel == 0)
				{
					System.Collections.Generic.List<NrTableAgit_MakingSkill_Info> list_Agit_MakingSkill_Info = foundation.NrTSingleton<TableAgit_MakingSkill_Info>.Instance.GetListAgit_MakingSkill_Info((Teldetec.COMMON.eMAKE_SKILL_TYPE)b3);
					if (list_Agit_MakingSkill_Info != null)
					{
						agitMakeSkill.byMakeSkillType = (byte)list_Agit_MakingSkill_Info[0].eAgitMakeSkillType;
					}
				}
				NrTableAgit_MakingSkill_Info agit_MakingSkill_Info = foundation.NrTSingleton<TableAgit_MakingSkill_Info>.Instance.GetAgit_MakingSkill_Info((Teldetec.COMMON.eMAKE_SKILL_TYPE)agitMakeSkill.byMakeSkillType, (byte)(agitMakeSkill.byMakeSkillLevel + 1));
				if (agit_MakingSkill_Info != null)
				{
					result = agit_MakingSkill_Info.i64Upgrade_Time_Second;
				}
				break;
			}
			case Teldetec.COMMON.eAGIT_WORK_TYPE.ITEM_MAKE_1:
			case Teldetec.COMMON.eAGIT_WORK_TYPE.ITEM_MAKE_2:
			case Teldetec.COMMON.eAGIT_WORK_TYPE.ITEM_MAKE_3:
			case Teldetec.COMMON.eAGIT_WORK_TYPE.ITEM_MAKE_4:
			case Teldetec.COMMON.eAGIT_WORK_TYPE.ITEM_MAKE_5:
				// Item making has no duration here, so the result stays -1 and _CheckTimeGauge
				// keeps the gauge hidden for these slots.
				break;
			case Teldetec.COMMON.eAGIT_WORK_TYPE.AGIT_STRATEGY_BENEFIT_1:
			case Teldetec.COMMON.eAGIT_WORK_TYPE.AGIT_STRATEGY_BENEFIT_2:
			case Teldetec.COMMON.eAGIT_WORK_TYPE.AGIT_STRATEGY_BOW:
			case Teldetec.COMMON.eAGIT_WORK_TYPE.AGIT_STRATEGY_CATAPULT:
			case Teldetec.COMMON.eAGIT_WORK_TYPE.AGIT_STRATEGY_GATE:
			case Teldetec.COMMON.eAGIT_WORK_TYPE.AGIT_STRATEGY_MATCH:
			case Teldetec.COMMON.eAGIT_WORK_TYPE.AGIT_STRATEGY_OIL:
			case Teldetec.COMMON.eAGIT_WORK_TYPE.AGIT_STRATEGY_DALTA:
			{
				// The work type is mapped to a strategy option, and the time is read for the
				// option's next level.
				byte agitStrategyOptionByAgitWorkData = Teldetec.COMMON.COMMON_Type.GetAgitStrategyOptionByAgitWorkData((byte)work_Data);
				Agit_Strategy_Data agitStrategyData = User.Instance.GetAgitStrategyData(agitStrategyOptionByAgitWorkData);
				NrTableAgit_Strategy_Info agit_Strategy_Info = foundation.NrTSingleton<TableAgit_Strategy_Info>.Instance.GetAgit_Strategy_Info(agitStrategyOptionByAgitWorkData, (byte)(agitStrategyData.byLevel + 1));
				if (agit_Strategy_Info != null)
				{
					result = agit_Strategy_Info.i64ResearchTimeSecond;
				}
				break;
			}
			default:
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Forge only. With 3 slots in use, 1 of them finished and 4 slots open, the in-progress label
	/// reads "2/4" and the complete label reads "1".
	/// </summary>
	private void _CheckMakeItem()
	{
		if(_AgitType != Teldetec.COMMON.eAGIT_BUILDING_TYPE.FORGE)
			return;

		short slotCount 		= User.Instance.GetAgitUseItemMakeOpenSlotCount();
		short completeItemCount	= GetCompleteItemCount();
		short makingItemCount	= GetMakingItemCount();

		// With no slot in use both indicators are hidden; the complete indicator is shown only
		// while at least one slot has finished.
		if(makingItemCount <= 0)
		{
			trMakingItem_Complete.gameObject.SetActive(false);
			trMakingItem_Onstream.gameObject.SetActive(false);
		}
		else
		{
			trMakingItem_Onstream.gameObject.SetActive(true);
			Label_MakingItem_Onstream.text = MelreLix.StringBuilder.StringFormat("{0}/{1}", new object[]
			{
				makingItemCount - completeItemCount,
				slotCount
			});

			if(completeItemCount <= 0)
			{
				trMakingItem_Complete.gameObject.SetActive(false);
			}
			else
			{
				trMakingItem_Complete.gameObject.SetActive(true);
				Label_MakingItem_Complete.text = completeItemCount.ToString();
			}
		}
	}

	/// <summary>
	/// Remaining time is the work's completion time minus the corrected server time. The gauge
	/// hides when no work runs, when remaining is 0 or less, or when no positive duration is known.
	/// With a duration of 600 and 150 left, the fill is 1 - 150/600 = 0.75.
	/// </summary>
	private void _CheckTimeGauge()
	{
		Teldetec.COMMON.eAGIT_WORK_TYPE currentWorkData = this.GetCurrentWorkData();
		Agit_Work_Data agitWorkData = User.Instance.GetAgitWorkData((byte)currentWorkData);
		long serverTime = 0L;
		long num = 0L;
		if (agitWorkData != null)
		{
			serverTime = agitWorkData.i64CompleteTime - Teldetec.COMMON.COMMON_Type.GetCorrectTimeSec();
			num = this._GetUpgradeTime(currentWorkData);
		}
		if (agitWorkData == null || serverTime <= 0L || num <= 0L)
		{
			// Toggling only when the visible state changes keeps the menu button and the gauge
			// swapped: the button is shown while the gauge is hidden, and hidden while it shows.
			if (tfTimeGauge.gameObject.activeInHierarchy)
			{
				tfTimeGauge.gameObject.SetActive(false);
				NGUITools.SetActive(this.Btn_Building_Menu.gameObject, true);
			}
		}
		else
		{
			if (!tfTimeGauge.gameObject.activeInHierarchy)
			{
				NGUITools.SetActive(this.Btn_Building_Menu.gameObject, false);
				tfTimeGauge.gameObject.SetActive(true);
			}
			this.Sp_TimeGauge.fillAmount = 1f - (float)serverTime / (float)num;
			System.DateTime dateTimeBySeconds = Teldetec.COMMON.COMMON_Type.GetDateTimeBySeconds(serverTime);
			this.Label_RemainTime.text = MelreLix.StringUtility.GetHMSByDateTime(dateTimeBySeconds);
			NrTableAgit_Building_Info agit_Building_Info = foundation.NrTSingleton<TableAgit_Building_Info>.Instance.GetAgit_Building_Info((byte)this._AgitType);
			if (agit_Building_Info != null)
			{
				// The action label depends on where the work type falls in enum order: a
				// make-skill range, a building-upgrade range, and otherwise the building's own
				// name.
				if (currentWorkData >= Teldetec.COMMON.eAGIT_WORK_TYPE.MAKE_SKILL_MAKE_HELMET && currentWorkData <= Teldetec.COMMON.eAGIT_WORK_TYPE.MAKE_SKILL_MAKE_WEAPON_STAFF)
				{
					this.Label_Action.text = foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("615");
				}
				else if (currentWorkData >= Teldetec.COMMON.eAGIT_WORK_TYPE.UPGRADE_RESERECH_LAB && currentWorkData <= Teldetec.COMMON.eAGIT_WORK_TYPE.UPGRADE_AGIT_DEFENSE)
				{
					this.Label_Action.text = foundation.NrTSingleton<TableText>.Instance.GetTextByInterface("594");
				}
				else
				{
					this.Label_Action.text = foundation.NrTSingleton<TableText>.Instance.GetText(agit_Building_Info.strTextGroupType, agit_Building_Info.strTextNameKey);
				}
			}
			else
			{
				this.Label_Action.text = string.Empty;
			}
			// The help count is shown against the AGIT_BASE_HELP_CNT constant from the common
			// constants table.
			short i16SupportCount = agitWorkData.i16SupportCount;
			short num2 = (short)foundation.NrTSingleton<TableCommon_Constant>.Instance.Get_CommonConstantInfo(Teldetec.COMMON.eCommonConstantType.AGIT_BASE_HELP_CNT).Value;
			this.Label_HelpNum.text = MelreLix.StringBuilder.StringFormat("{0}/{1}", new object[]
			{
				i16SupportCount,
				num2
			});
		}
	}

	/// <summary>
	/// Leaves the complete button as it is when the user has no record of this building or the
	/// table has no row for its current level; otherwise its visibility follows
	/// IsAgitCompleteBuildingUpgrade.
	/// </summary>
	private void _CheckCompleteUpgrade()
	{
		Agit_Building agitBuilding = User.Instance.GetAgitBuilding((byte)this._AgitType);
		if (agitBuilding == null)
		{
			return;
		}
		NrTableAgit_Building_Upgrade_Info agit_Building_Upgrade_Info = foundation.NrTSingleton<TableAgit_Building_Upgrade>.Instance.GetAgit_Building_Upgrade_Info((byte)this._AgitType, agitBuilding.byLevel);
		if (agit_Building_Upgrade_Info == null)
		{
			return;
		}
		if (User.Instance.IsAgitCompleteBuildingUpgrade((byte)this._AgitType))
		{
			this.SetVisible_Btn_Building_Complete(true);
		}
		else
		{
			this.SetVisible_Btn_Building_Complete(false);
		}
	}

	public void SetVisible_Btn_Building_Complete(bool isVisible)
	{
		if (this.Btn_Building_Complete != null)
		{
			// SetActive is called only on a change, and a missing button is skipped.
			if (this.Btn_Building_Complete.gameObject.activeInHierarchy != isVisible)
			{
				this.Btn_Building_Complete.gameObject.SetActive(isVisible);
			}
		}
	}

	/// <summary>
	/// True when any listed work has a positive completion time, meaning that work is assigned,
	/// finished or not; an empty list gives false.
	/// </summary>
	public bool IsWork_ALL()
	{
		for (int i = 0; i < this._listWorkType.Count; i++)
		{
			Agit_Work_Data agitWorkData = User.Instance.GetAgitWorkData((byte)this._listWorkType[i]);
			if (agitWorkData.i64CompleteTime > 0L)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Counts ITEM_MAKE slots that hold work, including ones already finished, which is why
	/// _CheckMakeItem subtracts the finished count to get those still in progress.
	/// </summary>
	public short GetMakingItemCount()
	{
		short itemCount = 0;
		for (Teldetec.COMMON.eAGIT_WORK_TYPE eAGIT_WORK_TYPE = Teldetec.COMMON.eAGIT_WORK_TYPE.ITEM_MAKE_1; eAGIT_WORK_TYPE <= Teldetec.COMMON.eAGIT_WORK_TYPE.ITEM_MAKE_5; eAGIT_WORK_TYPE++)
		{
			if (this._listWorkType.Contains(eAGIT_WORK_TYPE))
			{
				Agit_Work_Data aitWorkData = User.Instance.GetAgitWorkData((byte)eAGIT_WORK_TYPE);
				if (aitWorkData.i64CompleteTime > 0L)
				{
					itemCount ++;
				}
			}
		}
		return itemCount;
	}
	
	/// <summary>
	/// A slot counts as finished when it holds work and its completion time is at or before the
	/// corrected server time, which is read again on each pass.
	/// </summary>
	public short GetCompleteItemCount()
	{
		short completeCount = 0;
		for (Teldetec.COMMON.eAGIT_WORK_TYPE eAGIT_WORK_TYPE = Teldetec.COMMON.eAGIT_WORK_TYPE.ITEM_MAKE_1; eAGIT_WORK_TYPE <= Teldetec.COMMON.eAGIT_WORK_TYPE.ITEM_MAKE_5; eAGIT_WORK_TYPE++)
		{
			if (this._listWorkType.Contains(eAGIT_WORK_TYPE))
			{
				long serverTime = Teldetec.COMMON.COMMON_Type.GetCorrectTimeSec();
				Agit_Work_Data aitWorkData = User.Instance.GetAgitWorkData((byte)eAGIT_WORK_TYPE);
				if (aitWorkData.i64CompleteTime <= 0L)
				{
					continue;
				}
				if(aitWorkData.i64CompleteTime <= serverTime)
					completeCount ++;
			}
		}
		return completeCount;
	}

	/// <summary>
	/// Returns the first listed work with a positive completion time, or MAX when none has one;
	/// _CheckTimeGauge then finds no running work for MAX and hides the gauge.
	/// </summary>
	public Teldetec.COMMON.eAGIT_WORK_TYPE GetCurrentWorkData()
	{
		for (int i = 0; i < this._listWorkType.Count; i++)
		{
			Agit_Work_Data agitWorkData = User.Instance.GetAgitWorkData((byte)this._listWorkType[i]);
			if (agitWorkData.i64CompleteTime > 0L)
			{
				return this._listWorkType[i];
			}
		}
		return Teldetec.COMMON.eAGIT_WORK_TYPE.MAX;
	}

	public void ShowProduct(long i64Product)
	{
		if(cMiningRes != null)
			cMiningRes.ShowProduct(i64Product);
	}

	public void EndMining()
	{
		if(cMiningRes != null)
			cMiningRes.EndMining();
	}

	/// <summary>
	/// Nothing happens when the user has no record of this building, and buildings other than the
	/// forge do not open while any of their works holds a completion time; the forge always opens.
	/// </summary>
	public void BtnClick_OpenMenu()
	{
		Agit_Building agitBuilding = User.Instance.GetAgitBuilding((byte)this._AgitType);
		if (agitBuilding == null)
		{
			return;
		}
		if(_AgitType != Teldetec.COMMON.eAGIT_BUILDING_TYPE.FORGE && IsWork_ALL())
			return;

		UIMyAgitMain uimyAgitMain = UIFormManager.Instance.GetUIForm<UIMyAgitMain>("Agit_Main_MyAgit", "UI Root (2D)", TsLoadRequest.LoadType.None);
		if (uimyAgitMain != null)
		{
			uimyAgitMain.SelectBuilding(_AgitType);
		}
	}

	public void BtnClick_Complete()
	{
		// The button is hidden before the request is sent and stays hidden until a later
		// _CheckCompleteUpgrade pass shows it again, if the user state still reports the upgrade
		// as complete.
		this.SetVisible_Btn_Building_Complete(false);
		// The request object comes from the shared pool and is released right after SendObject
		// returns, so it must not be used after that point.
		PROTOCOL.GAME.GS_AGIT_UPGRADE_COMPLETE_REQ gs_AGIT_UPGRADE_COMPLETE_REQ = Core.Memory.ObjectPools.Acquire<PROTOCOL.GAME.GS_AGIT_UPGRADE_COMPLETE_REQ>();
		gs_AGIT_UPGRADE_COMPLETE_REQ.byBuildingType = (byte)this._AgitType;
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_AGIT_UPGRADE_COMPLETE_REQ, gs_AGIT_UPGRADE_COMPLETE_REQ);
		Core.Memory.ObjectPools.Release(gs_AGIT_UPGRADE_COMPLETE_REQ);
	}
}
