using Teldetec.COMMON;
using foundation;

/// <summary>The common constants that the game name form checks a new name against: the shortest and longest name
/// (NAME_LENGTH_MIN/MAX of the common constant table).</summary>
public class CommonConstantTable
{
	public static CommonConstantTable commonConstantTable = new CommonConstantTable();

	public int i32_MIN
	{
		get { return NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType(eCommonConstantType.NAME_LENGTH_MIN); }
	}

	public int i32_MAX
	{
		get { return NrTSingleton<TableCommon_Constant>.Instance.GetCommonConstantValueByType(eCommonConstantType.NAME_LENGTH_MAX); }
	}
}
