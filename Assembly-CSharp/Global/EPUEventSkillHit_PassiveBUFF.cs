/// <summary>A passive skill's buff lands on a character: it shows the buff's text and icon for the apply time.</summary>
public class EPUEventSkillHit_PassiveBUFF : EPUEvent
{
	public long SourceUnique;
	public long TargetUnique;
	public long SkillUnique;
	public float ApplyTime;

	public void Set(long sourceUnique, long targetUnique, long skillUnique, float applyTime)
	{
		SourceUnique = sourceUnique;
		TargetUnique = targetUnique;
		SkillUnique = skillUnique;
		ApplyTime = applyTime;
	}

	public override void Action()
	{
		Actor target = ActorManager.Instance.GetActor(TargetUnique);
		if (target == null || target.PlayData.isDie())
			return;
		Actor source = ActorManager.Instance.GetActor(SourceUnique);
		target.PlayData.SetStateText(SkillUnique);
		target.PlayData.AddPassiveBuffIcon(SkillUnique, ApplyTime, source != null ? source.AllyType : target.AllyType);
	}
}
