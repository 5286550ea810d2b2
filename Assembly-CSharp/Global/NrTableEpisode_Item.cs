using ValtaNix;

/// <summary>An item group that a battle may drop (ndt/episode_item): the group and the icon (atlas and sprite)
/// that the entry forms show for it.</summary>
public class NrTableEpisode_Item
{
	public long i64MakeGroup = 0;
	public string AtlasName = string.Empty;
	public string IconName = string.Empty;

	public void SetData(NDataReader.Row row)
	{
		row.GetColumn(0, ref i64MakeGroup);
		row.GetColumn(1, ref AtlasName);
		row.GetColumn(2, ref IconName);
	}
}
