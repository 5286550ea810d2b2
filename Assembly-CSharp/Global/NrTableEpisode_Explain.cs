using ValtaNix;

/// <summary>The episode shown on a scenario's entry form (ndt/episode_explain): scenario, battle map and floor,
/// the portrait bundle, and the texts (group and key) of its title and explanation.</summary>
public class NrTableEpisode_Explain
{
	public int ScenarioID = 0;
	public int BattleMapID = 0;
	public int Floor = 0;
	public string PortraitBundlePath = string.Empty;
	public string TitleTextType = string.Empty;
	public int TitleIndex = 0;
	public string TitleExplainType = string.Empty;
	public int ExplainIndex = 0;

	public void SetData(NDataReader.Row row)
	{
		row.GetColumn(0, ref ScenarioID);
		row.GetColumn(1, ref BattleMapID);
		row.GetColumn(2, ref Floor);
		row.GetColumn(3, ref PortraitBundlePath);
		row.GetColumn(4, ref TitleTextType);
		row.GetColumn(5, ref TitleIndex);
		row.GetColumn(6, ref TitleExplainType);
		row.GetColumn(7, ref ExplainIndex);
	}
}
