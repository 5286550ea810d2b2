using System.Collections.Generic;

/// <summary>A stage's guild battle data: the battle index the server knows it by, the recommended battle power,
/// and the items shown as its drops.</summary>
public class NrTableGuildBattleInfo
{
	public short i16Index;
	public short i16BattleIndex;
	public int i32Recommend_Battlepower;
	public List<long> DropShowItemList = new List<long>();
}
