using ValtaNix;

/// <summary>Reads one row of cutscene/cutsceneinfo: the cut-scene's name and its value.</summary>
public partial class NrTableCutSceneInfo
{
	public void SetData(NDataReader.Row row)
	{
		row.GetColumn(0, ref CutSceneType);
		row.GetColumn(1, ref Value);
	}
}
