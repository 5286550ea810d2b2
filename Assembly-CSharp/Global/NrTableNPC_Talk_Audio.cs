using ValtaNix;

/// <summary>The voice an NPC plays (ndt/npc_talk_audio) at a building when the user comes in or leaves:
/// the building, the action and the sound (domain, category, key of the audio container).</summary>
public class NrTableNPC_Talk_Audio
{
	public Define.NPC_Building eBuilding = Define.NPC_Building.MAX;
	public Define.NPC_Building_Action eAction = Define.NPC_Building_Action.MAX;
	public string strDomain = string.Empty;
	public string strCategory = string.Empty;
	public string strKey = string.Empty;

	public void SetData(NDataReader.Row row)
	{
		int i32Building = 0;
		int i32Action = 0;
		row.GetColumn(0, ref i32Building);
		row.GetColumn(1, ref i32Action);
		row.GetColumn(2, ref strDomain);
		row.GetColumn(3, ref strCategory);
		row.GetColumn(4, ref strKey);
		eBuilding = (Define.NPC_Building)i32Building;
		eAction = (Define.NPC_Building_Action)i32Action;
	}
}
