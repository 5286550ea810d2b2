using ValtaNix;

/// <summary>One episode of the in-game events (ndt/eventinfo): its episode number, the act it belongs to and how
/// many events it holds (numbered from 1).</summary>
public class NrTableEventInfo
{
	public int EpisodeNumber = 0;
	public int Act = 0;
	public int EventCount = 0;

	public void SetData(NDataReader.Row row)
	{
		int i = 0;
		row.GetColumn(i++, ref EpisodeNumber);
		row.GetColumn(i++, ref Act);
		row.GetColumn(i++, ref EventCount);
	}
}
