using Teldetec.COMMON;
using UnityEngine;

/// <summary>A skill puts a character in a problem state (stun, knockback, pull, ...) for a time, with the state's
/// start/continue/end animations; or the server ends the problem state it is in.</summary>
public class EPUEventProblem : EPUEvent
{
	public long Unique;
	public byte Type;
	public float Time;
	public byte AniStart;
	public byte AniContinue;
	public byte AniEnd;
	public Vector3 Position;
	public Vector3 ActorPosition;
	public byte GetOutType;
	public int GetOutValue;
	public long SkillUnique;
	public bool InitProblemState;

	public void Set(long unique, byte type, float time, byte aniStart, byte aniContinue, byte aniEnd, float x, float y, float z,
		float actorX, float actorY, float actorZ, byte getOutType, int getOutValue, long skillUnique, bool initProblemState)
	{
		Unique = unique;
		Type = type;
		Time = time;
		AniStart = aniStart;
		AniContinue = aniContinue;
		AniEnd = aniEnd;
		Position = new Vector3(x, y, z);
		ActorPosition = new Vector3(actorX, actorY, actorZ);
		GetOutType = getOutType;
		GetOutValue = getOutValue;
		SkillUnique = skillUnique;
		InitProblemState = initProblemState;
	}

	public override void Action()
	{
		Actor actor = ActorManager.Instance.GetActor(Unique);
		if (actor == null || actor.MonoSPU == null || actor.PlayData.isDie())
			return;
		if (InitProblemState)
		{
			actor.InitProblemState();
			actor.MonoSPU.ChangeState(actor.MonoSPU.spuStay);
			return;
		}
		actor.MonoSPU.ChangeState(actor.MonoSPU.spuProblem, (int)Type, Time, (int)AniStart, (int)AniContinue, (int)AniEnd,
			Position, ActorPosition, (int)GetOutType, GetOutValue, SkillUnique);
	}
}
