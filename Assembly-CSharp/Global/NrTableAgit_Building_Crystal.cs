/// <summary>One level of the agit's crystal building (ndt/agit/agit_building_crystal); it produces only once a
/// crystal item is chosen to mine.</summary>
public class NrTableAgit_Building_Crystal : NrTableAgit_Building_Production
{
	public long GetProductionNum(long timeSec, int i32ItemUnique, float researchRelic, float researchMining)
	{
		if (i32ItemUnique <= 0)
			return 0;
		return GetProductionNum(timeSec, researchRelic, researchMining);
	}
}
