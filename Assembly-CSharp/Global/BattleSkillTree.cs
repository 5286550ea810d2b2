using Teldetec.COMMON;
using foundation;

/// <summary>A hero's skill tree in battle: one entry per constellation tier (the tier's count and its effect, valued
/// by the skill tree tables for the hero's rarity).</summary>
public class BattleSkillTree : Core.Memory.IPoolable
{
	public const int TIER_COUNT = 19;

	public cl_SKILL_TREE[] SkillTree = new cl_SKILL_TREE[TIER_COUNT];

	public BattleSkillTree()
	{
		for (int i = 0; i < TIER_COUNT; ++i)
			SkillTree[i] = new cl_SKILL_TREE();
	}

	public void OnAcquire()
	{
		for (int i = 0; i < TIER_COUNT; ++i)
			SkillTree[i].OnAcquire();
	}

	public void OnRelease()
	{
	}

	/// <summary>Fills the tiers from the hero's tree group and constellation.</summary>
	public void SkillTreeSet(string treeGroup, clHeroConstellation heroConstellation, byte byRarity)
	{
		OnAcquire();
		if (string.IsNullOrEmpty(treeGroup) || heroConstellation == null)
			return;

		NrTableSkillTree_Info[] tiers = NrTSingleton<TableSkillTree_Info>.Instance.Get(treeGroup);
		if (tiers == null)
			return;

		for (int i = 0; i < TIER_COUNT && i < tiers.Length; ++i)
		{
			short tierCount = heroConstellation.byTierCount[i];
			SkillTree[i].TierCount = tierCount;
			for (int j = 0; j < SkillTree[i].SkillTreeEffectInfo.Length && j < tiers[i].eSkillTierType.Length; ++j)
			{
				cl_SKILLTREE_EFFECT_INFO effect = SkillTree[i].SkillTreeEffectInfo[j];
				int tierATB = (int)tiers[i].eSkillTierType[j];
				float baseValue = 0f;
				float valueInc = 0f;
				NrTSingleton<TableSkillTree_TierDetail>.Instance.GetValue(tierATB, byRarity, ref baseValue, ref valueInc);
				effect.byType = (byte)tierATB;
				effect.fBaseValue = baseValue;
				effect.fInc = valueInc;
				effect.fValue = NrTSingleton<TableSkillTree_TierDetail>.Instance.GetValue(tierATB, byRarity, tierCount);
			}
		}
	}

	/// <summary>The sum of the values of the learnt tiers of one effect type.</summary>
	public float GetFloatBySkillTreeType(eSkillTreeTierType eType)
	{
		float fValue = 0f;
		for (int i = 0; i < TIER_COUNT; ++i)
		{
			if (SkillTree[i].TierCount == 0)
				continue;
			for (int j = 0; j < SkillTree[i].SkillTreeEffectInfo.Length; ++j)
			{
				if (SkillTree[i].SkillTreeEffectInfo[j].byType == (byte)eType)
					fValue += SkillTree[i].SkillTreeEffectInfo[j].fValue;
			}
		}
		return fValue;
	}
}
