/*
 * Moves one actor to a point: Action puts it into the move state of MonoSPU, or of MonoSpuSingle
 * when it has no MonoSPU, and does nothing for a missing or dead actor. SendPacket reports the
 * same unique and point to the battle server for the current battle room. It uses a pooled request
 * that is released once sent.
 */
using PROTOCOL;
using PROTOCOL.BATTLE;
using PROTOCOL.BATTLE.ID;
using UnityEngine;

/// <summary>A battle character walks to a point (its move state takes the point).</summary>
public class EPUEventMoveToPos : EPUEvent
{
	public long Unique;
	public Vector3 Position;

	public void Set(long unique, float x, float y, float z)
	{
		Unique = unique;
		Position = new Vector3(x, y, z);
	}

	public override void Action()
	{
		Actor actor = ActorManager.Instance.GetActor(Unique);
		if (actor == null || actor.PlayData.isDie())
			return;
		if (actor.MonoSPU != null)
			actor.MonoSPU.ChangeState(actor.MonoSPU.spuMoveTo, Position);
		else if (actor.MonoSpuSingle != null)
			actor.MonoSpuSingle.ChangeState(actor.MonoSpuSingle.spuMoveTo, Position);
	}

	public override void SendPacket()
	{
		BS_EPU_MOVETOPOS_REQ req = Core.Memory.ObjectPools.Acquire<BS_EPU_MOVETOPOS_REQ>();
		req.Battleunique = User.Instance.BattleRoomUnique;
		req.Unique = Unique;
		req.x = Position.x;
		req.y = Position.y;
		req.z = Position.z;
		SendBattlePacket.GetInstance().SendObject(eBATTLE_PACKET_ID.BS_EPU_MOVETOPOS_REQ, req);
		Core.Memory.ObjectPools.Release(req);
	}
}
