using UnityEngine;

/// <summary>A user's battle item skill (potion, scroll) shows its effect on a character or a point.</summary>
public class EPUEventUserSkillEffect : EPUEvent
{
	public long UserID;
	public long TargetUnique;
	public long SkillUnique;
	public Vector3 Position;

	public void Set(long userID, long targetUnique, long skillUnique, float x, float y, float z)
	{
		UserID = userID;
		TargetUnique = targetUnique;
		SkillUnique = skillUnique;
		Position = new Vector3(x, y, z);
	}

	public override void Action()
	{
		User.Instance.m_UserSkillManager.UseEffect(TargetUnique, SkillUnique, Position);
	}
}
