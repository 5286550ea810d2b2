/*
 * Serves text strings held by NTextManager, filling it through one of three loaders, and builds
 * colored skill tooltips from skill table values. LoadTextList reads the group list from
 * Resources, or reloads if groups already exist. LoadTextList_TXT installs a file-based context
 * loader and reads the list from a root path once. LoadTextList_Asset is a coroutine that fetches
 * the list and then each group file through RPU asynchronous loads. Lookups forward to
 * NTextManager, and the tooltip builders fill a skill_explain template with level-scaled stat
 * values through TextParser.ReplaceParam.
 */
using MelreLix;
using ValtaNix;
using RPU;
using Teldetec.COMMON;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Construction is private, so callers reach the object through the inherited Instance, as the
/// tooltip builders do with TableText.Instance.
/// </summary>
public class TableText : foundation.NrTSingleton<TableText>
{
	/// <summary>
	/// Set and checked only by LoadTextList_TXT. The Resources and asset loaders neither read nor
	/// set it, so they can still run after a TXT load.
	/// </summary>
	bool _isLoaded = false;

	private TableText()
	{}

	/*
	 * Text 로딩
	 */
	public void LoadTextList()
	{
		// A non-zero group count means the manager already holds groups. The call then hands over
		// to NTextManager.Reload and returns instead of parsing the group list again.
		if (NTextManager.Instance.GroupCount > 0)
		{
			Debug.LogError("TableText - Reload");
			NTextManager.Instance.Reload();
			return;
		}
		string FilePath = StringBuilder.StringFormat("Mobile/ndt/TextGroupList");
		TextAsset srcAsset = Resources.Load(FilePath) as TextAsset;
		// Resources.Load yields null when no TextAsset exists at that path, so a missing list ends
		// the call silently with nothing loaded.
		if(srcAsset == null) return;

		// An empty root path is passed here, whereas LoadTextList_TXT passes its rootPath.
		// "[TextFiles]" is the section whose rows list the groups, as the asset loader also reads
		// it.
		NTextManager.Instance.LoadFromGroupListContext(srcAsset.text, string.Empty, true, "[TextFiles]");
	}

	public void LoadTextList_TXT (string rootPath)
	{
		// A second call returns at once even with a different rootPath, so only the first root is
		// ever loaded.
		if (_isLoaded)
			return;

		string FilePath = StringBuilder.StringFormat("ndt/textgrouplist");
		// The file-based loader is assigned on the shared manager before the list is processed,
		// and it remains set for later work on NTextManager.
		NTextManager.Instance._contextLoader = new ValtaNix.ContextLoader.AtFile();
		string strConvert = MonoPatch.GetStrToTxt (rootPath, FilePath);
		NTextManager.Instance.LoadFromGroupListContext(strConvert , rootPath, true, "[TextFiles]");
		// Set whatever the manager reported, since the result of LoadFromGroupListContext is not
		// checked.
		_isLoaded = true;

	}

	/// <summary>
	/// Each wait loop yields null, so the work spreads over frames. The final yielded value is a
	/// boxed true whether or not the section was found or any group loaded.
	/// </summary>
	public IEnumerator LoadTextList_Asset(MonoBehaviour _mono)
	{
		string FilePath = StringBuilder.StringFormat("Ndt/Text/TextGroupList");
		MonoPatch.CAssetLoader CQLoader_str = new MonoPatch.CAssetLoader();
		// CQLoader_str.LoadAsset is the callback handed to the load, and its dr field is read only
		// after isDone turns true.
		RPU.AsyncWait await = RPU.Service.LoadAsyncManagedMode( MonoPatch.NDTFC(FilePath), CQLoader_str.LoadAsset,AssetCacheGroup.IGNORE);
		while ( !await.isDone) { yield return null; }
		
		ValtaNix.NDataReader dr = CQLoader_str.dr;
		string sectinName = "[TextFiles]";
		// If the section is absent, the loop is skipped and the coroutine still ends with true.
		if (dr.BeginSection(sectinName))
		{
			foreach (ValtaNix.NDataReader.Row row in dr)
			{
				// In each row, column 0 is the group key and column 1 the file that holds that
				// group's text.
				string strTextGroupKey = row.GetColumn(0);
				string strFileName = row.GetColumn(1);
				// A false from SetGroupText skips the row before any file load starts, so no
				// frames are spent on it.
				if(NTextManager.Instance.SetGroupText(strTextGroupKey, true) == false)
				{
					continue;
				}
				// A fresh string loader is used per row. Files are fetched one after another, each
				// awaited before the next row, so total time is the sum of all file loads.
				MonoPatch.CAssetLoader_String CQLoader_String = new MonoPatch.CAssetLoader_String();
				string filepath = MonoPatch.NDTFC(strFileName);
				RPU.AsyncWait await_Loader = RPU.Service.LoadAsyncManagedMode( filepath, CQLoader_String.LoadAsset,AssetCacheGroup.IGNORE);
				while ( !await_Loader.isDone) { yield return null; }

				// The group is looked up by the same key just given to SetGroupText and filled
				// from the string that the loader captured.
				NTextGroup _TG = NTextManager.Instance.GetTextGroup(strTextGroupKey );
				// A failed parse only moves on to the next row; nothing is logged or counted.
				if(_TG.LoadFromContext( CQLoader_String._strLoadData) == false)
				{
					continue;
				}
			}
			
		}
		
		yield return (object) true;
	}

	public bool IsTextOneKey(string str)
	{
		return NTextManager.Instance.IsTextOneKey(str);
	}

	/*
	 * Text 가져오기
	 */
	public string GetText(string str)
	{
		return NTextManager.Instance.GetText(str);
	}

	/// <summary>
	/// The two-key form passes an empty srctext, and the three-key overload lets the caller supply
	/// one.
	/// </summary>
	public string GetText(string groupkey, string textkey)
	{
		return NTextManager.Instance.GetText(groupkey, textkey, string.Empty);
	}

	public string GetText(string groupkey, string textkey, string srctext)
	{
		return NTextManager.Instance.GetText(groupkey, textkey, srctext);
	}

	/// <summary>
	/// Each GetTextBy helper pins one group key and passes an empty srctext. The string literal,
	/// not the method name, selects the group: GetTextByMailText reads "mail_title", for example.
	/// </summary>
	public string GetTextByCharInfo(string strTextKey)
	{
		return NTextManager.Instance.GetText("charinfo", strTextKey, string.Empty);
	}

	public string GetTextByEventMapInfo(string strTextKey)
	{
		return NTextManager.Instance.GetText("eventmapinfo", strTextKey, string.Empty);
	}

	public string GetTextByMapInfo(string strTextKey)
	{
		return NTextManager.Instance.GetText("map_info", strTextKey, string.Empty);
	}

	public string GetTextByEventScript(string strTextKey)
	{
		return NTextManager.Instance.GetText("eventscript", strTextKey, string.Empty);
	}

	public string GetTextByHeroScript(string strTextKey)
	{
		return NTextManager.Instance.GetText("heroscript", strTextKey, string.Empty);
	}

	public string GetTextByInterface(string strTextKey)
	{
		return NTextManager.Instance.GetText("interface", strTextKey, string.Empty);
	}
	
	public string GetTextByItem(string strTextKey)
	{
		return NTextManager.Instance.GetText("item", strTextKey, string.Empty);
	}
	
	public string GetTextByNotify(string strTextKey)
	{
		return NTextManager.Instance.GetText("notify", strTextKey, string.Empty);
	}

	public string GetTextByRadioChat(string strTextKey)
	{
		return NTextManager.Instance.GetText("radiochat", strTextKey, string.Empty);
	}

	public string GetTextByRaidBoss(string strTextKey)
	{
		return NTextManager.Instance.GetText("raidboss", strTextKey, string.Empty);
	}

	public string GetTextBySkillInfo(string strTextKey)
	{
		return NTextManager.Instance.GetText("skillinfo", strTextKey, string.Empty);
	}

	public string GetTextBySkillInfoExplain(string strTextKey)
	{
		return NTextManager.Instance.GetText("skill_explain", strTextKey, string.Empty);
	}

	public string GetTextByExpedition(string strTextKey) 
	{
		return NTextManager.Instance.GetText("expedition", strTextKey, string.Empty);
	}

	/// <summary>
	/// Supplies the '@'-delimited templates that _GetSkillTreeToolTipText splits.
	/// </summary>
	public string GetTextBySkillTreeAbility(string strTextKey) 
	{
		return NTextManager.Instance.GetText("skill_tree_ability", strTextKey, string.Empty);
	}

	public string GetTextByAchievement(string strTextKey) {
		return NTextManager.Instance.GetText("achievement", strTextKey, string.Empty);
	}

	public string GetTextByStore(string strTextKey)
	{
		return NTextManager.Instance.GetText("store", strTextKey, string.Empty);
	}

	/////////////////////
	private float _GetValue(float _value)
	{
		// Absolute value: -12.5 is shown as 12.5, and zero or positive values pass through. NaN
		// fails the test and comes back as NaN.
		if(_value < 0f)
		{
			_value *= -1f;
		}
		return _value;
	}
	/// <summary>
	/// Joins the skillinfo name, the color tag, "Lv." and the level with no separator. For example,
	/// level 5 gives the name followed by "[FF7C00]Lv.5".
	/// </summary>
	public string GetSkillTitle(string strTextKey, int level)
	{
		string strTotal = string.Empty;
		string _color = "[FF7C00]";
		strTotal = StringBuilder.StringFormat("{0}{1}Lv.{2}", TableText.Instance.GetTextBySkillInfo(strTextKey), _color, level);
		return strTotal;
	}
	/// <summary>
	/// Indexes 0 to 2 read the active skill detail table, and 3 or 4 read the passive detail table,
	/// both looked up by _unique and _grade. Any other index, or no row for the pair, returns the
	/// empty string.
	/// </summary>
	public string _GetSkillTooltipText(string strTextKey, int _index, int _level, long _unique, byte _grade)
	{
		string strTotal = string.Empty;
		string _color = "[FF7C00]";
		// Each scaled stat is base + (_level - 1) * increment, passed through _GetValue and
		// printed with two decimals between the color tag and "[-]". For example, fAttack 10 with
		// fInc_Attack 2.5 at level 3 gives 10 + 2 * 2.5 = 15, shown as "[FF7C00]15.00[-]".
		if(_index == 0 || _index == 1 || _index == 2)
		{
			NrTableBattle_Skill_Detail table_skill_detail = TableBattle_Skill_Detail.Instance.Get(_unique, _grade);
			if(table_skill_detail == null)
			{
				return strTotal;
			}
			// ReplaceParam receives the skill_explain template plus name/value pairs, and strTotal
			// takes its result through ref. dotcount is fApplyTime / fDotInterval with no
			// decimals, so 6 / 1.5 gives 4. A zero interval gives an infinite or NaN float rather
			// than an exception. applytime and damagecount go in raw, without _GetValue or fixed
			// decimals.
			TextParser.Instance.ReplaceParam(ref strTotal
				, TableText.Instance.GetTextBySkillInfoExplain(strTextKey)
				, "applytime", StringBuilder.StringFormat("{0}{1}[-]",_color, table_skill_detail.fApplyTime)
				, "dotcount", StringBuilder.StringFormat("{0}{1:F0}[-]",_color, _GetValue(table_skill_detail.fApplyTime/table_skill_detail.fDotInterval))
				, "damagecount", StringBuilder.StringFormat("{0}{1}[-]",_color, table_skill_detail.siDamageCount)
				, "attack", StringBuilder.StringFormat("{0}{1:F2}[-]",_color, _GetValue(table_skill_detail.fAttack + ((_level - 1) * table_skill_detail.fInc_Attack)))
				, "attackspeed", StringBuilder.StringFormat("{0}{1:F2}[-]",_color, _GetValue(table_skill_detail.fAttackSpeed + ((_level - 1) * table_skill_detail.fInc_AttackSpeed)))
				, "pdefense", StringBuilder.StringFormat("{0}{1:F2}[-]",_color, _GetValue(table_skill_detail.fP_Defense + ((_level - 1) * table_skill_detail.fInc_P_Defense)))
				, "mdefense", StringBuilder.StringFormat("{0}{1:F2}[-]",_color, _GetValue(table_skill_detail.fM_Defense + ((_level - 1) * table_skill_detail.fInc_M_Defense)))
				, "movespeed", StringBuilder.StringFormat("{0}{1:F2}[-]",_color, _GetValue(table_skill_detail.fMoveSpeed + ((_level - 1) * table_skill_detail.fInc_MoveSpeed)))
				, "pcritical", StringBuilder.StringFormat("{0}{1:F2}[-]",_color, _GetValue(table_skill_detail.fP_Critical + ((_level - 1) * table_skill_detail.fInc_P_Critical)))
				, "mcritical", StringBuilder.StringFormat("{0}{1:F2}[-]",_color, _GetValue(table_skill_detail.fM_Critical + ((_level - 1) * table_skill_detail.fInc_M_Critical)))
				, "evaderate", StringBuilder.StringFormat("{0}{1:F2}[-]",_color, _GetValue(table_skill_detail.fP_EvadeRate + ((_level - 1) * table_skill_detail.fInc_P_EvadeRate)))
				, "hitrate", StringBuilder.StringFormat("{0}{1:F2}[-]",_color, _GetValue(table_skill_detail.fP_HitRate + ((_level - 1) * table_skill_detail.fInc_P_HitRate)))
				, "damage_p_atk", StringBuilder.StringFormat("{0}{1:F2}[-]",_color, _GetValue(table_skill_detail.damage_p_atk + ((_level - 1) * table_skill_detail.fInc_damage_p_atk)))
				, "stateproblem_rate", StringBuilder.StringFormat("{0}{1:F2}[-]",_color, _GetValue(table_skill_detail.fStateProblem_Rate + ((_level - 1) * table_skill_detail.fInc_StateProblem_Rate)))
				, "adddamage", StringBuilder.StringFormat("{0}{1:F2}[-]",_color, _GetValue(table_skill_detail.fAddDamage + ((_level - 1) * table_skill_detail.fInc_AddDamage)))
				, "reducedamage", StringBuilder.StringFormat("{0}{1:F2}[-]",_color, _GetValue(table_skill_detail.fReduceHitDamage + ((_level - 1) * table_skill_detail.fInc_ReduceHitDamage)))	// 피격 데미지 감소
				, "pcriticaldamage", StringBuilder.StringFormat("{0}{1:F2}[-]",_color, _GetValue(table_skill_detail.fAddPhyCriDamage + ((_level - 1) * table_skill_detail.fInc_AddPhyCriDamage)))	// 준 물리 크리 데미지
				, "mcriticaldamage", StringBuilder.StringFormat("{0}{1:F2}[-]",_color, _GetValue(table_skill_detail.fAddSkillCriDamage + ((_level - 1) * table_skill_detail.fInc_AddSkillCriDamage)))	// 준 스킬 크리 데미지
				, "reducecooltime", StringBuilder.StringFormat("{0}{1:F2}[-]",_color, _GetValue(table_skill_detail.fReduceCoolTime + ((_level - 1) * table_skill_detail.fInc_ReduceCoolTime)))	// 쿨타임 감소
				, "pdrain", StringBuilder.StringFormat("{0}{1:F2}[-]",_color, _GetValue(table_skill_detail.fAddPhyHPDrain + ((_level - 1) * table_skill_detail.fInc_AddPhyHPDrain)))	// 준 물리 뱀파이어
				, "mdrain", StringBuilder.StringFormat("{0}{1:F2}[-]",_color, _GetValue(table_skill_detail.fAddSkillHPDrain + ((_level - 1) * table_skill_detail.fInc_AddSkillHPDrain)))	// 준 스킬 뱀파이어
				, "reducepcritical", StringBuilder.StringFormat("{0}{1:F2}[-]",_color, _GetValue(table_skill_detail.fReducePhyCriHitChance + ((_level - 1) * table_skill_detail.fInc_ReducePhyCriHitChance)))	// 피격시 물리 크리 차단 확률
				, "reducemcritical", StringBuilder.StringFormat("{0}{1:F2}[-]",_color, _GetValue(table_skill_detail.fReduceSkillCriHitChance + ((_level - 1) * table_skill_detail.fInc_ReduceSkillCriHitChance)))	// 피격시 스킬 크리 차단 확률
				, "pignoredamage", StringBuilder.StringFormat("{0}{1:F2}[-]",_color, _GetValue(table_skill_detail.fIgnorePhyDefDamage + ((_level - 1) * table_skill_detail.fInc_IgnorePhyDefDamage)))
				, "mignoredamage", StringBuilder.StringFormat("{0}{1:F2}[-]",_color, _GetValue(table_skill_detail.fIgnoreSkillDefDamage + ((_level - 1) * table_skill_detail.fInc_IgnoreSkillDefDamage)))
				, "hpregen", StringBuilder.StringFormat("{0}{1:F2}[-]",_color, _GetValue(table_skill_detail.fHPRegen + ((_level - 1) * table_skill_detail.fInc_HPRegen)))
				, "reflectpdamage", StringBuilder.StringFormat("{0}{1:F2}[-]",_color, _GetValue(table_skill_detail.fReflectPhyDamage + ((_level - 1) * table_skill_detail.fInc_ReflectPhyDamage)))
				, "reflectmdamage", StringBuilder.StringFormat("{0}{1:F2}[-]",_color, _GetValue(table_skill_detail.fReflectSkillDamage + ((_level - 1) * table_skill_detail.fInc_ReflectSkillDamage)))
				, "reduceproblem", StringBuilder.StringFormat("{0}{1:F2}[-]",_color, _GetValue(table_skill_detail.fReduceProblem + ((_level - 1) * table_skill_detail.fInc_ReduceProblem)))
				, "reduceproblemtime", StringBuilder.StringFormat("{0}{1:F2}[-]",_color, _GetValue(table_skill_detail.fReduceProblemTime + ((_level - 1) * table_skill_detail.fInc_ReduceProblemTime)))
				);
		}
		else if(_index == 3 || _index == 4)
		{
			// Passive rows use their own names with a p_ prefix, and p_main and p_sub scale their
			// condition values by level the same way as the stats.
			NrTablePassive_Detail table_skill_detail = TablePassive_Detail.Instance.Get(_unique, _grade);
			if(table_skill_detail == null)
			{
				return strTotal;
			}

			// p_param1 to p_param5 read effectInfo[0] to effectInfo[4], so a passive row needs at
			// least five entries there. p_applytime is fDurationTime inserted raw, without level
			// scaling.
			TextParser.Instance.ReplaceParam(ref strTotal
				, TableText.Instance.GetTextBySkillInfoExplain(strTextKey)
				, "p_attack", StringBuilder.StringFormat("{0}{1:F2}[-]",_color, _GetValue(table_skill_detail.fAttack + ((_level - 1) * table_skill_detail.fInc_Attack)))
				, "p_attackspeed", StringBuilder.StringFormat("{0}{1:F2}[-]",_color,_GetValue(table_skill_detail.fAttackSpeed + ((_level - 1) * table_skill_detail.fInc_AttackSpeed)))
				, "p_pdefense", StringBuilder.StringFormat("{0}{1:F2}[-]",_color, _GetValue(table_skill_detail.fP_Defense + ((_level - 1) * table_skill_detail.fInc_P_Defense)))
				, "p_mdefense", StringBuilder.StringFormat("{0}{1:F2}[-]",_color, _GetValue(table_skill_detail.fM_Defense + ((_level - 1) * table_skill_detail.fInc_M_Defense)))
				, "p_movespeed", StringBuilder.StringFormat("{0}{1:F2}[-]",_color, _GetValue(table_skill_detail.fMoveSpeed + ((_level - 1) * table_skill_detail.fInc_MoveSpeed)))
				, "p_pcritical", StringBuilder.StringFormat("{0}{1:F2}[-]",_color, _GetValue(table_skill_detail.fP_Critical + ((_level - 1) * table_skill_detail.fInc_P_Critical)))
				, "p_mcritical", StringBuilder.StringFormat("{0}{1:F2}[-]",_color, _GetValue(table_skill_detail.fM_Critical + ((_level - 1) * table_skill_detail.fInc_M_Critical)))
				, "p_evaderate", StringBuilder.StringFormat("{0}{1:F2}[-]",_color, _GetValue(table_skill_detail.fP_EvadeRate + ((_level - 1) * table_skill_detail.fInc_P_EvadeRate)))
				, "p_hitrate", StringBuilder.StringFormat("{0}{1:F2}[-]",_color, _GetValue(table_skill_detail.fP_HitRate + ((_level - 1) * table_skill_detail.fInc_P_HitRate)))
				, "p_main", StringBuilder.StringFormat("{0}{1:F2}[-]",_color, _GetValue(table_skill_detail.fMainCondition_Value + ((_level - 1) * table_skill_detail.fMainCondition_Inc)))
				, "p_sub", StringBuilder.StringFormat("{0}{1:F2}[-]",_color, _GetValue(table_skill_detail.fSubCondition_Value + ((_level - 1) * table_skill_detail.fSubCondition_Inc)))
				, "p_param1", StringBuilder.StringFormat("{0}{1:F2}[-]",_color, _GetValue(table_skill_detail.effectInfo[0].fValue + ((_level - 1) * table_skill_detail.effectInfo[0].fInc)))
				, "p_param2", StringBuilder.StringFormat("{0}{1:F2}[-]",_color, _GetValue(table_skill_detail.effectInfo[1].fValue + ((_level - 1) * table_skill_detail.effectInfo[1].fInc)))
				, "p_param3", StringBuilder.StringFormat("{0}{1:F2}[-]",_color, _GetValue(table_skill_detail.effectInfo[2].fValue + ((_level - 1) * table_skill_detail.effectInfo[2].fInc)))
				, "p_param4", StringBuilder.StringFormat("{0}{1:F2}[-]",_color, _GetValue(table_skill_detail.effectInfo[3].fValue + ((_level - 1) * table_skill_detail.effectInfo[3].fInc)))
				, "p_param5", StringBuilder.StringFormat("{0}{1:F2}[-]",_color, _GetValue(table_skill_detail.effectInfo[4].fValue + ((_level - 1) * table_skill_detail.effectInfo[4].fInc)))
				, "p_applytime", StringBuilder.StringFormat("{0}{1}[-]",_color, table_skill_detail.fDurationTime)
				);
		}

		// Still empty here for indexes outside 0 to 4.
		return strTotal;
	}

	/// <summary>
	/// Mirrors the active branch of _GetSkillTooltipText, but has no index check and supplies only
	/// the keys up to stateproblem_rate. Keys such as reducedamage or pdrain are not supplied from
	/// here.
	/// </summary>
	public string _GetCombinationSkillTooltipText(string strTextKey, int _level, long _unique, byte _grade)
	{
		string strTotal = string.Empty;
		string _color = "[FF7C00]";
		{		// 현재는 액티브만 적용
			NrTableBattle_Skill_Detail table_skill_detail = TableBattle_Skill_Detail.Instance.Get(_unique, _grade);
			if(table_skill_detail == null)
			{
				return strTotal;
			}
			TextParser.Instance.ReplaceParam(ref strTotal
				, TableText.Instance.GetTextBySkillInfoExplain(strTextKey)
				, "applytime", StringBuilder.StringFormat("{0}{1}[-]",_color, table_skill_detail.fApplyTime)
				, "dotcount", StringBuilder.StringFormat("{0}{1:F0}[-]",_color, _GetValue(table_skill_detail.fApplyTime/table_skill_detail.fDotInterval))
				, "damagecount", StringBuilder.StringFormat("{0}{1}[-]",_color, table_skill_detail.siDamageCount)
				, "attack", StringBuilder.StringFormat("{0}{1:F2}[-]",_color, _GetValue(table_skill_detail.fAttack + ((_level - 1) * table_skill_detail.fInc_Attack)))
				, "attackspeed", StringBuilder.StringFormat("{0}{1:F2}[-]",_color, _GetValue(table_skill_detail.fAttackSpeed + ((_level - 1) * table_skill_detail.fInc_AttackSpeed)))
				, "pdefense", StringBuilder.StringFormat("{0}{1:F2}[-]",_color, _GetValue(table_skill_detail.fP_Defense + ((_level - 1) * table_skill_detail.fInc_P_Defense)))
				, "mdefense", StringBuilder.StringFormat("{0}{1:F2}[-]",_color, _GetValue(table_skill_detail.fM_Defense + ((_level - 1) * table_skill_detail.fInc_M_Defense)))
				, "movespeed", StringBuilder.StringFormat("{0}{1:F2}[-]",_color, _GetValue(table_skill_detail.fMoveSpeed + ((_level - 1) * table_skill_detail.fInc_MoveSpeed)))
				, "pcritical", StringBuilder.StringFormat("{0}{1:F2}[-]",_color, _GetValue(table_skill_detail.fP_Critical + ((_level - 1) * table_skill_detail.fInc_P_Critical)))
				, "mcritical", StringBuilder.StringFormat("{0}{1:F2}[-]",_color, _GetValue(table_skill_detail.fM_Critical + ((_level - 1) * table_skill_detail.fInc_M_Critical)))
				, "evaderate", StringBuilder.StringFormat("{0}{1:F2}[-]",_color, _GetValue(table_skill_detail.fP_EvadeRate + ((_level - 1) * table_skill_detail.fInc_P_EvadeRate)))
				, "hitrate", StringBuilder.StringFormat("{0}{1:F2}[-]",_color, _GetValue(table_skill_detail.fP_HitRate + ((_level - 1) * table_skill_detail.fInc_P_HitRate)))
				, "damage_p_atk", StringBuilder.StringFormat("{0}{1:F2}[-]",_color, _GetValue(table_skill_detail.damage_p_atk + ((_level - 1) * table_skill_detail.fInc_damage_p_atk)))
				, "stateproblem_rate", StringBuilder.StringFormat("{0}{1:F2}[-]",_color, _GetValue(table_skill_detail.fStateProblem_Rate + ((_level - 1) * table_skill_detail.fInc_StateProblem_Rate)))
				);
		}
		return strTotal;
	}

	public string _GetSkillTreeToolTipText(string strTextKey, float values)
	{
		string _color = "[FF7C00]";
		string str = TableText.Instance.GetTextBySkillTreeAbility(strTextKey);
		string[] strArray = str.Split('@');
		int len = strArray.Length;
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		for (int j=0; j<len; j++)
		{
			var str_Concat = strArray[j];
			if(j%2 == 0)
			{
				sb.Append(str_Concat);
			}
			else
			{
				sb.Append(StringBuilder.StringFormat("{0}{1}[-]",_color, values));
			}
		}

		return sb.ToString();
	}

	public string GetTextBySummonerSkillInfo(string strTextKey)
	{
		return NTextManager.Instance.GetText("summonerskillinfo", strTextKey, string.Empty);
	}
	
	public string GetTextBySystem(string strTextKey)
	{
		return NTextManager.Instance.GetText("system", strTextKey, string.Empty);
	}
	
	public string GetTextByTicket(string strTextKey)
	{
		return NTextManager.Instance.GetText("ticket", strTextKey, string.Empty);
	}
	
	public string GetTextByUseItem(string strTextKey)
	{
		return NTextManager.Instance.GetText("useitem", strTextKey, string.Empty);
	}

	/// <summary>
	/// Reads the "char_name" group, and the helper below reads "item_info"; neither key carries the
	/// Use of the method names.
	/// </summary>
	public string GetTextByUseCharName(string strTextKey)
	{
		return NTextManager.Instance.GetText("char_name", strTextKey, string.Empty);
	}

	public string GetTextByUseItemInfo(string strTextKey)
	{
		return NTextManager.Instance.GetText("item_info", strTextKey, string.Empty);
	}

	public string GetTextByRuneExpain(string strTextKey)
	{
		return NTextManager.Instance.GetText("rune_explain", strTextKey, string.Empty);
	}
	
	public string GetTextByUnlockCondition(string strTextKey)
	{
		return NTextManager.Instance.GetText("unlock_condition", strTextKey, string.Empty);
	}

	public string GetTextByMilitia(string strTextKey)
	{
		return NTextManager.Instance.GetText("militia", strTextKey, string.Empty);
	}

	public string GetTextByGuideQuest(string strTextKey)
	{
		return NTextManager.Instance.GetText("guidequest", strTextKey, string.Empty);
	}

	public  string GetTextByPushMessage(string strTextKey)
	{
		return NTextManager.Instance.GetText("push_message", strTextKey, string.Empty);
	}

	public  string GetTextByMailText(string strTextKey)
	{
		return NTextManager.Instance.GetText("mail_title", strTextKey, string.Empty);
	}
}
