/*
 * Fills one unlock condition from a table row. It reads the id at column 0, the kind at column 1
 * straight into the enum, and five long parameters from column 2 on.
 */
using Teldetec.COMMON;
using static Teldetec.COMMON.COMMON_Type;
using ValtaNix;

/// <summary>A row of hero_unlock_condition: one condition (key i16ConditionUnique), its kind and up to five parameters.</summary>
public class NrTableHero_Unlock_Condition
{
	public const int MAX_PARAM = 5;

	public enum eCOLUMN
	{
		eConditionUnique,
		eUnlockCondition,
		eParam1,
		eParam2,
		eParam3,
		eParam4,
		eParam5,
	}

	public short i16ConditionUnique;
	public eUNLOCK_CONDTION eUnlockCondition = eUNLOCK_CONDTION.NONE;
	public long[] i64Param = new long[MAX_PARAM];

	public void SetData(NDataReader.Row row)
	{
		row.GetColumn((int)eCOLUMN.eConditionUnique, ref i16ConditionUnique);
		row.GetColumn((int)eCOLUMN.eUnlockCondition, ref eUnlockCondition);
		// Parameter i comes from column 2 + i, so i64Param[4] reads column 6.
		for (int i = 0; i < MAX_PARAM; ++i)
			row.GetColumn((int)eCOLUMN.eParam1 + i, ref i64Param[i]);
	}
}
