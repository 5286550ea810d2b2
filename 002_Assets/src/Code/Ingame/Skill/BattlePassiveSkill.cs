/*
 * Keeps five passive-skill slots for a battle actor, fills them from the skill tables, and then
 * hands the actor to the passive manager. The constructor creates all five slot objects once, so
 * Set, OnAcquire and PassiveSkillSet can index 0 to 4 without null checks. As a pooled object,
 * OnAcquire calls OnAcquire on each slot, and Set adds another instance's slots one by one.
 * PassiveSkillSet reads skill uniques at indices 3 and 4, builds an entry from the detail and info
 * tables, and adds it to the first free slot.
 */
using Core.Memory;
using foundation;
using Teldetec.COMMON;
using System;

public class BattlePassiveSkill : IPoolable
{
	public cl_PASSIVE_SKILL[] PassiveSkill;

	public BattlePassiveSkill()
	{
		NewPassiveSkill();
	}

	public void Set(BattlePassiveSkill data)
	{
		// Both instances always hold five slots, which the constructor guarantees; each slot
		// passes the matching slot of data to Add instead of being replaced.
		for (int i = 0; i < 5; i++)
		{
			this.PassiveSkill[i].Add(data.PassiveSkill[i]);
		}
	}

	public void OnAcquire()
	{
		for (int i = 0; i < 5; i++)
		{
			this.PassiveSkill[i].OnAcquire();
		}
	}

	public void OnRelease()
	{
	}

	private void NewPassiveSkill()
	{
		this.PassiveSkill = new cl_PASSIVE_SKILL[5];
		for (int i = 0; i < 5; i++)
		{
			this.PassiveSkill[i] = new cl_PASSIVE_SKILL();
		}
	}

	/// <summary>
	/// A slot whose main condition type is NONE or lower counts as free; with slots 0 and 1 filled
	/// this returns 2, and with all five filled it returns -1.
	/// </summary>
	private short PassiveSkillEmpty()
	{
		for (short i = 0; i < 5; i++)
		{
			if (this.PassiveSkill[i].byMainCondition_Type <= PassiveConditionType.NONE)
			{
				return i;
			}
		}
		return -1;
	}

	public void PassiveSkillSet(short[] i16SkillUnique, Actor _Actor, bool bMyChar, long i64SkillLevel, clHeroConstellation heroConstellation)
	{
		NrTableBattle_Skill_Unlock nrTableBattle_Skill_Unlock = null;
		if (bMyChar)
		{
			nrTableBattle_Skill_Unlock = NrTSingleton<TableBattle_Skill_Unlock>.Instance.GetBattleSkillUnlock(_Actor.PlayData.Kind);
		}
		// Only indices 3 and 4 of the unique array are used here; a value of 0 or less means no
		// skill, and for the player's own character an index the grade hasn't unlocked is skipped.
		for (short num = 3; num <= 4; num = (short)(num + 1))
		{
			if (i16SkillUnique[(int)num] <= 0)
			{
				continue;
			}
			if (bMyChar && nrTableBattle_Skill_Unlock != null && !nrTableBattle_Skill_Unlock.IsUseSkillIndexByGrade((sbyte)_Actor.PlayData.GRADE, (sbyte)num))
			{
				continue;
			}
			short num2 = 0;
			num2 = PassiveSkillEmpty();
			// With no free slot left this returns at once, so the PassiveCreateCharacter call at
			// the end is not reached.
			if (num2 < 0)
			{
				return;
			}
			short skillUnique = i16SkillUnique[(int)num];
			// Only the index-3 skill of a Player-type character whose skill tree group isn't
			// "none" may have its unique swapped through the constellation before the table
			// lookups.
			if (heroConstellation != null && num == 3 && _Actor.PlayData.CharInfo.eChartype == eCharType.Player && !_Actor.PlayData.CharInfo.szSkillTreeGroup.Equals("none"))
			{
				User.Instance.IsChangeSkillUnique(heroConstellation, _Actor.PlayData.CharInfo.szSkillTreeGroup, eSkillTreeTierType.PASSIVE_SKILL_CHANGE, ref skillUnique);
			}
			NrTablePassive_Detail nrTablePassive_Detail = NrTSingleton<TablePassive_Detail>.Instance.Get(skillUnique, _Actor.PlayData.GRADE);
			if (nrTablePassive_Detail == null)
			{
				continue;
			}
			cl_PASSIVE_SKILL asrc = new cl_PASSIVE_SKILL();
			asrc.i64Unique = nrTablePassive_Detail.siSkillUnique;
			asrc.i32Grade = nrTablePassive_Detail.siGrade;
			// A positive packed level value gives the level for this index; 0 or less falls back
			// to level 1.
			if (i64SkillLevel > 0)
			{
				asrc.i32Level = COMMON_Type.GetSkillLevelByUnion(i64SkillLevel, (ushort)num);
			}
			else
			{
				asrc.i32Level = 1;
			}
			asrc.fApplyTime = nrTablePassive_Detail.fDurationTime;
			asrc.fAttack = nrTablePassive_Detail.fAttack;
			asrc.fAttackSpeed = nrTablePassive_Detail.fAttack;
			asrc.fP_Defense = nrTablePassive_Detail.fP_Defense;
			asrc.fInc_P_Defense = nrTablePassive_Detail.fInc_P_Defense;
			asrc.fM_Defense = nrTablePassive_Detail.fM_Defense;
			asrc.fInc_M_Defense = nrTablePassive_Detail.fInc_M_Defense;
			asrc.fAttackSpeed = nrTablePassive_Detail.fAttackSpeed;
			asrc.fInc_AttackSpeed = nrTablePassive_Detail.fInc_AttackSpeed;
			asrc.fMoveSpeed = nrTablePassive_Detail.fMoveSpeed;
			asrc.fInc_MoveSpeed = nrTablePassive_Detail.fInc_MoveSpeed;
			asrc.fP_HitRate = nrTablePassive_Detail.fP_HitRate;
			asrc.fInc_P_HitRate = nrTablePassive_Detail.fInc_P_HitRate;
			asrc.fP_EvadeRate = nrTablePassive_Detail.fP_EvadeRate;
			asrc.fInc_P_EvadeRate = nrTablePassive_Detail.fInc_P_EvadeRate;
			asrc.fP_Critical = nrTablePassive_Detail.fP_Critical;
			asrc.fInc_P_Critical = nrTablePassive_Detail.fInc_P_Critical;
			asrc.fM_Critical = nrTablePassive_Detail.fM_Critical;
			asrc.fInc_M_Critical = nrTablePassive_Detail.fInc_M_Critical;
			asrc.byMainCondition_Type = nrTablePassive_Detail.byMainCondition_Type;
			asrc.fMainCondition_Value = nrTablePassive_Detail.fMainCondition_Value;
			asrc.fMainCondition_Inc = nrTablePassive_Detail.fMainCondition_Inc;
			asrc.bySubCondition_Type = nrTablePassive_Detail.bySubCondition_Type;
			asrc.fSubCondition_Value = nrTablePassive_Detail.fSubCondition_Value;
			asrc.fSubCondition_Inc = nrTablePassive_Detail.fSubCondition_Inc;
			// If the info row is missing, the built entry is dropped and the chosen slot stays
			// free for the next index.
			NrTablePassive_Info nrTablePassive_Info = NrTSingleton<TablePassive_Info>.Instance.Get(skillUnique);
			if (nrTablePassive_Info == null)
			{
				continue;
			}
			asrc.byTargetType = nrTablePassive_Info.byTargetType;
			asrc.PassiveEffectInfo = nrTablePassive_Detail.effectInfo;
			PassiveSkill[(int)num2].Add(asrc);
		}
		// Reached after both indices are tried, even when no slot was filled.
		NrTSingleton<PassiveManager>.Instance.PassiveCreateCharacter(_Actor);
	}
}
