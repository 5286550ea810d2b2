using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using UnityEngine;

/// <summary>A lobby character walks to a point: the lobby move state takes it, and the game server hears of it.</summary>
public class EPUEventLobbyMoveTo : EPUEvent
{
	public long CharUnique;
	public Vector3 Position;

	public void Set(long charUnique, float x, float y, float z)
	{
		CharUnique = charUnique;
		Position = new Vector3(x, y, z);
	}

	public override void Action()
	{
		Actor actor = ActorManager.Instance.GetActor(CharUnique);
		if (actor == null || actor.MonoSPU_LOBBY == null)
			return;
		actor.MonoSPU_LOBBY.ChangeState(actor.MonoSPU_LOBBY.spuMoveTo, Position);
	}

	public override void SendPacket()
	{
		GS_LOBBYCHAR_MOVE_REQ req = Core.Memory.ObjectPools.Acquire<GS_LOBBYCHAR_MOVE_REQ>();
		req.CharUnique = CharUnique;
		req.LobbyUnique = User.Instance.LobbyUnique;
		req.x = Position.x;
		req.y = Position.y;
		req.z = Position.z;
		PROTOCOL.SendPacket.GetInstance().SendObject((int)ePACKET_ID.GS_LOBBYCHAR_MOVE_REQ, req);
		Core.Memory.ObjectPools.Release(req);
	}
}
