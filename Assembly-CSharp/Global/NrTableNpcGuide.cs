using ValtaNix;

/// <summary>One step of an NPC guide (ndt/npc_guide): the guide it belongs to (guide type and type), its step
/// number, the NPC who speaks, the picture shown and the text of what is said.</summary>
public class NrTableNpcGuide
{
	public TableNpcGuide.eNpcGuide_Type GuideType = TableNpcGuide.eNpcGuide_Type.Lobby;
	public int Type = 0;
	public int Step = 0;
	public int NpcKind = 0;
	public string ImagePath = string.Empty;
	public string TextType = string.Empty;
	public string TextIndex = string.Empty;

	public void SetData(NDataReader.Row row)
	{
		int i = 0;
		int iGuideType = 0;
		row.GetColumn(i++, ref iGuideType);
		row.GetColumn(i++, ref Type);
		row.GetColumn(i++, ref Step);
		row.GetColumn(i++, ref NpcKind);
		row.GetColumn(i++, ref ImagePath);
		row.GetColumn(i++, ref TextType);
		row.GetColumn(i++, ref TextIndex);
		GuideType = (TableNpcGuide.eNpcGuide_Type)iGuideType;
	}
}
