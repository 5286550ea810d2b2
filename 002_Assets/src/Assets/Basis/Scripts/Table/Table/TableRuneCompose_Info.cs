using UnityEngine;
using MelreLix;
using foundation;
using ValtaNix;

/// <summary>
/// Costs for one rune grade. Columns 0 to 4 map in order to the fields below.
/// </summary>
public class NrTableRuneCompose_Info
{	
	public byte			iGrade;							///< 룬 등급		
	public int			i32ComposeNeedNum;				///< 합성에 필요한 룬의 개수
	public int			i32EvolutionNeedNum;			///< 강화에 필요한 룬의 개수
	public long			i64ComposeNeedGold;				///< 합성 수수료
	public long			i64EvolutionNeedGold;			///< 강화 수수료

	public NrTableRuneCompose_Info() {}

	public void SetData(ValtaNix.NDataReader.Row row)
	{
		row.GetColumn(0, ref iGrade);
		row.GetColumn(1, out i32ComposeNeedNum);
		row.GetColumn(2, out i32EvolutionNeedNum);
		row.GetColumn(3, ref i64ComposeNeedGold);
		row.GetColumn(4, ref i64EvolutionNeedGold);
	}
}
