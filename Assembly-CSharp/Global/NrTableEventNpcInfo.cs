using ValtaNix;

/// <summary>An NPC that an event places: a lobby NPC row plus the character kind it plays.</summary>
public class NrTableEventNpcInfo : NrTableNpcInfo
{
	public int CharKind = 0;

	public override void SetData(NDataReader.Row row)
	{
		base.SetData(row);
		row.GetColumn(8, ref CharKind);
	}
}
