using ValtaNix;

/// <summary>One episode's stage buttons on the adventure map (ndt/map/battle_button_pos): scenario, episode and the
/// portrait sprites shown on its boss and middle boss stage.</summary>
public class NrTableButton_PosInfo
{
	public int ScenarioID = 0;
	public int Episode = 0;
	public string Boss_portrait = string.Empty;
	public string MiddleBoss_portrait = string.Empty;

	public void SetData(NDataReader.Row row)
	{
		int i = 0;
		row.GetColumn(i++, ref ScenarioID);
		row.GetColumn(i++, ref Episode);
		row.GetColumn(i++, ref Boss_portrait);
		row.GetColumn(i++, ref MiddleBoss_portrait);
	}
}
