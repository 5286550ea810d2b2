using foundation;
using Teldetec.COMMON;

/// <summary>The militia (camp) texts: the notice for each militia result, from the "militia" text group keyed by the result number.</summary>
public class TableAgit_Militia_Info : NrTSingleton<TableAgit_Militia_Info>
{
	private TableAgit_Militia_Info()
	{
	}

	public string GetStringByMilitiaResult(COMMON_Type.eMILITIARESULT eMilitiaResult)
	{
		return NrTSingleton<TableText>.Instance.GetTextByMilitia(((int)eMilitiaResult).ToString());
	}
}
