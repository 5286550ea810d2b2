using Teldetec.COMMON;

/// <summary>One achievement or mission as the achievement manager keeps it: the server's progress (info), the table
/// row (detail) and the list item that shows it, if one is open.</summary>
public class AchievementInfo
{
	public ACHIEVEMENT_QUEST_INFO info = new ACHIEVEMENT_QUEST_INFO();
	public NrAchieve_Detail detail;
	public UIAchievementInfo AchievementListItem;

	public void Init()
	{
		info.OnAcquire();
		detail = null;
		AchievementListItem = null;
	}

	/// <summary>The count to reach (the table's clear value) and the count reached so far, never past the goal.</summary>
	public void GetAchievementClearValue(ref long maxValue, ref long curValue)
	{
		maxValue = (detail != null) ? detail.QuestClearValue : 0;
		curValue = info.ACHIEVEMENT_Count;
		if (curValue > maxValue)
			curValue = maxValue;
	}
}
