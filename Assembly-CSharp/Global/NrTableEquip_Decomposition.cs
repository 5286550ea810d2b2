using ValtaNix;

/// <summary>A row of equip_decomposition: for an evolution group and transcendence step, the gold a dismantle
/// costs and the item groups that it may give.</summary>
public class NrTableEquip_Decomposition
{
	public const int ITEM_GROUP_COUNT = 5;

	public short i16EvolutionGroup;
	public byte byTranscendenceStep;
	public long i64NeedGold;
	public long[] i64ArrItemGroup = new long[0];

	public void SetData(NDataReader.Row row)
	{
		int i = 0;
		row.GetColumn(i++, ref i16EvolutionGroup);
		row.GetColumn(i++, ref byTranscendenceStep);
		row.GetColumn(i++, ref i64NeedGold);
		System.Collections.Generic.List<long> groups = new System.Collections.Generic.List<long>();
		for (int k = 0; k < ITEM_GROUP_COUNT; k++)
		{
			long i64Group = 0;
			row.GetColumn(i++, ref i64Group);
			if (i64Group > 0)
				groups.Add(i64Group);
		}
		i64ArrItemGroup = groups.ToArray();
	}
}
