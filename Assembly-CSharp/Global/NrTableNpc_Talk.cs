using ValtaNix;

/// <summary>One line an NPC says (ndt/npc_talk): the NPC, when it is said, and the text key in TableText.</summary>
public class NrTableNpc_Talk
{
	public int i32NPCIndex = 0;
	public Define.eNpcTalkCondition eCondition = Define.eNpcTalkCondition.normal;
	public string LangType = string.Empty;
	public string LangIndex = string.Empty;

	public void SetData(NDataReader.Row row)
	{
		int i32Condition = 0;
		row.GetColumn(0, ref i32NPCIndex);
		row.GetColumn(1, ref i32Condition);
		row.GetColumn(2, ref LangType);
		row.GetColumn(3, ref LangIndex);
		eCondition = (Define.eNpcTalkCondition)i32Condition;
	}
}
