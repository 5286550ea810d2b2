/*
 * Shows the next evolution stage of one hero and lets the player request it. SetHero is the entry
 * point. It looks up the hero in the inventory and picks the target character: the leader keeps
 * its kind at grade plus one, and any other hero takes the kind named in the unlock table. It then
 * fills the stat comparison, the condition rows and the skill icons, and enables the evolve button
 * with its glow effect only when the requirements are met. The skill buttons open tooltips from
 * the target character info that SetHero stored, so they do nothing before the first SetHero call.
 * Pressing evolve sends a server request and disables the button, and a one-second coroutine calls
 * SetHero again to refresh the view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Teldetec.Framework.Stage;
using foundation;
using MelreLix;
using Core;
using Core.Memory;
using Teldetec.COMMON;

public class UIHeroManagement_Evolve : UIForm
{
	private UnityEngine.Transform m_trDLG_HeroDetail;
	
	private UILabel m_lbHeroName;
	private UISprite m_spGrade;
	private UILabel m_lbAttack;
	private UILabel m_lbPhyDefense;
	private UILabel m_lbMagicDefense;
	private UILabel m_lbHP;
	
	private UnityEngine.Transform m_trDLG_Evolve_Conditions;
	/// <summary>
	/// Number of condition rows in the dialog. Unlock conditions and the item requirement share
	/// these rows, so at most three requirements can be shown.
	/// </summary>
	private const int MAX_EVOLVE_CONDITION = 3;
	private UISprite[] m_spConditionCheck = new UISprite[MAX_EVOLVE_CONDITION];
	private UISprite[] m_spConditionUnCheck = new UISprite[MAX_EVOLVE_CONDITION];
	private UILabel[] m_lbCondition = new UILabel[MAX_EVOLVE_CONDITION];
	private UILabel[] m_lbConditionValue = new UILabel[MAX_EVOLVE_CONDITION];
	
	private UnityEngine.Transform m_trSkill_Info;
	private UISprite[] m_spSkillActive = new UISprite[3];
	private UIButton[] m_btSkillActive = new UIButton[3];
	private UISprite[] m_spSkillPassive = new UISprite[2];
	private UIButton[] m_btSkillPassive = new UIButton[2];
	
	private UnityEngine.Transform m_trSkillTooltip;
	private UIButton m_btSkillTooltip;
	private UILabel m_lbSkillTooltip;
	private UILabel m_lbSkillTooltipTitle;
	
	private UIButton m_btHeroEvolve;
	
	/// <summary>
	/// The hero being shown. SetHero sets it, and the tooltip, evolve button and refresh coroutine
	/// reuse it.
	/// </summary>
	private long m_i64HeroID = 0;
	/// <summary>
	/// Character kind after evolution. For the leader this stays the hero's own kind, since only
	/// the grade changes.
	/// </summary>
	private int m_i32CharKind_Evolve = 0;
	private NrTableCharInfo m_CharInfo_Evolve = null;
	/// <summary>
	/// Reused across SetHero calls and reset with Initialize before each computation, so it holds
	/// the stats of the evolved form.
	/// </summary>
	private clCHAR_ABILITY m_CharAbility_Evolve = new clCHAR_ABILITY();
	
	/// <summary>
	/// Set only on the non-leader path of SetHero and read by BtnClick_Evolve for the unlock
	/// request. The leader path leaves it unchanged.
	/// </summary>
	private NrTableHero_Unlock_Info m_HeroUnlockInfo = null;
	/// <summary>
	/// Glow on the evolve button. SetHero creates it only while this field is null.
	/// </summary>
	private SFXEffect m_EffectReciveButton = null;
	
	private int[] m_i32SkillActiveUnique = new int[3];
	private int[] m_i32SkillPassiveUnique = new int[2];
	
	private UILabel m_lbGetPlace = null;
	
	private UIButton _btnHelpInfo = null;
	
	/// <summary>
	/// Scratch buffer for the item requirement text built by SetEvolveNeedItemInfo.
	/// </summary>
	private string m_strText = string.Empty;

	public override void BindUIControls()
	{
		BindControl(ref m_trDLG_HeroDetail, "DLG_HeroDetail");
		BindControl(m_trDLG_HeroDetail, ref m_lbHeroName, "Label_HeroName");
		BindControl(m_trDLG_HeroDetail, ref m_spGrade, "Sprite_Grade");
		
		BindControl(m_trDLG_HeroDetail, ref m_lbAttack, "Label_DetailStatAttack");
		BindControl(m_trDLG_HeroDetail, ref m_lbPhyDefense, "Label_DetailStatDefense");
		BindControl(m_trDLG_HeroDetail, ref m_lbMagicDefense, "Label_DetailStatMagicDefense");
		BindControl(m_trDLG_HeroDetail, ref m_lbHP, "Label_DetailStatHP");
		
		BindControl(m_trDLG_HeroDetail, ref m_trDLG_Evolve_Conditions, "DLG_Evolve_Conditions");
		
		// Row names are one-based with a fixed leading zero, so i = 0 binds "Condition_name01" and
		// "checked01".
		for (int i = 0; i < MAX_EVOLVE_CONDITION; i++)
		{
			BindControl(m_trDLG_Evolve_Conditions, ref m_lbCondition[i], StringBuilder.StringFormat("Condition_name0{0}", i+1));
			BindControl(m_trDLG_Evolve_Conditions, ref m_lbConditionValue[i], StringBuilder.StringFormat("Condition_numbers0{0}", i+1));
			
			BindControl(m_trDLG_Evolve_Conditions, ref m_spConditionCheck[i], StringBuilder.StringFormat("checked0{0}", i+1));
			BindControl(m_trDLG_Evolve_Conditions, ref m_spConditionUnCheck[i], StringBuilder.StringFormat("unchecked0{0}", i+1));
		}
		
		BindControl(m_trDLG_HeroDetail, ref m_trSkill_Info, "Skill_Info");
		//액티브
		BindControl(m_trSkill_Info, ref m_spSkillActive[0], "Sprite_Skill01");
		BindControl(m_trSkill_Info, ref m_btSkillActive[0], "Btn_Skill01");
		BindControl(m_trSkill_Info, ref m_spSkillActive[1], "Sprite_Skill02");
		BindControl(m_trSkill_Info, ref m_btSkillActive[1], "Btn_Skill02");
		BindControl(m_trSkill_Info, ref m_spSkillActive[2], "Sprite_Skill03");
		BindControl(m_trSkill_Info, ref m_btSkillActive[2], "Btn_Skill03");
		//패시브
		BindControl(m_trSkill_Info, ref m_spSkillPassive[0], "Sprite_Skill04");
		BindControl(m_trSkill_Info, ref m_btSkillPassive[0], "Btn_Skill04");
		BindControl(m_trSkill_Info, ref m_spSkillPassive[1], "Sprite_Skill05");
		BindControl(m_trSkill_Info, ref m_btSkillPassive[1], "Btn_Skill05");
		
		BindControl(m_trSkill_Info, ref m_trSkillTooltip, "Skill_Tootip");
		BindControl(m_trSkillTooltip, ref m_btSkillTooltip, "Sprite_Tooltip");
		BindControl(m_trSkillTooltip, ref m_lbSkillTooltip, "Label_Tooltip");
		BindControl(m_trSkillTooltip, ref m_lbSkillTooltipTitle, "Label_Skill_Title");
		
		
		BindControl(m_trDLG_HeroDetail, ref m_btHeroEvolve, "Btn_Hire");
		
		BindControl(ref m_lbGetPlace, "Label_Get");
		
		BindControl(ref _btnHelpInfo, "Btn_HelpInfo");
		
	}

	public override void BindUIEvents()
	{
		BindEvent(m_btSkillActive[0], BtnClick_SkillActive1);
		BindEvent(m_btSkillActive[1], BtnClick_SkillActive2);
		BindEvent(m_btSkillActive[2], BtnClick_SkillActive3);
		
		BindEvent(m_btSkillPassive[0], BtnClick_SkillPassive1);
		BindEvent(m_btSkillPassive[1], BtnClick_SkillPassive2);
		
		BindEvent(m_btSkillTooltip, BtnClick_SkillTooltip);
		
		BindEvent(m_btHeroEvolve, BtnClick_Evolve);
		
		BindEvent(_btnHelpInfo, BtnClick_HelpInfo);
	}
	
	private void BtnClick_SkillActive1()
	{
		ShowSkillTooltip(0);
	}
	
	private void BtnClick_SkillActive2()
	{
		ShowSkillTooltip(1);
	}
	
	private void BtnClick_SkillActive3()
	{
		ShowSkillTooltip(2);
	}
	
	private void BtnClick_SkillPassive1()
	{
		ShowSkillTooltip(3);
	}
	
	private void BtnClick_SkillPassive2()
	{
		ShowSkillTooltip(4);
	}
	
	/// <summary>
	/// Index 0 to 2 are active skills and 3 to 4 are passives, matching the button handlers. The
	/// index picks the entry in the evolved character's skill list, so tooltips describe the
	/// post-evolution skills.
	/// </summary>
	private void ShowSkillTooltip(int _index)
	{
		if (m_CharInfo_Evolve == null)
		{
			return;
		}
		
		if (m_CharInfo_Evolve.i16SkillUnique.Length <=0)
			return;

		short i16SkillUnique = m_CharInfo_Evolve.i16SkillUnique[_index];
		
		// When the character has a skill tree group, the tier type is ACTIVE1_SKILL_CHANGE offset
		// by the index. The call may then replace the unique through the ref argument, using the
		// hero ID and that tier.
		if (!m_CharInfo_Evolve.szSkillTreeGroup.Equals("none"))
		{
			User.Instance.IsChangeSkillUnique(m_i64HeroID, m_CharInfo_Evolve.siUnique, m_CharInfo_Evolve.szSkillTreeGroup, (eSkillTreeTierType)(_index + (int)eSkillTreeTierType.ACTIVE1_SKILL_CHANGE),  ref i16SkillUnique);
		}

		string m_strSkill_Explain = string.Empty;
		string m_strSkill_SkillTitle = string.Empty;
		
		if (_index == 0 || _index == 1 || _index == 2)
		{
		
			NrTableBattle_Skill_Info attackSKillInfo = TableBattle_Skill_Info.Instance.Get(i16SkillUnique);
			
			if (attackSKillInfo == null)
			{
				return;
			}
			
			
			if (attackSKillInfo.IsDashSkill() == true)
			{
				return; //대쉬 스킬은 출력하지 않는다.
			}
			
			m_strSkill_Explain = attackSKillInfo.siTextKey_Explain;
			m_strSkill_SkillTitle = attackSKillInfo.siTextKey;
		}
		else if (_index == 3 || _index == 4)
		{
			NrTablePassive_Info passiveInfo = TablePassive_Info.Instance.Get(i16SkillUnique);
		
			if (passiveInfo == null)
			{
				return;
			}
			
			
			m_strSkill_Explain = passiveInfo.siTextKey_Explain;
			m_strSkill_SkillTitle = passiveInfo.strTextKey;
		}
		
		// Level 1 and grade 1 are the defaults used when the hero is no longer in the inventory.
		int iCurSkillLevel = 1;
		int kind = 1;

		clHeroInfo checkHero = User.Instance.HerosInvetory.GetHeroInfoByID(m_i64HeroID);

		if(checkHero != null){
			// The level for this index is read out of the hero's combined 64-bit skill level
			// value.
			iCurSkillLevel = COMMON_Type.GetSkillLevelByUnion(checkHero.i64SkillLevel, (short)_index);

			// The tooltip uses the grade the hero will reach. A grade 3 hero that is not at max
			// grade passes 4, while a max-grade hero passes its own grade.
			kind = checkHero.GetGrade();

			if(!checkHero.IsMaxGrade()) kind += 1;
		}
		
		m_trSkillTooltip.gameObject.SetActive(true);
		m_lbSkillTooltip.text = TableText.Instance._GetSkillTooltipText(m_strSkill_Explain, _index, iCurSkillLevel, i16SkillUnique, (byte)kind);
		m_lbSkillTooltipTitle.text = TableText.Instance.GetSkillTitle(m_strSkill_SkillTitle, iCurSkillLevel);
	}
	
	/// <summary>
	/// Clicking the tooltip's own sprite hides it.
	/// </summary>
	private void BtnClick_SkillTooltip()
	{
		m_trSkillTooltip.gameObject.SetActive(false);
	}
	
	private void BtnClick_Evolve()
	{
		// The leader evolves through a grade request, and other heroes through an unlock request
		// built from the unlock entry SetHero found. If the leader request reports failure, the
		// button stays as it is and no refresh is scheduled.
		if (User.Instance.IsLeader(m_i64HeroID) == true)
		{
			if (User.Instance.Send_GS_LEADER_EVOLUTION_REQ() == false)
			{
				return;
			}
		}
		else
		{
			if (m_HeroUnlockInfo == null)
			{
				UnityEngine.Debug.LogError("m_HeroUnlockInfo == null : " + m_i64HeroID);
				return;
			}
			
			User.Instance.Send_GS_HERO_UNLOCK_SET_REQ(m_HeroUnlockInfo.i16UnlockUnique, m_i64HeroID, 0);
		}
		
		// The button stays disabled until the coroutine re-runs SetHero one second later, which
		// re-evaluates the conditions against the inventory as it is by then. The coroutine is
		// started by its method name, so renaming ButtonEable also requires changing this string.
		SetButtonEnable(false);
		StartCoroutine("ButtonEable", 1.0f);
	}
	
	void BtnClick_HelpInfo()
	{
		UIHelpInfo uiHelpInfo = UIFormManager.Instance.OpenUIForm<UIHelpInfo>("Help_Info", TsLoadRequest.LoadType.None, "UI Root (2D)");
		if (uiHelpInfo != null)
		{
			uiHelpInfo.OpenHelpInfo(602, false);
		}
	}

	/// <summary>
	/// Waits the given number of seconds and then redraws the whole view for the same hero.
	/// </summary>
	private IEnumerator ButtonEable(float fDelayTime)
	{
		yield return new UnityEngine.WaitForSeconds(fDelayTime);
		SetHero(m_i64HeroID);
	}
	
	/// <summary>
	/// A hero already at max grade keeps the button disabled whatever bEnable is. A hero ID of zero
	/// or less skips that check.
	/// </summary>
	void SetButtonEnable(bool bEnable)
	{
		if (m_i64HeroID > 0)
		{
			clHeroInfo cbHeroInfo = User.Instance.HerosInvetory.GetHeroInfoByID(m_i64HeroID);
			if (cbHeroInfo != null && cbHeroInfo.IsMaxGrade() == true)
			{
				m_btHeroEvolve.isEnabled = false;
				return;
			}
		}
		
		m_btHeroEvolve.isEnabled = bEnable;
	}
	
	public override void Open()
	{	
		base.Open();
	}
	
	
	/// <summary>
	/// The hero ID is stored before the lookup, so the tooltip and evolve handlers target the new
	/// ID even when the lookup fails.
	/// </summary>
	public void SetHero(long i64HeroID)
	{
		m_i64HeroID = i64HeroID;
		
		clHeroInfo cbHeroInfo = User.Instance.HerosInvetory.GetHeroInfoByID(i64HeroID);
		
		if (cbHeroInfo == null)
		{
			UnityEngine.Debug.LogError("SetHero " + i64HeroID);
			return;
		}
		
		// Pooled objects for the hero's equipment bonus and current stats. The current stats are
		// the baseline for the differences shown, and both objects are handed back at the end of
		// the method.
		ITEM_ABILITY item_abil = ObjectPools.Acquire<ITEM_ABILITY>();
		User.Instance.ItemInventory.GetEquipItemAbility(i64HeroID, item_abil);
		
		clCHAR_ABILITY charAbil = ObjectPools.Acquire<clCHAR_ABILITY>();

		User.Instance.HerosInvetory.GetHero_Ability(i64HeroID, ref item_abil, ref charAbil);

		if(null == charAbil)
			return;
		
		
		short i16Level_Evolve = 1;
		byte	byGrade_Evolve = 1;

		NrTableLeader_GradeByLv leader_gradeByLv = null;

		// For the leader, the target grade is the current grade plus one. For example, grade 2
		// looks up the leader row for grade 3, whose item requirement becomes the only condition.
		if (User.Instance.IsLeader(m_i64HeroID) == true)
		{
			byGrade_Evolve = cbHeroInfo.GetGrade();
			byGrade_Evolve++;
			
			leader_gradeByLv = TableLeader_GradeByLv_Limit.Instance.GetLeaderGradeByGrade(byGrade_Evolve);
			if (leader_gradeByLv == null)
			{
				UnityEngine.Debug.LogError("SetHero NrTableLeader_GradeByLv == null : " + i64HeroID + " Grade:" + byGrade_Evolve);
				return;
			}
			
			m_i32CharKind_Evolve = cbHeroInfo.Kind;
		}
		else
		{
			// For other heroes, the unlock table maps the current kind to the row describing its
			// evolution, and that row names the target kind. Without such a row, nothing is
			// redrawn.
			m_HeroUnlockInfo = TableHero_Unlock_Info.Instance.GetHeroUnlockInfoByEvolve(cbHeroInfo.Kind);
			if (m_HeroUnlockInfo == null)
			{
				return;
			}
			
			m_i32CharKind_Evolve = m_HeroUnlockInfo.i32CharKind;

			// 다음 변절시 변하는 레벨 값.
			i16Level_Evolve = TableHero_Level_Limit.Instance.GetHero_Level_Limit(cbHeroInfo.GetGrade());
		}
		
		
		m_CharInfo_Evolve = (NrTableCharInfo)TableCharInfo.Instance.Get(m_i32CharKind_Evolve);
		if (m_CharInfo_Evolve == null)
		{
			UnityEngine.Debug.LogError("SetHero HeroID " + i64HeroID + " CharKind :" + m_i32CharKind_Evolve);					
			return;
		}

		// Initialize clears the previous hero's values before the evolved stats are computed into
		// the same object.
		m_CharAbility_Evolve.Initialize();

		// The leader shows the user's name and a grade sprite chosen for the target grade. Other
		// heroes use the target character's own name and grade.
		if (User.Instance.IsLeader(m_i64HeroID) == true)
		{
			m_lbHeroName.text = User.Instance.Name;
			m_spGrade.spriteName = 	m_CharInfo_Evolve.GetGradeSpriteName(byGrade_Evolve);
			
			User.Instance.HerosInvetory.GetHero_Ability(ref item_abil, ref m_CharAbility_Evolve, cbHeroInfo.GetLevel(), byGrade_Evolve, m_i32CharKind_Evolve, cbHeroInfo.byRarity);
		}
		else
		{
			m_lbHeroName.text = m_CharInfo_Evolve.strName;
			m_spGrade.spriteName = 	m_CharInfo_Evolve.GetGradeSpriteName();
			
			User.Instance.HerosInvetory.GetHero_Ability(ref item_abil, ref m_CharAbility_Evolve, cbHeroInfo.GetLevel(), m_CharInfo_Evolve.iGrade, m_i32CharKind_Evolve, cbHeroInfo.byRarity);
		}

		// Each label shows the evolved value and its gain over the current stats. An evolved
		// attack of 120 against a current 100 is shown with a change of 20. MAX_ATTACK is the
		// value used for the attack label.
		m_lbAttack.text = GetStatText(m_CharAbility_Evolve.MAX_ATTACK, m_CharAbility_Evolve.MAX_ATTACK - charAbil.MAX_ATTACK);
		m_lbPhyDefense.text = GetStatText(m_CharAbility_Evolve.DEFENSE, m_CharAbility_Evolve.DEFENSE - charAbil.DEFENSE);
		m_lbMagicDefense.text = GetStatText(m_CharAbility_Evolve.MAG_DEFENSE, m_CharAbility_Evolve.MAG_DEFENSE - charAbil.MAG_DEFENSE);
		m_lbHP.text = GetStatText(m_CharAbility_Evolve.MaxHP, (m_CharAbility_Evolve.MaxHP - charAbil.MaxHP));

		bool isEnable = false;
		// 영웅 유힛 변절 조건.
		if (User.Instance.IsLeader(m_i64HeroID) == true)
		{
			isEnable = SetEvolveConditionInfo_Leader(cbHeroInfo, leader_gradeByLv);
		}
		else
		{
			isEnable = SetEvolveConditionInfo(cbHeroInfo, i16Level_Evolve);	
		}

		// 6진 이상은 변절상태값이 없기에 변절할 수 없도록 해둔다.
		if(m_CharInfo_Evolve.iGrade > 6)
			isEnable = false;
		
		SetSkillInfo();
		
		// The old effect is removed first, so the code below creates a fresh one only when the
		// button is enabled.
		RemoveEffectReciveButton();
		
		if(isEnable == false)
		{
			m_btHeroEvolve.isEnabled = false;
		}
		else
		{
			m_btHeroEvolve.isEnabled = true;
			
			if(m_EffectReciveButton == null)
			{
				m_EffectReciveButton = EffectManager.Instance.CreateEffect(m_btHeroEvolve.gameObject, "FX_UI_RECIVEBUTTON_WIDE", _callbackEffectCreate);
			}
		}
		
		ObjectPools.Release(item_abil);
		ObjectPools.Release(charAbil);
	}
	
	/// <summary>
	/// Called by the effect manager once the effect is created. If the evolve button's object is
	/// gone by then, the effect is dropped from the manager's list instead of being attached.
	/// </summary>
	void _callbackEffectCreate(SFXEffect sfxEffect)
	{
		if(null == sfxEffect.baseData.ParentGameObject || null == sfxEffect.baseData.ParentGameObject.transform)
		{
			EffectManager.Instance.RemoveFromList(sfxEffect.ID);
			return;
		}
		
		// Parents the effect under the button, stretches it vertically by 1.3 and raises it by
		// 0.8. It then moves the effect to the UI layer and sets a fixed render queue on its
		// renderers.
		sfxEffect.transform.parent = sfxEffect.baseData.ParentGameObject.transform;
		sfxEffect.transform.localScale = new UnityEngine.Vector3(1.0f, 1.3f, 1.0f);
		sfxEffect.transform.localPosition = new UnityEngine.Vector3(0.0f, 0.8f, 0.0f);
		
		ResourcesUtility.SetLayerRecursively(sfxEffect.gameObject, (int)UnityEngine.TsLayer.VIEW_UI);
		
		ShaderUtility.SetRenderQueue<UnityEngine.Renderer>(sfxEffect.gameObject, 4010);

		if(m_EffectReciveButton != null)
            m_EffectReciveButton.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Fills the two placeholders of a localized template. A negative difference is printed with
	/// its minus sign by ToString.
	/// </summary>
	public string GetStatText(long i64BagicStat, long i64ChangeStat)
	{
		string strStat	= string.Empty;
		strStat = TableText.Instance.GetTextByInterface("1755");
		
		strStat = strStat.Replace("@basic_state@", i64BagicStat.ToString());
		strStat = strStat.Replace("@change_state@", i64ChangeStat.ToString());
			
		return strStat;
	}

	/// <summary>
	/// The loop runs over five slots, but only the first three rows exist, so it hides every row.
	/// The item requirement then goes into row 0.
	/// </summary>
	public bool SetEvolveConditionInfo_Leader(clHeroInfo _HeroInfo, NrTableLeader_GradeByLv _Leader_GradeByLv)
	{
		for (int i = 0; i < 5; i++)
		{
			if (i < MAX_EVOLVE_CONDITION)
			{
				m_spConditionCheck[i].gameObject.SetActive(false);
				m_spConditionUnCheck[i].gameObject.SetActive(false);
				m_lbCondition[i].gameObject.SetActive(false);
				m_lbConditionValue[i].gameObject.SetActive(false);
			}
		}
		
		if (_HeroInfo == null || _Leader_GradeByLv == null)
		{
			UnityEngine.Debug.LogError("SetEvolveConditionInfo_Leader _HeroInfo == null || _Leader_GradeByLv == null ");
			return false;
		}

		return SetEvolveNeedItemInfo(_Leader_GradeByLv.i32ItemUnique, _Leader_GradeByLv.i64ItemNum, 0);
	}
	
	/// <summary>
	/// Walks up to five condition slots of the unlock entry and packs the valid ones into
	/// consecutive rows. Slots [5, 0, 7] fill rows 0 and 1, and the item requirement lands in row
	/// 2. Slots with a zero unique or no condition info are skipped.
	/// </summary>
	public bool SetEvolveConditionInfo(clHeroInfo _HeroInfo, short i16Level_Evolve)
	{
		int iCount = 0;
		bool isEnable = true;
		bool isCondition = true;
		short i16ConditionUnique_Current = 0;
		long i64ConditionValue_Current = 0;
		
		NrTableHero_Unlock_Condition pInfo = null;
		
		string strName = string.Empty;
		string strNameCure = string.Empty;
		
		for (int i = 0; i < 5; i++)
		{
			if (i < MAX_EVOLVE_CONDITION)
			{
				// iCount never exceeds i, so each row is hidden on its own iteration before any
				// later iteration can fill it. This clears rows left over from a previous hero.
				if (i >= iCount)
				{
					m_spConditionCheck[i].gameObject.SetActive(false);
					m_spConditionUnCheck[i].gameObject.SetActive(false);
					m_lbCondition[i].gameObject.SetActive(false);
					m_lbConditionValue[i].gameObject.SetActive(false);
				}
			}
			
			if (m_HeroUnlockInfo.i16ConditionUnique[i] <= 0)
			{
				continue;
			}

			i16ConditionUnique_Current = m_HeroUnlockInfo.i16ConditionUnique[i];
			i64ConditionValue_Current = m_HeroUnlockInfo.i64ConditionValue[i];
			
			pInfo = (NrTableHero_Unlock_Condition)TableHero_Unlock_Condition.Instance.GetHeroUnlockConditionInfo(i16ConditionUnique_Current);
			if (pInfo == null)
			{
				continue;
			}
			
			isEnable = false;
			// A result of 0 from the completion check means the condition is met.
			if (User.Instance.IsHeroUnlockConditionComplete(i16ConditionUnique_Current, i64ConditionValue_Current) == 0)
			{
				isEnable = true;
			}
			
			TableHero_Unlock_Condition.Instance.GetHeroUnlockConditionInfoText(i16ConditionUnique_Current, i64ConditionValue_Current, pInfo, isEnable, ref strName, ref strNameCure);
			
			m_lbCondition[iCount].gameObject.SetActive(true);
			m_lbConditionValue[iCount].gameObject.SetActive(true);
			
			m_lbCondition[iCount].text = strName;
			m_lbConditionValue[iCount].text = strNameCure;
			
			if (isEnable == true)
			{
				m_spConditionCheck[iCount].gameObject.SetActive(true);
				m_spConditionUnCheck[iCount].gameObject.SetActive(false);
			}
			else
			{
				isCondition = false;
				m_spConditionCheck[iCount].gameObject.SetActive(false);
				m_spConditionUnCheck[iCount].gameObject.SetActive(true);
			}
			
			iCount++;
		}

		// Evolving needs every shown condition met and enough items. When conditions take all
		// three rows, the item check returns true without being shown.
		isEnable = SetEvolveNeedItemInfo(m_HeroUnlockInfo.i32NeedItemUnique, m_HeroUnlockInfo.i64NeddItemNum, iCount) && isCondition;

		return isEnable;
	}
	
	/// <summary>
	/// Returns true without drawing anything when no row is left or the item is unknown, so a
	/// missing item entry does not block evolving.
	/// </summary>
	public bool SetEvolveNeedItemInfo(int i32NeedItemUnique, long i64NeedItemNum, int i32Count)
	{
		bool isEnable = true;
		
		if (i32Count >= MAX_EVOLVE_CONDITION)
		{
			return isEnable;
		}

		ITEM_INFO pItemInfo = ItemManager.Instance.GetItemInfo(i32NeedItemUnique);
		if (pItemInfo == null) 
			return isEnable;
		
		m_lbCondition[i32Count].gameObject.SetActive(true);
		m_lbConditionValue[i32Count].gameObject.SetActive(true);
		
		long i64TotalCharKindCount = User.Instance.ItemInventory.GetItemNumByItemTypeItemUnique(pItemInfo.eItemType, i32NeedItemUnique);

		// Compares the owned count against the required count. Holding 3 of 5 shows "3/5" with the
		// 3 in red and blocks evolving, while holding 5 or more shows the count in white.
		if (i64TotalCharKindCount >= i64NeedItemNum)
		{
			m_spConditionCheck[i32Count].gameObject.SetActive(true);
			m_spConditionUnCheck[i32Count].gameObject.SetActive(false);
			isEnable = true;
		}
		else
		{
			m_spConditionCheck[i32Count].gameObject.SetActive(false);
			m_spConditionUnCheck[i32Count].gameObject.SetActive(true);
			isEnable = false;
		}
		
		m_strText = string.Empty;
		TextParser.Instance.ReplaceParam(ref m_strText, TableText.Instance.GetTextByUnlockCondition("21"), "item", pItemInfo.strName, "num", i64NeedItemNum);
		m_lbCondition[i32Count].text = string.Format("[ffffff]{0}", m_strText);

		if(isEnable)
		{
			m_lbConditionValue[i32Count].text = string.Format("[ffffff]{0}/{1}", i64TotalCharKindCount, i64NeedItemNum);
		}
		else
		{
			m_lbConditionValue[i32Count].text = string.Format("[ff381d]{0}[ffffff]/{1}", i64TotalCharKindCount, i64NeedItemNum);
		}

		//얻을 수 있는 곳
		if (pItemInfo.strPlace != string.Empty)
		{
			m_lbGetPlace.text = pItemInfo.strPlace;
			m_lbGetPlace.gameObject.SetActive(true);
		}
		else
		{
			m_lbGetPlace.gameObject.SetActive(false);
		}
		
		return isEnable;
	}
	
	/// <summary>
	/// Fills the skill icons of the evolved character from entries 0 to 4 of its skill list,
	/// skipping entries 5 and 6. Active and passive icons are packed to the front of their rows.
	/// </summary>
	public void SetSkillInfo()
	{
		for (int i = 0; i < 3; i++)
		{
			m_i32SkillActiveUnique[i] = 0;
		}
		
		for (int j = 0; j < 2; j++)
		{
			m_i32SkillPassiveUnique[j] =0;
		}
		
		int iIndexActive = 0;
		int iIndexPassive = 0;
		
		NrTableBattle_Skill_Info attackSKillInfo = null;
		NrTablePassive_Info passiveInfo = null;
		for (int k = 0; k < 7; k++)
		{
			if (k == 5 || k == 6)
			{
				continue;
			}
			
			short i16SkillUnique = m_CharInfo_Evolve.i16SkillUnique[k];

			if (!m_CharInfo_Evolve.szSkillTreeGroup.Equals("none"))
			{
				User.Instance.IsChangeSkillUnique(m_i64HeroID, m_CharInfo_Evolve.siUnique, m_CharInfo_Evolve.szSkillTreeGroup, (eSkillTreeTierType)(k + (int)eSkillTreeTierType.ACTIVE1_SKILL_CHANGE),  ref i16SkillUnique);
			}

			// A missing active skill writes the placeholder icon into the current slot without
			// advancing, so the next valid skill overwrites it. A placeholder therefore stays only
			// when no valid skill follows it.
			if (k == 0 || k == 1 || k == 2)
			{
				attackSKillInfo = TableBattle_Skill_Info.Instance.Get(i16SkillUnique);
				
				if (attackSKillInfo == null)
				{
					m_spSkillActive[iIndexActive].spriteName = "skill_icon_bg";
				}
				else
				{
							
					if (iIndexActive >= 3)
					{
						continue;
					}
					m_spSkillActive[iIndexActive].spriteName = attackSKillInfo.strSkillIconName;
					iIndexActive++;
				}
			}
			else if (k == 3 || k == 4)
			{
				// Missing passives are skipped outright. Found passives are made visible, and
				// their unique is stored per slot.
				passiveInfo = TablePassive_Info.Instance.Get(i16SkillUnique);
				
				if (passiveInfo == null)
				{
					continue;
				}
				
				if (iIndexPassive >= 2)
				{
					continue;
				}
				
				m_spSkillPassive[iIndexPassive].gameObject.SetActive(true);
				m_spSkillPassive[iIndexPassive].spriteName = passiveInfo.strSkillIconName;
				m_i32SkillPassiveUnique[iIndexPassive] = i16SkillUnique;
				iIndexPassive++;
			}
		}
	}
	
	int m_i32CharKind = 0;
	public int CharKind
	{
		get { return m_i32CharKind; }
	}

	byte _byHeroGrade = 0;

	/// <summary>
	/// Stores the resulting kind and grade, plays the evolution cutscene with them and closes this
	/// form.
	/// </summary>
	public void SetEvolution(int i32BeforeCharKind, byte byHeroGrade, int i32CharKind, UICutScene_HeroEmploy.eEnterPath enterPath)
	{
		m_i32CharKind = i32CharKind;
		_byHeroGrade = byHeroGrade;

		EndMoveHideRebirth();
		Close ();
	}

	public void EndMoveHideRebirth()
	{
		UICutScene_HeroEvolution _uiHeroEvolution = UIFormManager.Instance.OpenUIForm<UICutScene_HeroEvolution>("Lobby_Direct_HeroEvolution", TsLoadRequest.LoadType.None, "UI Root (2D)");
		if(_uiHeroEvolution != null)
		{
			_uiHeroEvolution.StartDirectHeroEvolution(m_i32CharKind, _byHeroGrade);
		}
	}

	/// <summary>
	/// Tells the hero management manager that this form has closed.
	/// </summary>
	public override void CallbackClose()
	{
		NrTSingleton<UIHeroManagement_Manager>.Instance.CallBackClose();
	}

	/// <summary>
	/// Removes the button glow after closing, so the effect does not stay behind when the form is
	/// gone.
	/// </summary>
	public override void Close()
	{
		base.Close();

		RemoveEffectReciveButton();
	}
	
	/// <summary>
	/// The field is overwritten with RemoveEffect's return value, and that value decides whether
	/// SetHero creates a new glow next time.
	/// </summary>
	public void RemoveEffectReciveButton()
	{
		if(m_EffectReciveButton != null)
		{
			m_EffectReciveButton = EffectManager.Instance.RemoveEffect(m_EffectReciveButton.ID);
		}
	}
}
