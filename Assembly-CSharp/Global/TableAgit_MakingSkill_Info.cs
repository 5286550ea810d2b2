using System.Collections.Generic;
using Teldetec.COMMON;
using ValtaNix;
using foundation;

/// <summary>The agit making skills (ndt/agit/agit_makingskill_info): the levels of each skill, in level order. A skill
/// at a level can make the item make groups of that level and of every level under it.</summary>
public class TableAgit_MakingSkill_Info : NrTSingleton<TableAgit_MakingSkill_Info>
{
	bool _isLoaded = false;
	Dictionary<eMAKE_SKILL_TYPE, List<NrTableAgit_MakingSkill_Info>> _dicTable = new Dictionary<eMAKE_SKILL_TYPE, List<NrTableAgit_MakingSkill_Info>>();

	private TableAgit_MakingSkill_Info()
	{
	}

	void CommonParse(NDataReader dr)
	{
		if (!dr.BeginSection("[Table]"))
			return;

		foreach (NDataReader.Row row in dr)
		{
			NrTableAgit_MakingSkill_Info kTable = new NrTableAgit_MakingSkill_Info();
			kTable.SetData(row);
			List<NrTableAgit_MakingSkill_Info> list;
			if (!_dicTable.TryGetValue(kTable.eAgitMakeSkillType, out list))
			{
				list = new List<NrTableAgit_MakingSkill_Info>();
				_dicTable.Add(kTable.eAgitMakeSkillType, list);
			}
			list.Add(kTable);
		}

		foreach (List<NrTableAgit_MakingSkill_Info> list in _dicTable.Values)
			list.Sort(delegate(NrTableAgit_MakingSkill_Info a, NrTableAgit_MakingSkill_Info b) { return a.byLevel.CompareTo(b.byLevel); });
	}

	public void LoadTXT(string strRootPath, string filepath)
	{
		if (_isLoaded)
			return;

		NDataReader dr = new NDataReader();
		if (MonoPatch.Helper_TxtToGameData(strRootPath, filepath, ref dr))
			CommonParse(dr);

		_isLoaded = true;
	}

	// The levels of this skill in level order, or null when the table has none.
	public List<NrTableAgit_MakingSkill_Info> GetListAgit_MakingSkill_Info(eMAKE_SKILL_TYPE eType)
	{
		List<NrTableAgit_MakingSkill_Info> list;
		return _dicTable.TryGetValue(eType, out list) && list.Count > 0 ? list : null;
	}

	public NrTableAgit_MakingSkill_Info GetAgit_MakingSkill_Info(eMAKE_SKILL_TYPE eType, byte byLevel)
	{
		List<NrTableAgit_MakingSkill_Info> list;
		if (!_dicTable.TryGetValue(eType, out list))
			return null;

		for (int i = 0; i < list.Count; ++i)
		{
			if (list[i].byLevel == byLevel)
				return list[i];
		}
		return null;
	}

	// The lowest skill level that makes this item make group.
	public NrTableAgit_MakingSkill_Info GetAgit_MakingSkill_Info_ByMakeGroup(short i16MakeGroup)
	{
		foreach (List<NrTableAgit_MakingSkill_Info> list in _dicTable.Values)
		{
			for (int i = 0; i < list.Count; ++i)
			{
				if (list[i].listMakeGroup.Contains(i16MakeGroup))
					return list[i];
			}
		}
		return null;
	}

	// Whether the skill at this level makes the item make group.
	public bool IsMakeItem(eMAKE_SKILL_TYPE eType, byte byLevel, short i16MakeGroup)
	{
		List<NrTableAgit_MakingSkill_Info> list;
		if (!_dicTable.TryGetValue(eType, out list))
			return false;

		for (int i = 0; i < list.Count; ++i)
		{
			if (list[i].byLevel <= byLevel && list[i].listMakeGroup.Contains(i16MakeGroup))
				return true;
		}
		return false;
	}
}
