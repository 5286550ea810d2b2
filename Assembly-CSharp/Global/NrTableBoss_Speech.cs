using ValtaNix;

/// <summary>What a boss says when it appears (ndt/event/boss_speech): the battle map and floor it appears on and
/// the text (group and key) of its words.</summary>
public class NrTableBoss_Speech
{
	public int BattleMapID = 0;
	public int FloorUnique = 0;
	public string TextGroup = string.Empty;
	public string TextIdx = string.Empty;

	public void SetData(NDataReader.Row row)
	{
		row.GetColumn(0, ref BattleMapID);
		row.GetColumn(1, ref FloorUnique);
		row.GetColumn(2, ref TextGroup);
		row.GetColumn(3, ref TextIdx);
	}
}
