using Core.Memory;
using Teldetec.COMMON;

/// <summary>
/// The skill tree of one hero in battle: for each tier of the hero's tree group (TableSkillTree_Info)
/// how many points the hero's constellation put in it, and the effects those points give
/// (value from TableSkillTree_TierDetail for the hero's rarity).
/// </summary>
public class BattleSkillTree : IPoolable
{
	public const int MAX_TIER = 19;

	public class clSkillTreeEffectInfo
	{
		public byte byType;			// eSkillTreeTierType of the effect
		public float fValue;
	}

	public class clSkillTree
	{
		public short TierCount;
		public short ChangeSkillUnique;
		public eSkillTreeTierType[] eSkillTierType = new eSkillTreeTierType[1];
		public clSkillTreeEffectInfo[] SkillTreeEffectInfo = new clSkillTreeEffectInfo[0];
	}

	public clSkillTree[] SkillTree = new clSkillTree[0];

	public BattleSkillTree()
	{
	}

	public void OnAcquire()
	{
		SkillTree = new clSkillTree[0];
	}

	public void OnRelease()
	{
	}

	public void SkillTreeSet(string treeGroup, clHeroConstellation heroConstellation, byte rarity)
	{
		SkillTree = new clSkillTree[MAX_TIER];
		for (int i = 0; i < MAX_TIER; ++i)
		{
			SkillTree[i] = new clSkillTree();
		}

		if (string.IsNullOrEmpty(treeGroup) || heroConstellation == null)
			return;

		for (int i = 0; i < MAX_TIER; ++i)
		{
			NrTableSkillTree_Info info = foundation.NrTSingleton<TableSkillTree_Info>.Instance.Get(treeGroup, (short)i);
			if (info == null)
				continue;

			clSkillTree tree = SkillTree[i];
			tree.TierCount = (i < heroConstellation.byTierCount.Length) ? heroConstellation.byTierCount[i] : (short)0;
			tree.ChangeSkillUnique = info.ChangeSkillUnique;
			tree.eSkillTierType = info.eSkillTierType;
			tree.SkillTreeEffectInfo = new clSkillTreeEffectInfo[info.eSkillTierType.Length];
			for (int k = 0; k < info.eSkillTierType.Length; ++k)
			{
				clSkillTreeEffectInfo effect = new clSkillTreeEffectInfo();
				effect.byType = (byte)info.eSkillTierType[k];
				effect.fValue = foundation.NrTSingleton<TableSkillTree_TierDetail>.Instance.GetValue((int)info.eSkillTierType[k], rarity, tree.TierCount);
				tree.SkillTreeEffectInfo[k] = effect;
			}
		}
	}

	/// <summary>Sum of the values that the tiers of the given type give.</summary>
	public float GetFloatBySkillTreeType(eSkillTreeTierType tierType)
	{
		float value = 0f;
		for (int i = 0; i < SkillTree.Length; ++i)
		{
			if (SkillTree[i].TierCount == 0)
				continue;

			for (int k = 0; k < SkillTree[i].SkillTreeEffectInfo.Length; ++k)
			{
				if (SkillTree[i].SkillTreeEffectInfo[k].byType == (byte)tierType)
					value += SkillTree[i].SkillTreeEffectInfo[k].fValue;
			}
		}
		return value;
	}
}
