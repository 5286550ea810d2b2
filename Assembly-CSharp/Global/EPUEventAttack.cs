/*
 * Carries one attack between the client and the battle server. The two-argument Set fills only the
 * request that SendPacket sends, using the attacker's current x and z. The full Set fills the
 * server's answer, which Action plays out. Action goes ahead only when the attacker is present,
 * alive and has its MonoSPU, and the target can still be found.
 */
using PROTOCOL;
using PROTOCOL.BATTLE;
using PROTOCOL.BATTLE.ID;
using UnityEngine;

/// <summary>A character attacks its target: the client asks the battle server for it (SendPacket), and the server's
/// answer turns the character to the target and starts its attack motion (Action).</summary>
public class EPUEventAttack : EPUEvent
{
	public long Unique;
	public long TargetUnique;
	public float x;
	public float z;
	public float forward_x;
	public float forward_z;
	public byte AniNum;
	public byte RootMotionMoveType;
	public Vector3 RootMotionEndPos;

	/// <summary>The request side: this character attacks that one.</summary>
	public void Set(long unique, long targetUnique)
	{
		Unique = unique;
		TargetUnique = targetUnique;
	}

	public void Set(long unique, long targetUnique, float posX, float posZ, float forwardX, float forwardZ, byte aniNum, byte rootMotionMoveType, Vector3 rootMotionEndPos)
	{
		Unique = unique;
		TargetUnique = targetUnique;
		x = posX;
		z = posZ;
		forward_x = forwardX;
		forward_z = forwardZ;
		AniNum = aniNum;
		RootMotionMoveType = rootMotionMoveType;
		RootMotionEndPos = rootMotionEndPos;
	}

	public override void Action()
	{
		Actor actor = ActorManager.Instance.GetActor(Unique);
		if (actor == null || actor.MonoSPU == null || actor.PlayData.isDie())
			return;
		if (ActorManager.Instance.GetActor(TargetUnique) == null)
			return;
		// A zero forward vector carries no heading, so the attacker keeps facing the way it
		// already does; a forward of (0, 1) turns it to world +z.
		if (forward_x != 0f || forward_z != 0f)
			actor.transform.forward = new Vector3(forward_x, 0f, forward_z);
		// The answer's x and z, animation number and root-motion end go into the attack state.
		actor.MonoSPU.ChangeState(actor.MonoSPU.spuAttack, TargetUnique, x, z, AniNum, RootMotionMoveType, RootMotionEndPos);
	}

	public override void SendPacket()
	{
		Actor actor = ActorManager.Instance.GetActor(Unique);
		BS_EPU_ATTACK_REQ req = Core.Memory.ObjectPools.Acquire<BS_EPU_ATTACK_REQ>();
		req.Battleunique = User.Instance.BattleRoomUnique;
		req.Unique = Unique;
		req.TargetUnique = TargetUnique;
		// When the attacker is gone, x and z are not set here, but the request is still sent.
		if (actor != null)
		{
			req.x = actor.Position.x;
			req.z = actor.Position.z;
		}
		SendBattlePacket.GetInstance().SendObject(eBATTLE_PACKET_ID.BS_EPU_ATTACK_REQ, req);
		Core.Memory.ObjectPools.Release(req);
	}
}
