using ValtaNix;

/// <summary>One guide quest (ndt/guide_quest, and the guild's ndt/guild_quest): its number and group, the text keys
/// of its name, group, title and description, the count to reach, the rewards (up to three items and their counts)
/// the scene its shortcut opens and where the quest is played.</summary>
public class NrTableGuide_Quest
{
	public const int MAX_REWARD = 3;

	public int QuestNumber = 0;
	public short QuestGroup = 0;
	public string QuestNameTextType = string.Empty;
	public string QuestGroupTextKey = string.Empty;
	public string QuestTitleTextKey = string.Empty;
	public string QuestDescTextKey = string.Empty;
	public string QuestDescAdditionalTextKey = string.Empty;
	public long QuestClearValue = 0;
	public int[] QuestRewardUnique = new int[MAX_REWARD];
	public long[] QuestRewardValue = new long[MAX_REWARD];
	public int ShortCutScene = 0;
	public short ShortCutScene_Info = 0;
	public Teldetec.COMMON.ePlayerLocation QuestPlace = Teldetec.COMMON.ePlayerLocation.Location_None;

	public void SetData(NDataReader.Row row)
	{
		int i = 0;
		row.GetColumn(i++, ref QuestNumber);
		row.GetColumn(i++, ref QuestGroup);
		row.GetColumn(i++, ref QuestNameTextType);
		row.GetColumn(i++, ref QuestGroupTextKey);
		row.GetColumn(i++, ref QuestTitleTextKey);
		row.GetColumn(i++, ref QuestDescTextKey);
		row.GetColumn(i++, ref QuestDescAdditionalTextKey);
		row.GetColumn(i++, ref QuestClearValue);
		for (int r = 0; r < MAX_REWARD; ++r)
		{
			row.GetColumn(i++, ref QuestRewardUnique[r]);
			row.GetColumn(i++, ref QuestRewardValue[r]);
		}
		row.GetColumn(i++, ref ShortCutScene);
		row.GetColumn(i++, ref ShortCutScene_Info);
		int iQuestPlace = 0;
		if (row.GetColumn(i++, ref iQuestPlace))
			QuestPlace = (Teldetec.COMMON.ePlayerLocation)iQuestPlace;
	}
}
