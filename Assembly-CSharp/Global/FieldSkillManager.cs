/*
 * Keeps a list of ground fields made by FieldSkillCreate, each with its own countdown and effect.
 * Update counts the timed ones down by Time.deltaTime, and FieldSkillFinsh removes every field
 * with a given skill unique. Both loops walk the list from the end, so Remove can delete entries
 * mid-loop without skipping any.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>The field skills that lie on the ground (CBattleManager.FieldSkillCreate): each shows its skill's grid
/// effect at its point for the skill's apply time, or until the skill ends it (FieldSkillFinsh, a toggled field).</summary>
public class FieldSkillManager
{
	class FieldSkill
	{
		public long skillUnique;
		public Vector3 position;
		public float remain;
		public bool untilFinish;
		public SFXEffect effect;
	}

	List<FieldSkill> _listField = new List<FieldSkill>();

	public int Count { get { return _listField.Count; } }

	public void FieldSkillCreate(Actor _actor, long skillunique, Vector3 pos, int grade, int level, bool isEnvironment, short evZoneIndex)
	{
		if (_actor == null || _actor.SkillMgr == null)
			return;
		Skill skill = _actor.SkillMgr.GetSkillByUnique(skillunique);
		if (skill == null)
			return;

		FieldSkill field = new FieldSkill();
		field.skillUnique = skillunique;
		field.position = pos;
		field.remain = skill.Skill_Detail != null ? skill.Skill_Detail.fApplyTime : 0f;
		// A skill with no detail, or with an apply time of zero or less, never expires on its own;
		// only FieldSkillFinsh removes it.
		field.untilFinish = field.remain <= 0f;
		if (skill.Skill_Code != null && skill.Skill_Code.GridEffect != "0" && skill.Skill_Code.GridEffect != string.Empty)
		{
			field.effect = EffectManager.Instance.GetEffectPool(skill.Skill_Code.GridEffect, field.remain, true);
			if (field.effect != null)
				field.effect.Position = pos;
		}
		_listField.Add(field);
	}

	public void Update()
	{
		for (int i = _listField.Count - 1; i >= 0; i--)
		{
			FieldSkill field = _listField[i];
			if (field.untilFinish)
				continue;
			// Example: remain 3 with 0.02 s frames reaches zero after about 150 frames, and then
			// the field and its effect are removed.
			field.remain -= Time.deltaTime;
			if (field.remain <= 0f)
				Remove(i);
		}
	}

	public void FieldSkillFinsh(long skillunique)
	{
		for (int i = _listField.Count - 1; i >= 0; i--)
		{
			if (_listField[i].skillUnique == skillunique)
				Remove(i);
		}
	}

	void Remove(int index)
	{
		// The effect is null when the skill has no grid effect or the pool returned none.
		if (_listField[index].effect != null)
			_listField[index].effect.Delete();
		_listField.RemoveAt(index);
	}
}
