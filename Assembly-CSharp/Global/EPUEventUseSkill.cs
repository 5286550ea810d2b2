using PROTOCOL;
using PROTOCOL.BATTLE;
using PROTOCOL.BATTLE.ID;
using UnityEngine;

/// <summary>The player uses a character's skill (skill button): the client asks the battle server for it with the
/// target and the way the character faces (SendPacket); the server's skill answer then plays it (EPUEventSkill).
/// Acted out here, the character turns the way it is to use the skill.</summary>
public class EPUEventUseSkill : EPUEvent
{
	public long Unique;
	public long TargetUnique;
	public short SkillIndex;
	public Vector3 Direction;

	public void Set(long unique, long targetUnique, short skillIndex, float x, float y, float z)
	{
		Unique = unique;
		TargetUnique = targetUnique;
		SkillIndex = skillIndex;
		Direction = new Vector3(x, y, z);
	}

	public override void Action()
	{
		Actor actor = ActorManager.Instance.GetActor(Unique);
		if (actor == null || actor.PlayData.isDie() || Direction == Vector3.zero)
			return;
		actor.transform.forward = Direction;
	}

	public override void SendPacket()
	{
		BS_EPU_USE_SKILL_REQ req = Core.Memory.ObjectPools.Acquire<BS_EPU_USE_SKILL_REQ>();
		req.Battleunique = User.Instance.BattleRoomUnique;
		req.Unique = Unique;
		req.TargetUnique = TargetUnique;
		req.Index = SkillIndex;
		req.x = Direction.x;
		req.y = Direction.y;
		req.z = Direction.z;
		SendBattlePacket.GetInstance().SendObject(eBATTLE_PACKET_ID.BS_EPU_USE_SKILL_REQ, req);
		Core.Memory.ObjectPools.Release(req);
	}
}
